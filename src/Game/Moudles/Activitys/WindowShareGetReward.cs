/*
 * Confirms a share for one share goal. OnShow fills the goal text and the first reward from the
 * ActivityDestMsgData passed as window data. The share button hands a callback to
 * ActivitysManager.Share and then hides the window. The callback reports the goal to the server
 * with CG_CLIENT_EVENT, and Share decides whether and when it runs.
 */
namespace Assets.Scripts.Game.Moudles.Activitys
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Template.reward;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;

    internal class WindowShareGetReward : UIWindow
    {
        private UILabel descLabel;
        private ActivityDestMsgData activityMsgData;
        private UILabel shareContentLabel;
        private SimpleLabel rewardLabel;
        private SimpleButton shareBtn;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.descLabel = base.FindChildComponent<UILabel>("Label_Desc");
            this.shareContentLabel = base.FindChildComponent<UILabel>("Label_ShareContent");
            // The share text takes the game name from the app settings and is set once, not on
            // each show.
            this.shareContentLabel.text = Lang.GetValue(MoudleName.activity, "shareContent", new object[] { AppManager.Instance.AppSetting.GameName });
            this.rewardLabel = base.FindChildComponent<SimpleLabel>("SimpleLabel_Reward");
            this.shareBtn = base.FindChildComponent<SimpleButton>("SimpleButton_Share");
            this.rewardLabel.Title = Lang.GetValue(MoudleName.activity, "shareSuccReward", new object[0]);
            this.shareBtn.Label = Lang.GetValue(MoudleName.activity, "shareWeiXin", new object[0]);
            base.AddChildMouseClickEvent("IconButton_Close", new EventHandler<EventArgs>(this.OnClose));
            UIView.AddMouseClickEvent(this.shareBtn.gameObject, new EventHandler<EventArgs>(this.OnShare));
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void OnShare(object sender, EventArgs e)
        {
            // The delegate reads activityMsgData only when it runs, so it reports whichever goal
            // the window holds at that moment; the window hides without waiting for it.
            ActivitysManager.Singleton.Share(delegate {
                ActivityCGMessage.CG_CLIENT_EVENT(this.activityMsgData.activityId, this.activityMsgData.destId);
            }, null);
            this.Hide();
        }

        protected override void OnShow()
        {
            base.OnShow();
            // With no data, the labels keep their previous text; with a missing reward template,
            // the reward label keeps its old icon and count.
            if (base.Data != null)
            {
                this.activityMsgData = base.Data as ActivityDestMsgData;
                // Only the first dest info and the first reward are shown, so both lists must be
                // non-empty.
                CarnivalDestInfo info = this.activityMsgData.destInfos[0];
                this.descLabel.text = Lang.GetValue(MoudleName.activity, "shareDesc", new object[] { info.destDesc });
                RewardTemplate rewardTemplateById = RewardManager.Instance.GetRewardTemplateById(this.activityMsgData.rewardId);
                if (rewardTemplateById != null)
                {
                    RewardInfo firstReward = rewardTemplateById.Rewards[0];
                    this.rewardLabel.IconName = MoneyType.GetMoneySpriteName(firstReward.Id);
                    this.rewardLabel.Content = "x" + firstReward.Count;
                }
            }
        }
    }
}
