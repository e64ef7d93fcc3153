/*
 * Applies raid and unique-mode server messages to the client model. Each static handler writes its
 * fields into shared singletons, chiefly RaidModelLocator and RaidManager, and most then post a
 * NotificationManager notification with the same values, so listeners read a model that is already
 * updated. GC_RAID installs the normal and elite raid lists, the reset list and the counters, and
 * rebuilds StageFinishedTimes. The star, reset and finish-time handlers later edit those same
 * lists and that dictionary in place. The drop handlers only fill BattleResultNeed and notify
 * nobody, and three static fields keep the latest unique-mode data for other code to read.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Manager;

namespace Assets.Scripts.Game.Message.Handler
{
    public class RaidHandler
    {
        /// <summary>
        /// RewardResult and UniqueBattleWin are set by GC_UNIQUE_COMBAT on every combat message,
        /// whatever its operType. UniqueInfo holds the last payload of GC_UNIQUE_INFO and stays
        /// null until one arrives.
        /// </summary>
        public static List<RewardResultData> RewardResult;
        public static bool UniqueBattleWin;
        public static UniqueInfoDataData UniqueInfo = null;

        public static void GC_RAID_MINGJIANG_REST_TIMES(int restTimes, string extraInfo)
        {
            RaidModelLocator.Instance.MingJiangRestTimes = restTimes;
            NotificationManager.Instance.Notify(NotificationType.GC_RAID_MINGJIANG_REST_TIMES, restTimes);
        }

        /// <summary>
        /// Fills the shared BattleResultNeed object and sends no notification. Level and experience
        /// are read from the player model as they stand when this message is handled and are kept
        /// next to ExpToAdd.
        /// </summary>
        public static void GC_RAID_DROP_INFO(List<DropInfoData> dropInfo, int exp, string extraInfo)
        {
            RaidConstent.BattleResultNeedData needData = RaidModelLocator.Instance.BattleResultNeed;
            needData.ExpToAdd = exp;
            needData.OldLevel = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
            needData.OldExp = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_CURRENT_EXP);

            needData.DropInfoDatas = dropInfo;
            // Both models get the same list instance, so a change made through one is seen through
            // the other.
            GuildModelLocator.Singleton.FactionDropInfoDatas = dropInfo;
        }

        public static void GC_RAID_RECEIVE_REWARDS_SUCC(int raidId, int difficulty, string extraInfo)
        {
            // Searches the normal raids first, then falls back to the elite raids, matching on the
            // raid template id.
            RaidInfoData info = RaidModelLocator.Instance.NormalRaidInfos.Find(delegate(RaidInfoData raid) { return raid.raidTemplateId == raidId; });
            if (info == null)
            {
                info = RaidModelLocator.Instance.EliteRaidInfos.Find(delegate(RaidInfoData raid) { return raid.raidTemplateId == raidId; });
            }
            // recieveReward is a bit mask with one bit per difficulty: difficulty 1 sets bit value
            // 1 and difficulty 3 sets 4. A mask of 1 with difficulty 2 gives 1 | 2 = 3. Because
            // the bit is OR-ed in, a repeated message leaves the mask unchanged.
            info.recieveReward |= (int)Math.Pow(2, difficulty - 1);
            NotificationManager.Instance.Notify(NotificationType.GC_RAID_RECEIVE_REWARDS_SUCC, raidId, difficulty);
        }

        public static void GC_RAID_CLEAR_REWARDS(List<DropInfoData> dropInfo, List<int> dropGroup, int exp, string extraInfo)
        {
            // Forwards the clear rewards as received; no model state is changed.
            NotificationManager.Instance.Notify(NotificationType.GC_RAID_CLEAR_REWARDS, dropInfo, dropGroup, exp);
        }

        public static void GC_RAID_UPDATE_STAGE_STAR(int stageId, int star, string extraInfo)
        {
            // The raid template's RaidType chooses between the normal and the elite raid list.
            // Raid types other than Normal and Elite change no model state but still get the
            // notification at the end.
            RaidStageTemplate stageTemp = RaidManager.Instance.GetRaidStageTemplate(stageId);
            int raidId = stageTemp.RaidId;
            int raidType = RaidManager.Instance.GetRaidTemplate(raidId).RaidType;
            if (raidType == (int)RaidConstent.PveBattleType.Normal)
            {
                // Set on BattleResultNeed before any record lookup, so it holds the incoming value
                // even when that value is lower than the stored best.
                RaidModelLocator.Instance.BattleResultNeed.Star = star;
                RaidInfoData info = RaidModelLocator.Instance.NormalRaidInfos.Find(delegate(RaidInfoData raid) { return raid.raidTemplateId == stageTemp.RaidId; });
                if (info != null)
                {
                    RaidStageInfoData stage = info.stageInfo.Find(delegate(RaidStageInfoData stageData) { return stageData.stageTempId == stageId; });
                    if (stage != null)
                    {
                        // A stored stage with 0 stars counts as not yet cleared, so only its first
                        // starred result advances CurMissionId to the stage's NextStageId.
                        if (stage.star == 0 && star > 0)
                        {
                            RaidManager.Instance.CurMissionId = stageTemp.NextStageId;
                        }
                        // Stars only rise: a stored 3 with an incoming 2 stays at 3.
                        if (stage.star < star)
                        {
                            stage.star = (byte)star;
                        }
                    }
                    else
                    {
                        // A stage with no record yet is treated as a first clear, and its new
                        // record starts with todayFinishTimes 1.
                        RaidManager.Instance.CurMissionId = stageTemp.NextStageId;
                        info.stageInfo.Add(new RaidStageInfoData() { stageTempId = stageId, star = (byte)star, todayFinishTimes = 1 });
                    }
                }
                else
                {
                    // There is no record for this raid at all, so a new raid entry is created that
                    // holds only this stage.
                    RaidManager.Instance.CurMissionId = stageTemp.NextStageId;
                    RaidModelLocator.Instance.NormalRaidInfos.Add(new RaidInfoData() { raidTemplateId = raidId, stageInfo = new List<RaidStageInfoData>() { new RaidStageInfoData() { stageTempId = stageId, star = (byte)star, todayFinishTimes = 1 } } });
                }
            }
            else if (raidType == (int)RaidConstent.PveBattleType.Elite)
            {
                // Mirrors the normal branch, but works on EliteRaidInfos and CurEliteMissionId.
                RaidModelLocator.Instance.BattleResultNeed.Star = star;
                RaidInfoData info = RaidModelLocator.Instance.EliteRaidInfos.Find(delegate(RaidInfoData raid) { return raid.raidTemplateId == stageTemp.RaidId; });
                if (info != null)
                {
                    RaidStageInfoData stage = info.stageInfo.Find(delegate(RaidStageInfoData stageData) { return stageData.stageTempId == stageId; });
                    if (stage != null)
                    {
                        if (stage.star == 0 && star > 0)
                        {
                            RaidManager.Instance.CurEliteMissionId = stageTemp.NextStageId;
                        }
                        if (stage.star < star)
                        {
                            stage.star = (byte)star;
                        }
                    }
                    else
                    {
                        RaidManager.Instance.CurEliteMissionId = stageTemp.NextStageId;
                        info.stageInfo.Add(new RaidStageInfoData() { stageTempId = stageId, star = (byte)star, todayFinishTimes = 1 });
                    }
                }
                else
                {
                    RaidManager.Instance.CurEliteMissionId = stageTemp.NextStageId;
                    RaidModelLocator.Instance.EliteRaidInfos.Add(new RaidInfoData() { raidTemplateId = raidId, stageInfo = new List<RaidStageInfoData>() { new RaidStageInfoData() { stageTempId = stageId, star = (byte)star, todayFinishTimes = 1 } } });
                }
            }
            NotificationManager.Instance.Notify(NotificationType.GC_RAID_UPDATE_STAGE_STAR, stageId, star);
        }

        public static void GC_RAID_UPDATE_BUY_TIMES(int updateTimes, string extraInfo)
        {
            // Each purchase adds one to the remaining activity count, while the buy count is
            // overwritten with the absolute value sent. GC_RAID_ACTIVITY_UPDATE_TIMES instead
            // overwrites the remaining count directly.
            RaidModelLocator.Instance.ActivityRestTimes++;
            RaidModelLocator.Instance.ActivityBuyTimes = updateTimes;
            NotificationManager.Instance.Notify(NotificationType.GC_RAID_UPDATE_BUY_TIMES, updateTimes);
        }

        public static void GC_RAID_ENTER_FAIL(int battleType, int raidType, string extraInfo)
        {
            // Marks the shared battle status as failed before listeners are told.
            BattleResult.CurBattleStatus = BattleResult.BATTLESTATUS.FAIL;
            NotificationManager.Instance.Notify(NotificationType.GC_RAID_ENTER_FAIL, battleType, raidType);
        }

        public static void GC_RAID_ACTIVITY(List<RaidActivityInfoData> activityInfo, string extraInfo)
        {
            // Stores the received list object itself rather than a copy.
            RaidModelLocator.Instance.ActivityInfoDatas = activityInfo;
            NotificationManager.Instance.Notify(NotificationType.GC_RAID_ACTIVITY, activityInfo);
        }

        public static void GC_RAID_ACTIVITY_UPDATE_TIMES(int times, string extraInfo)
        {
            RaidModelLocator.Instance.ActivityRestTimes = times;
            NotificationManager.Instance.Notify(NotificationType.GC_RAID_ACTIVITY_UPDATE_TIMES, times);
        }

        public static void GC_RAID_UPDATE_MINGJIANG_FINISH(int mingjiangStageId, string extraInfo)
        {
            // Appends the cleared stage id as given. It then points CurFamousMissionId at that
            // stage template's NextStageId, and no notification is sent.
            RaidModelLocator.Instance.FamousClearId.Add(mingjiangStageId);
            RaidManager.Instance.CurFamousMissionId = RaidManager.Instance.GetRaidStageTemplate(mingjiangStageId).NextStageId;
        }

        public static void GC_RAID_EXTRA_REWARD(int itemTemplateId, int itemCount, int yuanbao, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_RAID_EXTRA_REWARD, itemTemplateId, itemCount, yuanbao);
        }

        public static void GC_RAID_RECEIVE_STAGE_REWARDS_SUCC(int stageId, string extraInfo)
        {
            List<int> rewardStageIds = RaidModelLocator.Instance.StageRewardInfo;
            // Keeps StageRewardInfo free of repeats when the same stage id arrives twice.
            if (!rewardStageIds.Contains(stageId))
            {
                rewardStageIds.Add(stageId);
            }
            NotificationManager.Instance.Notify(NotificationType.GC_RAID_RECEIVE_STAGE_REWARDS_SUCC, stageId);
        }

        public static void GC_RAID(List<RaidInfoData> raidInfoNormal, List<RaidInfoData> raidInfoElite, List<RaidStageResetInfoData> stageResetInfo, List<RaidStageFinishTimesInfoData> stageFinishTimesInfo, List<int> mingjiangClearId, int mingjiangRestTimes, List<int> stageRewardInfo, int activityRestTimes, string extraInfo)
        {
            // Full raid snapshot: each list is stored by reference, replacing the previous one.
            RaidModelLocator.Instance.NormalRaidInfos = raidInfoNormal;
            RaidModelLocator.Instance.EliteRaidInfos = raidInfoElite;
            RaidModelLocator.Instance.ResetInfoDatas = stageResetInfo;
            RaidModelLocator.Instance.FamousClearId = mingjiangClearId;
            RaidModelLocator.Instance.MingJiangRestTimes = mingjiangRestTimes;
            RaidModelLocator.Instance.StageRewardInfo = stageRewardInfo;
            RaidModelLocator.Instance.ActivityRestTimes = activityRestTimes;

            // The dictionary is cleared and refilled rather than replaced. The fill order matters,
            // because a later write overwrites an earlier one for the same stage: normal stage
            // counts first, then elite, then stageFinishTimesInfo. A stage with todayFinishTimes 2
            // in the normal list and finishTimes 3 in stageFinishTimesInfo ends at 3.
            RaidModelLocator.Instance.StageFinishedTimes.Clear();
            foreach (RaidInfoData info in raidInfoNormal)
            {
                foreach (RaidStageInfoData data in info.stageInfo)
                {
                    UpdateFinishTimes(data.stageTempId, data.todayFinishTimes);
                }
            }
            foreach (RaidInfoData info in raidInfoElite)
            {
                foreach (RaidStageInfoData data in info.stageInfo)
                {
                    UpdateFinishTimes(data.stageTempId, data.todayFinishTimes);
                }
            }
            for (int i = 0; i < stageFinishTimesInfo.Count; i++)
            {
                RaidStageFinishTimesInfoData data = stageFinishTimesInfo[i];
                UpdateFinishTimes(data.stageTempId, data.finishTimes);
            }

            NotificationManager.Instance.Notify(NotificationType.GC_RAID, raidInfoNormal, raidInfoElite, stageResetInfo, stageFinishTimesInfo, mingjiangClearId, mingjiangRestTimes, stageRewardInfo, activityRestTimes);
        }

        public static void GC_RAID_NORMAL_RESET_TIMES(int stageId, int todayResetTimes, string extraInfo)
        {
            // Creates the reset list if none is stored, then inserts or updates this stage's reset
            // count.
            List<RaidStageResetInfoData> infos = RaidModelLocator.Instance.ResetInfoDatas;
            if (infos == null)
            {
                RaidModelLocator.Instance.ResetInfoDatas = new List<RaidStageResetInfoData>();
                infos = RaidModelLocator.Instance.ResetInfoDatas;
            }
            RaidStageResetInfoData info = infos.Find(delegate(RaidStageResetInfoData data) { return data.stageTempId == stageId; });
            if (info != null)
            {
                info.todayResetTimes = todayResetTimes;
            }
            else
            {
                infos.Add(new RaidStageResetInfoData() { stageTempId = stageId, todayResetTimes = todayResetTimes });
            }
            // The stage's raid and stage records are looked up in NormalRaidInfos only, and that
            // stage's todayFinishTimes is set to 0.
            int raidId = RaidManager.Instance.GetRaidStageTemplate(stageId).RaidId;
            RaidInfoData raidInfo = RaidModelLocator.Instance.NormalRaidInfos.Find(delegate(RaidInfoData raid) { return raid.raidTemplateId == raidId; });
            RaidStageInfoData stageInfo = raidInfo.stageInfo.Find(delegate(RaidStageInfoData stage) { return stage.stageTempId == stageId; });
            stageInfo.todayFinishTimes = 0;
            NotificationManager.Instance.Notify(NotificationType.GC_RAID_NORMAL_RESET_TIMES, stageId, todayResetTimes);
        }

        public static void GC_RAID_UPDATE_FINISH_TIMES(int stageTempId, int finishTimes, string extraInfo)
        {
            UpdateFinishTimes(stageTempId, finishTimes);
            NotificationManager.Instance.Notify(NotificationType.GC_RAID_UPDATE_FINISH_TIMES, stageTempId, finishTimes);
        }

        /// <summary>
        /// Inserts or overwrites one stage's finish count in StageFinishedTimes. The GC_RAID
        /// rebuild and the single-stage update both use it.
        /// </summary>
        private static void UpdateFinishTimes(int stageTempId, int finishTimes)
        {
            Dictionary<int, int> dic = RaidModelLocator.Instance.StageFinishedTimes;
            if (dic.ContainsKey(stageTempId))
            {
                dic[stageTempId] = finishTimes;
            }
            else
            {
                dic.Add(stageTempId, finishTimes);
            }
        }

        public static void GC_RAID_DROP_JIANGHUN_INFO(int dropJianghun, int dropShenhun, string extraInfo)
        {
            // Adds the drop counts to the same BattleResultNeed object that GC_RAID_DROP_INFO
            // fills; nothing is notified.
            RaidConstent.BattleResultNeedData needData = RaidModelLocator.Instance.BattleResultNeed;
            needData.DropJianghun = dropJianghun;
            needData.DropShenhun = dropShenhun;
        }

        public static void GC_RAID_DAILY_RESULT(int totalDamage, int totalRound, int dropMode, int dropType, int dropTemplateId, int dropCount, int dropExtraCount, string extraInfo)
        {
            // Copies every field into DailyResultNeedData before notifying, so listeners can read
            // either the arguments or the model.
            RaidConstent.DailyBattleResultNeedData data = RaidModelLocator.Instance.DailyResultNeedData;
            data.TotalDamage = totalDamage;
            data.TotalRound = totalRound;
            data.DropMode = dropMode;
            data.DropType = dropType;
            data.DropTemplateId = dropTemplateId;
            data.DropCount = dropCount;
            data.DropExtraCount = dropExtraCount;
            NotificationManager.Instance.Notify(NotificationType.GC_RAID_DAILY_RESULT, totalDamage, totalRound, dropMode, dropType, dropTemplateId, dropCount, dropExtraCount);
        }

        public static void GC_RAID_RANK(int raidType, List<RaidRankData> rank, int selfRank, string extraInfo)
        {
            // Rank data is forwarded only and not stored.
            NotificationManager.Instance.Notify(NotificationType.GC_RAID_RANK, raidType, rank, selfRank);
        }

        public static void GC_UNIQUE_INFO(int stat, UniqueInfoDataData uniqueInfo, string extraInfo)
        {
            UniqueInfo = uniqueInfo;
            NotificationManager.Instance.Notify(NotificationType.GC_UNIQUE_INFO, stat, uniqueInfo);
        }

        public static void GC_UNIQUE_RESET(int resetCount, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_UNIQUE_RESET, resetCount);
        }

        public static void GC_UNIQUE_COMBAT(byte operType, bool win, int curLevelTotalStar, bool isPassLevel, List<RewardResultData> rewardResult, string extraInfo)
        {
            // Both statics are set first, whatever the operType. operType 2 posts GC_UNIQUE_SWEEP,
            // and operType 1 posts GC_GET_REWARD_OPENPANEL only when win is true. A lost operType
            // 1, or any other value, posts nothing.
            RewardResult = rewardResult;
            UniqueBattleWin = win;
            if (operType == 2)
            {
                NotificationManager.Instance.Notify(NotificationType.GC_UNIQUE_SWEEP, rewardResult, curLevelTotalStar);
            }
            else if (operType == 1 && win)
            {
                NotificationManager.Instance.Notify(NotificationType.GC_GET_REWARD_OPENPANEL, curLevelTotalStar, isPassLevel, rewardResult);
            }
        }

        public static void GC_RAID_DOUBLE(string extraInfo)
        {
            // Only sets the flag. Nothing in this class clears it, and no notification is sent.
            RaidModelLocator.Instance.isResDouble = true;
        }

        public static void GC_UNIQUE_FLOOR_FINISH(int starCount, string extraInfo)
        {
            // Sets the finish flag and the final star count without notifying.
            RaidModelLocator.Instance.isFinish = true;
            RaidModelLocator.Instance.TheEndStarCount = starCount;
        }
    }
}
