/*
 * Declares the Awake data as four int-keyed dictionaries of records that hold only fields. Compose
 * costs use AwakeCostItem from the item namespace, while HeroAwakeTemplate names its cost items by
 * bare ids.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Template.item;

namespace Assets.Scripts.Game.Template.awake
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Awake.json.
    /// </summary>
    public class Awake
    {
        public Dictionary<int, AwakeComposeTemplate> AwakeComposeTmpls = new Dictionary<int, AwakeComposeTemplate>();
        public Dictionary<int, AwakeCostTemplate> AwakeCostTempls = new Dictionary<int, AwakeCostTemplate>();
        public Dictionary<int, HeroAwakeBaseTemplate> HeroAwakeBaseTmpls = new Dictionary<int, HeroAwakeBaseTemplate>();
        public Dictionary<int, HeroAwakeTemplate> HeroAwakeTmpls = new Dictionary<int, HeroAwakeTemplate>();
    }

    public class AwakeCostTemplate
    {
        public int ComposeCostValue;
    }

    public class AwakeComposeTemplate
    {
        /// <summary>
        /// Each AwakeCostItem pairs an ItemId with an ItemCount; the same ItemId may appear more
        /// than once, since a list keeps duplicates.
        /// </summary>
        public List<AwakeCostItem> CostList = new List<AwakeCostItem>();
    }

    public class HeroAwakeTemplate
    {
        public int AddExtraAtkProps;
        public int AddExtraHpProps;
        public int AddExtraMagDefProps;
        public int AddExtraPhyDefProps;
        public int AddPercentHpProps;
        public int AwakeBaseId;
        public int CostHeroCount;
        /// <summary>
        /// CostItemIds lists ids only, with no counts beside them, unlike
        /// AwakeComposeTemplate.CostList.
        /// </summary>
        public List<int> CostItemIds = new List<int>();
        public int HeroTempId;
    }

    public class HeroAwakeBaseTemplate
    {
        public int AwakeHeroLevel;
        public int AwakeLevel;
        public int AwakeStar;
        public int CostCurrencyValue;
        public int CostItemCount;
        public int CostItemId;
    }
}
