/*
 * Shows a raid's star progress bar and three reward chests, one per difficulty. OnData reads a
 * raid id and a received-reward bitmask from an int[] payload, prefers RaidManager's live bitmask
 * when one exists, and labels chest i with (i+1) times the raid's stage count as its star
 * threshold. RefreshBox decodes the bitmask into receiveds and sets each chest's sprite suffix and
 * glow effect from its state. Two notifications, subscribed in OnInitComponents and dropped in
 * OnDestroy, keep the bitmask and star count current. A chest click opens the star reward window
 * with that chest's difficulty and state, and it reads receiveds, so RefreshBox must have run
 * first.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Raid;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Map
{
    public class RaidStarReward : UIWindow
    {
        /// <summary>
        /// Number of chests and difficulties; it matches the three flag bits below, and every
        /// per-chest list is indexed 0 to 2.
        /// </summary>
        private const int MaxDiffCount = 3;
        /// <summary>
        /// Flag bits in recieveReward. Difficulty d uses bit 2^(d-1), which is the value
        /// ReceiveRewardSuccHandler ORs in.
        /// </summary>
        private const byte SimpleBit = 1;
        private const byte NormalBit = 2;
        private const byte DiffBit = 4;
        private UILabel totalStar;
        private int stageCount;
        private int raidId;
        private int recieveReward;
        private int curStarCount;
        /// <summary>
        /// Claimed flag per chest, rebuilt from recieveReward by each RefreshBox call; it stays
        /// null until the first refresh.
        /// </summary>
        private List<bool> receiveds;
        private readonly List<UISprite> rewardBoxs = new List<UISprite>();
        private readonly List<UILabel> rewards = new List<UILabel>();
        private readonly List<UIEffect> uiEffects = new List<UIEffect>();
        private UISlider starSlider;

        public RaidStarReward(GameObject go)
        {
            ViewRoot = go;
        }

        protected override void OnInitComponents()
        {
            starSlider = FindChildComponent<UISlider>("StarsBar");
            totalStar = ViewRoot.transform.Find("Stars/Lbl").GetComponent<UILabel>();
            for (int i = 0; i < MaxDiffCount; i++)
            {
                // Children are found as Chest0 to Chest2, each with an Icon, a Lbl and an Effect
                // mount.
                var boxSprite = FindChildComponentByPath<UISprite>(string.Format("Chest{0}/Icon", i));
                // The copy gives each lambda its own index; capturing the loop variable would make
                // every chest see the value it has after the loop ends.
                int iCap = i;
                AddMouseClickEvent(boxSprite.gameObject, (o, e) =>
                {
                    OnClickBox(iCap);
                });
                rewardBoxs.Add(boxSprite);

                var label = FindChildComponentByPath<UILabel>(string.Format("Chest{0}/Lbl", i));
                rewards.Add(label);

                var uiMountTransform = FindChildComponentByPath<Transform>(string.Format("Chest{0}/Effect", i));
                UIEffect uiEffect = new UIEffect(uiMountTransform);

                uiEffects.Add(uiEffect);
                // Registers the same click under btn_missionrewardbox0 to btn_missionrewardbox2,
                // so code that reaches UI by name can trigger a chest.
                UIModelLocator.Singleton.AddUI("btn_missionrewardbox" + i, new UIPointObject(boxSprite.gameObject, (o, e) =>
                {
                    OnClickBox(iCap);
                }));
            }

            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_RECEIVE_REWARDS_SUCC, ReceiveRewardSuccHandler);
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_UPDATE_STAGE_STAR, StageStarUpdateHandler);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Mirrors the two subscriptions made in OnInitComponents, so the destroyed window
            // receives no further updates.
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_RECEIVE_REWARDS_SUCC, ReceiveRewardSuccHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_UPDATE_STAGE_STAR, StageStarUpdateHandler);
        }

        private void StageStarUpdateHandler(MessageObject eb)
        {
            // The payload's first element is the stage id whose stars changed.
            object[] param = (object[])eb.MsgValue;
            int stageId = (int)param[0];

            RaidStageTemplate target = RaidManager.Instance.GetRaidStageTemplate(stageId);
            // Star updates for stages of other raids are ignored.
            if (target.RaidId == raidId)
            {
                curStarCount = RaidManager.Instance.GetReceivedStar(raidId);
                totalStar.text = curStarCount + "/" + RaidManager.Instance.GetMaxStarByRaidId(raidId);
                // Fill fraction of earned over maximum stars; for example 7 of 15 gives about
                // 0.47.
                starSlider.value = (float)curStarCount / (float)RaidManager.Instance.GetMaxStarByRaidId(raidId);
                RefreshBox();
            }
        }

        private void ReceiveRewardSuccHandler(MessageObject eb)
        {
            object[] param = (object[])eb.MsgValue;
            // This local shadows the field, so the comparison below uses this.raidId.
            int raidId = (int)param[0];
            int diff = (int)param[1];
            if (raidId == this.raidId)
            {
                // Sets the bit for the claimed difficulty and keeps earlier bits; for example diff
                // 2 gives 2^1 = 2, which is NormalBit.
                recieveReward |= (int)Mathf.Pow(2, diff - 1);
                RefreshBox();
            }
        }

        private void OnClickBox(int index)
        {
            // Chest indices start at 0 and difficulties at 1.
            int diff = index + 1;
            UIRewardBox.ReceiveState receivedState;
            if (receiveds[diff - 1])
            {
                receivedState = UIRewardBox.ReceiveState.Received;
            }
            else
            {
                // Same rule as RefreshBox. For example, with stageCount 5, difficulty 2 needs 10
                // stars, so 9 stars gives CanNotReceive.
                receivedState = curStarCount < stageCount * diff ? UIRewardBox.ReceiveState.CanNotReceive : UIRewardBox.ReceiveState.CanReceive;
            }
            WindowManager.ToggleView(WindowType.WINDOW_STAR_REWARD);
            // SetData runs only when the window can be retrieved as a WindowStarReward after the
            // toggle.
            WindowStarReward rewardWindow = WindowManager.GetWindow(WindowType.WINDOW_STAR_REWARD) as WindowStarReward;
            if (rewardWindow != null)
            {
                rewardWindow.SetData(raidId, diff, receivedState);    
            }
        }

        protected override void OnData()
        {
            base.OnData();
            if (Data == null)
            {
                return;
            }
            // Payload layout: [0] is the raid id and [1] is the received-reward bitmask.
            int[] param = (int[])Data;
            raidId = param[0];
            recieveReward = param[1];
            RaidInfoData dynamicData = RaidManager.Instance.GetRaidInfoData(raidId);
            if (dynamicData != null)
            {
                // Live raid data, when present, replaces the bitmask from the payload.
                recieveReward = dynamicData.recieveReward;
            }

            curStarCount = RaidManager.Instance.GetReceivedStar(raidId);
            totalStar.text = curStarCount + "/" + RaidManager.Instance.GetMaxStarByRaidId(raidId);
            starSlider.value = (float)curStarCount / (float)RaidManager.Instance.GetMaxStarByRaidId(raidId);
            RaidTemplate raidTemplate = RaidManager.Instance.GetRaidTemplate((raidId));
            RaidConstent.PveBattleType pveBattleType = (RaidConstent.PveBattleType) raidTemplate.RaidType;
            Dictionary<int, List<int>> raidStageMap = null;
            // Only the Elite and Normal raid types fill raidStageMap, and the stage count below
            // depends on one of them having done so.
            switch (pveBattleType)
            {
                case RaidConstent.PveBattleType.Elite:
                    raidStageMap = RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Elite);
                    break;
                case RaidConstent.PveBattleType.Normal:
                    raidStageMap = RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Normal);
                    break;
            }
            // Number of stages in this raid; it is the step between chest thresholds.
            stageCount = raidStageMap[raidId].Count;

            for (int i = 0; i < MaxDiffCount; i++)
            {
                NGUITools.SetActiveChildren(rewardBoxs[i].transform.parent.gameObject, true);
                // Thresholds grow by stageCount; for example 5 stages gives 5, 10 and 15 stars.
                rewards[i].text = (i + 1) * stageCount + string.Empty;
            }
            RefreshBox();
        }

        private void RefreshBox()
        {
            // Decodes the bitmask; for example a value of 5 marks the first and third chests as
            // claimed.
            receiveds = new List<bool>
                {
                    (recieveReward & SimpleBit) != 0,
                    (recieveReward & NormalBit) != 0,
                    (recieveReward & DiffBit) != 0
                };

            for (int i = 0; i < MaxDiffCount; i++)
            {
                int diff = i + 1;
                // The sprite name's last character encodes the state and is swapped for C
                // (locked), T (claimable) or O (claimed), keeping the rest of the name.
                string sourceName = rewardBoxs[i].spriteName;
                int length = sourceName.Length;
                UIRewardBox.ReceiveState receiveState;
                if (receiveds[i])
                {
                    receiveState = UIRewardBox.ReceiveState.Received;
                }
                else
                {
                    receiveState = curStarCount < stageCount * diff ? UIRewardBox.ReceiveState.CanNotReceive : UIRewardBox.ReceiveState.CanReceive;
                }
                if (receiveState == UIRewardBox.ReceiveState.CanNotReceive)
                {
                    rewardBoxs[i].spriteName = sourceName.Substring(0, length - 1) + "C";
                    uiEffects[i].Clear();
                }
                else if (receiveState == UIRewardBox.ReceiveState.CanReceive)
                {
                    rewardBoxs[i].spriteName = sourceName.Substring(0, length - 1) + "T";
                    // Only claimable chests get the glow effect; the other two states clear it.
                    uiEffects[i].Load("eff_526_bxfaguang", UIEffect.EffectLayerType.UI, false);
                    uiEffects[i].SetShaderRenderQueue(3100);
                }
                else
                {
                    rewardBoxs[i].spriteName = sourceName.Substring(0, length - 1) + "O";
                    uiEffects[i].Clear();
                }
            }
        }
    }
}
