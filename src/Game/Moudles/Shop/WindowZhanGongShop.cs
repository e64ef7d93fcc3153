/*
 * Runs the window for shop id 6: it loads the goods list, shows it as ItemZhanGongShop rows, and
 * keeps the feat total and one cost item's count current. OnInitComponents binds the widgets and
 * subscribes to goods-list, purchase-result, item and feat notifications. OnShow asks the server
 * for a new list when the cached one is missing or needs a refresh, then draws whatever it has.
 * OnUpdateShopList sorts an arriving list and rebuilds the rows, while GC_BUY_GOODS_RESULT
 * replaces just the bought row. OnDestroy clears the list and removes every subscription.
 */
namespace Assets.Scripts.Game.Moudles.Shop
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Utils;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class WindowZhanGongShop : UIWindow
    {
        private UIList shopList;
        /// <summary>
        /// Unfiltered goods for shop 6, taken from the cache or from the latest list result;
        /// UpdateList filters it into rows.
        /// </summary>
        private List<GoodsItemData> goodsList;
        private SimpleLabel featLabel;
        private UILabel costCountLabel;
        private Image costImage;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.shopList.Clear();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GOODS_LIST_RESULT, new NotificationManager.MsgCallback(this.OnUpdateShopList));
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_GOODS_RESULT, new NotificationManager.MsgCallback(this.GC_BUY_GOODS_RESULT));
            NotificationManager.Instance.UnSubscribe("GC_ITEM_UPDATE", new NotificationManager.MsgCallback(this.UpdateItemCost));
            NotificationManager.Instance.UnSubscribe("GC_REMOVE_ITEM", new NotificationManager.MsgCallback(this.UpdateItemCost));
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_FEAT, new NotificationManager.MsgCallback(this.UpdateFeat));
        }

        private void GC_BUY_GOODS_RESULT(MessageObject eb)
        {
            object[] msgValue = eb.MsgValue as object[];
            // The payload array holds the shop id at element 0 and the goods id at element 5;
            // results for other shops are ignored.
            int shopId = (int) msgValue[0];
            if (shopId == 6)
            {
                int goodsId = (int) msgValue[5];
                int itemIndex = 0;
                // Walks the displayed rows to find the bought goods' index and replaces only that
                // row's data with the model's current copy. When nothing matches, the list is left
                // untouched.
                foreach (GoodsItemData data in this.shopList.DataProvider)
                {
                    if (data.goodsId == goodsId)
                    {
                        GoodsItemData goodsData = ShopModelLocator.Instance.GetGoodsData(shopId, goodsId);
                        this.shopList.UpdateItemData(itemIndex, goodsData, false);
                        break;
                    }
                    itemIndex++;
                }
            }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.featLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_ZG", null);
            this.costCountLabel = this.FindChildComponent<UILabel>("Label_CostCount", null);
            this.costImage = this.FindChildComponent<Image>("Image_CostItem", null);
            this.shopList = this.FindChildComponent<UIList>("ShopList", null);
            // Rows are created as ItemZhanGongShop, with 10 passed to the list initializer.
            this.shopList.Initialize<ItemZhanGongShop>(10);
            base.AddChildMouseClickEvent("IconButton_Close", new EventHandler<EventArgs>(this.OnClose));
            NotificationManager.Instance.Subscribe(NotificationType.GC_GOODS_LIST_RESULT, new NotificationManager.MsgCallback(this.OnUpdateShopList));
            NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_GOODS_RESULT, new NotificationManager.MsgCallback(this.GC_BUY_GOODS_RESULT));
            NotificationManager.Instance.Subscribe("GC_ITEM_UPDATE", new NotificationManager.MsgCallback(this.UpdateItemCost));
            NotificationManager.Instance.Subscribe("GC_REMOVE_ITEM", new NotificationManager.MsgCallback(this.UpdateItemCost));
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_FEAT, new NotificationManager.MsgCallback(this.UpdateFeat));
            string key = string.Format("{0}", "btn_panjunshopclose");
            // Registers the close button under a fixed key, with OnClose as its action.
            UIModelLocator.Singleton.AddUI(key, new UIPointObject(base.FindChild("IconButton_Close", null), new Action<object, EventArgs>(this.OnClose), 0f, false, null, false, false));
        }

        private void OnClose(object sender, EventArgs e)
        {
            base.Hide();
        }

        protected override void OnShow()
        {
            base.OnShow();
            ShopManager.Singleton.CurrentShopType = ShopType.ZhanGong;
            this.goodsList = ShopModelLocator.Instance.GetGoodsDataList(6);
            // A cached list is drawn at once even when a refresh is requested, so its rows show
            // until the list result arrives and clears the loading state.
            if ((this.goodsList == null) || ShopModelLocator.Instance.NeedRefresh(6))
            {
                StoreCGMessage.CG_GOODS_LIST(6);
                base.SetLoading(true, 5, true, false);
            }
            this.UpdateFeat(null);
            this.UpdateItemCost(null);
            this.UpdateList();
        }

        private void OnUpdateShopList(MessageObject eb)
        {
            object[] msgValue = eb.MsgValue as object[];
            int shopId = (int) msgValue[0];
            if (shopId == 6)
            {
                this.goodsList = (List<GoodsItemData>) msgValue[1];
                base.SetLoading(false, 5, true, false);
                // Sorted with ShopManager.ShopSort before display; a cached list drawn from OnShow
                // keeps its stored order.
                this.goodsList.Sort(new Comparison<GoodsItemData>(ShopManager.ShopSort));
                this.UpdateList();
            }
        }

        private void UpdateFeat(MessageObject eb)
        {
            this.featLabel.Content = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_FEAT));
        }

        private void UpdateItemCost(MessageObject eb = null)
        {
            // A call without a message, as from OnShow, always refreshes. Notifications refresh
            // only when element 0 of their payload, read as a byte, equals 1.
            if (eb != null)
            {
                object[] msgValue = eb.MsgValue as object[];
                byte changeType = (byte) msgValue[0];
                if (changeType != 1)
                {
                    return;
                }
            }
            // Shows the icon and owned count of one fixed item template.
            RewardData data = new RewardData(RewardConstent.RewardType.Item, 46011001, 1);
            this.costImage.Source = data.Source;
            this.costCountLabel.text = DataTypeHelper.formatRound(data.HaveCount);
        }

        private void UpdateList()
        {
            if (this.goodsList != null)
            {
                List<GoodsItemData> dataList = new List<GoodsItemData>();
                using (List<GoodsItemData>.Enumerator enumerator = this.goodsList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        GoodsItemData current = enumerator.Current;
                        // A row is built only for goods with a known template and a minLevel no
                        // higher than player property 408; for example, minLevel 20 with the
                        // property at 18 hides the goods.
                        if (ShopManager.Singleton.GetItemTemplateById(current.goodsId) != null)
                        {
                            if (PlayerModelLocator.Singleton.GetProperty(408) >= current.minLevel)
                            {
                                dataList.Add(current);
                            }
                        }
                    }
                }
                // The filtered list is built anew, so goodsList keeps every entry for later
                // filtering.
                this.shopList.SetDataProvider<GoodsItemData>(dataList, true, true);
            }
        }

        public WindowZhanGongShop()
        {
        }
    }
}
