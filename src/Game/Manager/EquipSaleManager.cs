/*
 * Runs the equipment sale flow. The sale list is rebuilt from the equipment bag on each read of
 * GetSaleList, keeping only unworn, sellable items and sorting them with the lowest value first.
 * Selected items are kept as bag indexes, and the price total is worked out from them on demand.
 * IsHaveEquipByStar and the by-star selection read the cached list, so GetSaleList must be read
 * first. Selling asks twice before the sell message goes out, and the UI is told to redraw through
 * the two callbacks.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.itemconf;
using Assets.Scripts.Game.UI;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Manager
{
    public class EquipSaleManager
    {

        public EquipSaleManager() { }

        static EquipSaleManager instance = null;

        /// <summary>
        /// Bag indexes of the items picked for sale; the private selection method adds and removes
        /// indexes without making duplicates.
        /// </summary>
        private List<int> selectEquips = new List<int>();

        /// <summary>
        /// Null until GetSaleList is first read; it holds the last list built.
        /// </summary>
        private List<CommonItemData> mSaleList;

        /// <summary>
        /// OnRefreshPrice fires after any selection change; OnRefreshItem fires only after a
        /// selection by star, because that can change many rows at once.
        /// </summary>
        public Action OnRefreshPrice;
        public Action OnRefreshItem;

        public static EquipSaleManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new EquipSaleManager();
                }
                return instance;
            }
        }

        public void Reset()
        {
            instance = null;
        }


        /// <summary>
        /// Rebuilt on every read, so it reflects the bag at that moment and replaces the list that
        /// the by-star methods use.
        /// </summary>
        public List<CommonItemData> GetSaleList
        {
            get
            {
                mSaleList = new List<CommonItemData>();
                foreach (CommonItemData item in ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Equipment))
                {
                    EquipItemTemplate template = ItemManager.Singleton.GetEquipItemTemplateById(item.templateId);
                    if (item.wearIndex != 255 || !template.CanSale)
                    {
                        continue;
                    }
                    mSaleList.Add(item);
                }
                mSaleList.Sort(SaleCompare);
                return mSaleList;
            }
        }

        public void Clear()
        {
            selectEquips.Clear();
        }

        public int TotalSelectCount
        {
            get
            {
                return selectEquips.Count;
            }
        }

        /// <summary>
        /// Not cached; it is summed again from the current selection each time.
        /// </summary>
        public int TotalPrice
        {
            get
            {
                int totalPrice = 0;
                foreach (short index in selectEquips)
                {
                    totalPrice += GetEquipSilver(index);
                }
                return totalPrice;
            }
        }

        public bool IsHaveEquipByStar(int star)
        {
            foreach (CommonItemData itemData in mSaleList)
            {
                EquipItemTemplate template = ItemManager.Singleton.GetEquipItemTemplateById(itemData.templateId);
                if (template.Star == star)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies one select or deselect to every listed item of that star, then raises each
        /// callback once after the loop rather than once per item.
        /// </summary>
        public void OnSelectSaleEquip(int star, bool isSelect)
        {
            foreach (CommonItemData itemData in mSaleList)
            {
                EquipItemTemplate template = ItemManager.Singleton.GetEquipItemTemplateById(itemData.templateId);
                if (template.Star == star)
                {
                    OnSelectSaleEquip(itemData.index, isSelect);
                }
            }
            if (OnRefreshItem != null)
                OnRefreshItem();
            if (OnRefreshPrice != null)
                OnRefreshPrice();
        }

        /// <summary>
        /// Adding an index that is already selected, or removing one that isn't, does nothing.
        /// </summary>
        private void OnSelectSaleEquip(short index, bool isSelect)
        {
            if (isSelect && !selectEquips.Contains(index))
            {
                selectEquips.Add(index);
            }
            else if (!isSelect && selectEquips.Contains(index))
            {
                selectEquips.Remove(index);
            }
        }

        public void SelectEquip(short index, bool isSelect)
        {
            OnSelectSaleEquip(index, isSelect);
            if (OnRefreshPrice != null)
                OnRefreshPrice();
        }

        public bool IsBeSelect(int index)
        {
            return selectEquips.Contains(index);
        }

        /// <summary>
        /// An empty selection shows a tip and stops. Otherwise the first dialog either goes on to
        /// the priced confirmation or, on the second button, opens refining instead.
        /// </summary>
        public void SaleEquip()
        {
            if (selectEquips == null || selectEquips.Count == 0)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.equipWindow, "saleNoSelect"), null,
                    CSS.Styles . STYLE_GREEN_TIP_Label);
                return;
            }
            TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.equipWindow, "saleTip"), true, 
                isOk => {
                    if (isOk)
                    {
                        CommitSale();
                    }
                    else
                    {
                        RefineManager.Singleton.OpenRefine();
                    }
                }, 
                Lang.GetValue(MoudleName.equipWindow, "continueSale"), Lang.GetValue(MoudleName.common, "toRefine"), string.Empty, string.Empty, false, false);
        }

        /// <summary>
        /// The second dialog shows the item count and total price; only its OK sends the indexes to
        /// the server, and the selection is left as it is here.
        /// </summary>
        private void CommitSale()
        {
            TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.equipWindow, "saleTip2", TotalSelectCount, TotalPrice), true, 
                isOk => {
                    if (isOk)
                    {
                        ItemCGMessage.CG_SELL_EQUIP(selectEquips);
                    }
                }, null, null, string.Empty, string.Empty, false, false);
        }

        /// <summary>
        /// The price is the template sale price plus the total enhancement spend scaled by the
        /// configured factor, truncated; without a config template the factor is 1. For example, a
        /// price of 100, a spend of 500 and a factor of 0.8 give 100 + 400 = 500.
        /// </summary>
        public int GetEquipSilver(int index)
        {
            CommonItemData itemData = ItemManager.Singleton.GetEquipmentDataByIndex(index);
            EquipItemTemplate template = ItemManager.Singleton.GetEquipItemTemplateById(itemData.templateId);
            ItemConfigTemplate configTemplate = ItemManager.Singleton.GetItemConfigTemplate;
            double refineFactor = configTemplate != null ? configTemplate.EquipSellEnhanceFactor : 1.0f;
            int itemPrice = template.SalePrice + (int)(itemData.enhanceTotalCost * refineFactor);
            return itemPrice;
        }

        /// <summary>
        /// Uses the same keys as EquipManager.EquipCompare, but star, quality, refine and level run
        /// ascending here, so the cheapest items head the sale list. Template id and index stay
        /// ascending as the final tie breaks.
        /// </summary>
        public static int SaleCompare(CommonItemData left, CommonItemData right)
        {
            EquipItemTemplate template1 = ItemManager.Singleton.GetEquipItemTemplateById(left.templateId);
            EquipItemTemplate template2 = ItemManager.Singleton.GetEquipItemTemplateById(right.templateId);
            int star1 = template1.Star;
            int star2 = template2.Star;
            if (star1 < star2)
            {
                return -1;
            }
            if (star1 > star2)
            {
                return 1;
            }
            int quality1 = template1.Quality;
            int quality2 = template2.Quality;
            if (quality1 < quality2)
            {
                return -1;
            }
            if (quality1 > quality2)
            {
                return 1;
            }

            int refine1 = left.refineLevel;
            int refine2 = right.refineLevel;
            if (refine1 < refine2)
            {
                return -1;
            }
            if (refine1 > refine2)
            {
                return 1;
            }
            int level1 = left.level;
            int level2 = right.level;
            if (level1 < level2)
            {
                return -1;
            }
            if (level1 > level2)
            {
                return 1;
            }
            int tmpId1 = left.templateId;
            int tmpId2 = right.templateId;
            if (tmpId1 < tmpId2)
            {
                return -1;
            }
            if (tmpId1 > tmpId2)
            {
                return 1;
            }
            long index1 = left.index;
            long index2 = right.index;
            if (index1 < index2)
            {
                return -1;
            }
            if (index1 > index2)
            {
                return 1;
            }
            return 0;
        }
    }
}
