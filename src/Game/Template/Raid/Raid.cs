/*
 * Declares the Raid data: thirteen int-keyed dictionaries on Raid, each holding one record type,
 * with small value records nested in lists inside some of them. Records refer to each other only
 * through stored ints such as RaidId, NextStageId and the First...StageId fields of
 * RaidBaseTemplate, so following a link means another dictionary lookup. The Dictionary indexer
 * throws KeyNotFoundException for an absent key, while TryGetValue returns false.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Template.reward;

namespace Assets.Scripts.Game.Template.Raid
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Raid.json.
    /// </summary>
    public class Raid
    {
        public Dictionary<int, DamangeRewardTemplate> DamangeTmpls = new Dictionary<int, DamangeRewardTemplate>();
        public Dictionary<int, GuildRaidBuyTimesTemplate> GuildBuyTimesTmpls = new Dictionary<int, GuildRaidBuyTimesTemplate>();
        public Dictionary<int, GuildRaidInspireTemplate> GuildInspireTmpls = new Dictionary<int, GuildRaidInspireTemplate>();
        public Dictionary<int, GuildRaidBaseTemplate> GuildRadBaseTmpls = new Dictionary<int, GuildRaidBaseTemplate>();
        public Dictionary<int, GuildRaidRandomEventTemplate> GuildRandomEventTmpls = new Dictionary<int, GuildRaidRandomEventTemplate>();
        public Dictionary<int, PassConditionTemplate> PassConditionTmpls = new Dictionary<int, PassConditionTemplate>();
        public Dictionary<int, RaidActivityTemplate> RaidActivityTmpls = new Dictionary<int, RaidActivityTemplate>();
        public Dictionary<int, RaidBaseTemplate> RaidBaseTmpls = new Dictionary<int, RaidBaseTemplate>();
        public Dictionary<int, RaidBuyTimesTemplate> RaidBuyTimesTmpls = new Dictionary<int, RaidBuyTimesTemplate>();
        public Dictionary<int, RaidStageTemplate> RaidStageTmpls = new Dictionary<int, RaidStageTemplate>();
        public Dictionary<int, RaidTemplate> RaidTmpls = new Dictionary<int, RaidTemplate>();
        public Dictionary<int, RoundRewardTemplate> RoundTmpls = new Dictionary<int, RoundRewardTemplate>();
        public Dictionary<int, UniqueRewardCritTemplate> UniqueRewardCritTmpls = new Dictionary<int, UniqueRewardCritTemplate>();
    }

    public class RaidTemplate
    {
        /// <summary>
        /// These three lists start empty at construction, so a record that never has them assigned
        /// can still be looped over without a null check.
        /// </summary>
        public List<int> AllStarRewardItem = new List<int>();
        public int Chapter;
        public string FinishRaidWord;
        public int FristFinishReward;
        public int Icon;
        public int Id;
        public int MapId;
        public List<int> OpenGuildSkillIdList = new List<int>();
        public int OpenLvl;
        /// <summary>
        /// A list rather than a single id, so a raid can name several preceding stages or none.
        /// </summary>
        public List<int> PreStageId = new List<int>();
        public string RaidDesc;
        public string RaidName;
        public int RaidType;
        public string TheySayWhat;
    }

    public class RaidStageTemplate
    {
        public int BattleAddGuildContribution;
        public int BoxX;
        public int BoxY;
        /// <summary>
        /// Each element pairs a condition Type with its Param; the list may hold any number of
        /// them, including none.
        /// </summary>
        public List<PassConditionAndParam> ConditionAndParam = new List<PassConditionAndParam>();
        public int CostEnergy;
        public string Cry;
        public int DailyLimitTimes;
        /// <summary>
        /// Kept apart from DifficultyGroup; nothing in this class keeps it equal to
        /// DifficultyGroup.Count.
        /// </summary>
        public int DifficultyCount;
        public List<DifficultyGrop> DifficultyGroup = new List<DifficultyGrop>();
        public int DisplayDrop;
        public float DisplayRate;
        /// <summary>
        /// DropHunyu and DropSpirit are strings while DropSilver is an int, so any splitting or
        /// parsing of the two strings is left to the reader.
        /// </summary>
        public string DropHunyu;
        public int DropSilver;
        public string DropSpirit;
        public int ExpMultiply;
        public int FirstFinishGiveYuanbao;
        public int Id;
        public int KillAddGuildContribution;
        /// <summary>
        /// MapX and MapY are floats while BoxX and BoxY are ints, so only the map position can hold
        /// fractional values.
        /// </summary>
        public float MapX;
        public float MapY;
        public string ModelId;
        public int NextStageId;
        public int RaidId;
        public string SayAfterBattle;
        public string SayBeforeBattle;
        public string SayInBattle;
        public int StageBox;
        public string StageName;
        public int StageType;
        public int UniqueStageIndex;
        public string Voice;
    }

    public class RaidActivityTemplate
    {
        public string Desc;
        public int DropBaseCount;
        public int DropCoff;
        public int DropItemTemplateId;
        public int DropItemType;
        public int DropMax;
        /// <summary>
        /// DropMin and DropMax are two independent ints; nothing here checks that DropMin is not
        /// above DropMax.
        /// </summary>
        public int DropMin;
        public int DropMode;
        public string FuncIcon;
        public string Icon;
        public int Id;
        /// <summary>
        /// A float, unlike the int counts around it.
        /// </summary>
        public float MaxRound;
        public string Name;
        public int OpenVipLimit;
        public int RaidId;
    }

    public class UniqueRewardCritTemplate
    {
        public string Desc;
        public int Id;
    }

    public class RaidBaseTemplate
    {
        public int DailyFreeResetCount;
        public int FirstEliteStageId;
        public int FirstGuildRaidStageId;
        public int FirstMingjiangStageId;
        public int FirstShishiStageId;
        public int FirstStageId;
        /// <summary>
        /// Read by index; an index at or past Count throws ArgumentOutOfRangeException, so the data
        /// needs an entry for every index a reader may ask for.
        /// </summary>
        public List<int> ResetCost = new List<int>();
        public List<UniqueBaseReward> UniqueBaseRewardCfgs = new List<UniqueBaseReward>();
        public int UniqueFirstStageId;
        public int WorldBossBattleCold;
    }

    public class RaidBuyTimesTemplate
    {
        public int DailyRaidBuyCost;
        public int MainLineBuyCost;
    }

    public class GuildRaidBaseTemplate
    {
        /// <summary>
        /// Both times are raw strings; any parsing or time zone handling happens outside this
        /// class.
        /// </summary>
        public string EndTime;
        public string StartTime;
    }

    public class GuildRaidBuyTimesTemplate
    {
        public int Cost;
    }

    public class GuildRaidInspireTemplate
    {
        public int AddContribution;
        public int CostMoneyCount;
        public int CostMoneyType;
        public string Desc;
    }

    public class GuildRaidRandomEventTemplate
    {
        /// <summary>
        /// Cost and reward use the same RewardInfo element type from the reward namespace, so both
        /// sides are described in one shape.
        /// </summary>
        public List<RewardInfo> ExchangeCost = new List<RewardInfo>();
        public List<RewardInfo> GiveReward = new List<RewardInfo>();
    }

    public class DamangeRewardTemplate
    {
        public int ExtraReward;
        /// <summary>
        /// An int, so a total above 2,147,483,647 cannot be stored here.
        /// </summary>
        public int TotalDamange;
        public int DailyActivityId;
    }

    public class RoundRewardTemplate
    {
        /// <summary>
        /// Each element pairs an ActivityId with a Reward value; the list keeps the given order and
        /// any duplicates.
        /// </summary>
        public List<DailyRaidRewardTemp> DailyRaidReward = new List<DailyRaidRewardTemp>();
    }

    public class DifficultyGrop
    {
        public int DropHeroSpirit;
        public int DropSilver;
        public int RecomPower;
    }

    public class PassConditionAndParam
    {
        public int Param;
        public int Type;
    }

    public class UniqueBaseReward
    {
        /// <summary>
        /// Three independent ints; the record carries no key of its own and is reached in this code
        /// through RaidBaseTemplate.UniqueBaseRewardCfgs.
        /// </summary>
        public int Prestige;
        public int Sliver;
        public int Star;
    }

    public class DailyRaidRewardTemp
    {
        public int ActivityId;
        public int Reward;
    }
}
