/*
 * Renders one row of the share activity list from an ActivityDestMsgData: the first destination's
 * description, the first reward of its reward template, and controls chosen by the row's status.
 * OnInitComponents finds the child widgets and wires the clicks once, and OnData redraws the row
 * each time data is assigned. The share button opens the share-reward window with the same data
 * object. The get button raises ActivityTaskRecvBtnDown and then sends a receive request;
 * WindowShare reads that flag when the server's update arrives.
 */
namespace Assets.Scripts.Game.Moudles.Activitys
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Template.reward;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using UnityEngine;

    internal class UIShareItem : ListItem
    {
        private UIRewardItem rewardItem;
        private SimpleLabel rewardLabel;
        private UILabel nameLabel;
        private SimpleButton shareBtn;
        private SimpleButton getBtn;
        private GameObject stateObj;
        /// <summary>
        /// Set in OnData and read by both click handlers, so a click always acts on the row's
        /// latest data.
        /// </summary>
        private ActivityDestMsgData activityMsgData;
        public UIShareItem()
        {
            base.Load("Activitys/UIShareItem", null);
        }

        protected override void OnData()
        {
            base.OnData();
            // Data must be an ActivityDestMsgData holding at least one dest info, because only the
            // first entry's description is shown.
            this.activityMsgData = base.Data as ActivityDestMsgData;
            CarnivalDestInfo info = this.activityMsgData.destInfos[0];
            this.nameLabel.text = info.destDesc;
            RewardTemplate rewardTemplateById = RewardManager.Instance.GetRewardTemplateById(this.activityMsgData.rewardId);
            if (rewardTemplateById != null)
            {
                // Only the first reward is shown: its type is cast to RewardConstent.RewardType
                // for the item, and its id picks the sprite for the money label.
                RewardInfo firstReward = rewardTemplateById.Rewards[0];
                this.rewardItem.SetData((RewardConstent.RewardType) firstReward.RewardType, firstReward.Id, firstReward.Count);
                this.rewardLabel.IconName = MoneyType.GetMoneySpriteName(firstReward.Id);
                this.rewardLabel.Content = "x" + firstReward.Count;
            }
            else
            {
                Debug.LogWarning("rewardTemplate is null!");
            }
            // Status picks the controls: 0 shows an enabled share button, 3 shows it disabled, 1
            // shows only the get button, and 2 shows only the state object; any other value hides
            // all of them.
            this.shareBtn.IsActive = (this.activityMsgData.status == 0) || (this.activityMsgData.status == 3);
            this.shareBtn.isEnabled = (this.activityMsgData.status == 0);
            this.getBtn.IsActive = this.activityMsgData.status == 1;
            this.stateObj.SetActive(this.activityMsgData.status == 2);
        }

        private void OnGet(object sender, EventArgs e)
        {
            // Raised before the request so that WindowShare, on the matching status-2 update,
            // lowers the group's receive count.
            RemindFlagManager.Singleton.ActivityTaskRecvBtnDown = true;
            ActivityCGMessage.CG_ACTIVITYL_RECEIVE(this.activityMsgData.activityId, this.activityMsgData.destId, -1);
        }

        private void OnShare(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_SHARE_GET_REWARD, this.activityMsgData);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.nameLabel = base.FindChildComponent<UILabel>("Label_ItemName");
            this.rewardLabel = base.FindChildComponent<SimpleLabel>("SimpleLabel_Reward");
            this.rewardItem = new UIRewardItem(FindChild("Item").transform, false, false, RewardStyle.Normal, true);
            this.rewardItem.SetSize(100);
            this.shareBtn = base.FindChildComponent<SimpleButton>("SimpleButton_Share");
            this.getBtn = base.FindChildComponent<SimpleButton>("SimpleButton_Get");
            this.stateObj = FindChild("State");
            this.shareBtn.Label = Lang.GetValue(MoudleName.activity, "shareBtn", new object[0]);
            this.getBtn.Label = Lang.GetValue(MoudleName.activity, "receiveState", new object[0]);
            this.rewardLabel.Title = Lang.GetValue(MoudleName.activity, "shareRewardTitle", new object[0]);
            UIView.AddMouseClickEvent(this.shareBtn.gameObject, new EventHandler<EventArgs>(this.OnShare));
            UIView.AddMouseClickEvent(this.getBtn.gameObject, new EventHandler<EventArgs>(this.OnGet));
            this.stateObj.SetActive(false);
        }
    }
}
