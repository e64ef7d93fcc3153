/*
 * Shows one protection item in the plunder protect window, with its icon, description and owned
 * count, and acts on a click. SetData stores the template id and the shop button type, then reads
 * the owned count from ItemManager. A click does one of two things. With none owned, it opens the
 * simple shop and refreshes the count when that window calls back. Otherwise it sends a use
 * request for one item and closes the protect window. The owning window supplies the view root,
 * and SetData relies on the widgets looked up in OnInitComponents.
 */
namespace Assets.Scripts.Game.Moudles.Plunder
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Moudles.Shop;
    using Assets.Scripts.Game.Widget;
    using System;
    using UnityEngine;

    internal class UIProjectItem : UIView
    {
        private Image itemImage;
        private UILabel itemCountLabel;
        private UILabel itemDescLabel;
        private int templateId;
        /// <summary>
        /// Shop button type passed to WindowSimpleShop.OpenWindowBuyItem when the player owns none
        /// of this item.
        /// </summary>
        private int butType;
        /// <summary>
        /// Owned count cached by UpdateItemCount; OnProtect branches on this stored value, not on a
        /// fresh inventory lookup.
        /// </summary>
        private int count;
        private CommonItemData conItemData;

        public UIProjectItem(GameObject obj)
        {
            base.ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.itemImage = base.FindChildComponent<Image>("Image_Item");
            this.itemCountLabel = base.FindChildComponent<UILabel>("Label_ItemCount");
            this.itemDescLabel = base.FindChildComponent<UILabel>("Label_ItemDesc");
            UIView.AddMouseClickEvent(base.ViewRoot, new EventHandler<EventArgs>(this.OnProtect));
        }

        public void SetData(int templateId, int butType, string desc)
        {
            this.templateId = templateId;
            this.butType = butType;
            this.itemImage.Source = ResourcePath.GetItemImage(ItemManager.Singleton.GetItemIconByTempId(templateId));
            this.itemDescLabel.text = desc;
            // Read after the icon and description are set, so the cached count always matches the
            // template just assigned.
            this.UpdateItemCount();
        }

        private void UpdateItemCount()
        {
            this.count = ItemManager.Singleton.GetItemCountByTemplateId(this.templateId, ItemManager.ItemType.NormalItem);
            this.itemCountLabel.text = this.count.ToString();
        }

        private void OnProtect(object sender, EventArgs e)
        {
            if (this.count <= 0)
            {
                // Both callbacks point at UpdateItemCount, so whichever one the shop invokes, the
                // label and the cached count are refreshed.
                WindowSimpleShop.OpenWindowBuyItem(this.butType, new Action(this.UpdateItemCount), new Action(this.UpdateItemCount));
            }
            else
            {
                // Looks up the owned item instance by template to get its inventory index, which
                // the use request needs; the protect window closes right after sending, without
                // waiting for a reply.
                this.conItemData = ItemManager.Singleton.GetItemDataByTemplateId(this.templateId);
                ItemCGMessage.CG_USE_ITEM(1, this.conItemData.index, 1);
                WindowManager.HideWindow(Constant.WindowType.WINDOW_PLUNDER_PROTECT, false, false);
            }
        }
    }
}
