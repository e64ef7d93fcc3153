/*
 * Hosts the common shop window with two tabs, ordinary items and VIP goods, in one list of
 * ItemShop rows. OnShow requests the goods list from the server when none is cached or a refresh
 * is due. The reply arrives through OnUpdateShopList, which sorts the list and calls OnChanegMenu.
 * OnChanegMenu splits the cached goods into itemList and vipList by template subtype and feeds the
 * selected tab's list to the UI. A buy result refreshes just the affected row by its position in
 * those lists. Gold changes update the balance label, and the four notification subscriptions made
 * at init are removed in OnDestroy.
 */
using UnityEngine;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Message;
using System;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Template.Shop;
namespace Assets.Scripts.Game.Moudles.Shop
{
    public class WindowShop:UIWindow
    {
        UIList shopList;
        ToggleGroup menuGroup;
        SimpleLabel goldLabel;

        /// <summary>
        /// goodsList is the cached server list. itemList and vipList are rebuilt from it on each
        /// tab change and are the exact lists handed to shopList, so their indexes match row
        /// positions.
        /// </summary>
        List<GoodsItemData> goodsList;
        List<GoodsItemData> itemList;
        List<GoodsItemData> vipList;

        UISprite vipGiftFlag;

        public WindowShop()
        {
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            shopList = FindChildComponent<UIList>("ShopList");
            shopList.Initialize<ItemShop>(5);
            menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
            menuGroup.OnChange += OnChanegMenu;
            goldLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Gold");
            // Assumes the menu group holds at least two buttons, for tab 0 (items) and tab 1 (VIP
            // goods).
            SimpleButton[] text=menuGroup.GetComponentsInChildren<SimpleButton>();
            text[0].Label = Lang.GetValue(MoudleName.shop,"ptName1");
            text[1].Label = Lang.GetValue(MoudleName.shop, "ptName2");
            IconButton closeBtn = FindChildComponent<IconButton>("IconButton_Close");
            UIView.AddMouseClickEvent(closeBtn.gameObject, OnClose);
            vipGiftFlag = FindChildComponent<UISprite>("giftRemindFlag");
            vipGiftFlag.gameObject.SetActive(false);
            itemList=new List<GoodsItemData>();
            vipList=new List<GoodsItemData>();
            // Subscriptions made here are matched one for one by the UnSubscribe calls in
            // OnDestroy.
            NotificationManager.Instance.Subscribe(NotificationType.GC_GOODS_LIST_RESULT, OnUpdateShopList);
            NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_GOLDOFCHARGE, UpdateGold); //非绑定铜币
            NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_GOLDOFGIFT, UpdateGold); //绑定铜币
        }
        protected override void OnShow()
        {            
            base.OnShow();
            goldLabel.IconName = MoneyType.GetMoneySpriteName((int)RewardConstent.CurrencyRewardType.ChargeCoins);
            UpdateGold();
            ShopManager.Singleton.CurrentShopType = ShopType.CommonShop;
            goodsList = ShopModelLocator.Instance.GetGoodsDataList((int)ShopType.CommonShop);
            // The cached list is still shown if present. A server request is sent only when there
            // is no cache or ShopModelLocator reports it stale, and the loading state is cleared
            // in OnUpdateShopList.
            if (goodsList == null || ShopModelLocator.Instance.NeedRefresh((int)ShopType.CommonShop))
            {
                StoreCGMessage.CG_GOODS_LIST((int)ShopType.CommonShop);
                SetLoading(true, 5, true, false);
            }
            int tag = 0;
            if (Data != null)
            {
                tag = (int)Data;
                // Data picks the opening tab and is clamped to 0..1. For example, 3 becomes 1 and
                // -2 becomes 0.
                tag = Math.Min(1, Math.Max(0, tag));
            }
            // When the tab already matches, the list is rebuilt directly. Otherwise the new index
            // is assigned and the rebuild is left to the OnChange handler subscribed in
            // OnInitComponents.
            if (menuGroup.SelectIndex == tag)
            {
                OnChanegMenu();
            }
            else
            {
                menuGroup.SelectIndex = tag;
            }
            OnSetVIPgiftRemindFlag();
        }

        /// <summary>
        /// Public so it can be called from outside the window. It shows the gift marker while the
        /// player property is greater than 0.
        /// </summary>
        public void OnSetVIPgiftRemindFlag()
        {
            if (vipGiftFlag != null)
            {
                int giftIsHaved = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_CAN_BUY_VIP_PACKAGE_PROMPT);//vip礼包数据
                if (giftIsHaved > 0)
                {
                    vipGiftFlag.gameObject.SetActive(true);
                }
                else
                {
                    vipGiftFlag.gameObject.SetActive(false);
                }
            }
        }
        void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        void OnUpdateShopList(MessageObject eb){
            // The payload is an object array whose first element is the store type. Replies for
            // other shops are ignored.
            object[] obj = (object[])eb.MsgValue;
            int storeType = (int)obj[0];
            if (storeType != (int)ShopType.CommonShop) return;
            goodsList = ShopModelLocator.Instance.GetGoodsDataList((int)ShopType.CommonShop);
            // Sorts in place the list held by ShopModelLocator, then rebuilds the current tab from
            // it.
            goodsList.Sort(ShopManager.ShopSort);
            SetLoading(false, 5, true, false);
            OnChanegMenu();
        }

        void GC_BUY_GOODS_RESULT(MessageObject eb)
        {
            object[] obj = (object[])eb.MsgValue;
            int storeType = (int)obj[0];
            if (storeType != (int)ShopType.CommonShop) return;
            // Element 5 of the payload is the goods id.
            int goodsId = (int)obj[5];
            int index = 0;
            GoodsItemData curData = null;
            // Searches the item tab first and then the VIP tab. The row is updated only when the
            // matching tab is currently shown, so the other tab picks up the new data on its next
            // rebuild.
            foreach (GoodsItemData data in itemList)
            {
                if (data.goodsId == goodsId)
                {
                    curData = ShopModelLocator.Instance.GetGoodsData((int)ShopType.CommonShop, goodsId);
                    if (menuGroup.SelectIndex == 0) {
                        shopList.UpdateItemData(index, curData);
                    }
                    break;
                }
                index++;
            }
            if (curData == null)
            {
                index = 0;
                foreach (GoodsItemData data in vipList)
                {
                    if (data.goodsId == goodsId)
                    {
                        curData = ShopModelLocator.Instance.GetGoodsData((int)ShopType.CommonShop, goodsId);
                        if (menuGroup.SelectIndex == 1) {
                            shopList.UpdateItemData(index, curData);
                        }
                        break;
                    }
                    index++;
                }
            }         
        }

        /// <summary>
        /// Does nothing until goodsList exists. Goods whose template is missing, or whose minimum
        /// level the player has not reached, are left out of both tabs.
        /// </summary>
        void OnChanegMenu()
        {
            if (goodsList == null) {
                return;
            }
            itemList.Clear();
            vipList.Clear();
            foreach (GoodsItemData itemData in goodsList) {
                GoodsTemplate template = ShopManager.Singleton.GetItemTemplateById(itemData.goodsId);
                if (template == null) {
                    continue;
                }
                if (PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL) < itemData.minLevel) {
                    continue;
                }
                // Goods whose subtype is neither Item nor Vip are left out of both tabs.
                if (template.SubType == (int)ProductType.Item)
                {
                    itemList.Add(itemData);
                }
                else if (template.SubType == (int)ProductType.Vip)
                {
                    vipList.Add(itemData);
                }
            }
            switch (menuGroup.SelectIndex) { 
                case 0:
                    shopList.SetDataProvider<GoodsItemData>(itemList);
                    break;
                case 1:
                    // Only the VIP tab is re-sorted. The item tab keeps the order given by
                    // ShopManager.ShopSort.
                    vipList.Sort(SortCompare);
                    shopList.SetDataProvider<GoodsItemData>(vipList);
                    break;
            }
        }

        /// <summary>
        /// Ascending comparison: first by goodCanBuy's value, then by minVipLevel. For example, two
        /// goods with the same goodCanBuy value and VIP levels 3 and 1 place the level 1 goods
        /// first.
        /// </summary>
        int SortCompare(GoodsItemData leftData, GoodsItemData rightData)
        {
            int leftCan = goodCanBuy(leftData);
            int rightCan = goodCanBuy(rightData);
            if (leftCan < rightCan)
            {
                return -1;
            }
            else if (leftCan > rightCan)
            {
                return 1;
            }
            if (leftData.minVipLevel > rightData.minVipLevel)
            {
                return 1;
            }
            else if (leftData.minVipLevel < rightData.minVipLevel)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Returns -1 only for VIP goods whose VIP and character levels are met and that have
        /// buyCount &gt; 0, and 1 otherwise. A missing template returns 0, which sorts between the
        /// two.
        /// </summary>
        int goodCanBuy(GoodsItemData goodsItemData){
            GoodsTemplate template = ShopManager.Singleton.GetItemTemplateById(goodsItemData.goodsId);
            if (template == null)
            {
                return 0;
            }
            bool isCanBuy = false;
            bool isVipLevelOK = (PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL) >= goodsItemData.minVipLevel);
            bool isLevelOK = (PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL) >= goodsItemData.minLevel);
            if (template.SubType == (int)ProductType.Vip)
            {
                isCanBuy = isVipLevelOK && isLevelOK && goodsItemData.buyCount > 0;
            }
            if (isCanBuy)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// The default null argument lets this run directly from OnShow as well as from both
        /// gold-change notifications. It always shows the player's combined total gold.
        /// </summary>
        void UpdateGold(MessageObject eb=null)
        {
            goldLabel.Content = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.TotalGold);
        }

        protected override void OnHide()
        {
            base.OnHide();
        }

        /// <summary>
        /// Clears the list and removes the four subscriptions made in OnInitComponents.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            shopList.Clear();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GOODS_LIST_RESULT, OnUpdateShopList);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_GOLDOFCHARGE, UpdateGold); // 非绑定铜币
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_GOLDOFGIFT, UpdateGold); // 绑定铜币
        }
    }
}
