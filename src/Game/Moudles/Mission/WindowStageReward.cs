/*
 * Shows a stage reward box and handles claiming it. SetData stores the stage id and fills the
 * UIRewardBox. The box's receive button hides the window and sends CG_RAID_RECEIVE_STAGE_REWARDS
 * for that stage. The server's success notification then shows the prize tip for the stage's box
 * and runs the box-claim guide check. The success subscription is added in OnInitComponents and
 * removed in OnDestroy.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Mission
{
    public class WindowStageReward : UIWindow
    {
        #region º¯Êý¶¨Òå

        /// <summary>
        /// OnInitComponents
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.uiRewardBox = new UIRewardBox(ViewRoot);
            // The box calls back here instead of handling the claim itself, so the request carries
            // this window's stageId.
            this.uiRewardBox.ReceiveBtnHandler = OnReceiveHandler;
            this.uiRewardBox.AddUI("btn_boxget");
            this.rewardCondition = FindChild("RewardCondition");
            AddMouseClickEvent(FindChild("Close"), OnClose);
            // The reward condition block is hidden here and is not shown again anywhere in this
            // class.
            this.rewardCondition.SetActive(false);
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_RECEIVE_STAGE_REWARDS_SUCC, OnRaidReceiveStageSuccHandler);
        }

        /// <summary>
        /// Ïú»Ù´°¿Ú
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_RECEIVE_STAGE_REWARDS_SUCC, OnRaidReceiveStageSuccHandler);
        }

        /// <summary>
        /// ÁìÈ¡Õ½Ò½½±ÀøÐ­Òé·µ»Ø
        /// </summary>
        private void OnRaidReceiveStageSuccHandler(MessageObject eb)
        {
            Hide();
            // The stage used here is the one stored by the last SetData, so it must still be the
            // claimed stage when the reply arrives.
            RaidStageTemplate template = RaidManager.Instance.GetRaidStageTemplate(this.stageId);
            WindowPrizeTip.OpenPrizeTip(template.StageBox, string.Empty);
            GuideManager.Singleton.CheckGuide(true, GuideTrigger.Tirgger_GetBox, this.stageId);
        }

        /// <summary>
        /// ¹Ø±Õ´°¿Ú
        /// </summary>
        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// ÁìÈ¡°´Å¥ÊÂ¼þ
        /// </summary>
        private void OnReceiveHandler()
        {
            Hide();
            RaidCGMessage.CG_RAID_RECEIVE_STAGE_REWARDS(this.stageId);
        }

        /// <summary>
        /// ÉèÖÃÊý¾Ý
        /// </summary>
        /// <param name="rewardId">½±ÀøID</param>
        /// <param name="receiveState">½±Àø×´Ì¬</param>
        public void SetData(int stage, int rewardId, UIRewardBox.ReceiveState receiveState)
        {
            // Stored for the claim request and the success handler, so SetData must run before the
            // receive button is used.
            this.stageId = stage;
            string defaultName = Lang.GetValue(MoudleName.raid, "missionBoxName");
            this.uiRewardBox.SetData(rewardId, receiveState, defaultName);
        }

        #endregion

        #region ×Ö¶Î

        UIRewardBox uiRewardBox;

        int stageId;

        GameObject rewardCondition;
        #endregion
    }
}
