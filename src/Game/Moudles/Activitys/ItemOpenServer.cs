/*
 * A single row of the opening-activity reward lists, used by both ContentServer and ContentWelfare
 * through UIList. OnData draws the first reward of the row's reward template, the first dest
 * description and a state that depends on the status value. OnGive sends a claim to the server,
 * and the owning panel redraws the row when GC_ACTIVITYL_UPDATE returns.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;
using UnityEngine;
using BoxCollider = UnityEngine.BoxCollider;
using Object = UnityEngine.Object;
using Rect = UnityEngine.Rect;

namespace Assets.Scripts.Game.Moudles.Activitys
{
    /// <summary>
    /// 每个开服竞赛项
    /// </summary>
    public class ItemOpenServer : ListItem
    {
        public ItemOpenServer()
        {
            // Each row instance loads its own prefab when it is constructed.
            Load("Activitys/UIOpenServerItem");
        }
        private Transform itemTrans;//放置公共物品
        private UIRewardItem rewardItem;
        private UILabel nameLabel;
        private UILabel labelDesc;
        private GameObject stateObj;
        private UILabel statusLabel;
        private SimpleButton getButton;
        private ActivityDestMsgData activityDestMsgData;
        /// <summary>
        /// 初始化组件
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            itemTrans = FindChild("Item").transform;
            // The reward icon does not respond to clicks, so the only interaction in the row is
            // the get button.
            rewardItem = new UIRewardItem(itemTrans, isIconClickEnabled: false, style: RewardStyle.Normal,
                hasDrag: true);
            rewardItem.SetSize(118);
            nameLabel = FindChildComponent<UILabel>("Label_ItemName");
            labelDesc = FindChildComponent<UILabel>("Label_Desc");
            stateObj = FindChild("State");
            statusLabel = FindChildComponent<UILabel>("Label_State");
            getButton = FindChildComponent<SimpleButton>("SimpleButton_Get");
            getButton.Label = Lang.GetValue(MoudleName.activity, "receiveState");
            AddMouseClickEvent(getButton.gameObject, OnGive);
            getButton.gameObject.SetActive(false);
            stateObj.gameObject.SetActive(false);
        }
        /// <summary>
        /// 设置数据显示
        /// </summary>
        protected override void OnData()
        {
            base.OnData();
            // A null Data leaves the row showing whatever it drew last.
            activityDestMsgData = (ActivityDestMsgData)Data;
            if (activityDestMsgData == null)
            {
                return;
            }
            // Only the first dest entry is shown, so destInfos needs at least one element.
            CarnivalDestInfo data = activityDestMsgData.destInfos[0];
            RewardTemplate rewardTemplate =
           RewardManager.Instance.GetRewardTemplateById(activityDestMsgData.rewardId);
            if (rewardTemplate != null)
            {
                // Only the template's first reward is drawn; a missing template logs a warning and
                // leaves the icon and the name unchanged.
                RewardInfo rewardInfo = rewardTemplate.Rewards[0];
                rewardItem.SetData((RewardConstent.RewardType)rewardInfo.RewardType, rewardInfo.Id,
                    rewardInfo.Count);
                RewardData reward = new RewardData((RewardConstent.RewardType)rewardInfo.RewardType,
                    rewardInfo.Id, rewardInfo.Count);
                // Counts above 1 are prefixed straight onto the name, so a count of 5 gives "5"
                // followed by the name, while a count of 1 shows the name alone.
                nameLabel.text = reward.Count > 1 ? reward.Count + reward.Name : reward.Name;
            }
            else
            {
                Debug.LogWarning("rewardTemplate is null!");
            }
            
            labelDesc.text = data.destDesc;
            // The get button appears only for status 1, the same value the panels count as
            // claimable.
            getButton.gameObject.SetActive(activityDestMsgData.status == 1);
            if (activityDestMsgData.status == 3)
            {
                //未完成
                statusLabel.text = Lang.GetValue(MoudleName.activity, "noFinishState");
            }
            else if (activityDestMsgData.status == 2)
            {
                //已完成
                statusLabel.text = Lang.GetValue(MoudleName.activity, "finishState");
            }
            // The state block shows only for status 2 or 3; for any other value it hides and
            // statusLabel keeps its previous text.
            stateObj.SetActive(activityDestMsgData.status == 2 || activityDestMsgData.status == 3);
        }

        /// <summary>
        /// 点击领取奖励
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGive(object sender, EventArgs e)
        {
            // Raises the flag that the panels' GC_ACTIVITYL_UPDATE handlers clear once the server
            // answers the claim.
            RemindFlagManager.Singleton.ActivityTaskRecvBtnDown = true;
            ActivityCGMessage.CG_ACTIVITYL_RECEIVE(activityDestMsgData.activityId,activityDestMsgData.destId, -1);
        }
    }
}
