/*
 * Drives treasure selling. It lists unworn, sellable treasures from the bag, keeps the bag indices
 * the player has picked, totals their silver value and, after a confirmation dialog, sends the
 * sell request. GetSaleList rebuilds mSaleList, which IsHaveTreasureByStar and the star-based
 * selection read, so it has to be read before those are called. Selection changes raise
 * OnRefreshItem and OnRefreshPrice for listeners. The selection persists across list rebuilds
 * until Clear runs.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.itemconf;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.Message;
using System;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Manager
{
	public class TreasureSaleManager
    {
        /// <summary>
        /// Null until GetSaleList is first read; replaced by a new list on every read.
        /// </summary>
        private List<CommonItemData> mSaleList;
        /// <summary>
        /// Bag indices of picked items, kept free of duplicates by the index overload of
        /// OnSelectSaleTreasure.
        /// </summary>
        List<int> selectTreasures = new List<int>();

        private static TreasureSaleManager instance = null;
        public static TreasureSaleManager Singleton
        {
            get
            {
                return instance ?? (instance = new TreasureSaleManager { });
            }
        }

        public void Reset()
        {
            instance = null;
        }

        public List<CommonItemData> GetSaleList
        {
            get
            {
                mSaleList = new List<CommonItemData>();
                foreach (CommonItemData item in ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Treasure))
                {
                    TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(item.templateId);
                    // 0xff means not worn; worn treasures and those whose template forbids sale
                    // are left out.
                    if (item.wearIndex != 0xff) continue;
                    if (!template.CanSale) continue;
                        mSaleList.Add(item);
                }
                // Sorted with SaleCompare, so the lowest star, quality, refine level and level
                // come first.
                mSaleList.Sort(SaleCompare);
                return mSaleList;
            }
        }
        //  设置选中列表
        public void Clear()
        {
            selectTreasures.Clear();
        }

        ///总选中的宝物个数
        public int TotalSelectCount
        {
            get
            {
                return selectTreasures.Count;
            }
        }
        //  总价格
        public int TotalPrice
        {
            get
            {
                int totalpricce = 0;
                foreach (short index in selectTreasures)
                {
                    // Each index is priced against the current bag contents through
                    // GetTreasureSilver.
                    totalpricce += GetTreasureSilver(index);
                }
                return totalpricce;
            }
        }
        /// <summary>
        /// Invoked after every selection change, while OnRefreshItem fires only after a whole-star
        /// selection.
        /// </summary>
        public Action OnRefreshPrice;
        public Action OnRefreshItem;

        public bool IsHaveTreasureByStar(int star)
        {
            // Reads the list cached by the last GetSaleList read.
            foreach (CommonItemData item in mSaleList)
            {
                TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(item.templateId);
                if (template.Star == star)
                {
                    return true;
                }
            }
            return false;
        }

        public void OnSelectSaleTreasure(int star, bool isSelect)
        {
            // Selects or clears every listed item of that star, then notifies both listeners once.
            foreach (CommonItemData item in mSaleList)
            {
                TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(item.templateId);
                if (template.Star == star)
                {
                    OnSelectSaleTreasure(item.index, isSelect);
                }
            }
            if (OnRefreshItem != null)
                OnRefreshItem();
            if (OnRefreshPrice != null)
                OnRefreshPrice();
        }

        void OnSelectSaleTreasure(short index, bool isSelect)
        {
            // Adds only when the index is absent and removes only when it is present, so repeated
            // calls leave the list unchanged.
            if (isSelect && !selectTreasures.Contains(index))
            {
                selectTreasures.Add(index);
            }
            else if(!isSelect && selectTreasures.Contains(index))
            {
                selectTreasures.Remove(index);
            }
        }

        //  选择宝物准备出售
        public void SelectTreasure(short index, bool isSelect)
        {
            // A single-item change refreshes only the price, not the item view.
            OnSelectSaleTreasure(index, isSelect);
            if(OnRefreshPrice != null)
                OnRefreshPrice();
        }

        //  宝物是否被选择
        public bool IsBeSelect(int index)
        {
            return selectTreasures.Contains(index);
        }

        public void SaleTreasure()
        {
            // With nothing selected, a tip bubble is shown and no request is sent.
            if (selectTreasures == null || selectTreasures.Count == 0)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.treasureWindow, "saleTip"), null, CSS.Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
                return;
            }
            CommitSale();
        }

        void CommitSale()
        {
            // The dialog text is filled with the current count and total price. The sell request
            // goes out only on confirm, with the selection list as it stands at that moment, and
            // the selection is not cleared here.
            TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.treasureWindow, "saleTip2", TotalSelectCount, TotalPrice), true, delegate(bool isOk)
            {
                if (isOk)
                {
                    ItemCGMessage.CG_SELL_TREASURE(selectTreasures);
                }
            });
        }

        public int GetTreasureSilver(int index)
        {
            CommonItemData dataInBag = ItemManager.Singleton.GetTreasureDataByIndex(index);
            TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(dataInBag.templateId);
            ItemConfigTemplate sysItemConf = ItemManager.Singleton.GetItemConfigTemplate;
            // Falls back to a factor of 1 when the item config is missing.
            double EquipSellEnhanceFactor = sysItemConf != null ? sysItemConf.EquipSellEnhanceFactor : 1;
            // The enhancement part is truncated toward zero: SalePrice 500, enhanceTotalCost 1001
            // and factor 0.75 give 500 + 750 = 1250.
            int totalCost = template.SalePrice + (int)(dataInBag.enhanceTotalCost * EquipSellEnhanceFactor);
            return totalCost;
        }

        ///两件宝物比较
        public static int SaleCompare(CommonItemData left, CommonItemData right)
        {
            // Ascending on every key: lower star, quality, refine level, level, templateId and
            // index come first. Wear state is not compared here, because GetSaleList passes only
            // unworn items.
            TreasureItemTemplate leftTreasureTemplate = ItemManager.Singleton.GetTreasureTemplateById(left.templateId);
            TreasureItemTemplate rightTreasureTemplate = ItemManager.Singleton.GetTreasureTemplateById(right.templateId);
            int leftStar = leftTreasureTemplate.Star, rightStar = rightTreasureTemplate.Star;
            if (leftStar < rightStar)
            {
                return -1;
            }
            else if (leftStar > rightStar)
            {
                return 1;
            }
            int leftQuality = leftTreasureTemplate.Quality, rightQuality = rightTreasureTemplate.Quality;
            if (leftQuality < rightQuality)
            {
                return -1;
            }
            else if (leftQuality > rightQuality)
            {
                return 1;
            }
            int leftWashLevel = left.washLevel, rightWashLevel = right.washLevel;
            if (leftWashLevel < rightWashLevel)
            {
                return -1;
            }
            else if (leftWashLevel > rightWashLevel)
            {
                return 1;
            }
            int leftLevel = left.level, rightLevel = right.level;
            if (leftLevel < rightLevel)
            {
                return -1;
            }
            else if (leftLevel > rightLevel)
            {
                return 1;
            }
            int leftTemplateId = left.templateId, rightTemplateId = right.templateId;
            if (leftTemplateId < rightTemplateId)
            {
                return -1;
            }
            else if (leftTemplateId > rightTemplateId)
            {
                return 1;
            }
            long leftIndex = left.index, rightIndex = right.index;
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
