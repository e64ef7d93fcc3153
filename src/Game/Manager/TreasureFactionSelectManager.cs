/*
 * Handles choosing treasures from the bag to hand in for a guild quest. GetTreasureList rebuilds
 * the candidate list (wearIndex 255 and a sellable template), sorts it by SaleCompare and caches
 * it in mTreasureList; IsHaveTreasureByStar and star-wide selection read that cache, so the list
 * must be read before them. Chosen indices live in selectTreasures, which the single-item and
 * star-wide selection methods edit before firing the view callbacks. SelectTreasure(int) requires
 * a non-empty selection, stores the first chosen item in the guild model and, after the player
 * confirms, sends all chosen indices and hides the window. TotalPrice sums GetTreasureSilver over
 * the selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Template.itemconf;

namespace Assets.Scripts.Game.Manager
{
    public class TreasureFactionSelectManager
    {
        private static TreasureFactionSelectManager instance = null;

        /// <summary>
        /// Last result of GetTreasureList; null until that property is first read.
        /// </summary>
        private List<CommonItemData> mTreasureList;
        /// <summary>
        /// Last result of SelectStarList, which RetrunSelectedItem searches before the bag.
        /// </summary>
        private List<CommonItemData> mSelectList;
        /// <summary>
        /// Bag indices of the chosen treasures, kept free of duplicates by the private
        /// OnSelectSaleTreasure.
        /// </summary>
        private List<int> selectTreasures = new List<int>();
        /// <summary>
        /// Callbacks assigned by the view; each is invoked only when it is set.
        /// </summary>
        public Action OnRefreshSelectedCount;
        public Action OnRefreshItem;
        private CommonItemData mCommonItemData;

        public static TreasureFactionSelectManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new TreasureFactionSelectManager();
                }
                return instance;
            }
        }

        public void Reset()
        {
            instance = null;
        }

        /// <summary>
        /// 当前拥有的宝物
        /// </summary>
        public List<CommonItemData> GetTreasureList
        {
            get
            {
                // Rebuilt on every read, replacing the cached list that other members read.
                mTreasureList = new List<CommonItemData>();
                foreach (CommonItemData commonItemData in ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Treasure))
                {
                    TreasureItemTemplate treasureItemTemplate = ItemManager.Singleton.GetTreasureTemplateById(commonItemData.templateId);
                    // Keeps only treasures whose wearIndex is 255 and whose template has CanSale
                    // set.
                    if (commonItemData.wearIndex != 255 || !treasureItemTemplate.CanSale)                    
                    {
                        continue;
                    }                    
                    mTreasureList.Add(commonItemData);
                }
                mTreasureList.Sort(SaleCompare);
                return mTreasureList;
            }
        }

        /// <summary>
        /// 根据星级选择相应的宝物
        /// </summary>
        /// <param name="star">宝物的星级</param>
        /// <param name="treasurePos">宝物的部位</param>
        /// <returns></returns>
        public List<CommonItemData> SelectStarList(int star, int treasurePos)
        {
            // Reads GetTreasureList again, so calling this also refreshes mTreasureList.
            mSelectList = new List<CommonItemData>();
            foreach (CommonItemData commonItemData in GetTreasureList)
            {
                TreasureItemTemplate treasureItemTemplate = ItemManager.Singleton.GetTreasureTemplateById(commonItemData.templateId);
                // A treasurePos of 7 skips the SubType check and matches every part; any other
                // value must equal SubType.
                if (treasurePos == 7)
                {
                    
                    if (treasureItemTemplate.Star == star)
                    {
                        mSelectList.Add(commonItemData);
                    }
                }
                else
                {
                    if (treasureItemTemplate.Star == star && treasureItemTemplate.SubType == treasurePos)
                    {
                        mSelectList.Add(commonItemData);
                    }
                }
            }
            return mSelectList;
        }

        /// <summary>
        /// 清除已选择的物品
        /// </summary>
        public void Clear()
        {
            // Empties only the selection; the cached lists stay as they are.
            selectTreasures.Clear();
        }

        /// <summary>
        /// 总共已选择的道具
        /// </summary>
        public int TotalSelectCount
        {
            get { return selectTreasures.Count; }
        }

        /// <summary>
        /// 总共可以卖的价格
        /// </summary>
        public int TotalPrice
        {
            get
            {
                int price = 0;
                // Adds up GetTreasureSilver for each chosen index; an empty selection gives 0.
                foreach (short index in selectTreasures)
                {                    
                    price += GetTreasureSilver(index);
                }
                return price;
            }
        }

        /// <summary>
        /// 判断这个星级的道具是否存在
        /// </summary>
        /// <param name="star"></param>
        /// <returns></returns>
        public bool IsHaveTreasureByStar(int star)
        {
            // Reads mTreasureList, so GetTreasureList must have been read first or the loop meets
            // a null list.
            foreach (CommonItemData commonItemData in mTreasureList)
            {
                TreasureItemTemplate treasureItemTemplate = ItemManager.Singleton.GetTreasureTemplateById(commonItemData.templateId);
                if (treasureItemTemplate.Star == star)
                {
                    return true;
                }

            }
            return false;
        }
        /// <summary>
        /// 一键选择所有未佩戴的道具，包括强化用的道具
        /// </summary>
        /// <param name="star">选择的道具的等级</param>
        /// <param name="isSelect">是否选择</param>
        public void OnSelectSaleTreasure(int star, bool isSelect)
        {
            // Depends on mTreasureList in the same way; both callbacks fire once, after every
            // matching treasure has changed.
            foreach (CommonItemData commonItemData in mTreasureList)
            {
                TreasureItemTemplate treasureItemTemplate = ItemManager.Singleton.GetTreasureTemplateById(commonItemData.templateId);
                if (treasureItemTemplate.Star == star)
                {
                    // index is a short, so this call binds to the private overload that edits a
                    // single index.
                    OnSelectSaleTreasure(commonItemData.index, isSelect);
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

        /// <summary>
        /// Searches the last SelectStarList result first; with no match it looks the index up in the bag,
        /// or returns null when the bag has no such treasure.
        /// </summary>
        public CommonItemData RetrunSelectedItem(int commonItemIndex)
        {
            // Cleared first so that a result from an earlier call is never returned.
            mCommonItemData = null;
            if (mSelectList != null)
            foreach (CommonItemData commonItemData in mSelectList)
                {
                    if (commonItemData.index == commonItemIndex)
                    {
                        mCommonItemData = commonItemData;
                        break;
                    }
                
                }
            if (mCommonItemData == null)
            {
                mCommonItemData = ItemManager.Singleton.GetTreasureDataByIndex(commonItemIndex);
            }
            return mCommonItemData;
        }

        /// <summary>
        /// Adds only an absent index and removes only a present one, so repeated calls change
        /// nothing.
        /// </summary>
        private void OnSelectSaleTreasure(short index, bool isSelect)
        {
            if (isSelect && !selectTreasures.Contains(index))
            {
                selectTreasures.Add(index);
            }
            else if (!isSelect && selectTreasures.Contains(index))
            {
                selectTreasures.Remove(index);
            }
        }

        /// <summary>
        /// 选择道具
        /// </summary>
        /// <param name="index"></param>
        /// <param name="isSelect"></param>
        public void SelectTreasure(short index, bool isSelect)
        {
            // Fires only the count callback, while the star-wide selection also fires
            // OnRefreshItem.
            OnSelectSaleTreasure(index, isSelect);
            if (OnRefreshSelectedCount != null)
            {
                OnRefreshSelectedCount();
            }
        }

        /// <summary>
        /// 判断是否被选中了
        /// </summary>
        public bool IsBeSelect(int index)
        {
            return selectTreasures.Contains(index);
        }

        /// <summary>
        /// 选择宝物进行操作
        /// </summary>
        public void SelectTreasure(int factionId)
        {
            // With nothing chosen, shows a tip and sends nothing.
            if (selectTreasures == null || selectTreasures.Count == 0)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "selectTreasure"), null, CSS.Styles.STYLE_GREEN_TIP_Label);                
                return;
            }
            // Only the first chosen index is stored in the guild model, but every chosen index is
            // sent on confirm.
            CommonItemData commonItemData = RetrunSelectedItem(selectTreasures[0]);
            GuildModelLocator.Singleton.selectedItemData = commonItemData;
            CommitSelect(factionId);
        }
               

        private void CommitSelect(int factionId)
        {
            string str = Lang.GetValue(MoudleName.faction, "selectTreasureTip");
            // The callback reads selectTreasures when the player answers, so changes made while
            // the alert is open are included; a cancel sends nothing and leaves the window open.
            TipManager.Instance.Alert(-1, str, true, delegate(bool isOk)
            {
                if (isOk)
                {
                    GuildCGMessage.CG_GUILD_FINISH_QUEST(factionId, selectTreasures);
                    WindowManager.HideWindow(Constant.WindowType.WINDOW_FACTIONSELECTTREASURE);
                }
            });
        }
        /// <summary>
        /// Returns the sale price plus enhanceTotalCost scaled by EquipSellEnhanceFactor, or by 1
        /// when there is no item config. For example, SalePrice 1000, enhanceTotalCost 500 and
        /// factor 0.8 give 1000 + 400 = 1400, with the product truncated by the int cast.
        /// </summary>
        public int GetTreasureSilver(int index)
        {
            CommonItemData commonItemData = ItemManager.Singleton.GetTreasureDataByIndex(index);
            TreasureItemTemplate treasureItemTemplate = ItemManager.Singleton.GetTreasureTemplateById(commonItemData.templateId);
            ItemConfigTemplate itemConfigTemplate = ItemManager.Singleton.GetItemConfigTemplate;
            double sellCostEnhanceFactor = itemConfigTemplate != null ? itemConfigTemplate.EquipSellEnhanceFactor : 1d;
            int silver = treasureItemTemplate.SalePrice + (int)(commonItemData.enhanceTotalCost * sellCostEnhanceFactor);
            return silver;
        }

        /// <summary>
        /// Sorts in ascending order by star, template Quality, washLevel, level, template id and
        /// index, with the first difference deciding; unlike TreasureDetailManager.AutoCompare, it
        /// also compares Quality.
        /// </summary>
        public static int SaleCompare(CommonItemData left, CommonItemData right)
        {
            TreasureItemTemplate leftTemlate = ItemManager.Singleton.GetTreasureTemplateById(left.templateId);
            TreasureItemTemplate rightTemlate = ItemManager.Singleton.GetTreasureTemplateById(right.templateId);
            int leftStar = leftTemlate.Star;
            int rightStar = rightTemlate.Star;

            int leftQua = leftTemlate.Quality;
            int rightQua = rightTemlate.Quality;

            int leftWash = left.washLevel;
            int rightWash = right.washLevel;

            int leftLevel = left.level;
            int rightLevel = right.level;

            int leftTempId = left.templateId;
            int rightTempId = right.templateId;

            long leftIndex = left.index;
            long rightIndex = right.index;

            if (leftStar < rightStar)
            {
                return -1;
            }
            else if (leftStar > rightStar)
            {
                return 1;
            }
            else
            {
                if (leftQua < rightQua)
                {
                    return -1;
                }
                else if (leftQua > rightQua)
                {
                    return 1;
                }
                else
                {
                    if (leftWash < rightWash)
                    {
                        return -1;
                    }
                    else if (leftWash > rightWash)
                    {
                        return 1;
                    }
                    else
                    {
                        if (leftLevel < rightLevel)
                        {
                            return -1;
                        }
                        else if (leftLevel > rightLevel)
                        {
                            return 1;
                        }
                        else
                        {
                            if (leftTempId < rightTempId)
                            {
                                return -1;
                            }
                            else if (leftTempId > rightTempId)
                            {
                                return 1;
                            }
                            else
                            {
                                if (leftIndex < rightIndex)
                                {
                                    return -1;
                                }
                                else if (leftIndex > rightIndex)
                                {
                                    return 1;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
