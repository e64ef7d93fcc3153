/*
 * Builds the mail content window: a reward list of MailRewardList rows, a close control that hides
 * the window, and a receive-all button bound to OnRecieveAll. Each reward row loads its layout
 * from the "EMail/UIMailRewordItem" resource when it is constructed.
 */
namespace Assets.Scripts.Game.Moudles.EMail
{
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    public class WindowMailContent : UIWindow
    {
        private UIList m_RewardList;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            m_RewardList = this.FindChildComponent<UIList>("RewardList");
            m_RewardList.Initialize<MailRewardList>(10);
            AddChildMouseClickEvent("Sprite_Exit", OnClose);
            AddChildMouseClickEvent("SimpleButton_Recieve", OnRecieveAll);
        }

        #region 全部领取
        private void OnRecieveAll(object sender, EventArgs e)
        {
            
        }
        #endregion

        #region 关闭
        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
        #endregion
    }

    public class MailRewardList : ListItem
    {
        public MailRewardList()
        {
            // The layout is loaded in the constructor, so every row the list creates is built from
            // this same resource.
            Load("EMail/UIMailRewordItem");         
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
        }
    }
}
