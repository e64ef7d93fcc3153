/*
 * Shows the player's spread points and lets them be claimed. Each show sends CG_EXPANDPOINTS_INFO,
 * and the GC_EXPANDPOINTS_INFO reply fills the reward item, the total label and the get button.
 * The get button sends CG_GET_EXPANDPOINTS. The window changes only when an info reply arrives, so
 * after a claim it keeps its old values until another info message comes in.
 */
namespace Assets.Scripts.Game.Moudles.Activitys
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;

    internal class WindowSpreadGetScore : UIWindow
    {
        private UILabel totalScoreLabel;
        private SimpleButton getBtn;
        private UIRewardItem rewardItem;
        public WindowSpreadGetScore()
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_EXPANDPOINTS_INFO, new NotificationManager.MsgCallback(this.GC_EXPANDPOINTS_INFO));
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.totalScoreLabel = base.FindChildComponent<UILabel>("Label_TotalScore");
            this.getBtn = base.FindChildComponent<SimpleButton>("SimpleButton_Get");
            this.getBtn.Label = Lang.GetValue(MoudleName.activity, "receiveState", new object[0]);
            this.rewardItem = new UIRewardItem(FindChild("RewardItem").transform, false, true, RewardStyle.Normal, true);
            NotificationManager.Instance.Subscribe(NotificationType.GC_EXPANDPOINTS_INFO, new NotificationManager.MsgCallback(this.GC_EXPANDPOINTS_INFO));
            UIView.AddMouseClickEvent(this.getBtn.gameObject, new EventHandler<EventArgs>(this.OnGet));
            base.AddChildMouseClickEvent("IconButton_Close", new EventHandler<EventArgs>(this.OnClose));
        }

        private void GC_EXPANDPOINTS_INFO(MessageObject eb)
        {
            object[] objArray = (object[]) eb.MsgValue;
            // The payload is an object array holding the claimable points first and the total
            // points second.
            int claimablePoints = (int) objArray[0];
            int totalPoints = (int) objArray[1];
            // The claimable points are shown as a count of currency id 15.
            this.rewardItem.SetData(RewardConstent.RewardType.Currency, 15, claimablePoints);
            this.totalScoreLabel.text = Lang.GetValue(MoudleName.activity, "spreadTotal", new object[] { totalPoints });
            // Zero or negative claimable points gray out and disable the button; for example, a
            // reply of [0, 120] shows a count of 0, a total of 120 and an inactive button.
            StyleManager.Singleton.SetObjectGray(this.getBtn.gameObject, claimablePoints <= 0);
            this.getBtn.isEnabled = claimablePoints > 0;
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void OnGet(object sender, EventArgs e)
        {
            CharacterCGMessage.CG_GET_EXPANDPOINTS();
        }

        protected override void OnShow()
        {
            base.OnShow();
            CharacterCGMessage.CG_EXPANDPOINTS_INFO();
        }
    }
}
