/*
 * Declares the ItemConfig data: nine dictionaries of configuration records, one of them nested two
 * levels deep. Property effects reuse PropAmend and HeroAttrPair from the item namespace, and
 * TreasureHeroFetterInfo carries no fields.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Template.item;

namespace Assets.Scripts.Game.Template.itemconf
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/ItemConfig.json.
    /// </summary>
    public class ItemConfig
    {
        public Dictionary<int, ItemConfigTemplate> CfgTmpls = new Dictionary<int, ItemConfigTemplate>();
        /// <summary>
        /// Nested dictionary: a lookup needs an outer key and then an inner key. A missing key at
        /// either level makes the indexer throw KeyNotFoundException, so TryGetValue at both levels
        /// avoids the exception.
        /// </summary>
        public Dictionary<int, Dictionary<int, EquipEnhanceConfTemplate>> EquipEnhanceConfs = new Dictionary<int, Dictionary<int, EquipEnhanceConfTemplate>>();
        public Dictionary<int, EquipSuitTemplate> EquipSuits = new Dictionary<int, EquipSuitTemplate>();
        public Dictionary<int, StrengthMasterTemplate> MasterTmpls = new Dictionary<int, StrengthMasterTemplate>();
        public Dictionary<int, ProductTemplate> ProductTmpls = new Dictionary<int, ProductTemplate>();
        public Dictionary<int, EquipRefinePropsTemplate> RefinePropsTmpls = new Dictionary<int, EquipRefinePropsTemplate>();
        public Dictionary<int, EquipRefineTemplate> RefineTmpls = new Dictionary<int, EquipRefineTemplate>();
        public Dictionary<int, TreasureHeroFetterInfo> TreasureHeroFetters = new Dictionary<int, TreasureHeroFetterInfo>();
        public Dictionary<int, TreasureLvLUpCostConf> TreasureLvlUpCosts = new Dictionary<int, TreasureLvLUpCostConf>();
    }

    public class EquipRefineTemplate
    {
        /// <summary>
        /// Read by index; an index at or past Count throws ArgumentOutOfRangeException.
        /// </summary>
        public List<int> NeedExps = new List<int>();
    }

    public class EquipRefinePropsTemplate
    {
        /// <summary>
        /// Keyed by int, unlike StrengthMasterTemplate.EffectPropers, which holds the same
        /// PropAmend type in a plain list.
        /// </summary>
        public Dictionary<int, PropAmend> EffectPropers = new Dictionary<int, PropAmend>();
        public int Star;
        public int SubType;
    }

    public class ItemConfigTemplate
    {
        public int AvatarRebornCost;
        public List<int> CastingCostList = new List<int>();
        public int DefaultBook;
        public int DefaultClothes;
        public int DefaultHat;
        public int DefaultNecklace;
        public int DefaultSeal;
        public int DefaultWeapon;
        public int EquipRefineMaxLevel;
        /// <summary>
        /// The only double among these config fields; the rest are ints or int lists.
        /// </summary>
        public double EquipSellEnhanceFactor;
        public int SmeltingCost;
    }

    public class EquipEnhanceConfTemplate
    {
        public List<int> CostMoneys = new List<int>();
    }

    /// <summary>
    /// Has no fields, so an entry in TreasureHeroFetters conveys only that its key exists.
    /// </summary>
    public class TreasureHeroFetterInfo
    {
    }

    public class StrengthMasterTemplate
    {
        public List<PropAmend> EffectPropers = new List<PropAmend>();
        public int MasterLevel;
        public int MasterType;
        public int NeedLevel;
    }

    public class ProductTemplate
    {
        /// <summary>
        /// ProductGuides lists ProductWay entries in the given order; an empty list is a legal
        /// value.
        /// </summary>
        public List<ProductWay> ProductGuides = new List<ProductWay>();
        public int ResId;
        public int ResType;
    }

    public class EquipStarUpBaseTemplate
    {
        public int ItemId;
    }

    public class EquipSuitTemplate
    {
        public List<int> EquipIds = new List<int>();
        public string SuitName;
        /// <summary>
        /// Each int key maps to a list of HeroAttrPair, so one key can carry several attribute
        /// pairs.
        /// </summary>
        public Dictionary<int, List<HeroAttrPair>> SuitProps = new Dictionary<int, List<HeroAttrPair>>();
    }

    public class TreasureLvLUpCostConf
    {
        public int ExpParam;
        public int NeedMoneyParam;
    }

    public class ProductWay
    {
        public string Desc;
        public int FuncId;
        public int JumpUI;
        public string Name;
        public int OpenType;
        public int RaidStageId;
    }
}
