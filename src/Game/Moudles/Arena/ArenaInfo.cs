/*
 * Arena side panel showing stamina against the arena cost, rank, power, honour and the rank
 * reward. SetData fills every label once. After that, notifications update single labels: power,
 * endurance and honour property changes, plus the arena clear result. Property subscriptions use
 * keys built as "GC_CHARACTER_PROPERTY_CHANGED" plus the property id, and OnDestroy removes each
 * one with the identical key and handler.
 */
using Assets.Scripts.Game.Message.Data;
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using UnityEngine;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.Utils;

namespace Assets.Scripts.Game.Moudles.Arena
{
    public class ArenaInfo : UIView
    {
        private UILabel curStaminaLbl;
        private UILabel rankLbl;
        private UILabel fightLbl;
        private DropInfosDisplay dropInfosDisplay;
        private UILabel reputationLbl;

        public ArenaInfo(GameObject root)
        {
			ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            
            curStaminaLbl = FindChildComponent<UILabel>("Label_HonourOwnNum");
            rankLbl = FindChildComponent<UILabel>("Label_RankNum");
            fightLbl = FindChildComponent<UILabel>("Label_Power");
            reputationLbl = FindChildComponent<UILabel>("ReputationValue");
            dropInfosDisplay = new DropInfosDisplay(FindChild("Prizes"), true, true, RewardStyle.Horizontal, 46, false, true);

            // Subscribing to the combined key limits this handler to notifications for that one
            // property.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_POWER, OnChangePower);
            NotificationManager.Instance.Subscribe(NotificationType.GC_ARENA_CLEAR_RESULT, OnGCArenaClearHander);            
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENDURANCE, OnPropertyChanged);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_HONOUR, CHARACTER_HONOUR_CHANGE);

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_POWER, OnChangePower); 
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ARENA_CLEAR_RESULT, OnGCArenaClearHander);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENDURANCE, OnPropertyChanged);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_HONOUR, CHARACTER_HONOUR_CHANGE);
        }

        private void CHARACTER_HONOUR_CHANGE(MessageObject eb)
        {
            // Updates use DataTypeHelper.formatRound, while SetData writes the raw number with
            // ToString, so the label's format can change after the first honour update.
            reputationLbl.text = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_HONOUR));
        }

        private void OnPropertyChanged(MessageObject eb)
        {
            int curStamina = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENDURANCE);
            int needStamina = ArenaModelLocator.Instance.AranaNeedCost;
            // Shown as current over needed, so 12 and 5 give "12/5"; the same text is built in
            // OnGCArenaClearHander and SetData.
            curStaminaLbl.text = curStamina + "/" + needStamina;
        }

        private void OnChangePower(MessageObject eb)
        {
            fightLbl.text = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_POWER).ToString();
        }

        private void OnGCArenaClearHander(MessageObject eb)
        {
            // Rebuilds the stamina text on the arena clear result as well as on endurance changes.
            int curStamina = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENDURANCE);
            int needStamina = ArenaModelLocator.Instance.AranaNeedCost;
            curStaminaLbl.text = curStamina + "/" + needStamina;
        }

        public void SetData(RankRewardData rankRewardData)
        {
            int rank = rankRewardData.Rank;
            int rewardTemplate = rankRewardData.RewardTemplate;
            
            int curStamina = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENDURANCE);
            int needStamina = ArenaModelLocator.Instance.AranaNeedCost;
            curStaminaLbl.text = curStamina + "/" + needStamina;
            // A rank of -1 shows the unranked text instead of a number.
            rankLbl.text = rank == -1 ? Lang.GetValue(MoudleName.arena, "arenaWeiShangBang") : rank.ToString();
            reputationLbl.text = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_HONOUR).ToString();
            // A non-zero template id is passed to the display as Data; 0 shows three fixed entries
            // instead, each with Count 0.
            if(rewardTemplate != 0)
                dropInfosDisplay.Data = rewardTemplate;
            else
            {
                List<RewardInfo> rewardInfos = new List<RewardInfo>();
                RewardInfo info = new RewardInfo { RewardType = 99, Id = 10, Count = 0 };
                rewardInfos.Add(info);
                info = new RewardInfo { RewardType = 1, Id = 45011005, Count = 0 };
                rewardInfos.Add(info);
                info = new RewardInfo { RewardType = 99, Id = 3, Count = 0 };
                rewardInfos.Add(info);
                dropInfosDisplay.ShowDrops(rewardInfos);
            }
            fightLbl.text = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_POWER).ToString();
        }
    }
}
