/*
 * Holds the Lingdi tables as plain public fields with no logic, six collections each keyed by int;
 * every list starts empty rather than null.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.Lingdi
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Lingdi.json.
    /// </summary>
    public class Lingdi
    {
        public Dictionary<int, LingdiBaseTemplate> BaseTmpls = new Dictionary<int, LingdiBaseTemplate>();
        public Dictionary<int, LingdiDropTemplate> DropTmpls = new Dictionary<int, LingdiDropTemplate>();
        public Dictionary<int, LingdiTemplate> LingdiTmpls = new Dictionary<int, LingdiTemplate>();
        public Dictionary<int, LingdiPatrolCostTemplate> PatrolCostTmpls = new Dictionary<int, LingdiPatrolCostTemplate>();
        public Dictionary<int, LingdiPatrolTemplate> PatrolTmpls = new Dictionary<int, LingdiPatrolTemplate>();
        public Dictionary<int, LingdiRobotTemplate> RobotTmpls = new Dictionary<int, LingdiRobotTemplate>();
    }

    public class LingdiTemplate
    {
        public int BackGroundId;
        public string BaodongDesc;
        public string Desc;
        public int DisplayDropMingjiang;
        public int DisplayDropTechan;
        public int Id;
        public string Name;
        /// <summary>
        /// NextLingdiId is a plain int; nothing here checks that it is a key of LingdiTmpls.
        /// </summary>
        public int NextLingdiId;
        public int StageId;
        public string ZhenyaDesc;
    }

    public class LingdiBaseTemplate
    {
        public string BaodongHeroModel;
        public int PatrolHeroMinStar;
        public int ZhenyaGiveYuanbao;
    }

    public class LingdiDropTemplate
    {
        public string Desc;
        /// <summary>
        /// A reward is described by three ints, type, template id and count, plus a description.
        /// </summary>
        public int RewardCount;
        public int RewardTemplateId;
        public int RewardType;
    }

    public class LingdiPatrolTemplate
    {
        public int PatrolInterval;
        public string PatrolName;
        public int VipLevelLimit;
    }

    public class LingdiPatrolCostTemplate
    {
        public int BaseHeroChipCount;
        public int ExtraHeroChipDropRate;
        /// <summary>
        /// A field named like its element type; each entry holds a PatrolType with a
        /// CostKey/CostVal pair.
        /// </summary>
        public List<PatrolCost> PatrolCost = new List<PatrolCost>();
        public int PatrolTotalTime;
    }

    /// <summary>
    /// The same type name is used for the field above, and C# allows that.
    /// </summary>
    public class PatrolCost
    {
        public int CostKey;
        public int CostVal;
        public int PatrolType;
    }

    public class LingdiRobotTemplate
    {
        /// <summary>
        /// A list of strings kept with a model id; it starts empty.
        /// </summary>
        public List<string> CryContent = new List<string>();
        public string ModelId;
    }
}
