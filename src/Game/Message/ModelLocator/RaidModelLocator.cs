/*
 * Holds raid progress: normal and elite stage info, reset records, activity and faction raid info,
 * per-stage finished counts, battle-result data, and the tree level and exp. The instance comes
 * from SingletonProvider, and Reset calls its Clear. Setting TreeLvl or TreeExp sends a
 * notification through NotificationManager with the new value. Assign through those properties
 * rather than the backing fields so listeners stay in step. The rest-times query combines
 * StageFinishedTimes with the stage template's daily limit from RaidManager.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.ModelLocator
{
    public class RaidModelLocator : Model
    {
        public List<int> StageRewardInfo;//关卡首通奖励领取获得，第一位是关卡Id，后面的数据成对出现，rewardId,及领取状态
        public List<RaidInfoData> NormalRaidInfos = new List<RaidInfoData>();
        public List<RaidInfoData> EliteRaidInfos = new List<RaidInfoData>();
        public List<int> FamousClearId = new List<int>();
        public List<RaidStageResetInfoData> ResetInfoDatas = new List<RaidStageResetInfoData>();
        public List<RaidActivityInfoData> ActivityInfoDatas = new List<RaidActivityInfoData>();
        public List<FactionRaidInfo> FactionRaidInfos = new List<FactionRaidInfo>();//剑魂关卡信息profund

        public RaidConstent.BattleResultNeedData BattleResultNeed = new RaidConstent.BattleResultNeedData();
        public RaidConstent.DailyBattleResultNeedData DailyResultNeedData = new RaidConstent.DailyBattleResultNeedData();

        public Dictionary<int, int> StageFinishedTimes = new Dictionary<int, int>();
        public Dictionary<int, int> EliteFinishedTimes = new Dictionary<int, int>();

        public static RaidModelLocator Instance
        {
            get
            {
                return SingletonProvider<RaidModelLocator>.Instance;
            }
        }

        public void Reset()
        {
            SingletonProvider<RaidModelLocator>.Clear();
        }

        private int treeLvl;
        /// <summary>
        /// 怪物之树等级
        /// </summary>
        public int TreeLvl
        {
            get
            {
                return treeLvl;
            }
            set
            {
                treeLvl = value;
                // Notifies after storing, so a listener that reads TreeLvl sees the new value. It
                // fires on every set, even when the value is unchanged.
                NotificationManager.Instance.Notify(NotificationType.GC_RAID_TREE_LVL_CHANGED, value);
            }
        }

        private int treeExp;
        /// <summary>
        /// 怪物之树的经验
        /// </summary>
        public int TreeExp
        {
            get
            {
                return treeExp;
            }
            set
            {
                treeExp = value;
                NotificationManager.Instance.Notify(NotificationType.GC_RAID_TREE_EXP_CHANGED, treeExp);
            }
        }

        /// <summary>
        /// 今日武将副本挑战次数
        /// </summary>
        public int MingJiangRestTimes
        {
            get;
            set;
        }

        //今日活动副本挑战次数
        public int ActivityRestTimes
        {
            get;
            set;
        }

        public int ActivityBuyTimes;

        /// <summary>
        /// 获取某个副本已完成的次数
        /// </summary>
        /// <param name="stageId"></param>
        /// <returns></returns>
        public int GetFinishedTimes(int stageId)
        {
            int finishedTimes;
            // TryGetValue leaves 0 for a stage with no entry, so unknown stages count as not yet
            // finished today.
            StageFinishedTimes.TryGetValue(stageId, out finishedTimes);
            return finishedTimes;
        }

        /// <summary>
        /// 获取某个副本剩余的完成次数
        /// </summary>
        /// <param name="stageId"></param>
        /// <returns></returns>
        public int GetRestTimesByStageId(int stageId)
        {
            // Rest count is the daily limit minus the finished count; for example, limit 5 with 2
            // finished gives 3. A stored -1 counts as no finishes and returns the full limit. The
            // template is used without a null check, so stageId needs a template.
            int finishedTimes = GetFinishedTimes(stageId);
            int limitTime = RaidManager.Instance.GetRaidStageTemplate(stageId).DailyLimitTimes;
            if (-1 == finishedTimes)
            {
                return limitTime;
            }
            return limitTime - finishedTimes;
        }

        /// <summary>
        /// 获取某个关卡已经重置的次数
        /// </summary>
        /// <param name="stageId"></param>
        /// <returns></returns>
        public int GetNormalResetTimes(int stageId)
        {
            // Returns 0 when the list is null or no record matches. Otherwise it returns today's
            // reset count from the first record whose stageTempId equals stageId.
            int restTimes = 0;
            if (ResetInfoDatas == null)
            {
                return restTimes;
            }
            RaidStageResetInfoData resetInfoData = ResetInfoDatas.Find(data => data.stageTempId == stageId);
            if (resetInfoData == null)
            {
                return restTimes;
            }
            restTimes = resetInfoData.todayResetTimes;
            return restTimes;
        }

        private int theEndStarCount;
        /// <summary>
        /// 无人区副本的总星数
        /// </summary>
        public int TheEndStarCount
        {
            get
            {
                return theEndStarCount;
            }
            set
            {
                theEndStarCount = value;
            }
        }
        /// <summary>
        /// 是否否双倍结算
        /// </summary>
        public bool isResDouble = false;
        /// <summary>
        /// 是否时副本最后一关通关
        /// </summary>
        public bool isFinish = false;
        /// <summary>
        /// 是否有独头战斗失败
        /// </summary>
        public bool isUniqueBattleLose = false;
    }
}
