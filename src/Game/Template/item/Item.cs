/*
 * Declares the Item data: ten int-keyed dictionaries, one per item kind, plus small shared value
 * types used by other tables. HeroAttrPair, HeroAttrAmend, PropAmend and AmendTemplate all pair a
 * key with a value, but their types differ: int Key with int Val, int Key with double BaseVal and
 * ValPL, int Key with double Val, and string AmendKey with double AmendValue. This namespace
 * imports itemconf for EquipStarUpBaseTemplate, while itemconf imports this one for PropAmend and
 * HeroAttrPair.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Template.itemconf;

namespace Assets.Scripts.Game.Template.item
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Item.json.
    /// </summary>
    public class Item
    {
        public Dictionary<int, AvatarItemTemplate> AvatarItemTmpls = new Dictionary<int, AvatarItemTemplate>();
        public Dictionary<int, AwakeItemTemplate> AwakeItemTmpls = new Dictionary<int, AwakeItemTemplate>();
        public Dictionary<int, CommonItemTemplate> CommonItemTmpls = new Dictionary<int, CommonItemTemplate>();
        public Dictionary<int, EquipItemTemplate> EquipItemTmpls = new Dictionary<int, EquipItemTemplate>();
        public Dictionary<int, EquipStarUpBaseTemplate> EquipStarBaseTmpls = new Dictionary<int, EquipStarUpBaseTemplate>();
        public Dictionary<int, EquipStarUpTemplate> EquipStarTmpls = new Dictionary<int, EquipStarUpTemplate>();
        public Dictionary<int, RefineItemTemplate> RefineItemTmpls = new Dictionary<int, RefineItemTemplate>();
        public Dictionary<int, TreasureDebrisTemplate> TreasureDebrisItemTmpls = new Dictionary<int, TreasureDebrisTemplate>();
        public Dictionary<int, TreasureItemTemplate> TreasureItemTmpls = new Dictionary<int, TreasureItemTemplate>();
        public Dictionary<int, UsableItemTemplate> UsableItemTmpls = new Dictionary<int, UsableItemTemplate>();
    }

    public class EquipItemTemplate
    {
        /// <summary>
        /// Attribute amends keyed by int and created empty at construction; a key appears at most
        /// once, since Dictionary rejects a duplicate Add with ArgumentException.
        /// </summary>
        public Dictionary<int, HeroAttrAmend> AttrAmends = new Dictionary<int, HeroAttrAmend>();
        public bool CanSale;
        public int ComposeNeedCount;
        public string Desc;
        public int IconId;
        public int Id;
        public string Name;
        public int Quality;
        public int SalePrice;
        public int Star;
        public int SubType;
        public int SuitId;
    }

    public class EquipStarUpTemplate
    {
        public int AddExp;
        public int CostGoldCount;
        public int CostItemCount;
        public int EquipId;
        public int GoldUpCostItemCount;
        public int Level;
        public int MaxExp;
        public int PropKeyClient;
        public int PropVal;
        public int SkillId;
        public int UpAddPropVal;
        public int UpCostChipCount;
    }

    public class CommonItemTemplate
    {
        public string ButtonDesc;
        public string Desc;
        public int FuncId;
        public int IconId;
        public int Id;
        public int LinkMenu;
        public string Name;
        public int Quality;
        public int Star;
    }

    public class UsableItemTemplate
    {
        public string Desc;
        public int IconId;
        public int Id;
        public string Name;
        public int Quality;
        public int RewardId;
        public int Star;
        public int SubType;
    }

    public class RefineItemTemplate
    {
        public int AddExp;
        public int Id;
    }

    public class TreasureItemTemplate
    {
        public Dictionary<int, HeroAttrAmend> AttrAmends = new Dictionary<int, HeroAttrAmend>();
        public bool CanSale;
        public bool CanSmelting;
        public int CastingOutPut;
        /// <summary>
        /// Debris holds ids only; TreasureDebrisTemplate.TargetTreasureId stores a link in the
        /// other direction, and nothing here keeps the two in agreement.
        /// </summary>
        public List<int> Debris = new List<int>();
        public string Desc;
        public bool ExpTreasure;
        public int IconId;
        public int Id;
        public int InitExp;
        /// <summary>
        /// JlFixAttrs, TreasureJLConfs and UpLvlExps are further int-keyed dictionaries on each
        /// treasure record, so a lookup here goes two levels deep: first TreasureItemTmpls, then
        /// one of these.
        /// </summary>
        public Dictionary<int, HeroAttrPair> JlFixAttrs = new Dictionary<int, HeroAttrPair>();
        public int MaxJlLvl;
        public int MaxLvl;
        public string Name;
        public int Quality;
        public int SalePrice;
        public int Star;
        public int SubType;
        public Dictionary<int, TreasureJLConf> TreasureJLConfs = new Dictionary<int, TreasureJLConf>();
        /// <summary>
        /// Maps an int key to an int value; the indexer throws KeyNotFoundException for a key with
        /// no entry, so TryGetValue suits keys that may be absent.
        /// </summary>
        public Dictionary<int, int> UpLvlExps = new Dictionary<int, int>();
    }

    public class TreasureDebrisTemplate
    {
        public string Desc;
        public int IconId;
        public int Id;
        public string Name;
        public int TargetTreasureId;
    }

    public class AwakeItemTemplate
    {
        public int AddAttack;
        public int AddHp;
        public int AddMagDef;
        public int AddPhyDef;
        public string Desc;
        public int IconId;
        public int Id;
        public string Name;
        public int Quality;
        public int SalePrice;
        public int Star;
    }

    public class AvatarItemTemplate
    {
        public List<AmendTemplate> BaseProps = new List<AmendTemplate>();
        public int CardId;
        public string Desc;
        /// <summary>
        /// A single string, not a list of ints like the other id lists in this file, so any
        /// splitting into ids is left to the reader.
        /// </summary>
        public string FateCombinSkillIdList;
        public int HeadIconId;
        public int IconId;
        public int Id;
        public string ModelId;
        public string Name;
        public int NormalSkillId;
        public int Quality;
        public int SexType;
        public int Star;
    }

    /// <summary>
    /// Defined in the item namespace but held in Avatar.AvatarSuitTmpls.
    /// </summary>
    public class AvatarSuitTemplate
    {
        public List<int> EquipIds = new List<int>();
        /// <summary>
        /// Two lists of the same AmendTemplate type, kept apart; nothing here merges them or ties
        /// their lengths.
        /// </summary>
        public List<AmendTemplate> NoramlProps = new List<AmendTemplate>();
        public List<AmendTemplate> PvpProps = new List<AmendTemplate>();
        public int SexType;
        public string SuitName;
    }

    public class HeroAttrPair
    {
        public int Key;
        /// <summary>
        /// Percent is a flag stored with the value; this class does not apply it to Val.
        /// </summary>
        public bool Percent;
        public int Val;
    }

    public class HeroAttrAmend
    {
        /// <summary>
        /// BaseVal and ValPL are both doubles held side by side; this class computes nothing from
        /// them.
        /// </summary>
        public double BaseVal;
        public bool Percent;
        public double ValPL;
        public int Key;
    }

    public class AmendTemplate
    {
        public string AmendKey;
        public double AmendValue;
    }

    public class AwakeCostItem
    {
        public int ItemCount;
        public int ItemId;
    }

    public class TreasureJLConf
    {
        public int NeedItemCount;
        public int NeedItemId;
        public int NeedMoney;
        public int NeedMoneyType;
        public int NeedSameItemCount;
    }

    /// <summary>
    /// Holds only a const, and the compiler copies its value into each use. No link in the code
    /// keeps it equal to the value named in its comment, so both must be edited together.
    /// </summary>
    public class ItemTemplate
    {
        /// <summary>Same value as ItemManager.ItemType.Treasure.</summary>
        public const int ITEM_TYPE_TREASURE = 4;
    }

    /// <summary>
    /// Same shape as HeroAttrPair, except that Val is a double here.
    /// </summary>
    public class PropAmend
    {
        public int Key;
        public bool Percent;
        public double Val;
    }
}
