/*
 * A crafting browser for awakening items. It shows one target item, its recipe ingredients laid
 * out as a tree, and a breadcrumb row of four slots. sortWakeItems holds the breadcrumb and step
 * indexes its end; OnTreeChange pushes an ingredient that has its own recipe, OnSortChange pops
 * back to an earlier crumb, and both redraw through ShowAwakeItem. Compose buttons send requests
 * for the current item, and the success handler, subscribed at init and removed in OnDestroy,
 * redraws, steps back a level or closes the window.
 */
namespace Assets.Scripts.Game.Moudles.Bag
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.Utils.Text;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Moudles.Hero;
    using Assets.Scripts.Game.Template.awake;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
   

    /// <summary>
    /// 觉醒装备合成
    /// </summary>
    class WindowWakeItemCompose : UIWindow
    {
        /// <summary>
        /// Taken from the second Data element; when true, a compose that leaves enough of the
        /// current item steps back or closes instead of just redrawing.
        /// </summary>
        private bool isWaking;
        private List<UIWakeSortItem> sortList;
        /// <summary>
        /// Breadcrumb of items drilled into, root first; after OnShow it always holds the root, and
        /// it is only trimmed or extended at its end.
        /// </summary>
        private List<AwakeCostItem> sortWakeItems;
        /// <summary>
        /// Index of the current item; OnShow, OnTreeChange and OnSortChange each keep it equal to
        /// sortWakeItems.Count - 1.
        /// </summary>
        private int step;
        private UIPlus currentNameLabel;
        private UIWakeTreeItem currenTreeItem;

        private List<UIWakeTreeItem> treeList;
        private SimpleLabel costSilverLabel;
        private SimpleButton oneKeyBtn;
        private SimpleButton composeBtn;

        /// <summary>
        /// X positions for ingredient nodes, picked by ingredient count and indexed by ingredient
        /// position.
        /// </summary>
        private int[] treePosX4 = new[] { -175, -60, 55, 170 };
        private int[] treePosX3 = new[] { -175, 0, 170 };
        private int[] treePosX2 = new[] { -130, 130 };
        /// <summary>
        /// Connector width for the current node: lineWidth2 for exactly two ingredients and
        /// lineWidth4 for any other count.
        /// </summary>
        private int lineWidth4 = 338;
        private int lineWidth2 = 264;


        public WindowWakeItemCompose()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            UILabel titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.heroWindow, "wakeComposeTitle");

            sortList = new List<UIWakeSortItem>();
            for(int i = 0; i < 4; i++)
            {
                UIWakeSortItem item = new UIWakeSortItem(FindChild("SortItem"+(i+1)));
                // Each crumb reports its own slot index back to OnSortChange.
                item.SetCallBack(OnSortChange, i);
                sortList.Add(item);
            }

            currentNameLabel = FindChildComponent<UIPlus>("Label_CurrentItemName");
            currenTreeItem = new UIWakeTreeItem(FindChild("CurrentItem"));
            treeList = new List<UIWakeTreeItem>();
            for (int i = 0; i < 4; i++)
            {
                UIWakeTreeItem item = new UIWakeTreeItem(FindChild("TreeItem"+(i+1)));
                item.SetCallBack(OnTreeChange);
                treeList.Add(item);
            }
            costSilverLabel = FindChildComponent<SimpleLabel>("SimpleLabel_CostSilver");
            oneKeyBtn = FindChildComponent<SimpleButton>("SimpleButton_AudoCompose");
            composeBtn = FindChildComponent<SimpleButton>("SimpleButton_Compose");
            
            costSilverLabel.Title = Lang.GetValue(MoudleName.heroWindow, "wakeComposeCost");
            oneKeyBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnOneKeyCompose");
            composeBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnWakeCompose");

            AddMouseClickEvent(oneKeyBtn.gameObject, OnClickAudo);
            AddMouseClickEvent(composeBtn.gameObject, OnClickCompose);
            AddChildMouseClickEvent("IconButton_GetWay", OnClickGetWay);
            AddChildMouseClickEvent("IconButton_Close", OnClose);

            // The handler stays registered until OnDestroy removes it.
            NotificationManager.Instance.Subscribe(NotificationType.GC_COMPOSE_ITEM_SUCC, GC_COMPOSE_ITEM_SUCC);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Data must be an object[] holding the item id as an int and the waking flag as a
            // bool.
            object[] vals = (object[])Data;
            int itemId = (int)vals[0];
            isWaking = (bool)vals[1];
            sortWakeItems = new List<AwakeCostItem>();
            step = 0;
            AwakeCostItem costItem = new AwakeCostItem();
            costItem.ItemId = itemId;
            // The root asks for a count of 1, so in waking mode one successful compose of it, once
            // the player holds at least one, closes the window.
            costItem.ItemCount = 1;
            sortWakeItems.Add(costItem);
            ShowAwakeItem(costItem);
        }

        private void ShowAwakeItem(AwakeCostItem costItem)
        {
            AwakeItemTemplate awakeItemTemplate = ItemManager.Singleton.GetAwakeItemTemplate(costItem.ItemId);
            currentNameLabel.Text = awakeItemTemplate.Name;
            currentNameLabel.Color = ColorType.GetColorByStar(awakeItemTemplate.Star);
            AwakeComposeTemplate composeTemplate = HeroAwakeManager.Singleton.GetAwakeComposeTemplate(costItem.ItemId);
            AwakeCostTemplate costTemplate = HeroAwakeManager.Singleton.GetAwakeCostTemplate(awakeItemTemplate.Star);

            // Crumb slots are filled from the breadcrumb; only the breadcrumb's last entry is
            // flagged as current, and slots past its length are hidden.
            int cIndex = 0;
            int sortCount = sortWakeItems.Count;
            foreach (var sortItem in sortList)
            {
                if (cIndex < sortCount)
                {
                    sortItem.IsActive = true;
                    sortItem.SetData(sortWakeItems[cIndex].ItemId, cIndex == sortCount - 1);
                }
                else
                {
                    sortItem.IsActive = false;
                }
                cIndex++;
            }

            cIndex = 0;
            // The ingredient count picks the layout: 2 uses treePosX2 with lineWidth2, 3 uses
            // treePosX3 with lineWidth4, and any other count uses treePosX4, so at most four
            // ingredients are shown.
            int treeCount = composeTemplate.CostList.Count;
            int lineWidth = treeCount == 2 ? lineWidth2 : lineWidth4;
            currenTreeItem.SetData(costItem, true, lineWidth);
            foreach (var treeItem in treeList)
            {
                if (cIndex < treeCount)
                {
                    int x;
                    if (treeCount == 2)
                    {
                        x = treePosX2[cIndex];
                    }
                    else if(treeCount == 3)
                    {
                        x = treePosX3[cIndex];
                    }
                    else
                    {
                        x = treePosX4[cIndex];
                    }
                    treeItem.IsActive = true;
                    AwakeCostItem sb = composeTemplate.CostList[cIndex];
                    // The first ingredient gets line type -1, the last 1, the middle ones 0.
                    int lineType = cIndex == 0 ? -1 : (cIndex == treeCount - 1 ? 1 : 0);
                    treeItem.SetData(sb, lineType);
                    // Only x changes; each node keeps its own y position.
                    treeItem.LocalPostion = new UnityEngine.Vector3(x, treeItem.LocalPostion.y);
                }
                else
                {
                    treeItem.IsActive = false;
                }
                cIndex++;
            }

            // The silver cost comes from the cost template for the current item's star, not from
            // the recipe.
            costSilverLabel.Content = costTemplate.ComposeCostValue.ToString();
        }

        void OnSortChange(int index)
        {
            // Clicking the current, last crumb does nothing.
            if (index == sortWakeItems.Count - 1)
            {
                return;
            }
            step = index;
            // Later crumbs are dropped: with 4 crumbs and index 1, step becomes 1 and
            // RemoveRange(2, 2) leaves crumbs 0 and 1, then crumb 1 is redrawn.
            int removeCount = sortWakeItems.Count - 1 - step;
            sortWakeItems.RemoveRange(step + 1, removeCount);
            ShowAwakeItem(sortWakeItems[step]);
        }

        void OnTreeChange(AwakeCostItem costItem)
        {
            // Clicking a node for the item already shown is ignored.
            if (costItem.ItemId == sortWakeItems[step].ItemId)
            {
                return;
            }
            AwakeComposeTemplate composeTemplate = HeroAwakeManager.Singleton.GetAwakeComposeTemplate(costItem.ItemId);
            // An ingredient with a non-empty recipe is pushed onto the breadcrumb, keeping the
            // recipe's ItemCount that the success handler later compares against; otherwise the
            // acquisition-source window opens for it.
            if (composeTemplate != null && composeTemplate.CostList.Count > 0)
            {
                step++;
                sortWakeItems.Add(costItem);
                ShowAwakeItem(sortWakeItems[step]);
            }
            else
            {
                WindowFromWay.ShowFromWay(RewardConstent.RewardType.AwakeItem, costItem.ItemId);
            }
        }

        void OnClickGetWay(object sender, EventArgs e)
        {
            WindowFromWay.ShowFromWay(RewardConstent.RewardType.AwakeItem, sortWakeItems[step].ItemId);
        }

        void OnClickAudo(object sender, EventArgs e)
        {

            // Both compose buttons check through HeroAwakeManager first and show a shortage bubble
            // instead of sending when the check fails.
            bool canOneKeyCompose = HeroAwakeManager.Singleton.IsCanOneKeyCompose(sortWakeItems[step].ItemId);
            if (!canOneKeyCompose)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.heroWindow, "composeItemShort"));
                return;
            }
            ItemCGMessage.CG_AWAKE_ITEM_COMPOSE_RECURSION(sortWakeItems[step].ItemId);
        }

        void OnClickCompose(object sender, EventArgs e)
        {
            bool canCompose = HeroAwakeManager.Singleton.IsCanCompose(sortWakeItems[step].ItemId);
            if (!canCompose)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.heroWindow, "composeItemShort"));
                return;
            }
            ItemCGMessage.CG_COMPOSE_ITEM(sortWakeItems[step].ItemId);
        }

        void GC_COMPOSE_ITEM_SUCC(MessageObject eb)
        {
            // MsgValue is a JSON string whose id field names the composed item; an empty message,
            // a missing id (read as 0) or an id other than the current item is ignored.
            string errString = (string)eb.MsgValue;
            if (!string.IsNullOrEmpty(errString))
            {
                Dictionary<string, object> dataDic = Json.Deserialize(errString) as Dictionary<string, object>;
                int itemId = dataDic.ContainsKey("id") ? Convert.ToInt32(dataDic["id"]) : 0;
                if (itemId == sortWakeItems[step].ItemId)
                {
                    int itemCount = ItemManager.Singleton.GetAwakeItemCountByTemplateId(itemId);
                    // In waking mode, reaching the amount the parent recipe needs steps back: at
                    // step 2 needing 3 and now holding 3, step becomes 1 and OnSortChange(1) trims
                    // the breadcrumb to two entries and redraws the parent; at the root the window
                    // closes. Otherwise the same item is redrawn.
                    if (isWaking && itemCount >= sortWakeItems[step].ItemCount)
                    {
                        if (step > 0)
                        {
                            step--;
                            OnSortChange(step);
                        }
                        else
                        {
                            Hide();
                        }
                    }
                    else
                    {
                        ShowAwakeItem(sortWakeItems[step]);
                    }
                    // The success bubble appears in every matching case, including after the
                    // window hides.
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.heroWindow, "composeSuccess"));
                }
            }
        }

        void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribing here pairs with the subscription in OnInitComponents.
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_COMPOSE_ITEM_SUCC, GC_COMPOSE_ITEM_SUCC);
        }
    }
}
