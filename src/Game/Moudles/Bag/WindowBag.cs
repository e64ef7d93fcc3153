/*
 * Implements the bag window, whose tab 0 lists ordinary bag items and tab 1 lists awakening items.
 * OnChange is the single refresh path: it shows the list for the selected tab, toggles the check
 * button, reloads the data from ItemModelLocator and sorts it. Update notifications patch one row
 * in place, while removal notifications rerun OnChange; each handler acts only when its tab is
 * selected. The four subscriptions made in OnInitComponents are removed in OnDestroy. The sorts
 * rank items by subtype order, then star, then quality, then template id.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Guide;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Bag
{
    public class WindowBag : Core.World.UI.UIWindow
    {
        private ToggleGroup menuGroup;
        private UIList itemList;
        /// <summary>
        /// OnChange clears and refills the list object that GetBagItemData returned, then hands
        /// that same object to itemList. The guide callback later reorders this same object.
        /// </summary>
        private List<CommonItemData> itemDatas;
        private UIList awakeList;
        private List<AwakeItemMsgInfoData> awakeDatas;
        private IconButton checkBtn;

        /// <summary>
        /// Built on first use by GetSortValue, which maps usable-item subtypes to their display
        /// rank.
        /// </summary>
        private Dictionary<int, int> useSortDict;

        public WindowBag()
            : base()
        {
	
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
            // Needs at least two SimpleButtons under MenuGroup. The first labels tab index 0
            // (items) and the second labels index 1 (awake items), matching the SelectIndex values
            // tested in OnChange.
            var btns = menuGroup.GetComponentsInChildren<SimpleButton>();
            btns[0].Label = Lang.GetValue(MoudleName.bag, "btnItem");
            btns[1].Label = Lang.GetValue(MoudleName.bag, "btnWakeItem");
            itemList = FindChildComponent<UIList>("List_Bag");
            awakeList = FindChildComponent<UIList>("List_Awake");
            menuGroup.OnChange += OnChange;
            itemList.Initialize<ItemBag>(8);
            awakeList.Initialize<UIAwakeItem>(8);
            checkBtn = FindChildComponent<IconButton>("IconButton_Check");

            IconButton closeBtn = FindChildComponent<IconButton>("IconButton_Close");
            UIView.AddMouseClickEvent(closeBtn.gameObject, OnClose);
            UIView.AddMouseClickEvent(checkBtn.gameObject, OnCheck);
            // The notifications are subscribed by string name. OnDestroy must unsubscribe exactly
            // the same name and handler pairs.
            NotificationManager.Instance.Subscribe("GC_ITEM_UPDATE", GC_ITEM_UPDATE);
            NotificationManager.Instance.Subscribe("GC_REMOVE_ITEM", OnUpdateBagList);
            NotificationManager.Instance.Subscribe("GC_AWAKE_ITEM_UPDATE", GC_AWAKE_ITEM_UPDATE);
            NotificationManager.Instance.Subscribe("GC_AWAKE_ITEM_REMOVE", GC_AWAKE_ITEM_REMOVE);

            UIModelLocator.Singleton.AddUI("btn_bagclose", new UIPointObject(closeBtn.gameObject, OnClose));
        }

        protected override void OnShow()
        {
            base.OnShow();
            int selectIndex = 0;
            // When given, Data is the tab index to open and must be a boxed int, or the unboxing
            // throws.
            if(Data != null)
            {
                selectIndex = (int)Data;
                menuGroup.SelectIndex = selectIndex;
            }
            else
            {
                // Without Data the window always opens on tab 0 and refreshes it. If tab 0 is
                // already selected, OnChange is called directly; otherwise the selection is
                // changed to 0.
                if(menuGroup.SelectIndex == 0)
                {
                    OnChange();
                }
                else
                {
                    menuGroup.SelectIndex = 0;
                }
            }
        }

        private void OnChange()
        {
            if (menuGroup.SelectIndex == 0)
            {
                itemList.gameObject.SetActive(true);
                checkBtn.IsActive = false;
                awakeList.gameObject.SetActive(false);
                itemDatas = ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Item);
                List<CommonItemData> noramlItems = new List<CommonItemData>();
                List<CommonItemData> useItems = new List<CommonItemData>();
                // Items whose type is neither NormalItem nor UseItem are dropped: the list is
                // cleared below and only these two groups are added back.
                foreach (var item in itemDatas)
                {
                    if (item.itemType == (short)ItemManager.ItemType.NormalItem)
                    {
                        noramlItems.Add(item);
                    }
                    else if (item.itemType == (short)ItemManager.ItemType.UseItem)
                    {
                        useItems.Add(item);
                    }
                }
                itemDatas.Clear();
                useItems.Sort(UseItemSort);
                noramlItems.Sort(NormalItemSort);
                // All usable items come first, in UseItemSort order, followed by all normal items
                // in NormalItemSort order.
                itemDatas.AddRange(useItems);
                itemDatas.AddRange(noramlItems);
                itemList.SetDataProvider(itemDatas);
                // Registers a guide hook whose callback receives a template id. It moves the first
                // row with that id to the front, resets the data provider so the row is rebuilt,
                // then points a new PointStep at the "btn_baguse" plus id key that ItemBag.OnData
                // registers. The id must match a row; with no match, i reaches itemDatas.Count and
                // itemDatas[i] throws.
                UIModelLocator.Singleton.AddUI("btn_baguse", new UIPointObject(itemList.gameObject, null, 0, false, obj =>
                {
                    var index = (int)obj;
                    int i = 0;
                    foreach (var data in itemDatas)
                    {
                        if (data.templateId == index)
                            break;
                        i++;
                    }
                    var item = itemDatas[i];
                    itemDatas.RemoveAt(i);
                    itemDatas.Insert(0, item);
                    itemList.SetDataProvider(itemDatas);
                    // The current guide step must be a PointStep, because its tip is read for the
                    // new step; any other step makes the as-cast null.
                    var tutorialGuide = GuideManager.Singleton.currentStep as PointStep;
                    TopManager.Instance.HideTop(1);
                    var step = new PointStep("btn_baguse" + index, PointDir.Up, tutorialGuide.tip, true);
                    step.Execute();
                }));
                // Opening the item tab clears the home remind flag for the ITEM function.
                RemindFlagManager.Singleton.OnChangeHomeFuncFlagState(FuncId.ITEM, false);
            }
            else if (menuGroup.SelectIndex == 1)
            {
                awakeList.gameObject.SetActive(true);
                itemList.gameObject.SetActive(false);
                checkBtn.IsActive = true;
                // This is ItemModelLocator's own AwakeItemList, so the sort on the next line
                // reorders that list in place.
                awakeDatas = ItemModelLocator.Singleton.AwakeItemList;
                awakeDatas.Sort(AwakeSort);
                awakeList.SetDataProvider(awakeDatas);
            }
        }

        /// <summary>
        /// A removal rebuilds and re-sorts the whole item tab instead of patching one row. This
        /// happens only when the item tab is selected and the message's first element is the Item
        /// bag type as a boxed byte.
        /// </summary>
        private void OnUpdateBagList(MessageObject eb)
        {
            object[] param = eb.MsgValue as object[];
            byte bagType = (byte)param[0];
            if(menuGroup.SelectIndex == 0 && bagType == (byte)Assets.Scripts.Game.Manager.ItemManager.BagType.Item)
            {
                OnChange();
            }
        }

        /// <summary>
        /// The message holds the bag type and the updated item. The row is matched on its index
        /// field, not its templateId. An update for an index not in the shown list changes nothing,
        /// and updated rows are not re-sorted.
        /// </summary>
        private void GC_ITEM_UPDATE(MessageObject eb)
        {
            object[] param = eb.MsgValue as object[];
            byte bagType = (byte)param[0];
            CommonItemData value = (CommonItemData)param[1];
            // Both casts above run before this check, so messages for other bags must still carry
            // a byte and a CommonItemData.
            if (bagType != (byte)Assets.Scripts.Game.Manager.ItemManager.BagType.Item)
            {
                return;
            }
            if (menuGroup.SelectIndex == 0)
            {
                int i = 0;
                foreach (var data in itemList.DataProvider)
                {
                    CommonItemData item = (CommonItemData)data;
                    if (item.index == value.index)
                    {
                        itemList.UpdateItemData(i, value);
                        break;
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Awake rows are matched by templateId. While tab 0 is selected the update is ignored
        /// here; the next OnChange for tab 1 reloads from the model anyway.
        /// </summary>
        private void GC_AWAKE_ITEM_UPDATE(MessageObject eb)
        {
            if (menuGroup.SelectIndex == 1)
            {
                AwakeItemMsgInfoData item = (AwakeItemMsgInfoData)eb.MsgValue;
                int i = 0;
                foreach (var data in awakeList.DataProvider)
                {
                    AwakeItemMsgInfoData value = (AwakeItemMsgInfoData)data;
                    if (value.templateId == item.templateId)
                    {
                        awakeList.UpdateItemData(i, item);
                        break;
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Removals rebuild and re-sort the awake tab, but only while that tab is selected.
        /// </summary>
        private void GC_AWAKE_ITEM_REMOVE(MessageObject eb)
        {
            if (menuGroup.SelectIndex == 1)
            {
                OnChange();
            }
        }

        private void OnCheck(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_WAKEITEM_CHECK);
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_ITEM_UPDATE", GC_ITEM_UPDATE);
            NotificationManager.Instance.UnSubscribe("GC_REMOVE_ITEM", OnUpdateBagList);
            NotificationManager.Instance.UnSubscribe("GC_AWAKE_ITEM_UPDATE", GC_AWAKE_ITEM_UPDATE);
            NotificationManager.Instance.UnSubscribe("GC_AWAKE_ITEM_REMOVE", GC_AWAKE_ITEM_REMOVE);
        }

        /// <summary>
        /// Orders normal items by star descending, then quality descending, then template id
        /// ascending. For example, A (star 5, quality 2, id 300) and B (star 5, quality 3, id 100)
        /// tie on star, and B comes first on quality. It returns 0 only for equal template ids.
        /// </summary>
        private int NormalItemSort(CommonItemData left, CommonItemData right)
        {
            #region 装备普通道具升星排序
            var l = ItemManager.Singleton.GetCommonItemTemplateById(left.templateId);
            var r = ItemManager.Singleton.GetCommonItemTemplateById(right.templateId);
            int tempL = l.Star;
            int tempR = r.Star;
            if (tempL > tempR)
            {
                return -1;
            }
            if (tempL < tempR)
            {
                return 1;
            }
            #endregion
            #region 装备普通道具品级排序
            int Lcolor = l.Quality;
            int Rcolor = r.Quality;
            if (Lcolor > Rcolor)
            {
                return -1;
            }
            if (Lcolor < Rcolor)
            {
                return 1;
            }
            #endregion
            #region 装备普通道具ID排序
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
            #endregion
            return 0;
        }

        /// <summary>
        /// Ranks the listed subtypes 1 to 7, from GoldCaddy to HeroCaddy. Any other subtype gets 8
        /// and so sorts after all of them.
        /// </summary>
        private int GetSortValue(int key)
        {
            if (useSortDict == null)
            {
                useSortDict = new Dictionary<int, int>();
                useSortDict.Add((int)UsableItemData.GoldCaddy, 1);
                useSortDict.Add((int)UsableItemData.ExpCaddy, 2);
                useSortDict.Add((int)UsableItemData.ActionPoint, 3);
                useSortDict.Add((int)UsableItemData.DiliPoint, 4);
                useSortDict.Add((int)UsableItemData.Box, 5);
                useSortDict.Add((int)UsableItemData.SkillScroll, 6);
                useSortDict.Add((int)UsableItemData.HeroCaddy, 7);
            }

            if (useSortDict.ContainsKey(key))
            {
                return useSortDict[key];
            }
            else
            {
                return 8;
            }
        }

        /// <summary>
        /// Orders usable items by subtype rank ascending, then star descending, then quality
        /// descending, then template id ascending. A Box (rank 5) comes before a SkillScroll (rank
        /// 6) whatever their stars.
        /// </summary>
        private int UseItemSort(CommonItemData left, CommonItemData right)
        {
            #region 装备使用道具类型排序
            var l = ItemManager.Singleton.GetUseItemTemplateById(left.templateId);
            var r = ItemManager.Singleton.GetUseItemTemplateById(right.templateId);
            int tempL = GetSortValue(l.SubType);
            int tempR = GetSortValue(r.SubType);
            if (tempL < tempR)
            {
                return -1;
            }
            if (tempL > tempR)
            {
                return 1;
            }
            #endregion
            #region 装备使用道具星级排序
            int Lstar = l.Star;
            int Rstar = r.Star;
            if (Lstar > Rstar)
            {
                return -1;
            }
            if (Lstar < Rstar)
            {
                return 1;
            }
            #endregion
            #region 装备使用道具品质排序
            int Lcolor = l.Quality;
            int Rcolor = r.Quality;
            if (Lcolor > Rcolor)
            {
                return -1;
            }
            if (Lcolor < Rcolor)
            {
                return 1;
            }
            #endregion
            #region 装备使用道具ID排序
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
            #endregion
            return 0;
        }

        /// <summary>
        /// Uses the same ordering as NormalItemSort, but reads awake-item templates: star
        /// descending, quality descending, then template id ascending.
        /// </summary>
        private int AwakeSort(AwakeItemMsgInfoData left, AwakeItemMsgInfoData right)
        {
            #region 装备API升星排序
            var l = ItemManager.Singleton.GetAwakeItemTemplate(left.templateId);
            var r = ItemManager.Singleton.GetAwakeItemTemplate(right.templateId);
            int tempL = l.Star;
            int tempR = r.Star;
            if (tempL > tempR)
            {
                return -1;
            }
            if (tempL < tempR)
            {
                return 1;
            }
            #endregion
            #region 装备API品级排序
            int Lcolor = l.Quality;
            int Rcolor = r.Quality;
            if (Lcolor > Rcolor)
            {
                return -1;
            }
            if (Lcolor < Rcolor)
            {
                return 1;
            }
            #endregion
            #region 装备API道具ID排序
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
            #endregion
            return 0;
        }
    }
}
