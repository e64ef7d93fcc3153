/*
 * Manages picking equipment to hand in for a guild quest. Each read of GetEquipList rebuilds
 * mEquipList from the equipment bag, keeping unworn saleable items sorted by SaleCompare.
 * SelectStarList narrows that to one star and slot and keeps the result in mSelectList. Selections
 * are stored as item indexes in selectEquips, and the selection methods fire OnRefreshItem and
 * OnRefreshSelectedCount so the UI can redraw. SelectEquip takes the first selected index and
 * stores its item in the guild model, then confirms before sending the whole selection to the
 * server.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.itemconf;
using Assets.Scripts.Game.UI;
using Lang = Assets.Scripts.Game.UI.Lang;

namespace Assets.Scripts.Game.Manager
{
    public class EquipFactionSelectManager
    {

        private static EquipFactionSelectManager instance = null;


        /// <summary>
        /// 属性
        /// </summary>
        /// <value>The instance.</value>
        public static EquipFactionSelectManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new EquipFactionSelectManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Clears the shared instance, and with it the selection, the cached lists and both
            // callbacks; the next Singleton access starts empty.
            instance = null;
        }

        private List<CommonItemData> mEquipList;
        /// <summary>
        /// Each read allocates a new list and replaces mEquipList, so the star-based methods below
        /// see the result of the latest read.
        /// </summary>
        public List<CommonItemData> GetEquipList
        {
            get
            {
                mEquipList = new List<CommonItemData>();
                foreach (var item in ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Equipment))
                {
                    // An item is kept only when its wearIndex is 255 and its template has CanSale
                    // set.
                    EquipItemTemplate itemTemplate = ItemManager.Singleton.GetEquipItemTemplateById(item.templateId);
                    // 已穿戴或不能出售无法炼化
                    if (item.wearIndex != 255 || !itemTemplate.CanSale)
                    {
                        continue;
                        
                    }

                    mEquipList.Add(item);
                }

                // Sorted ascending with SaleCompare, so lower-star items come first.
                mEquipList.Sort(SaleCompare);

                return mEquipList;
            }
        }

        private List<CommonItemData> mSelectList;
        public List<CommonItemData> SelectStarList(int star, int pos)
        {
            // Starts from a fresh GetEquipList read, which also replaces mEquipList. It keeps
            // items whose template Star equals star and SubType equals pos, and saves the list for
            // RetrunSelectedItem.
            mSelectList = new List<CommonItemData>();
            foreach (var item in GetEquipList)
            {
                EquipItemTemplate itemTemplate = ItemManager.Singleton.GetEquipItemTemplateById(item.templateId);
                // 同等级
                if (itemTemplate.Star != star)
                {
                    continue;
                }

                // 同位置
                if (itemTemplate.SubType != pos)
                {
                    continue;
                }
                mSelectList.Add(item);
                
            }

            return mSelectList;
        }

        /// <summary>
        /// 选定的装备
        /// </summary>
        private List<int> selectEquips = new List<int>();

        /// <summary>
        /// 刷新选择的数量
        /// </summary>
        public Action OnRefreshSelectedCount;

        /// <summary>
        /// 刷新界面
        /// </summary>
        public Action OnRefreshItem;

        /// <summary>
        /// defalut clear
        /// </summary>
        public void Clear()
        {
            // Empties the selection without firing either callback.
            selectEquips.Clear();
        }

        /// <summary>
        /// 获取当前选中的数量
        /// </summary>
        public int TotalSelectCount
        {
            get { return selectEquips.Count; }
        }

        /// <summary>
        /// 获取出售出售总价格
        /// </summary>
        public int TotalPrice
        {
            get
            {
                int price = 0;
                foreach (var index in selectEquips)
                {
                    // Indexes are stored from short item indexes, so the cast to short keeps their
                    // value before the int lookup.
                    price += GetTreasureSilver((short)index);
                }

                return price;
            }
        }

        /// <summary>
        /// 当前星级是否有装备
        /// </summary>
        /// <param name="star"></param>
        public bool IsHaveTreasureByStar(int star)
        {
            // Reads the list from the last GetEquipList call; mEquipList is null until that
            // property has been read once.
            foreach (var item in mEquipList)
            {
                EquipItemTemplate itemTemplate = ItemManager.Singleton.GetEquipItemTemplateById(item.templateId);
                if (itemTemplate.Star == star)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 当前星级的全选按钮
        /// </summary>
        /// <param name="star"></param>
        /// <param name="isSelect"></param>
        public void OnSelectSaleTreasure(int star, bool isSelect)
        {
            // Every item of the given star in mEquipList is added to or removed from the
            // selection, and both callbacks then fire once.
            foreach (var item in mEquipList)
            {
                EquipItemTemplate itemTemplate = ItemManager.Singleton.GetEquipItemTemplateById(item.templateId);
                if (itemTemplate.Star == star)
                {
                    OnSelectSaleTreasure(item.index, isSelect);
                }
            }

            if (OnRefreshItem != null)
            {
                OnRefreshItem();
            }

            if (OnRefreshSelectedCount != null)
            {
                OnRefreshSelectedCount();
            }
        }

        private void OnSelectSaleTreasure(short index, bool isSelect)
        {
            // Adding an index already selected, or removing one not selected, does nothing, so
            // selectEquips holds each index at most once.
            if (isSelect && !selectEquips.Contains(index))
            {
                selectEquips.Add(index);
            }
            else if (!isSelect && selectEquips.Contains(index))
            {
                selectEquips.Remove(index);
            }
        }

        public void SelectSelectedEquip(short index, bool isSelect)
        {

            // Unlike the star-wide version, only the count callback fires here.
            OnSelectSaleTreasure(index, isSelect);
            if (OnRefreshSelectedCount != null)
            {
                OnRefreshSelectedCount();
            }
        }

        /// <summary>
        /// 列表上被选中
        /// </summary>
        /// <param name="index"></param>
        public bool IsBeSelect(int index)
        {
            return selectEquips.Contains(index);
        }

        /// <summary>
        /// 保存的装备
        /// </summary>
        private CommonItemData mCommonItemData;
        /// <summary>
        /// 返回被选中的装备
        /// </summary>
        public CommonItemData RetrunSelectedItem(int commonItemIndex)
        {
            // If no match is found, the index is looked up in the bag, which gives null when the
            // bag has no such equipment.
            mCommonItemData = null;
            // mSelectList is null until SelectStarList has run, and then the search is skipped.
            if (mSelectList != null)
            foreach (var item in mSelectList)
            {
                // The first item with a matching index is taken.
                if (item.index == commonItemIndex)
                {
                    mCommonItemData = item;
                    break;
                }
            }
            if (mCommonItemData == null)
            {
                mCommonItemData = ItemManager.Singleton.GetEquipmentDataByIndex(commonItemIndex);
            }
            return mCommonItemData;
        }

        /// <summary>
        /// 选中的装备
        /// </summary>
        /// <param name="factionId"></param>
        public void SelectEquip(int factionId)
        {
            // With nothing selected, a tip is shown and no confirmation opens.
            if (selectEquips == null || selectEquips.Count == 0)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "equipTitle"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
                return;
            }

            // 当前只能选中一个 ： 直接选择第一个
            CommonItemData item = RetrunSelectedItem(selectEquips[0]);
            // The item is stored on the guild model before the confirmation appears, so it stays
            // set even if the player cancels.
            GuildModelLocator.Singleton.selectedItemData = item;
      
            //打开确认
            CommitSelect(factionId);
        }

        /// <summary>
        /// Commit Info To Server
        /// </summary>
        private void CommitSelect(int factionId)
        {
            string des = Lang.GetValue(MoudleName.faction, "equipDes");
            TipManager.Instance.Alert(-1, des, true, (bool isOk) =>
            {
                if (isOk)
                {
                    // The lambda reads selectEquips when the player confirms, so every selected
                    // index at that moment is sent, not only the first one.
                    GuildCGMessage.CG_GUILD_FINISH_QUEST(factionId, selectEquips);
                    // Only the confirmed branch hides the selection window here.
                    WindowManager.HideWindow(Constant.WindowType.WINDOW_FACTIONSELECTEQUIP, false, false);
                }
            }, null, null, string.Empty, string.Empty, false, false);              
        }

        public int GetTreasureSilver(int index)
        {
            CommonItemData item = ItemManager.Singleton.GetTreasureDataByIndex(index);
            EquipItemTemplate template = ItemManager.Singleton.GetEquipItemTemplateById(item.templateId);
            ItemConfigTemplate configTemplate = ItemManager.Singleton.GetItemConfigTemplate;
            // Without an item config template, the enhance cost counts in full.
            double equipSellEnhanceFactor = null != configTemplate ? configTemplate.EquipSellEnhanceFactor : 1.0;

            // Example: SalePrice 100, enhanceTotalCost 250 and factor 0.5 give 100 + 125 = 225.
            // The int cast truncates the product toward zero.
            int silver = template.SalePrice + (int)(item.enhanceTotalCost * equipSellEnhanceFactor);

            return silver;
        }

        /// <summary>
        /// Compares star, then quality, wash level, enhance level, template id and finally bag
        /// index, each ascending. Two items only tie when all six values match.
        /// </summary>
        public static int SaleCompare(CommonItemData left, CommonItemData right)
        {
            EquipItemTemplate leftItem = ItemManager.Singleton.GetEquipItemTemplateById(left.templateId);
            EquipItemTemplate rightItem = ItemManager.Singleton.GetEquipItemTemplateById(right.templateId);

            int leftLevel = leftItem.Star;
            int rightLevel = rightItem.Star;

            if (leftLevel < rightLevel)
            {
                return -1;
            }

            if (leftLevel > rightLevel)
            {
                return 1;
            }

            int leftQuality = leftItem.Quality;
            int rightQuality = rightItem.Quality;

            if (leftQuality < rightQuality)
            {
                return -1;
            }

            if (leftQuality > rightQuality)
            {
                return 1;
            }

            int leftWashLevel = left.washLevel;
            int rightWashLevel = right.washLevel;

            if (leftWashLevel < rightWashLevel)
            {
                return -1;
            }

            if (leftWashLevel > rightWashLevel)
            {
                return 1;
            }

            int leftEnhanceLevel = left.level;
            int rightEnhanceLevel = right.level;

            if (leftEnhanceLevel < rightEnhanceLevel)
            {
                return -1;
            }

            if (leftEnhanceLevel > rightEnhanceLevel)
            {
                return 1;
            }

            int leftId = left.templateId;
            int rightId = right.templateId;

            if (leftId < rightId)
            {
                return -1;
            }
            else if (leftId > rightId)
            {
                return 1;
            }

            // Bag index is the last tie-breaker, giving a fixed order for items that match on
            // every other key.
            long leftIndex = left.index;
            long rightIndex = right.index;

            if (leftIndex < rightIndex)
            {
                return -1;
            }
            else if (leftIndex > rightIndex)
            {
                return 1;
            }

            return 0;
        }
    }
}
