/*
 * Defines two small data classes and the guild state holder. GuildModelLocator does not use
 * SingletonProvider; it keeps its own lazily created static instance, which Reset drops. Most
 * members are public fields covering the guild, contributions, buildings, quests, faction raid and
 * faction war, which other code reads and writes. The only logic here is the member-count
 * adjustments and levelUpLimit, which asks GuildManager each time.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Manager;

using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.Message.ModelLocator
{
	/// <summary>
	/// Pairs a title level with a reward id; GuanGongRewardList holds these pairs.
	/// </summary>
	public class GuanGongRewardItemData
    {
        public int titleLv;
        public int rewardId;
    }

    public class FactionRaidInfo
    {
        public int currentRaidId;
		public int currentStageId;
		public List<MonsterMsgInfoData> currentStageMonsters;

        /// <summary>
        /// Stores the caller's list reference, so later changes to that list show up here.
        /// </summary>
        public FactionRaidInfo(int currentRaidId, int currentStageId, List<MonsterMsgInfoData> currentStageMonsters)
        {
            this.currentRaidId = currentRaidId;
            this.currentStageId = currentStageId;
            this.currentStageMonsters = currentStageMonsters;
        }
    }
	/// <summary>
	/// Does not derive from Model, unlike the other locators.
	/// </summary>
	public class GuildModelLocator
	{
        private static GuildModelLocator instance = null;
        public static GuildModelLocator Singleton
		{
			get
			{
				// Created on first access.
				if (instance == null)
				{
					instance = new GuildModelLocator();
				}
				return instance;
			}
		}
		
		/// <summary>
		/// Only clears the static reference, so code still holding the old instance keeps seeing
		/// its old data.
		/// </summary>
		public void Reset()
		{
			instance = null;
		}
		
		public List<GuanGongRewardItemData> GuanGongRewardList;
		
		public List<GuildData> guildDatas = new List<GuildData>();
		/// <summary>
		/// The current guild record; AddGuildMemberNum and ReduGuildMemberNum change its member
		/// count.
		/// </summary>
		public GuildData guidData = new GuildData();

		public int curTotalContirb;
		
		public int curSelfContirb;
		
		public int curWeekContrib;
		
		public bool isGuidMemeber;
		
		public int GuildRank = -1;
		
		public List<GuildBuildingData> GuildBuildingDatas = new List<GuildBuildingData>();
				
		public string Announcement;
		
		public string GuildName;
		
		/// <summary>
		/// Both UUID fields start at -1.
		/// </summary>
		public long ApplyRoleUUID = -1;
		
		public long QuiteRoleUUID = -1;

		public List<GuildQuestInfoMsg> guildQuestInfoMsgs = new List<GuildQuestInfoMsg>();

		public int canFinishCount;
		
		public int selectedCount;

		public CommonItemData selectedItemData;
		
		public bool isFromMission;

		public int contribType;
		
		public Dictionary<int, byte> buildingTypeAndUpLevelDic = new Dictionary<int, byte>();

        /// <summary>
        /// Computed on every read from GuildManager, not stored.
        /// </summary>
        public int levelUpLimit
        {
            get
            {
                return GuildManager.Singleton.LevelUpLimit();
            }
        }

		public int ApplySortType;
		
		/// <summary>
		/// Increments only below capacity. For example, 29 of 30 becomes 30, while 30 of 30 stays
		/// unchanged.
		/// </summary>
		public void AddGuildMemberNum()
		{
			if (guidData.curMemberNum < guidData.curMemberCapacity)
			{
					guidData.curMemberNum += 1;
			}
		}

		/// <summary>
		/// Decrements unconditionally, with no check against zero.
		/// </summary>
		public void ReduGuildMemberNum()
		{
			guidData.curMemberNum -= 1;
		}
        public bool IsInFactionScene;
        public int GuildProvisions;
        public int PersonalProvisions;
        public int PersonalHonor;

        public bool OpenGranary;

        public int currentStageId;
        public int currentRaidId;
        
        /// <summary>
        /// Has no initializer and stays null until assigned, unlike AllClearFactionIds, which
        /// starts empty.
        /// </summary>
        public List<int> recievedFristClearRewardIds;
        public List<MonsterMsgInfoData> currentStageMonsters;
		public Dictionary<int, List<GuildMemberRecieveBoxRecordData>> dicFactionBoxInfo = new Dictionary<int, List<GuildMemberRecieveBoxRecordData>>();
		
        /// <summary>
        /// Groups raid id, stage id and monsters, next to the separate currentRaidId,
        /// currentStageId and currentStageMonsters fields. Nothing in this class keeps the two sets
        /// in step.
        /// </summary>
        public FactionRaidInfo factionRaidInfo;

        public List<MonsterMsgInfoData> mosterList = new List<MonsterMsgInfoData>();

        public int eventId;
        public int eventResetTime;

        public int currentInspireId;
        
        public List<KeyValuePairFloatData> inspirePropertiesAdd;
        public List<KeyValuePairFloatData> inspirePropertiesPercent;

        public int buyTimes;
        
        public List<int> dailyFinishedRaidIds;
        public List<int> dailyFinishStageIds;
        
        public List<DropInfoData> FactionDropInfoDatas;

        public bool isKiller;
        public int lastRaidId;
        public int lastStageId;
        public int resetType;

        public List<int> AllClearFactionIds = new List<int>();

        public int maxClearRaidId;

        public long RecoverTime;

        public bool openStatus; 

        // 战争数据
        public int FactionWarCurrentState;
        public int FactionWarGetRes;
        public int FactionWarHonor;
        public int FactionWarCurrentStar;
        public int FactionWarAttackTimes;
        public int FactionWarLeftBuyTimes;
        public int FactionWarBuyCost;

        // 战争进入需求
        public int FactionWarNeedGuildLevel;
        public int FactionWarNeedGuildMembers;
        public int FactionWarNeedGuildWeekContrib;

        // 学习按钮开关
        public bool OpenSkill;

        // 功能开关
        public bool OpenFactionWar;

        public bool FactionWarIconShow;
    }
}
