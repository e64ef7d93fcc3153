/*
 * Shows one daily-task score reward box and lets the player claim it. OnShow unpacks Data into the
 * reward template and two flags, fills the tip text, lists the reward drops and sets the claim
 * button and the finished marker. OnClickGet sends the pick-reward message using the template
 * stored by OnShow, so the window must be shown before the button can work.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.task;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Task
{
    class WindowGetTaskReward : UIWindow
    {
        private UILabel tipLabel;
        private DropInfosDisplay rewarDisplay;
        private SimpleButton getBtn;
        private UnityEngine.GameObject finishObj;

        public WindowGetTaskReward()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            tipLabel = this.FindChildComponent<UILabel>("Label_Tip");
            // Wraps the "RewardsDisplay" child; OnShow later feeds it the drop list of the reward
            // template.
            rewarDisplay = new DropInfosDisplay(FindChild("RewardsDisplay"), true, true, RewardStyle.Normal, 108, true, true);
            getBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Get");
            finishObj = FindChild("Finish");

            getBtn.Label = Lang.GetValue(MoudleName.task, "btnReceive");

            AddMouseClickEvent(getBtn.gameObject, OnClickGet);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        /// <summary>
        /// Set in OnShow and read in OnClickGet; it stays null until the window has been shown
        /// once.
        /// </summary>
        private DailyTaskScoreRewardTemplate dailyTaskScoreRewardTemplate;

        protected override void OnShow()
        {
            base.OnShow();
            // Data must be an object array whose first three slots are the template, the
            // already-received flag and the can-receive flag, in that order; any other shape fails
            // on these casts.
            object[] param = (object[])Data;

            dailyTaskScoreRewardTemplate = (DailyTaskScoreRewardTemplate)param[0];
            bool isReceived = (bool)param[1];
            bool canRecieve = (bool)param[2];

            // A received box shows rewardTip2; any other box shows rewardTip1 formatted with the
            // template Id.
            tipLabel.text = isReceived ? Lang.GetValue(MoudleName.task, "rewardTip2") :
                                        Lang.GetValue(MoudleName.task, "rewardTip1", dailyTaskScoreRewardTemplate.Id);
            var rewardtemplate = RewardManager.Instance.GetRewardTemplateById(dailyTaskScoreRewardTemplate.RewardId);

            rewarDisplay.ShowDrops(rewardtemplate.Rewards);

            // This gives three states: received hides the button and shows Finish, claimable
            // leaves an enabled button, and not yet claimable leaves the button visible but
            // disabled and greyed.
            getBtn.isEnabled = canRecieve;
            StyleManager.Singleton.SetObjectGray(getBtn.gameObject, !canRecieve);
            getBtn.IsActive = !isReceived;
            finishObj.SetActive(isReceived);
        }

        private void OnClickGet(object sender, EventArgs e)
        {
            //点击领取积分
            //播发领取积分奖励的消息
            TaskCGMessage.CG_TASK_DAILY_PICK_REWARD(dailyTaskScoreRewardTemplate.Id);
            // Stores the requested box Id on TaskManager, then hides at once without waiting for
            // the server's reply.
            TaskManager.Singleton.TaskScoreBoxId = dailyTaskScoreRewardTemplate.Id;
            Hide();
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

    }
}
