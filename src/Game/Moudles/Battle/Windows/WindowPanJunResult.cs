/*
 * PanJun result screen. It always plays the win animation and shows damage and gongxun from
 * PanjunModelLocator. The feat value is shown either plainly or as half times two, depending on
 * whether RaidModelLocator reports doubled resources. Closing reopens the PanJun window and the
 * share prompt before the base close.
 */
namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.PanJun;
    using System;

    public class WindowPanJunResult : BaseBattleWindow
    {
        private UILabel damageLbl;
        private UILabel gongXunLbl;
        private UILabel zhanGongLbl;
        private UISprite resDoubleLabel;

        public WindowPanJunResult()
        {
        }

        protected override void OnClose(object sender, EventArgs e)
        {
            // 打开 潘军页面
            WindowPanJun.OpenPanjun(false);
            RaidUIManager.Instance.OpenPanJunShare();
            
            base.OnClose(sender, e);            
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.damageLbl = base.FindChildComponent<UILabel>("DamageValue", null);
            this.gongXunLbl = base.FindChildComponent<UILabel>("GongXunValue", null);
            this.zhanGongLbl = base.FindChildComponent<UILabel>("ZhanGongValue", null);
            this.resDoubleLabel = base.FindChildComponent<UISprite>("Label_ResDouble", null);
        }

        protected override void OnShow()
        {
            base.OnShow();
            this.PlayWinAni();
            PanjunModelLocator.PanJunBattleResultNeedData panJunResultNeedData = PanjunModelLocator.Instance.PanJunResultNeedData;
            this.damageLbl.text = panJunResultNeedData.Damage.ToString();
            this.gongXunLbl.text = panJunResultNeedData.GongXun.ToString();
            // The double badge and the "x 2" format follow the same flag, so they are always shown
            // together.
            this.resDoubleLabel.gameObject.SetActive(RaidModelLocator.Instance.isResDouble);
            if (RaidModelLocator.Instance.isResDouble)
            {
                // Feat already includes the doubling, so a value of 300 is shown as "150 x 2".
                this.zhanGongLbl.text = string.Format("{0} x {1}", panJunResultNeedData.Feat / 2, 2);
            }
            else
            {
                this.zhanGongLbl.text = panJunResultNeedData.Feat.ToString();
            }
        }
    }
}
