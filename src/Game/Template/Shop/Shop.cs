/*
 * Declares the Shop data: goods records and shop configuration records, each kept in an int-keyed
 * dictionary. ShopConfigTemplate holds plain int ids, so using one means a further lookup, and
 * nothing here checks that the id exists.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.Shop
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Shop.json.
    /// </summary>
    public class Shop
    {
        public Dictionary<int, GoodsTemplate> GoodsTmpls = new Dictionary<int, GoodsTemplate>();
        public Dictionary<int, ShopConfigTemplate> ShopCfgTmpls = new Dictionary<int, ShopConfigTemplate>();
    }

    public class GoodsTemplate
    {
        /// <summary>
        /// BuyVipLimitCounts, Prices and ShopParams are separate lists with no enforced link
        /// between their lengths; code that reads them side by side must check each Count.
        /// </summary>
        public List<int> BuyVipLimitCounts = new List<int>();
        public int CurrencyType;
        public string Desc;
        public int ItemId;
        public int ItemType;
        public List<int> Prices = new List<int>();
        public List<int> ShopParams = new List<int>();
        public int SubType;
    }

    public class ShopConfigTemplate
    {
        public int AtkFlagGoodsId;
        public int AwakeRefreshCostMoneyCount;
        public int AwakeRefreshItemId;
        public int BigAvoidFlagGoodsId;
        public int EnduranceGoodsId;
        public int EnergyGoodsId;
        public int MRefreshCostMoneyCount;
        public int MRefreshItemId;
        public int SilverGoodsId;
        public int SmallAvoidFlagGoodsId;
    }
}
