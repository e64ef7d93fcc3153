/*
 * Declares the Guild data as eight int-keyed dictionaries and one single GuildTemplate.
 * GuildBuyTimesCost serves two dictionaries, GuildBuyCollectionTimesTemplate and
 * GuildSmallHarvestTemplate, so a change to that class changes both. Records point at each other
 * through plain ints such as BuildingId and RaidId. GuildTemplate and
 * GuildBuildingLevelUpTemplate.BuildingEffect start null.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.guild
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Guild.json.
    /// </summary>
    public class Guild
    {
        public Dictionary<int, GuildBuildingConfigTemplate> GuildBuildingConfigTemplates = new Dictionary<int, GuildBuildingConfigTemplate>();
        public Dictionary<int, GuildBuildingLevelUpTemplate> GuildBuildingLevelUpTemplates = new Dictionary<int, GuildBuildingLevelUpTemplate>();
        /// <summary>
        /// Same record type as GuildSmallHarvestTemplate below; entries of the two are told apart
        /// only by which dictionary holds them.
        /// </summary>
        public Dictionary<int, GuildBuyTimesCost> GuildBuyCollectionTimesTemplate = new Dictionary<int, GuildBuyTimesCost>();
        public Dictionary<int, GuildConstructionTemplate> GuildConstructionTemplates = new Dictionary<int, GuildConstructionTemplate>();
        public Dictionary<int, GuildFlagTemplate> GuildFlagTemplate = new Dictionary<int, GuildFlagTemplate>();
        public Dictionary<int, GuildGrainfieldConfigTemplate> GuildGrainfieldConfigTemplates = new Dictionary<int, GuildGrainfieldConfigTemplate>();
        public Dictionary<int, GuildSkillTemplate> GuildSkillTemplate = new Dictionary<int, GuildSkillTemplate>();
        public Dictionary<int, GuildBuyTimesCost> GuildSmallHarvestTemplate = new Dictionary<int, GuildBuyTimesCost>();
        /// <summary>
        /// Not initialized, so this stays null until assigned; unlike the dictionaries above, it
        /// holds one record, not a keyed set.
        /// </summary>
        public GuildTemplate GuildTemplate;
    }

    public class GuildBuildingLevelUpTemplate
    {
        /// <summary>
        /// Null until assigned, since no initializer creates it.
        /// </summary>
        public GuildBuildingEffect BuildingEffect;
        public int BuildingLevel;
        public int BuildingLevelUpNeedContrib;
        public int BuildingId;
    }

    public class GuildGrainfieldConfigTemplate
    {
        /// <summary>
        /// Plain ints; this class applies no limit using CollectionTimesMax or ExpMax.
        /// </summary>
        public int CollectionTimesMax;
        public int ExpMax;
        public int GuildProvisonsBonus;
        public int PersonalHonorBonus;
        public int Level;
    }

    public class GuildBuildingConfigTemplate
    {
        public string BuildingName;
        public int NeedGuildLevel;
        public int NeedPersonalLevel;
    }

    public class GuildFlagTemplate
    {
        public string FlagIcon;
        public int FlagId;
        public int FlagLevel;
    }

    public class GuildSkillTemplate
    {
        public int IconId;
        public int NeedGuildContrib;
        public int NeedGuildLevel;
        public int NeedPersonalContrib;
        /// <summary>
        /// RaidId is a plain int; this class does not check that a matching raid entry exists.
        /// </summary>
        public int RaidId;
        public string SkillDesc;
        public string SkillName;
        public int SkillId;
        public int SkillLv;
    }

    public class GuildTemplate
    {
        public int AfterJoinedHours;
        public int BigHarvestAddTimes;
        public int BigHarvestNeedGold;
        public int BigHarvestNeedVipLv;
        public int CreateGuildNeedLevel;
        public int GiveProvisionsCD;
        public int Glod;
        public int GranaryOpenNeedLevel;
        /// <summary>
        /// GuanGongStartTime and GuanGongEndTime are ints, while time fields elsewhere, such as
        /// GuildRaidBaseTemplate.StartTime, are strings.
        /// </summary>
        public int GuanGongEndTime;
        public int GuanGongStartTime;
        public int GuildReNameNeedGold;
        public int GuildShopMysteryTime;
        public int GuildSkillOpenLv;
        public int GuildSkillResetCost;
        public int ImpeachNeedGold;
        public int RefreshGuildQuestNeedGold;
        public int Silver;
        public int TodayFinishCount;
        public int TodayWorshipNeedContrib;
        public int TodayWorshipNeedCurrencyGold;
    }

    public class GuildConstructionTemplate
    {
        public int CurrencyGold;
        public int CurrencyType;
        public int GuildContrib;
        public int Id;
        public int NeedVipLv;
        public int PersonContrib;
    }

    public class GuildBuyTimesCost
    {
        /// <summary>
        /// Three independent ints; the class holds no key of its own and relies on the dictionary
        /// key to tell entries apart.
        /// </summary>
        public int NeedGuildContrib;
        public int Times;
        public int Yuanbao;
    }

    public class GuildBuildingEffect
    {
        /// <summary>
        /// Both effect parameters are strings, so any numeric reading of them needs parsing by the
        /// code that uses them.
        /// </summary>
        public string Param1st;
        public string Param2st;
    }
}
