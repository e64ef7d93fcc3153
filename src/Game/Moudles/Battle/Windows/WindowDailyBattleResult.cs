/*
 * Result screen for a daily battle. On show it reads the result snapshot from RaidModelLocator,
 * splits the total drop into base and extra parts for the UIExtraDropItem, picks an effect and an
 * evaluation text, and fills the total label. On close it reopens the map selection window on the
 * ActivityRaid tab. The child widgets are created once in OnInitComponents and reused on every
 * show.
 */
namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.RenderUI;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.UI;
    using System;
    using UnityEngine;

    public class WindowDailyBattleResult : BaseBattleWindow
    {
        private RaidConstent.DailyBattleResultNeedData dailyNeedResult;
        private UILabel evaluateContentLbl;
        private UIExtraDropItem extraDropItem;
        private UILabel totalDropCount;
        private UIEffect sliveruiEffect;

        public WindowDailyBattleResult()
        {
        }

        protected override void OnClose(object sender, EventArgs e)
        {
            WindowManager.ShowWindow(Constant.WindowType.WINDOW_SELECTMAP, RaidConstent.SelMapType.ActivityRaid, null, 0);
            base.OnClose(sender, e);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The effect exists only after OnInitComponents has run, so it is checked before being
            // cleared.
            if (this.sliveruiEffect != null)
            {
                this.sliveruiEffect.Clear();
            }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.evaluateContentLbl = base.FindChildComponent<UILabel>("EvaluateContent");
            this.extraDropItem = new UIExtraDropItem(base.FindChild("ExtraReward", null).transform);
            this.totalDropCount = base.FindChildComponent<UILabel>("TotalCount");
            this.sliveruiEffect = new UIEffect(base.FindChild("UIEffect", null).transform);
        }

        protected override void OnShow()
        {
            base.OnShow();
            this.PlayWinAni();
            this.dailyNeedResult = RaidModelLocator.Instance.DailyResultNeedData;
            int dropCount = this.dailyNeedResult.DropCount;
            int dropExtraCount = this.dailyNeedResult.DropExtraCount;
            // DropCount already includes the extra part, so base = total - extra. For example, a
            // total of 120 with 20 extra shows 100 and 20 in the item, while the total label shows
            // 120.
            int baseDrop = dropCount - dropExtraCount;
            this.extraDropItem.SetData(this.dailyNeedResult.DropType, this.dailyNeedResult.DropTemplateId, baseDrop, dropExtraCount);
            // This is the same type test used in UIExtraDropItem: only type 0x63 loads the effect,
            // and any other type clears an effect left over from a previous show.
            if (this.dailyNeedResult.DropType == 0x63)
            {
                this.sliveruiEffect.Load("eff_532_yinbiben", UIEffect.EffectLayerType.TransparentFX);
            }
            else
            {
                this.sliveruiEffect.Clear();
            }
            this.totalDropCount.text = this.dailyNeedResult.DropCount.ToString();
            // DropMode 1 selects the yinbibenTip text, and every other mode selects yinbibenTip2.
            this.evaluateContentLbl.text = (this.dailyNeedResult.DropMode != 1) ? Lang.GetValue(MoudleName.battle, "yinbibenTip2", new object[0]) : Lang.GetValue(MoudleName.battle, "yinbibenTip", new object[0]);
        }
    }
}
