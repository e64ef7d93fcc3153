/*
 * Holds the hero tables as plain public fields with no logic, each keyed by int. Every list and
 * dictionary field starts empty, so an object built without that data has empty collections rather
 * than null. HeroTrainTemplate.Costs has no initializer and stays null until it is set.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.Hero
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Hero.json.
    /// </summary>
    public class Hero
    {
        public Dictionary<int, HeroConfigTemplate> ConfigTmpls = new Dictionary<int, HeroConfigTemplate>();
        public Dictionary<int, HeroFateTemplate> FateTmpls = new Dictionary<int, HeroFateTemplate>();
        public Dictionary<int, HeroFettersTemplate> FettersTmpls = new Dictionary<int, HeroFettersTemplate>();
        public Dictionary<int, HeroCheerPosition> HeroCheerPositions = new Dictionary<int, HeroCheerPosition>();
        public Dictionary<int, HeroCheerRatio> HeroCheerRatios = new Dictionary<int, HeroCheerRatio>();
        public Dictionary<int, HeroTemplate> HeroTmpls = new Dictionary<int, HeroTemplate>();
        public Dictionary<int, HeroImproveTemplate> ImproveTmpls = new Dictionary<int, HeroImproveTemplate>();
        public Dictionary<int, LeaderImproveTemplate> LeaderImproveTmpls = new Dictionary<int, LeaderImproveTemplate>();
        public Dictionary<int, HeroLevelUpTemplate> LvlUpTmpls = new Dictionary<int, HeroLevelUpTemplate>();
        public Dictionary<int, TeamPostionTemplate> TeamPositionTmpls = new Dictionary<int, TeamPostionTemplate>();
        public Dictionary<int, HeroTrainTemplate> TrainTmpls = new Dictionary<int, HeroTrainTemplate>();
    }

    /// <summary>
    /// Star is the value RefineManager.CheckPurpleHero compares with HeroDefine.REFINE_NOT_STAR to
    /// decide whether to ask for confirmation.
    /// </summary>
    public class HeroTemplate : TemplateBase
    {
        public sbyte AtkType;
        public int AtlasDisplay;
        public int BeEatBaseExp;
        public bool CanAwake;
        public bool CanBeEat;
        public bool CanCompose;
        public int ComposeCount;
        public sbyte Country;
        public bool CurrentRoleTriggerCombos;
        public string Desc;
        public bool ExpHero;
        public List<int> FateCombinSkillIds = new List<int>();
        public List<int> FateSkillIds = new List<int>();
        public List<int> Fetters = new List<int>();
        public int Gender;
        public int Icon;
        public int Id;
        public List<ImproveAddtionTemp> ImproveAddtionProp = new List<ImproveAddtionTemp>();
        /// <summary>
        /// The initial stats are doubles, while the ratio and per-level fields elsewhere in this
        /// file are ints.
        /// </summary>
        public double InitAtk;
        public double InitHp;
        public double InitMagDef;
        public double InitPhyDef;
        public int InitSellPrice;
        public string Model;
        public string Name;
        public int NormalSkillId;
        public int Quality;
        public string SkillVoice;
        public int Star;
        public List<TalentSkillTemp> TalentSkill = new List<TalentSkillTemp>();
        public List<int> TriggerCombosAssistRoleTemplateId = new List<int>();
        public string Voice;
    }

    public class HeroLevelUpTemplate
    {
        /// <summary>
        /// A single list of int values with no other fields.
        /// </summary>
        public List<int> NeedExp = new List<int>();
    }

    public class HeroImproveTemplate
    {
        /// <summary>
        /// Unlike LeaderImproveTemplate, this one has a card count, and it uses MinHeroLevel where
        /// that one uses MinLeaderLevel; both use the same CostTemp pairs.
        /// </summary>
        public int CostCardsCount;
        public int CostSilver;
        public List<CostTemp> CostTemp = new List<CostTemp>();
        public int ImproveLevel;
        public int MinHeroLevel;
        public int Star;
    }

    public class LeaderImproveTemplate
    {
        public int CostSilver;
        public List<CostTemp> CostTemp = new List<CostTemp>();
        public int ImproveLevel;
        public int MinLeaderLevel;
        public int Star;
    }

    public class HeroFettersTemplate
    {
        public string Desc;
        public List<int> FettersParams = new List<int>();
        public int FettersType;
        public int HeroTemplateId;
        public string Name;
    }

    public class TeamPostionTemplate
    {
        public int OpenLevel;
    }

    public class HeroCheerPosition
    {
        public List<int> AddProps = new List<int>();
    }

    public class HeroCheerRatio
    {
        public int AtkRatio;
        public int HpRatio;
        public int MagDefRatio;
        public int PhyDefRatio;
    }

    public class HeroTrainTemplate
    {
        /// <summary>
        /// A single cost object, not a list; it is null until set.
        /// </summary>
        public HeroTrainCost Costs;
    }

    public class HeroConfigTemplate
    {
        public int AwakeStartLevel;
        public int FateItemId;
        public int FateMaxLevel;
        public int FateMinStar;
        public int FatePercent;
        public int ImproveMinStar;
        public int MaxLevel;
        public int TrainItemId;
    }

    public class HeroFateTemplate
    {
        /// <summary>
        /// Each ratio pairs a float UpBound with a description.
        /// </summary>
        public List<HeroFateRatio> HeroFateRatios = new List<HeroFateRatio>();
        public int MaxFateValue;
        public int PerCostCount;
    }

    /// <summary>
    /// Pairs a skill id with the OpenLevel stored beside it.
    /// </summary>
    public class TalentSkillTemp
    {
        public int OpenLevel;
        public int SkillId;
    }

    /// <summary>
    /// The Addtion* fields are doubles and the LevelAdd* fields are ints.
    /// </summary>
    public class ImproveAddtionTemp
    {
        public double AddtionAtk;
        public double AddtionHp;
        public double AddtionMagDef;
        public double AddtionPhyDef;
        public int LevelAddAtk;
        public int LevelAddHp;
        public int LevelAddMagDef;
        public int LevelAddPhyDef;
    }

    /// <summary>
    /// Pairs an item id with a count; both improve templates use it.
    /// </summary>
    public class CostTemp
    {
        public int CostCount;
        public int CostItemId;
    }

    public class HeroFateRatio
    {
        public string Desc;
        public float UpBound;
    }

    public class HeroTrainCost
    {
        public int Gold;
        public int ItemCount;
        public int Silver;
    }
}
