/*
 * Shows the treasure-hole shop. When shown, it fills the gold and silver labels, records the shop
 * type in ShopManager and requests that shop's goods list. The list result is sorted with
 * ShopManager.ShopSort and bound to a UIList of ItemTreasureHoleShop rows. A buy result replaces
 * the matching row's data with the copy held by ShopModelLocator. Gold and silver labels follow
 * property-change notifications; all subscriptions are made at init and removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using static CSS;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.Message.Data;


namespace Assets.Scripts.Game.Moudles.Shop
{
    public class WindowTreasureHoleShop : UIWindow
    {
        private UILabel titleLabel;
        private UILabel talkLabel;
        private SimpleLabel goldLabel;
        private SimpleLabel silverLabel;
        private UIList shopList;
        /// <summary>
        /// Sorted list last bound to shopList; its positions are the row indexes used by
        /// GC_BUY_GOODS_RESULT. Null until the first list result.
        /// </summary>
        private List<GoodsItemData> goodsList;
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.titleLabel = FindChildComponent<UILabel>("Label_title");
            this.titleLabel.text = Lang.GetValue(MoudleName.treasureHole, "treasureShopTitle");
            this.talkLabel = FindChildComponent<UILabel>("Label_Talk");
            this.talkLabel.text = Lang.GetValue(MoudleName.treasureHole, "treasureShopTip");
            this.goldLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Gold");
            this.silverLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Silver");
            this.shopList =  this.FindChildComponent<UIList>("ShopList");
            shopList.Initialize<ItemTreasureHoleShop>(5);
            // Close only hides; the subscriptions below stay active.
            this.AddChildMouseClickEvent("IconButton_Close", this.OnClose);
            // Subscribed once here rather than in OnShow, so they persist across hide and show
            // until OnDestroy.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFCHARGE, this.UpdateGold);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFGIFT, this.UpdateGold);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_SILVER, this.OnSliverChanged);
            NotificationManager.Instance.Subscribe(NotificationType.GC_GOODS_LIST_RESULT, this.OnUpdateShopList);
            NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Icons and current amounts are set on each show, since the notifications only report
            // later changes.
            this.goldLabel.IconName = MoneyType.GetMoneySpriteName(2);
            this.UpdateGold(null);
            this.silverLabel.IconName = MoneyType.GetMoneySpriteName(3);
            this.OnSliverChanged(null);
            // Recorded in ShopManager before the goods list is requested.
            ShopManager.Singleton.CurrentShopType = ShopType.TreasureHoleShop;
            StoreCGMessage.CG_GOODS_LIST((int)ShopType.TreasureHoleShop);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The list is cleared before the notification subscriptions are dropped.
            this.shopList.Clear();
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFCHARGE, this.UpdateGold);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFGIFT, this.UpdateGold);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_SILVER, this.OnSliverChanged);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GOODS_LIST_RESULT, this.OnUpdateShopList);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void UpdateGold(MessageObject eb = null)
        {
            this.goldLabel.Content = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.TotalGold);
        }

        private void OnSliverChanged(MessageObject eb = null)
        {
            // Silver is read as an int property and rounded for display by DataTypeHelper.
            int sliver = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_SILVER);
            this.silverLabel.Content = DataTypeHelper.formatRound(sliver);
        }

        /// <summary>
        /// 收到服务器返回商品列表。
        /// </summary>
        /// <param name="eb"></param>
        private void OnUpdateShopList(MessageObject eb)
        {
            object[] obj = (object[])eb.MsgValue;
            // Payload slots used: [0] shop kind, [1] goods list. Other shops' lists share this
            // notification and are ignored.
            int shopKind = (int)obj[0];
            if (shopKind != (int)ShopType.TreasureHoleShop)
            {
                return;
            }
            goodsList = (List<GoodsItemData>)obj[1];
            // Sorted in place before binding, so row order follows ShopSort, and later buy results
            // search this same sorted order.
            goodsList.Sort(ShopManager.ShopSort);
            this.shopList.SetDataProvider(goodsList);
        }


        private void GC_BUY_GOODS_RESULT(MessageObject eb)
        {
            object[] obj = (object[])eb.MsgValue;
            int shopKind = (int)obj[0];
            if (shopKind != (int)ShopType.TreasureHoleShop)
            {
                return;
            }
            // Only the goods id is used. The loop stops at the first match, and an id not in the
            // list changes nothing.
            int goodsId = (int)obj[5];
            int index = 0;
            foreach (GoodsItemData data in goodsList)
            {
                if (data.goodsId == goodsId)
                {
                    // The row at that index gets fresh data from ShopModelLocator for this shop
                    // kind and id; the goodsList entry itself is not replaced.
                    GoodsItemData backData = ShopModelLocator.Instance.GetGoodsData(shopKind, goodsId);
                    shopList.UpdateItemData(index, backData);
                    break;
                }
                index++;
            }
        }

        
    }

}
