/*
 * Runs a small purchase dialog for one of six fixed goods in shop 1, chosen by a buy-type code. A
 * caller opens it through OpenWindowBuyItem, which packs the buy type and two optional callbacks
 * that OnShow unpacks. If the cached goods list is empty or stale, OnShow keeps the window
 * inactive and requests the list, and the list-result handler later activates it. UpdatePanel then
 * resolves the goods entry, price, remaining purchases and owned count into shared fields. OnBuy
 * and OnUse read those fields to send buy or use requests, and the server's buy result and
 * item-update or item-remove notifications call UpdatePanel again.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Shop
{
    internal class WindowSimpleShop : UIWindow
    {
        /// <summary>
        /// Buy-type codes; UpdatePanel, ReturnItemNameByBuyType and GetUseTip each switch on these
        /// values, and each type maps to its own goods id in the shop config template.
        /// </summary>
        public const int EnergyBuyType = 1;
        public const int StaminaBuyType = 2;
        public const int AtkFlagBuyType = 3;
        public const int freeSmallBuyType = 4;
        public const int freeBigBuyType = 5;
        public const int silverBuyType = 6;

        private UILabel tipLbl;
        private SimpleButton buttonBuy;
        private SimpleButton buttonUse;

        private UILabel ownCountLbl;
        private UILabel restBuyTimesLbl;
        private UILabel costLbl;
        private UIRewardItem buyItem;

        /// <summary>
        /// Set in OnShow from the open parameters; it must be one of the six codes above for
        /// UpdatePanel to fill the goods fields.
        /// </summary>
        private int buyType = 0;
        private ShopConfigTemplate shopConfigTemplate;

        /// <summary>
        /// Inventory entry for the item being sold, matched by its index in the item handlers; null
        /// for silver, so those handlers ignore every notification and OnUse refuses.
        /// </summary>
        private CommonItemData commonItem;
        private RewardData rewardData;
        private GoodsItemData currentGoodsItemData;
        private GoodsTemplate currenGoodsTemplate;
        public Action OnUseCallback;
        public Action OnBuyCallback;
        private List<GoodsItemData> goodsList;
        /// <summary>
        /// Price of the next single purchase, recomputed in UpdatePanel and checked against total
        /// gold in OnBuy.
        /// </summary>
        private int needMoney = 0;
        /// <summary>
        /// Purchases left before the limit; int.MaxValue for limit type 1, otherwise never below
        /// zero.
        /// </summary>
        private int canBuyCount = 0;
        /// <summary>
        /// Owned count as of the last UpdatePanel, used by OnUse and to detect consumption in
        /// OnItemUpdateHandler.
        /// </summary>
        private int ownCountCached = 0;

        public static void OpenWindowBuyItem(int buyType, Action onBuyCallback = null, Action onUseCallback = null)
        {
            // The element order must match the casts in OnShow: buy type, then buy callback, then
            // use callback.
            object[] paramArr = new object[] { buyType, onBuyCallback, onUseCallback };
            WindowManager.ToggleView(Constant.WindowType.WINDOW_BUY_ITEM, paramArr);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            buyItem = new UIRewardItem(FindChildComponent<Transform>("BuyItem"));
            tipLbl = FindChildComponent<UILabel>("Label_Tip");
            ownCountLbl = FindChildComponent<UILabel>("OwnCountLbl");
            restBuyTimesLbl = FindChildComponent<UILabel>("BuyTimesLbl");
            costLbl = FindChildComponent<UILabel>("CostLabel");
            AddChildMouseClickEvent("Sprite_Exit", OnExit);
            buttonBuy = FindChildComponent<SimpleButton>("SimpleButton_Buy");
            buttonUse = FindChildComponent<SimpleButton>("SimpleButton_Use");
            buttonBuy.Label = Lang.GetValue(MoudleName.shop, "btnBuy");
            buttonUse.Label = Lang.GetValue(MoudleName.shop, "btnUse");
            UIView.AddMouseClickEvent(buttonBuy.gameObject, OnBuy);
            UIView.AddMouseClickEvent(buttonUse.gameObject, OnUse);
            // Read once at init; it supplies the goods id that UpdatePanel looks up for each buy
            // type.
            shopConfigTemplate = ShopManager.Singleton.GetShopConfigTemplate();
        }

        protected override void OnAttachEvent()
        {
            // Every subscription here has a matching UnSubscribe in OnDetachEvent; adding one
            // without the other leaves a handler on a hidden window.
            NotificationManager.Instance.Subscribe("GC_REMOVE_ITEM", OnRemoveItemHandler);
            NotificationManager.Instance.Subscribe("GC_ITEM_UPDATE", OnItemUpdateHandler);
            NotificationManager.Instance.Subscribe(NotificationType.GC_GOODS_LIST_RESULT, GC_GOODS_LIST_RESULT);
            NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
        }


        protected override void OnDetachEvent()
        {
            NotificationManager.Instance.UnSubscribe("GC_REMOVE_ITEM", OnRemoveItemHandler);
            NotificationManager.Instance.UnSubscribe("GC_ITEM_UPDATE", OnItemUpdateHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GOODS_LIST_RESULT, GC_GOODS_LIST_RESULT);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
        }

        protected override void OnShow()
        {
            // Without parameters the window shows whatever it displayed before and sends no
            // requests.
            if (Data == null)
            {
                return;
            }
            object[] paramArr = (object[])Data;
            buyType = (int)(paramArr[0]);
            OnBuyCallback = (Action)(paramArr[1]);
            OnUseCallback = (Action)(paramArr[2]);
            // Shop type 1 is hard-coded here and in every request and result filter below.
            goodsList = ShopModelLocator.Instance.GetGoodsDataList(1);
            if (goodsList == null || goodsList.Count == 0 || ShopModelLocator.Instance.NeedRefresh(1))
            {
                // The window stays inactive until GC_GOODS_LIST_RESULT arrives for shop 1, so the
                // player never sees a panel built from an empty or stale list.
                IsActive = false;
                StoreCGMessage.CG_GOODS_LIST(1);
            }
            else
            {
                IsActive = true;
                UpdatePanel();
            }
        }

        private void GC_GOODS_LIST_RESULT(MessageObject eb)
        {
            object[] paramArr = (object[])eb.MsgValue;
            int shopType = (int)paramArr[0];
            // Results for other shop types go to other windows and are ignored here.
            if (shopType != 1)
            {
                return;
            }
            // The list is fetched again because the request sent from OnShow replaced the
            // locator's data.
            goodsList = ShopModelLocator.Instance.GetGoodsDataList(1);
            IsActive = true;
            UpdatePanel();
        }

        private void GC_BUY_GOODS_RESULT(MessageObject eb)
        {
            object[] paramArr = (object[])eb.MsgValue;
            int shopType = (int)paramArr[0];
            if (shopType != 1)
            {
                return;
            }
            // The buy callback runs before the redraw, so the caller reacts to the purchase while
            // the panel still shows the old counts.
            if (OnBuyCallback != null)
            {
                OnBuyCallback();
            }
            UpdatePanel();
        }

        /// <summary>
        /// Rebuilds the whole panel from goodsList and buyType, setting currentGoodsItemData,
        /// currenGoodsTemplate, commonItem, needMoney, canBuyCount, rewardData and ownCountCached
        /// that OnBuy, OnUse and the item handlers read.
        /// </summary>
        private void UpdatePanel()
        {
            switch (buyType)
            {
                case EnergyBuyType:
                    //能量标
                    currentGoodsItemData = GetGoodsItemData(shopConfigTemplate.EnergyGoodsId);
                    // If the configured goods id is missing from the list, the window hides at
                    // once and the remaining fields keep their previous values.
                    if (currentGoodsItemData == null)
                    {
                        Hide();
                        Debug.Log("goodsItemData is null");
                        return;
                    }
                    currenGoodsTemplate = ShopManager.Singleton.GetItemTemplateById(currentGoodsItemData.goodsId);
                    commonItem = ItemManager.Singleton.GetItemDataByTemplateId(currenGoodsTemplate.ItemId);
                    buyItem.SetData((RewardConstent.RewardType)currenGoodsTemplate.ItemType, currenGoodsTemplate.ItemId);
                    tipLbl.text = Lang.GetValue(MoudleName.shop, "childTip1");
                    break;
                case StaminaBuyType:
                    //精力标
                    currentGoodsItemData = GetGoodsItemData(shopConfigTemplate.EnduranceGoodsId);
                    if (currentGoodsItemData == null)
                    {
                        Hide();
                        Debug.Log("goodsItemData is null");
                        return;
                    }
                    currenGoodsTemplate = ShopManager.Singleton.GetItemTemplateById(currentGoodsItemData.goodsId);
                    commonItem = ItemManager.Singleton.GetItemDataByTemplateId(currenGoodsTemplate.ItemId);
                    buyItem.SetData((RewardConstent.RewardType)currenGoodsTemplate.ItemType, currenGoodsTemplate.ItemId);
                    tipLbl.text = Lang.GetValue(MoudleName.shop, "childTip2");
                    break;
                case AtkFlagBuyType:
                    //攻击标记
                    currentGoodsItemData = GetGoodsItemData(shopConfigTemplate.AtkFlagGoodsId);
                    if (currentGoodsItemData == null)
                    {
                        Hide();
                        Debug.Log("goodsItemData is null");
                        return;
                    }
                    currenGoodsTemplate = ShopManager.Singleton.GetItemTemplateById(currentGoodsItemData.goodsId);
                    commonItem = ItemManager.Singleton.GetItemDataByTemplateId(currenGoodsTemplate.ItemId);
                    buyItem.SetData((RewardConstent.RewardType)currenGoodsTemplate.ItemType, currenGoodsTemplate.ItemId);
                    tipLbl.text = Lang.GetValue(MoudleName.shop, "childTip3");
                    break;
                case freeSmallBuyType:
                    //屏蔽飘子(小)
                    currentGoodsItemData = GetGoodsItemData(shopConfigTemplate.SmallAvoidFlagGoodsId);
                    if (currentGoodsItemData == null)
                    {
                        Hide();
                        Debug.Log("goodsItemData is null");
                        return;
                    }
                    currenGoodsTemplate = ShopManager.Singleton.GetItemTemplateById(currentGoodsItemData.goodsId);
                    commonItem = ItemManager.Singleton.GetItemDataByTemplateId(currenGoodsTemplate.ItemId);
                    buyItem.SetData((RewardConstent.RewardType)currenGoodsTemplate.ItemType, currenGoodsTemplate.ItemId);
                    tipLbl.text = Lang.GetValue(MoudleName.shop, "childTip4");
                    // Both shield types rename the shown reward item with a separate text key,
                    // unlike the first three types.
                    buyItem.ChangeName(Lang.GetValue(MoudleName.shop, "childTip6"));
                    break;
                case freeBigBuyType:
                    //屏蔽飘子(大)
                    currentGoodsItemData = GetGoodsItemData(shopConfigTemplate.BigAvoidFlagGoodsId);
                    if (currentGoodsItemData == null)
                    {
                        Hide();
                        Debug.Log("goodsItemData is null");
                        return;
                    }
                    currenGoodsTemplate = ShopManager.Singleton.GetItemTemplateById(currentGoodsItemData.goodsId);
                    commonItem = ItemManager.Singleton.GetItemDataByTemplateId(currenGoodsTemplate.ItemId);
                    buyItem.SetData((RewardConstent.RewardType)currenGoodsTemplate.ItemType, currenGoodsTemplate.ItemId);
                    tipLbl.text = Lang.GetValue(MoudleName.shop, "childTip5");
                    buyItem.ChangeName(Lang.GetValue(MoudleName.shop, "childTip7"));
                    break;
                case silverBuyType:
                    //钱币
                    currentGoodsItemData = GetGoodsItemData(shopConfigTemplate.SilverGoodsId);
                    if (currentGoodsItemData == null)
                    {
                        Hide();
                        Debug.Log("goodsItemData is null");
                        return;
                    }
                    currenGoodsTemplate = ShopManager.Singleton.GetItemTemplateById(currentGoodsItemData.goodsId);
                    // Silver is not an inventory item, so no commonItem is tracked and the Use
                    // button is hidden further down.
                    commonItem = null;
                    buyItem.SetData((RewardConstent.RewardType)currenGoodsTemplate.ItemType, currenGoodsTemplate.ItemId);
                    tipLbl.text = currenGoodsTemplate.Desc;
                    break;
            }
            // The base price applies unless the limit type uses escalating prices.
            needMoney = currentGoodsItemData.primPrice;
            if (currentGoodsItemData.buyLimitType == 2 || currentGoodsItemData.buyLimitType == 5)
            {
                if (currenGoodsTemplate.Prices != null && currenGoodsTemplate.Prices.Count > 0)
                {
                    // The purchase count indexes the price list and clamps to the last entry: with
                    // five prices, buyCount 3 gives Prices[3], and buyCount 7 gives Prices[4].
                    int index = currentGoodsItemData.buyCount < currenGoodsTemplate.Prices.Count ? currentGoodsItemData.buyCount : currenGoodsTemplate.Prices.Count - 1;
                    needMoney = currenGoodsTemplate.Prices[index];
                }
            }
            costLbl.text = needMoney.ToString();
            int buyMaxCount = ShopManager.Singleton.GetBuyLimitCount(currentGoodsItemData, currenGoodsTemplate);
            // Limit type 1 means no limit; otherwise it is the maximum minus what was bought, for
            // example 10 - 12 = -2, which the next line clamps to 0.
            canBuyCount = currentGoodsItemData.buyLimitType == 1 ? int.MaxValue : (buyMaxCount - currentGoodsItemData.buyCount);
            canBuyCount = canBuyCount < 0 ? 0 : canBuyCount;
            // The remaining-times label is hidden only for unlimited goods, although its text is
            // still set.
            restBuyTimesLbl.gameObject.SetActive(!(currentGoodsItemData.buyLimitType == 1));
            restBuyTimesLbl.text = Lang.GetValue(MoudleName.shop, "childTip10", canBuyCount);

            rewardData = new RewardData((RewardConstent.RewardType)currenGoodsTemplate.ItemType, currenGoodsTemplate.ItemId, currentGoodsItemData.itemCount);
            // HaveCount of a RewardData built from the template's type and id gives the amount the
            // player holds; it is cached for the use check and for spotting consumption later.
            ownCountCached = rewardData.HaveCount;
            ownCountLbl.text = Lang.GetValue(MoudleName.shop, "childTip11", ownCountCached);

            // True only for silver: the Use button and owned count are hidden, the Buy button
            // moves to x 0 instead of -107, and the remaining-times label moves to x -88 instead
            // of -200.
            bool showUse = buyType == silverBuyType;
            buttonUse.IsActive = !showUse;
            buttonBuy.transform.localPosition = new Vector3(showUse ? 0 : -107, -54);
            ownCountLbl.gameObject.SetActive(!showUse);
            restBuyTimesLbl.transform.localPosition = new Vector3(showUse ? -88 : -200, -97);
        }

        /// <summary>
        /// Linear search that returns the first entry with a matching goodsId, or null if none
        /// matches; goodsList must already be set by OnShow or the list result.
        /// </summary>
        public GoodsItemData GetGoodsItemData(int goodId)
        {
            foreach (GoodsItemData goodsItemData in goodsList)
            {
                if (goodsItemData.goodsId == goodId)
                {
                    return goodsItemData;
                }
            }
            return null;
        }

        private void OnItemUpdateHandler(MessageObject eb)
        {
            object[] paramArr = (object[])eb.MsgValue;
            // The cast is to byte, so the notification must carry a byte value in the first slot.
            byte type = (byte)paramArr[0]; // 1为道具， 2为装备
            CommonItemData item = (CommonItemData)paramArr[1];

            // Only updates to the tracked inventory slot matter; commonItem is null for silver, so
            // this never fires for that type.
            if (type == 1 && commonItem != null && item.index == commonItem.index)
            {
                // True when the new stack count is below the cached one, meaning an item was
                // consumed, so the use tip and use callback run; a gain only redraws.
                bool ownCountIncreaced = ownCountCached > item.count;
                if (ownCountIncreaced)
                {
                    BubbleManager.Instance.ShowBubble(GetUseTip());
                    if (OnUseCallback != null)
                    {
                        OnUseCallback();
                    }
                }
                UpdatePanel();
            }
        }

        private void OnRemoveItemHandler(MessageObject eb)
        {
            object[] paramArr = (object[])eb.MsgValue;
            byte objType = (byte)paramArr[0];
            short index = (short)paramArr[1];
            // Removal of the tracked slot, such as using the last one, counts as a use: the tip
            // shows, the use callback runs, and the panel is rebuilt with the new count.
            if (objType == 1 && commonItem != null && index == commonItem.index)
            {
                BubbleManager.Instance.ShowBubble(GetUseTip());
                if (OnUseCallback != null)
                {
                    OnUseCallback();
                }
                UpdatePanel();
            }
        }

        private void OnBuy(object sender, EventArgs e)
        {
            // With no purchases left, the player is pointed to the next VIP level instead of
            // buying.
            if (canBuyCount <= 0)
            {
                int vipLevel = PlayerModelLocator.Singleton.GetProperty((int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL);
                int nextVipLevel = vipLevel + 1;
                // BuyVipLimitCounts is indexed by VIP level; for a level with no next entry, for
                // example level 5 with five entries, only a "no more" bubble appears.
                if (nextVipLevel >= currenGoodsTemplate.BuyVipLimitCounts.Count)
                {
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "childTip16"));
                    return;
                }
                // The value at the next level's index fills the second placeholder of the alert
                // text.
                int nextVipNeedGoldCount = currenGoodsTemplate.BuyVipLimitCounts[nextVipLevel];
                TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.shop, "childTip12", new object[] { nextVipLevel, nextVipNeedGoldCount }), ResourcePath.GetCharHalfBody("npc6"), true, (bool isOk) =>
                {
                    //点击确定后处理函数
                    if (isOk)
                    {
                        //充值
                        WindowManager.ToggleView(WindowType.WINDOW_RECHARGE, 1);
                        return;
                    }
                }, null, null, string.Empty);

            }
            else
            {
                // Gold is checked here before confirming; the request itself only goes out when
                // the confirm dialog accepts.
                int roleGold = PlayerModelLocator.Singleton.TotalGold;
                if (roleGold >= needMoney)
                {
                    // The price is copied now so the dialog text stays fixed, while the delegate
                    // reads currentGoodsItemData when it runs, which may follow a later
                    // UpdatePanel.
                    int cost = needMoney;
                    GameUtils.CostGoldConfirmDelegate onConfirmDelegate = delegate()
                    {
                        // Buys one unit from shop 1; the outcome arrives through
                        // GC_BUY_GOODS_RESULT.
                        StoreCGMessage.CG_BUY_GOODS(1, currentGoodsItemData.goodsId, 1);
                    };

                    string itemName = ReturnItemNameByBuyType(buyType);
                    string des = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "windowshopbuyDes"), cost, itemName);
                    string title = Lang.GetValue(MoudleName.gamealertConfirm, "windowshopbuyTitle");

                    GameUtils.CostGoldConfirm(des, title, onConfirmDelegate);
                }
                else
                {
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "childTip13"));
                }
            }
        }

        /// <summary>
        /// Maps each buy type to its display name for the gold-confirm text; any other code gives
        /// an empty string.
        /// </summary>
        private string ReturnItemNameByBuyType(int buyType)
        {
            string value = string.Empty;
            switch (buyType)
            {
                case EnergyBuyType:
                    value = Lang.GetValue(MoudleName.gamealertConfirm, "EnergyBuyType");
                    break;
                case StaminaBuyType:
                    value = Lang.GetValue(MoudleName.gamealertConfirm, "StaminaBuyType");
                    break;
                case AtkFlagBuyType:
                    value = Lang.GetValue(MoudleName.gamealertConfirm, "AtkFlagBuyType");
                    break;
                case freeSmallBuyType:
                    value = Lang.GetValue(MoudleName.gamealertConfirm, "freeSmallBuyType");
                    break;
                case freeBigBuyType:
                    value = Lang.GetValue(MoudleName.gamealertConfirm, "freeBigBuyType");
                    break;
                case silverBuyType:
                    value = Lang.GetValue(MoudleName.gamealertConfirm, "silverBuyType");
                    break;
            }
            return value;
        }

        private void OnUse(object sender, EventArgs e)
        {
            // Refuses when nothing is owned or no inventory item is tracked, as for silver, and
            // names the item in the message.
            if (ownCountCached <= 0 || commonItem == null)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "childTip14", rewardData.Name));
                return;
            }

            // The use result comes back as an item update or removal notification, and those
            // handlers show the tip and call OnUseCallback.
            ItemCGMessage.CG_USE_ITEM(1, commonItem.index, 1);
        }

        /// <summary>
        /// Only the two shield types have a use tip; every other type returns an empty string,
        /// which the handlers still pass to ShowBubble.
        /// </summary>
        private string GetUseTip()
        {
            if (buyType == freeSmallBuyType)
                return string.Format(Lang.GetValue(MoudleName.shop, "childTip8"));
            else if (buyType == freeBigBuyType)
                return string.Format(Lang.GetValue(MoudleName.shop, "childTip9"));
            return string.Empty;
        }

        private void OnExit(object sender, EventArgs e)
        {
            this.Hide();
        }
    }
}
