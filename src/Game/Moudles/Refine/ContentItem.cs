/*
 * Treasure panel of the add-refine-item window, built the same way as the equipment panel but
 * backed by RefineManager's temporary item list. SetData subscribes Refresh to the item-change
 * notification, fills the list with the treasure source for the current operation and draws the
 * selected/maximum counter. Confirming saves the temporary list, closes the add-item window and
 * announces REFINE_SELECTED. Clear resets the counter and removes the subscription made in
 * SetData.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;

namespace Assets.Scripts.Game.Moudles.Refine
{
    internal class ContentItem : UIWindow
    {
        private UIList itemList;
        private UILabel itemCountLabel;

        public ContentItem(UnityEngine.GameObject obj)
        {
            base.ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.itemList = this.FindChildComponent<UIList>("ItemList");
            // Each row is a UIRefineSelTreasureItem, whose select box adds or removes its treasure
            // in the temporary item list.
            this.itemList.Initialize<UIRefineSelTreasureItem>(5);
            this.itemCountLabel = this.FindChildComponent<UILabel>("Label_ItemCount");
            SimpleButton simpleButton = this.FindChildComponent<SimpleButton>("OkButton");
            simpleButton.Label = Lang.GetValue(MoudleName.common, "confirm");
            UIView.AddMouseClickEvent(simpleButton.gameObject, new EventHandler<EventArgs>(this.OnSubmitButton));
        }

        private void OnSubmitButton(object sender, EventArgs e)
        {
            // Unlike the equipment panel, confirming saves at once with no check first; saving,
            // closing the window and announcing the selection happen in that order.
            RefineManager.Singleton.SaveItemListFromTemp();
            WindowManager.HideWindow(Constant.WindowType.WINDOW_ADD_REFINE_ITEM, false, false);
            NotificationManager.Instance.Notify("REFINE_SELECTED");
        }

        public void SetData()
        {
            NotificationManager.Instance.Subscribe("REFINE_SELECT_ITEM_CHANGE", new NotificationManager.MsgCallback(this.Refresh));
            // Each of the three operation states has its own treasure source, so the list is
            // filled in Refine, Reborn and Transfer alike.
            switch (RefineManager.Singleton.CurOperationState)
            {
                case WindowRefine.OperationType.Refine:
                    this.itemList.SetDataProvider<CommonItemData>(RefineManager.Singleton.GetAllRefineTreasureItem(), true, true);
                    break;
                case WindowRefine.OperationType.Reborn:
                    this.itemList.SetDataProvider<CommonItemData>(RefineManager.Singleton.GetAllRebornTreasureItem(), true, true);
                    break;
                case WindowRefine.OperationType.Transfer:
                    this.itemList.SetDataProvider<CommonItemData>(RefineManager.Singleton.GetAllTransferTreasureItem(), true, true);
                    break;
            }
            // Refresh ignores its message argument, so null is passed to draw the counter straight
            // away.
            this.Refresh((MessageObject)null);
        }

        private void Refresh(MessageObject eb)
        {
            // Example: 2 treasures in the temporary list with a maximum of 4 shows "2/4".
            this.itemCountLabel.text = RefineManager.Singleton.SelectTempItemList.Count.ToString() + "/" + RefineManager.Singleton.GetMaxSelectCount().ToString();
        }

        public override void Clear()
        {
            // The counter is reset to zero selected without reading the temporary list.
            this.itemCountLabel.text = "0/" + RefineManager.Singleton.GetMaxSelectCount().ToString();
            NotificationManager.Instance.UnSubscribe("REFINE_SELECT_ITEM_CHANGE", new NotificationManager.MsgCallback(this.Refresh));
        }
    }
}
