/*
 * Shows one star-reward box of a raid and lets the player claim it. SetData must run before the
 * window is used: it stores the raid id and the 1-based reward position, looks up the raid
 * template, and fills the box and the hint label. Pressing the box's receive button hides the
 * window and sends the claim request with that id and position. The success notification is
 * subscribed in OnInitComponents and removed in OnDestroy; it is matched against the same id and
 * position before the prize tip opens.
 */
using UnityEngine;
using System;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Core.Audio;

namespace Assets.Scripts.Game.Moudles.Map
{
    /// <summary>
    /// 副本星级奖励
    /// </summary>
    public class WindowStarReward : UIWindow
    {
        private UILabel AfterLbl;
        private int raidId;
        private int difficulty;
        private UIRewardBox uiRewardBox;

        private RaidTemplate raidTemplate;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            // The box is built on this window's root, and its receive button is registered under
            // the key "btn_boxstarget" through AddUI.
            uiRewardBox = new UIRewardBox(ViewRoot);
            AfterLbl = FindChildComponent<UILabel>("AfterLbl");

            UIView.AddMouseClickEvent(FindChild("Close"), OnClose);

            uiRewardBox.ReceiveBtnHandler += OnRecieve;
            uiRewardBox.AddUI("btn_boxstarget");

            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_RECEIVE_REWARDS_SUCC, ReceiveRewardSuccHandler);
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_RECEIVE_REWARDS_SUCC, ReceiveRewardSuccHandler);
        }

        private void OnRecieve()
        {
            Hide();
            Assets.Scripts.Game.Message.Message.RaidCGMessage.CG_RAID_RECEIVE_REWARDS(raidId, difficulty);
        }

        private void ReceiveRewardSuccHandler(MessageObject eb)
        {
            // The message value carries the raid id at index 0 and the reward position at index 1;
            // notifications for any other raid or position are ignored.
            object[] args = (object[])eb.MsgValue;
            int result = (int)args[0];

            int diff = (int)args[1];
            if (result == raidId && diff == difficulty)
            {
                Hide();
                // The prize shown is the same entry SetData gave to the box, picked with the
                // 1-based position minus one.
                WindowPrizeTip.OpenPrizeTip(raidTemplate.AllStarRewardItem[difficulty - 1], string.Empty, null);
            }
        }

        /// <summary>
        /// 设置宝箱数据
        /// </summary>
        /// <param name="raidTempId"></param>
        /// <param name="rewardPos"></param>
        /// <param name="receiveState"></param>
        public void SetData(int raidTempId, int rewardPos, UIRewardBox.ReceiveState receiveState)
        {
            this.raidId = raidTempId;
            // rewardPos is 1-based: position 1 reads AllStarRewardItem[0] and position 3 reads
            // AllStarRewardItem[2].
            this.difficulty = rewardPos;

            raidTemplate = RaidManager.Instance.GetRaidTemplate(raidTempId);

            uiRewardBox.SetData(raidTemplate.AllStarRewardItem[difficulty - 1], receiveState, Lang.GetValue(MoudleName.raid, "starBoxName"));

            // passCounts is the number of stages mapped to this raid for its battle type; a
            // RaidType other than 1 (normal) or 2 (elite) leaves it at 0, so the label shows 0.
            int passCounts = 0;
            if (raidTemplate.RaidType == 1)
            {
                passCounts = RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Normal)[raidId].Count;
            }
            else if (raidTemplate.RaidType == 2)
            {
                passCounts = RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Elite)[raidId].Count;
            }

            // The value formatted into the text is position times stage count; for example,
            // position 2 in a raid with 10 stages shows 20.
            AfterLbl.text = string.Format(Lang.GetValue(MoudleName.raid, "rewardCanRecieve"), difficulty * passCounts);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
