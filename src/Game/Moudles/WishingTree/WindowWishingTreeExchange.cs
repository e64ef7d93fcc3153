/*
 * Shows the wishing-tree exchange shop. On show it reads the cached goods list for
 * ShopType.WishingTree from ShopModelLocator and asks the server for a new one if there is no list
 * or the cache needs refreshing; it also draws the apple counts from WishTreeLocator and the gold
 * from PlayerModelLocator. Goods lists arriving in GC_GOODS_LIST_RESULT are sorted, then filtered
 * by template and player level before they go into the UIList. A purchase result replaces only the
 * bought item's row, and package-count messages keep the three apple labels current. Shop and buy
 * messages for other shop types are ignored.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace  Assets.Scripts.Game.Moudles.WishingTree{
    /// <summary>
    /// 许愿树兑换界面
    /// </summary>
    public class WindowWishingTreeExchange : UIWindow
    {
        //兑换列表
        private List<GoodsItemData> goodsList;
        private SimpleLabel goldLabel;
        private UILabel appleRedLabel;
        private UILabel appleYellowLabel;
        private UILabel appleBlueLabel;
        private UILabel labelExchangeTitle;

        private int itemId = 46011001;

        private UIList shopList;

        public WindowWishingTreeExchange()
        {
        }
            
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            labelExchangeTitle = FindChildComponent<UILabel>("Label_title");
            labelExchangeTitle.text = Lang.GetValue(MoudleName.wishTree, "appleExchange");
            goldLabel = FindChildComponent<SimpleLabel>("GoldLabel");
            appleRedLabel = FindChildComponent< UILabel >("SimpleLabel_Red");
            appleYellowLabel = FindChildComponent<UILabel>("SimpleLabel_Yellow");
            appleBlueLabel = FindChildComponent < UILabel >("SimpleLabel_Blue");
            shopList = FindChildComponent<UIList>("ShopList");
            shopList.Initialize<ItemWishTreeShop>(6);

            AddChildMouseClickEvent("IconButton_Close",OnClose);

            NotificationManager.Instance.Subscribe(NotificationType.GC_GOODS_LIST_RESULT, OnUpdateShopList);
            NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            NotificationManager.Instance.Subscribe("GC_WISH_TREE_PACKAGE_NUMBERS", GC_WISH_TREE_PACKAGE_NUMBERS);

        }

        /// <summary>
        /// Draws the cached list at once through UpdateList, which returns early if there is no
        /// list yet; the loading indicator stays until OnUpdateShopList clears it.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();

            ShopManager.Singleton.CurrentShopType = ShopType.WishingTree;

             goodsList = Assets.Scripts.Game.Message.ModelLocator.ShopModelLocator.Instance.GetGoodsDataList((int)ShopType.WishingTree);
            // A list that is present but needs refreshing is still drawn while the new request is
            // pending.
            if (goodsList == null || Assets.Scripts.Game.Message.ModelLocator.ShopModelLocator.Instance.NeedRefresh((int)ShopType.WishingTree))
            {
                StoreCGMessage.CG_GOODS_LIST((int)ShopType.WishingTree);
                SetLoading(true, 5, true);
            }

            appleRedLabel.text = "x" + WishTreeLocator.Instance.redApple;
            appleYellowLabel.text ="x" + WishTreeLocator.Instance.goldApple;
            appleBlueLabel.text = "x" + WishTreeLocator.Instance.copperApple;

            goldLabel.Content = PlayerModelLocator.Singleton.TotalGold + "";
            UpdateList();
        }

        /// <summary>
        /// Uses the same mapping as the main window (22 red, 23 yellow, 24 blue, any other value
        /// ignored) and also updates WishTreeLocator so both windows agree.
        /// </summary>
        void GC_WISH_TREE_PACKAGE_NUMBERS(MessageObject eb)
        {
            object[] args = (object[])eb.MsgValue;

            int resultState = (int)args[0];
            int packageSum = (int)args[1];
            switch (resultState)
            {
                case 22:
                    WishTreeLocator.Instance.redApple = packageSum;
                    appleRedLabel.text ="x"+ packageSum;
                    break;
                case 23:
                    WishTreeLocator.Instance.goldApple = packageSum;
                    appleYellowLabel.text = "x" + packageSum;
                    break;
                case 24:
                    WishTreeLocator.Instance.copperApple = packageSum;
                    appleBlueLabel.text = "x" + packageSum;
                    break;
            }
        }

        /// <summary>
        /// args[0] is the shop type and args[1] the new list, which is sorted in place with
        /// ShopManager.ShopSort before UpdateList filters it.
        /// </summary>
        private void OnUpdateShopList(MessageObject eb)
        {
            object[] args = (object[])eb.MsgValue;
            int shopType = (int)args[0];
            if (shopType != (int)ShopType.WishingTree) return;

            goodsList = (List<GoodsItemData>)args[1];

            SetLoading(false, 5, true);

            goodsList.Sort(ShopManager.ShopSort);

            UpdateList();
        }

        /// <summary>
        /// Skips goods whose template ShopManager cannot find or whose minLevel is above the
        /// player's character level. At level 20, an item with minLevel 25 is hidden and one with
        /// minLevel 20 is shown. goodsList itself is not filtered, so a later call after a level-up
        /// can show more items.
        /// </summary>
        private void UpdateList()
        {
            if (goodsList == null)
            {
                return;
            }

            List<GoodsItemData> updateList=new List<GoodsItemData>();
            foreach (GoodsItemData goods in goodsList)
            {
                GoodsTemplate template = ShopManager.Singleton.GetItemTemplateById(goods.goodsId);
                if(template==null||PlayerModelLocator.Singleton.GetProperty((int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL)<goods.minLevel)
                {
                    continue;
                }
                updateList.Add(goods);
            }

            shopList.SetDataProvider(updateList,true,true);
        }

        /// <summary>
        /// args[5] is the bought goods id. The loop walks the displayed list rather than goodsList,
        /// so i matches the UIList row, and that row receives the locator's current data for the
        /// id. If the id is not displayed, nothing changes.
        /// </summary>
        private void GC_BUY_GOODS_RESULT(MessageObject eb)
        {
            object[] args = (object[])eb.MsgValue;
            int shopType = (int)args[0];
            if (shopType != (int)ShopType.WishingTree) return;

            int goodId = (int)args[5];
            int i = 0;
            GoodsItemData data = null;
            foreach (GoodsItemData goodsItemData in shopList.DataProvider)
            {
                if (goodsItemData.goodsId == goodId)
                {
                    data = Assets.Scripts.Game.Message.ModelLocator.ShopModelLocator.Instance.GetGoodsData(shopType, goodId);
                    shopList.UpdateItemData(i, data);
                    break;
                }
                ++i;
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide(); 
        }

        /// <summary>
        /// Clears the list and removes the three subscriptions made in OnInitComponents.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            shopList.Clear();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GOODS_LIST_RESULT, OnUpdateShopList);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            NotificationManager.Instance.UnSubscribe("GC_WISH_TREE_PACKAGE_NUMBERS", GC_WISH_TREE_PACKAGE_NUMBERS);
            
        }






    }
}
