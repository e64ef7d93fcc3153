/*
 * Lists the awakening items the player has marked for the shop and lets each one be unmarked. The
 * window sorts the shop model's marked-id list in place by star, then quality, then id. It binds
 * that list to the UI list and shows the count against MaxSignNum, along with a hint when the list
 * is empty. Each row sends an unmark request. The window listens for the mark-success notification
 * only while attached, then re-sorts and rebinds, so the list changes after the server replies
 * rather than on the click.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using UnityEngine;
using Object = System.Object;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
namespace Assets.Scripts.Game.Moudles.Bag
{
    /// <summary>
    /// 觉醒物品选择
    /// </summary>
    class WindowWakeItemSelect : UIWindow
    {
        private SimpleButton closeBtn;
        private UIList list;
        private UILabel numLabel;
        private UILabel noNumLabel;
        public WindowWakeItemSelect()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            UILabel title = FindChildComponent<UILabel>("Label_Title");
            title.text = Lang.GetValue(MoudleName.heroWindow, "selectItemTitle");
            list = FindChildComponent<UIList>("List");
            // Rows are UIWakeSelectItem instances, each of which loads its own prefab.
            list.Initialize<UIWakeSelectItem>(6);
            closeBtn = FindChildComponent<SimpleButton>("SimpleButton_Close");
            closeBtn.Label = Lang.GetValue(MoudleName.common, "btnClose");
            numLabel = FindChildComponent<UILabel>("Label_Num");
            noNumLabel = FindChildComponent<UILabel>("Label_NoItem");
            noNumLabel.text = Lang.GetValue(MoudleName.heroWindow, "shopNoSelectTip");
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddMouseClickEvent(closeBtn.gameObject, OnClose);     
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Sort works on the model's own list, so the model's order changes along with the
            // display.
            List<int> source = ShopModelLocator.Instance.AwakeItems;//不需要转换成新数组
            source.Sort(Sort);
            list.SetDataProvider(source);
            // Only the caption between the bracket tags is tinted; the rest reads count/max. For
            // example, three marked items with a cap of five shows "3/5".
            numLabel.text = string.Format("[ffc557]{0}[-]{1}/{2}",
                 Lang.GetValue(MoudleName.heroWindow, "selectItemCount"),
                 ShopModelLocator.Instance.AwakeItems.Count,
                 ShopModelLocator.Instance.MaxSignNum);//选择数量
            // The empty-list hint appears only when nothing is marked.
            noNumLabel.gameObject.SetActive(ShopModelLocator.Instance.AwakeItems.Count == 0);
        }

        protected override void OnAttachEvent()
        {
            base.OnAttachEvent();
            // Subscribing here and releasing in OnDetachEvent limits refreshes to the time the
            // window is attached.
            NotificationManager.Instance.Subscribe("GC_HERO_AWAKE_ITEM_MARK_SUCC", GC_HERO_AWAKE_ITEM_MARK_SUCC);
        }

        protected override void OnDetachEvent()
        {
            base.OnDetachEvent();
            NotificationManager.Instance.UnSubscribe("GC_HERO_AWAKE_ITEM_MARK_SUCC", GC_HERO_AWAKE_ITEM_MARK_SUCC);
        }
        /// <summary>
        /// Repeats OnShow's refresh after a mark or unmark, so the list, the count and the hint
        /// follow the server state.
        /// </summary>
        private void GC_HERO_AWAKE_ITEM_MARK_SUCC(MessageObject eb)
        {
            List<int> source = ShopModelLocator.Instance.AwakeItems;//不需要转换成新数组
            source.Sort(Sort);
            list.SetDataProvider(source);
            numLabel.text = string.Format("[ffc557]{0}[-]{1}/{2}",
                 Lang.GetValue(MoudleName.heroWindow, "selectItemCount"),
                 ShopModelLocator.Instance.AwakeItems.Count,
                 ShopModelLocator.Instance.MaxSignNum);//选择数量
            noNumLabel.gameObject.SetActive(ShopModelLocator.Instance.AwakeItems.Count == 0);
        }

        private void OnClose(Object sender, EventArgs e)
        {
            Hide();
        }
        /// <summary>
        /// Orders by higher star first, then higher quality, then lower item id. Example: star 5
        /// against star 4 returns -1, so the star 5 item comes first. With equal star and quality,
        /// ids 1001 and 1002 put 1001 first. Equal ids return 0.
        /// </summary>
        private int Sort(int left, int right)
        {
            AwakeItemTemplate leftTemplate = ItemManager.Singleton.GetAwakeItemTemplate(left);
            AwakeItemTemplate rightTemplate = ItemManager.Singleton.GetAwakeItemTemplate(right);
            int leftStar = leftTemplate.Star;
            int rightStar = rightTemplate.Star;
            if (leftStar > rightStar)
                return -1;
            else if (leftStar < rightStar)
                return 1;
            int leftQuality = leftTemplate.Quality;
            int rightQuality = rightTemplate.Quality;
            if (leftQuality > rightQuality)
                return -1;
            else if (leftQuality < rightQuality)
                return 1;
            int leftIndex = left;
            int rightIndex = right;
            if (leftIndex < rightIndex)
                return -1;
            else if (leftIndex > rightIndex)
                return 1;
            return 0;
        }
    }

    class UIWakeSelectItem:ListItem
    {
        private UISprite bgSprite;
        private UIPlus nameLbl;
        private Image iconImage;
        private int awakeId;
        private SimpleButton btnRemove;
        private UILabel haveLabel;
        public UIWakeSelectItem()
            : base()
        {
            // Builds the row from the Bag/UIWakeSelectItem prefab when it is constructed.
            Load("Bag/UIWakeSelectItem", null);
         
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLbl = FindChildComponent<UIPlus>("Label_ItemName");
            iconImage = FindChildComponent<Image>("Image_Icon");
            bgSprite = FindChildComponent<UISprite>("Sprite_Bg1");
            btnRemove = FindChildComponent<SimpleButton>("SimpleButton_Remove");
            btnRemove.Label = Lang.GetValue(MoudleName.heroWindow, "shopBtnRemove");
            haveLabel = FindChildComponent<UILabel>("Label_HaveCount");
            AddMouseClickEvent(btnRemove.gameObject,OnRemove);
        }
        protected override void OnData()
        {
            base.OnData();
            // The bound data must be a boxed int item id; it is kept for OnRemove.
            awakeId = (int)Data;
            AwakeItemTemplate templete = ItemManager.Singleton.GetAwakeItemTemplate(awakeId);
            iconImage.Source = ResourcePath.GetItemImage(templete.IconId.ToString());
            bgSprite.spriteName = ColorType.GetFrameByStar(templete.Star);
            nameLbl.Text = templete.Name;
            nameLbl.Color = ColorType.GetColorByStar(templete.Star);
            // Shows the player's owned count of this item after the caption.
            haveLabel.text =string.Format("{0}：{1}",
                Lang.GetValue(MoudleName.heroWindow, "selectItemCount"),
                ItemManager.Singleton.GetAwakeItemCountByTemplateId(awakeId));
        }

        private void OnRemove(Object sender, EventArgs e)
        {
            // Sends unmark code 2, the same code the detail window's checkbox uses. The window
            // rebuilds the list when the mark-success notification arrives.
            HeroCGMessage.CG_HERO_AWAKE_ITEM_MARK(awakeId, 2);
        }
    }
}
