/*
 * Answers item questions for the rest of the game by joining two sources: the player's bag
 * contents, read from ItemModelLocator as CommonItemData lists per BagType, and static item and
 * item-config templates fetched from TemplateManager. Lookups by template id first work out an
 * ItemType by probing the template tables in a fixed order, then read name, description, icon or
 * star from the matching table. Count helpers sum or pick stack counts from the bag, chip and
 * awake-item lists. The comparison methods decide, per formation slot, whether the bag holds a
 * candidate item of the same subtype, with treasures gated by a function-open check. Only the
 * gold-star treasure list is cached, and only until Reset drops the shared instance.
 */
using System;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Formation;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.itemconf;
using System.Collections.Generic;


namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Holds no bag data of its own; every bag query reads the current lists from ItemModelLocator,
    /// so results reflect the bag at the moment of the call.
    /// </summary>
    public class ItemManager
    {
        /// <summary>
        /// Keys passed to ItemModelLocator.GetBagItemData to pick one bag's list; GetItemDataByuuID
        /// walks all five members in value order, Item first and Fashion last.
        /// </summary>
        public enum BagType
        {
            Item = 1,
            Equipment = 2,
            Treasure = 3,
            Hero = 4,
            Fashion = 5
        }

        /// <summary>
        /// Numeric values are compared directly with the byte itemType stored on bag entries, so
        /// each member must keep the same number as that field. Fragment has no bag or template
        /// table mapped to it in this class.
        /// </summary>
        public enum ItemType
        {
            NormalItem = 1,
            UseItem = 2,
            Equipment = 3,
            Treasure = 4,
            Fashion = 5,
            Fragment = 6,
        }

        public enum UseItemType
        {
            Box = 1,
            Key = 2,
            GiftPack = 3,
            RandomPack = 4,
            SelectPack = 5,
            MianZhan = 6,
            Daoju = 7
        }

        /// <summary>
        /// Shared instance created lazily by Singleton and dropped by Reset; nothing here locks, so
        /// creation assumes single-threaded access.
        /// </summary>
        private static ItemManager instance = null;

        public static ItemManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new ItemManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Clears only the static reference: the next Singleton read builds a fresh manager with an
        /// empty goldStarTreasures cache, while callers still holding the old object keep its
        /// cached list.
        /// </summary>
        public void Reset()
        {
            instance = null;
        }
        

        /// <summary>
        /// Fetched from TemplateManager on every access rather than stored, so each lookup below
        /// goes through GetTemplate again.
        /// </summary>
        private Item item
        {
            get
            {
                return TemplateManager.GetTemplate<Item>();
            }
        }

        private ItemConfig itemConfig
        {
            get
            {
                return TemplateManager.GetTemplate<ItemConfig>();
            }
        }

        /// <summary>
        /// Scans only the Item bag and returns the first entry with this template id, or null; if
        /// the id is split over several stacks, only the first stack comes back, unlike
        /// GetItemCountByTemplateId, which sums them.
        /// </summary>
        public CommonItemData GetItemDataByTemplateId(int templateId)
        {
            List<CommonItemData> itemDataList = ItemModelLocator.Singleton.GetBagItemData(BagType.Item);
            foreach (CommonItemData data in itemDataList)
            {
                if (data.templateId == templateId)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on the entry's index field, not on its position in the list, and returns the
        /// first match or null.
        /// </summary>
        public CommonItemData GetEquipmentDataByIndex(int index)
        {
            List<CommonItemData> equipList = ItemModelLocator.Singleton.GetBagItemData(BagType.Equipment);
            foreach (CommonItemData data in equipList)
            {
                if (data.index == index)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches every bag in BagType order and returns the first entry whose uuid is equal, so
        /// an item in the Item bag wins over one in a later bag with the same uuid; null when no
        /// bag holds it.
        /// </summary>
        public CommonItemData GetItemDataByuuID(string uuid)
        {
            foreach (BagType bagType in Enum.GetValues(typeof(BagType)))
            {
                foreach (CommonItemData data in ItemModelLocator.Singleton.GetBagItemData(bagType))
                {
                    if (data.uuid == uuid)
                    {
                        return data;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetEquipmentDataByIndex but over the Treasure bag.
        /// </summary>
        public CommonItemData GetTreasureDataByIndex(int index)
        {
            List<CommonItemData> equipList = ItemModelLocator.Singleton.GetBagItemData(BagType.Treasure);
            foreach (CommonItemData data in equipList)
            {
                if (data.index == index)
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Each equipment entry's template is looked up to read its SubType, so the result depends
        /// on the template table as well as the bag; the returned list is new, though it holds the
        /// same entries the bag list holds.
        /// </summary>
        public List<CommonItemData> GetEquipmentListByType(int subType)
        {
            List<CommonItemData> equipList = new List<CommonItemData>();
            List<CommonItemData> currentEuipList = ItemModelLocator.Singleton.GetBagItemData(BagType.Equipment);

            foreach (CommonItemData data in currentEuipList)
            {
                // The returned template is dereferenced with no null test, so every equipment
                // entry in the bag is expected to have an equipment template.
                EquipItemTemplate temp = GetEquipItemTemplateById(data.templateId);

                if (temp.SubType == subType)
                {
                    equipList.Add(data);
                }
            }

            return equipList;
        }

        /// <summary>
        /// Picks the bag from the requested type and keeps entries whose itemType byte equals the
        /// enum value. NormalItem and UseItem share the Item bag and are told apart only by that
        /// byte. Fashion and Fragment match no case, so they yield an empty list.
        /// </summary>
        public List<CommonItemData> GetItemListByType(ItemType type)
        {
            List<CommonItemData> itemList = new List<CommonItemData>();

            switch (type)
            {
                case ItemType.NormalItem:
                case ItemType.UseItem:
                    {
                        List<CommonItemData> currentEuipList = ItemModelLocator.Singleton.GetBagItemData(BagType.Item);

                        foreach (CommonItemData data in currentEuipList)
                        {
                            if (data.itemType == (byte)type)
                            {
                                itemList.Add(data);
                            }
                        }
                    }
                    break;
                case ItemType.Equipment:
                    {
                        List<CommonItemData> currentEuipList = ItemModelLocator.Singleton.GetBagItemData(BagType.Equipment);

                        foreach (CommonItemData data in currentEuipList)
                        {
                            if (data.itemType == (byte)type)
                            {
                                itemList.Add(data);
                            }
                        }
                    }
                    break;
                case ItemType.Treasure:
                    {
                        List<CommonItemData> currentEuipList = ItemModelLocator.Singleton.GetBagItemData(BagType.Treasure);

                        foreach (CommonItemData data in currentEuipList)
                        {
                            if (data.itemType == (byte)type)
                            {
                                itemList.Add(data);
                            }
                        }
                    }
                    break;
            }

            return itemList;
        }
        
        /// <summary>
        /// Each template getter below uses the same pattern: a ContainsKey test, then an indexer
        /// read, returning null for an unknown id instead of throwing.
        /// </summary>
        public CommonItemTemplate GetCommonItemTemplateById(int templateId)
        {
            if (item.CommonItemTmpls.ContainsKey(templateId))
            {
                return item.CommonItemTmpls[templateId];
            }
            return null;
        }

        public UsableItemTemplate GetUseItemTemplateById(int templateId)
        {
            if (item.UsableItemTmpls.ContainsKey(templateId))
            {
                return item.UsableItemTmpls[templateId];
            }
            return null;
        }

        /// <summary>
        /// Builds a new list on each call of usable-item templates whose SubType is 6, in the
        /// dictionary's enumeration order.
        /// </summary>
        public List<UsableItemTemplate> GetProtectTemplates()
        {
            List<UsableItemTemplate> protectTmpl = new List<UsableItemTemplate>();

            foreach(UsableItemTemplate tmpl in item.UsableItemTmpls.Values)
            {
                if (tmpl.SubType == 6)
                {
                    protectTmpl.Add(tmpl);
                }
            }

            return protectTmpl;
        }

        public EquipItemTemplate GetEquipItemTemplateById(int templateId)
        {
            if (item.EquipItemTmpls.ContainsKey(templateId))
            {
                return item.EquipItemTmpls[templateId];
            }
            return null;
        }
        
         
        /// <summary>
        /// Copies the refine-item templates into a new list on each read and sorts it by AddExp
        /// ascending, so callers may reorder the result without touching the template table.
        /// </summary>
        public List<RefineItemTemplate> GetRefineItemTemplateList
        {
            get
            {
                List<RefineItemTemplate> temp = new List<RefineItemTemplate>(item.RefineItemTmpls.Values);
                // List.Sort is not stable, so templates with equal AddExp may come back in any
                // relative order.
                temp.Sort(EquipRefineItemSort);
                return temp;
            }
        }

        public EquipRefineTemplate GetEquipRefineTemplate(int templateId)
        {
            if (itemConfig.RefineTmpls.ContainsKey(templateId))
            {
                return itemConfig.RefineTmpls[templateId];
            }
            return null;
        }

        /// <summary>
        /// Linear scan for the first template matching both star and subtype; with no match it
        /// returns null, and with several matches only the first in enumeration order is returned.
        /// </summary>
        public EquipRefinePropsTemplate GetEquipRefinePropsTemplate(int star, int subType)
        {
            foreach(EquipRefinePropsTemplate tmpl in itemConfig.RefinePropsTmpls.Values)
            {
                if (tmpl.Star == star && tmpl.SubType == subType)
                {
                    return tmpl;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns whichever config template the dictionary enumerates first, or null when the
        /// table is empty; the table is copied into a list on each read just to index it.
        /// </summary>
        public ItemConfigTemplate GetItemConfigTemplate
        {
            get
            {
                List<ItemConfigTemplate> temp = new List<ItemConfigTemplate>(itemConfig.CfgTmpls.Values);
                if (temp != null && temp.Count > 0)
                {
                    return temp[0];
                }

                return null;
            }
        }

        /// <summary>
        /// Two-level lookup, keyed by quality first and then by position; a miss at either level
        /// returns null. For example, quality 4 with position 2 needs both EquipEnhanceConfs[4] and
        /// EquipEnhanceConfs[4][2] to exist.
        /// </summary>
        public EquipEnhanceConfTemplate GetEquipEnhanceConfTemplate(int quality, int pos)
        {
            if (itemConfig.EquipEnhanceConfs.ContainsKey(quality))
            {
                if (itemConfig.EquipEnhanceConfs[quality].ContainsKey(pos))
                {
                    return itemConfig.EquipEnhanceConfs[quality][pos];
                }
            }
            return null;
        }

        public EquipSuitTemplate GetEquipmentSuitTemplate(int templateId)
        {
            if (itemConfig.EquipSuits.ContainsKey(templateId))
            {
                return itemConfig.EquipSuits[templateId];
            }
            return null;
        }

        public TreasureItemTemplate GetTreasureTemplateById(int templateId)
        {
            if (item.TreasureItemTmpls.ContainsKey(templateId))
            {
                return item.TreasureItemTmpls[templateId];
            }
            return null;
        }

        /// <summary>
        /// Lazily filled cache behind GoldStarTreasures; it lives on this instance and is never
        /// refreshed except by Reset creating a new manager.
        /// </summary>
        List<TreasureItemTemplate> goldStarTreasures;

        /// <summary>
        /// First read scans all treasure templates and keeps those with Star equal to 6; later
        /// reads return the same list object, so a caller changing it changes what every later
        /// caller sees.
        /// </summary>
        public List<TreasureItemTemplate> GoldStarTreasures
        {
            get
            {
                if(goldStarTreasures == null)
                {
                    goldStarTreasures = new List<TreasureItemTemplate>();
                    foreach (var treasure in item.TreasureItemTmpls.Values)
                    {
                        if(treasure.Star == 6)
                        {
                            goldStarTreasures.Add(treasure);
                        }
                    }
                }
                return goldStarTreasures;
            }
        }

        public TreasureHeroFetterInfo GetTreasureFetterTemplate(int templateId)
        {
            if (itemConfig.TreasureHeroFetters.ContainsKey(templateId))
            {
                return itemConfig.TreasureHeroFetters[templateId];
            }
            return null;
        }

        /// <summary>
        /// Keyed by star, not by template id: all treasures of one star share one cost entry.
        /// </summary>
        public TreasureLvLUpCostConf GetTreasureLvLUpCostTemplate(int star)
        {
            if (itemConfig.TreasureLvlUpCosts.ContainsKey(star))
            {
                return itemConfig.TreasureLvlUpCosts[star];
            }
            return null;
        }

        public TreasureDebrisTemplate GetTreasureDebrisTemplate(int templateId)
        {
            if (item.TreasureDebrisItemTmpls.ContainsKey(templateId))
            {
                return item.TreasureDebrisItemTmpls[templateId];
            }
            return null;
        }

        /// <summary>
        /// Hands out the template table's own dictionary, not a copy.
        /// </summary>
        public Dictionary<int,StrengthMasterTemplate> GetStrengthMasterTemplates
        {
            get { return itemConfig.MasterTmpls; }
        }

        /// <summary>
        /// Finds a product by resource type and resource id together, comparing the RewardType enum
        /// as an int with ResType; first match or null.
        /// </summary>
        public ProductTemplate GetProductTemplate(int templateId, RewardConstent.RewardType type)
        {
            foreach (ProductTemplate tmpl in itemConfig.ProductTmpls.Values)
            {
                if ((int)type == tmpl.ResType && templateId == tmpl.ResId)
                {
                    return tmpl;
                }
            }
            return null;
        }

        public AwakeItemTemplate GetAwakeItemTemplate(int id)
        {
            if (item.AwakeItemTmpls.ContainsKey(id))
            {
                return item.AwakeItemTmpls[id];
            }
            return null;
        }

        /// <summary>
        /// New list on each read, so changes to it do not reach the template table.
        /// </summary>
        public List<AwakeItemTemplate> GetAwakeItemList
        {
            get
            {
                return new List<AwakeItemTemplate>(item.AwakeItemTmpls.Values);
            }
        }

        public AvatarItemTemplate GetAvatarItemTemplate(int itemId)
        {
            if (item.AvatarItemTmpls.ContainsKey(itemId))
            {
                return item.AvatarItemTmpls[itemId];
            }

            return null;
        }
        /// <summary>
        /// Keeps avatar templates whose SexType equals the argument exactly; an unmatched value
        /// gives an empty list, not null.
        /// </summary>
        public  List<AvatarItemTemplate>  GetAvatarListBySex(int sex)
        {
            List<AvatarItemTemplate> avatarList = new List<AvatarItemTemplate>();
            foreach(AvatarItemTemplate tmpl in item.AvatarItemTmpls.Values)
            {
                if (tmpl.SexType == sex) avatarList.Add(tmpl);
            }

            return avatarList;
        }

        /// <summary>
        /// Linear scan over all star-up rows for the one with this equipment id and a Level equal
        /// to the requested star; null if that star has no row.
        /// </summary>
        public EquipStarUpTemplate GetEquipStarUpTemplate(int equipId, int star)
        {
            foreach(EquipStarUpTemplate tmpl in item.EquipStarTmpls.Values)
            {
                if(tmpl.EquipId == equipId && tmpl.Level == star)
                {
                    return tmpl;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects every star-up row of one equipment in the table's enumeration order; the list
        /// is not sorted by Level.
        /// </summary>
        public List<EquipStarUpTemplate> GetEquipStarListByTempId(int equipId)
        {
            List<EquipStarUpTemplate> equipStarList = new List<EquipStarUpTemplate>();

            foreach (EquipStarUpTemplate tmpl in item.EquipStarTmpls.Values)
            {
                if (tmpl.EquipId == equipId)
                {
                    equipStarList.Add(tmpl);
                }
            }

            return equipStarList;
        }

        /// <summary>
        /// Returns the first value the dictionary enumerates, or null when empty, so it works as a
        /// single-entry table.
        /// </summary>
        public EquipStarUpBaseTemplate GetEquipStarUpBaseTemplate()
        {
            foreach(var kv in item.EquipStarBaseTmpls)
            {
                return kv.Value;
            }

            return null;
        }
        
        /// <summary>
        /// Maps the item type to a bag, then sums count over every stack with this template id. For
        /// example, two Item-bag stacks of 5 and 3 give 8. Types with no case, such as Fragment or
        /// the 0 returned for unknown ids, keep the Equipment default.
        /// </summary>
        public int GetItemCountByTemplateId(int templateId, ItemType type)
        {
            BagType bagType = BagType.Equipment;
            switch (type)
            {
                case ItemType.UseItem:
                case ItemType.NormalItem:
                    bagType = BagType.Item;
                    break;
                case ItemType.Equipment:
                    bagType = BagType.Equipment;
                    break;
                case ItemType.Treasure:
                    bagType = BagType.Treasure;
                    break;
                case ItemType.Fashion:
                    bagType = BagType.Fashion;
                    break;
            }
            int totalCount = 0;

            List<CommonItemData> itemDataLit = ItemModelLocator.Singleton.GetBagItemData(bagType);
            foreach (CommonItemData data in itemDataLit)
            {
                if (data.templateId == templateId)
                {
                    totalCount += data.count;
                }
            }


            return totalCount;
        }

        /// <summary>
        /// Unlike the bag count, this takes the count of the first matching chip record and stops,
        /// so duplicate records are not summed; 0 when none matches.
        /// </summary>
        public int GetEquipChipCountByTemplateId(int templateId)
        {
            int count = 0;
            List<EquipChipInfoData> chips = ItemModelLocator.Singleton.EquipChips;

            foreach(EquipChipInfoData chip in chips)
            {
                if(chip.templateId == templateId)
                {
                    count = chip.count;
                    break;
                }
            }

            return count;
        }

        /// <summary>
        /// Same first-match rule as the chip count, over the awake-item list; the loop variable
        /// shadows the item template property inside the loop.
        /// </summary>
        public int GetAwakeItemCountByTemplateId(int templateId)
        {
            int count = 0;
            List<AwakeItemMsgInfoData> awakeItems = ItemModelLocator.Singleton.AwakeItemList;

            foreach(AwakeItemMsgInfoData item in awakeItems)
            {
                if(item.templateId == templateId)
                {
                    count = item.count;
                    break;
                }
            }

            return count;
        }
        /// <summary>
        /// Resolves the type by template table first, then reads Name from that table; an id found
        /// in no table, or one whose type has no case, yields an empty string rather than null.
        /// </summary>
        public string GetItemNameByTempId(int tempId)
        {
            ItemType type = GetItemTypeByTemplateId(tempId);
            switch(type)
            {
                case ItemType.NormalItem:
                    {
                        var temp = GetCommonItemTemplateById(tempId);
                        if (temp != null)
                            return temp.Name;
                    }
                    break;
                case ItemType.UseItem:
                    {
                        var temp = GetUseItemTemplateById(tempId);
                        if (temp != null)
                            return temp.Name;
                    }
                    break;
                case ItemType.Equipment:
                    {
                        var temp = GetEquipItemTemplateById(tempId);
                        if (temp != null)
                            return temp.Name;
                    }
                    break;
                case ItemType.Treasure:
                    {
                        var temp = GetTreasureTemplateById(tempId);
                        if (temp != null)
                            return temp.Name;
                    }
                    break;
                case ItemType.Fashion:
                    {
                        var temp = GetAvatarItemTemplate(tempId);
                        if (temp != null)
                            return temp.Name;
                    }
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Same routing as GetItemNameByTempId, returning Desc; unknown ids give an empty string.
        /// </summary>
        public string GetItemDescByTempId(int tempId)
        {
            ItemType type = GetItemTypeByTemplateId(tempId);
            switch (type)
            {
                case ItemType.NormalItem:
                    {
                        var temp = GetCommonItemTemplateById(tempId);
                        if (temp != null)
                            return temp.Desc;
                    }
                    break;
                case ItemType.UseItem:
                    {
                        var temp = GetUseItemTemplateById(tempId);
                        if (temp != null)
                            return temp.Desc;
                    }
                    break;
                case ItemType.Equipment:
                    {
                        var temp = GetEquipItemTemplateById(tempId);
                        if (temp != null)
                            return temp.Desc;
                    }
                    break;
                case ItemType.Treasure:
                    {
                        var temp = GetTreasureTemplateById(tempId);
                        if (temp != null)
                            return temp.Desc;
                    }
                    break;
                case ItemType.Fashion:
                    {
                        var temp = GetAvatarItemTemplate(tempId);
                        if (temp != null)
                            return temp.Desc;
                    }
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Same routing, returning the numeric IconId as a string; unknown ids give an empty
        /// string, which callers must handle as an icon name.
        /// </summary>
        public string GetItemIconByTempId(int tempId)
        {
            ItemType type = GetItemTypeByTemplateId(tempId);
            switch (type)
            {
                case ItemType.NormalItem:
                    {
                        var temp = GetCommonItemTemplateById(tempId);
                        if (temp != null)
                            return temp.IconId.ToString();
                    }
                    break;
                case ItemType.UseItem:
                    {
                        var temp = GetUseItemTemplateById(tempId);
                        if (temp != null)
                            return temp.IconId.ToString();
                    }
                    break;
                case ItemType.Equipment:
                    {
                        var temp = GetEquipItemTemplateById(tempId);
                        if (temp != null)
                            return temp.IconId.ToString();
                    }
                    break;
                case ItemType.Treasure:
                    {
                        var temp = GetTreasureTemplateById(tempId);
                        if (temp != null)
                            return temp.IconId.ToString();
                    }
                    break;
                case ItemType.Fashion:
                    {
                        var temp = GetAvatarItemTemplate(tempId);
                        if (temp != null)
                            return temp.IconId.ToString();
                    }
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Same routing, returning Star; an unknown id falls back to 1, not 0.
        /// </summary>
        public int GetItemStarByTempId(int tempId)
        {
            ItemType type = GetItemTypeByTemplateId(tempId);
            switch (type)
            {
                case ItemType.NormalItem:
                    {
                        var temp = GetCommonItemTemplateById(tempId);
                        if (temp != null)
                            return temp.Star;
                    }
                    break;
                case ItemType.UseItem:
                    {
                        var temp = GetUseItemTemplateById(tempId);
                        if (temp != null)
                            return temp.Star;
                    }
                    break;
                case ItemType.Equipment:
                    {
                        var temp = GetEquipItemTemplateById(tempId);
                        if (temp != null)
                            return temp.Star;
                    }
                    break;
                case ItemType.Treasure:
                    {
                        var temp = GetTreasureTemplateById(tempId);
                        if (temp != null)
                            return temp.Star;
                    }
                    break;
                case ItemType.Fashion:
                    {
                        var temp = GetAvatarItemTemplate(tempId);
                        if (temp != null)
                            return temp.Star;
                    }
                    break;
            }

            return 1;
        }

        /// <summary>
        /// Tables are probed in a fixed order, so an id that appears in more than one table is
        /// reported as the earliest: normal item before usable item, equipment, treasure and
        /// fashion. No id ever maps to Fragment.
        /// </summary>
        public ItemType GetItemTypeByTemplateId(int templateId)
        {
            if (item.CommonItemTmpls.ContainsKey(templateId))
            {
                return ItemType.NormalItem;
            }
            if (item.UsableItemTmpls.ContainsKey(templateId))
            {
                return ItemType.UseItem;
            }
            if (item.EquipItemTmpls.ContainsKey(templateId))
            {
                return ItemType.Equipment;
            }
            if (item.TreasureItemTmpls.ContainsKey(templateId))
            {
                return ItemType.Treasure;
            }
            if (GetAvatarItemTemplate(templateId) != null)
            {
                return ItemType.Fashion;
            }
            // 0 is not a named ItemType member, so every switch on the result falls through to its
            // default path.
            return 0;
        }

        /// <summary>
        /// Comparison for List.Sort ordering by AddExp ascending: left 50 and right 100 give -1, so
        /// the 50-exp template sorts first; equal values give 0.
        /// </summary>
        private int EquipRefineItemSort(RefineItemTemplate left, RefineItemTemplate right)
        {
            int lvl = left.AddExp;
            int lvr = right.AddExp;
            if (lvl < lvr)
            {
                return -1;
            }
            else if (lvl > lvr)
            {
                return 1;
            }

            return 0;
        }
        

        /// <summary>
        /// Returns one flag per entry of equipUuids, in the same order. An exactly empty uuid is
        /// treated as an empty slot, and its index picks a subtype from
        /// FormationEquipTable.IndexSubTypePairs, so the list must not be longer than that table.
        /// Any other uuid is resolved from the bags and compared by star.
        /// </summary>
        public List<bool> CompareCommonItemDataWithBagByList(List<string> equipUuids)
        {
            List<bool> canReplaces = new List<bool>();
            for (int i=0;i<equipUuids.Count;i++)
            {
                string uuid = equipUuids[i];
                if (uuid == string.Empty)
                {
                    int type = FormationEquipTable.IndexSubTypePairs[i];
                    canReplaces.Add(CompareCommonItemDataWithBagBySubtype(type));
                }
                else
                {
                    // A uuid found in no bag gives null here, and
                    // CompareCommonItemDataWithBagByData returns false for null.
                    CommonItemData data = GetItemDataByuuID(uuid);
                    canReplaces.Add(CompareCommonItemDataWithBagByData(data));
                }
            }
            return canReplaces;
        }

        /// <summary>
        /// True only when the item's own bag holds another entry with wearIndex 255, the same
        /// subtype and a strictly higher star. Equal star does not count. Item types other than
        /// Equipment and Treasure always give false.
        /// </summary>
        public bool CompareCommonItemDataWithBagByData(CommonItemData data)
        {
            bool result = false;

            if (data == null) return false;
            switch ((ItemType)data.itemType)
            {
                case ItemType.Equipment:
                    {
                        EquipItemTemplate currentTemplate = GetEquipItemTemplateById(data.templateId);
                        // A missing template counts as star 0, but the candidate test below also
                        // requires both templates to be present, so a missing template never
                        // yields true.
                        int currentStar = currentTemplate != null ? currentTemplate.Star : 0;
                        List<CommonItemData> commonEquipmentList = ItemModelLocator.Singleton.GetBagItemData(BagType.Equipment);
                        foreach (CommonItemData commonItemData in commonEquipmentList)
                        {
                            // This stops the whole scan at the first entry of another type instead
                            // of skipping it, so entries after it are never checked.
                            if (commonItemData.itemType != data.itemType) break;

                            EquipItemTemplate commonTemplate = GetEquipItemTemplateById(commonItemData.templateId);
                            int commonStar = commonTemplate != null ? commonTemplate.Star : 0;

                            // Example: current item star 3, subtype 2; a wearIndex-255 entry with
                            // subtype 2 and star 4 sets the result, while one with star 3 does
                            // not.
                            if (commonItemData.wearIndex == 255 && commonTemplate != null && currentTemplate != null)
                            {
                                if (commonTemplate.SubType == currentTemplate.SubType && commonStar > currentStar)
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }
                    }
                    break;
                case ItemType.Treasure:
                    {
                        // When the treasure position function is not open, treasures never report
                        // a candidate, whatever the bag holds.
                        if(!FuncOpenManager.Instance.IsFuncOpen((int)FuncType.TresurePosOpen))
                        {
                            return result;
                        }
                        TreasureItemTemplate currentTemplate = GetTreasureTemplateById(data.templateId);
                        // Read without a null test, so the worn treasure must have a treasure
                        // template.
                        int currentStar = currentTemplate.Star;
                        List<CommonItemData> commonEquipmentList = ItemModelLocator.Singleton.GetBagItemData(BagType.Treasure);
                        foreach (CommonItemData commonItemData in commonEquipmentList)
                        {
                            if (commonItemData.itemType != data.itemType) break;

                            TreasureItemTemplate commonTemplate = GetTreasureTemplateById(commonItemData.templateId);
                            if (commonTemplate == null) continue;
                            int commonStar = commonTemplate.Star;

                            // Entries with ExpTreasure set are never candidates, even at a higher
                            // star.
                            if (commonItemData.wearIndex == 255 && commonTemplate.SubType == currentTemplate.SubType && !commonTemplate.ExpTreasure)
                            {
                                if (commonStar > currentStar)
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }
                    }
                    break;
            }
            return result;
        }


        /// <summary>
        /// Used for empty slots, so no star is compared: any equipment entry with wearIndex 255 and
        /// this subtype returns true at once. Only when none is found, and the treasure position
        /// function is open, are treasures of this subtype checked, leaving out those with
        /// ExpTreasure set.
        /// </summary>
        public bool CompareCommonItemDataWithBagBySubtype(int subType)
        {
            bool result = false;
            List<CommonItemData> commonEquipmentList = ItemModelLocator.Singleton.GetBagItemData(BagType.Equipment);
            foreach (CommonItemData commonItemData in commonEquipmentList)
            {
                EquipItemTemplate commonTemplate = GetEquipItemTemplateById(commonItemData.templateId);

                if (commonItemData.wearIndex == 255 && commonTemplate != null)
                {
                    if (commonTemplate.SubType == subType)
                    {
                        result = true;
                        return result;
                    }
                }
            }
            // Reached only when no equipment matched; a closed function returns false here without
            // looking at treasures.
            if (!FuncOpenManager.Instance.IsFuncOpen((int)FuncType.TresurePosOpen))
            {
                return result;
            }

            List<CommonItemData> commonTreasureList = ItemModelLocator.Singleton.GetBagItemData(BagType.Treasure);
            for(int i=0;i<commonTreasureList.Count;i++)
            {
                CommonItemData commonItemData = commonTreasureList[i];
                TreasureItemTemplate commonTemplate = GetTreasureTemplateById(commonItemData.templateId);
                if (commonItemData.wearIndex == 255 && commonTemplate != null && commonTemplate.SubType == subType && !commonTemplate.ExpTreasure)
                {
                    result = true;
                    return result;
                }
            }

            return result;
        }

    }
}
