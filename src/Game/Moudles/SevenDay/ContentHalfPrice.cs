/*
 * Drives the half-price purchase panel for one day of the seven-day event, using the goods list of
 * shop type 7. SetData stores the day and either asks the server for the list, when it is empty or
 * marked for refresh, or draws at once. The list-result and buy-result notifications store the new
 * list and call UpdatePanel again. UpdatePanel picks the goods entry whose JSON extraInfo "GD"
 * value equals the day, fills the reward icon and both prices, and enables buying only when the
 * entry allows it. OnClickBuy asks for gold-cost confirmation before it sends the purchase.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Moudles;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.SevenDay
{

    class ContentHalfPrice : UIWindow
    {
        private Transform itemTrans;
        private UIRewardItem rewardItem;
        private SimpleLabel nowPriceLabel;
        private SimpleLabel prePriceLabel;
        private SimpleButton buyBtn;
        private UILabel tipLabel;

        private RewardData rewardData;

        List<GoodsItemData> shopList;

        int currentDay;

        /// <summary>
        /// The panel is bound to an existing GameObject passed in by the caller rather than loaded
        /// by itself.
        /// </summary>
        public ContentHalfPrice(GameObject obj)
        {
            this.ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            itemTrans = FindChild("ProductItem").transform;
            rewardItem = new UIRewardItem(itemTrans, true, true, RewardStyle.Normal, true); rewardItem.SetSize(118);
            nowPriceLabel = FindChildComponent<SimpleLabel>("SimpleLabel_NowPrice");
            prePriceLabel = FindChildComponent<SimpleLabel>("SimpleLabel_PrePrice");
            buyBtn = FindChildComponent<SimpleButton>("SimpleButton_Buy");
            tipLabel = FindChildComponent<UILabel>("Label_ProductTip");

            nowPriceLabel.Title = Lang.GetValue(MoudleName.shop, "nowPrice");
            prePriceLabel.Title = Lang.GetValue(MoudleName.shop, "prePrice");
            buyBtn.Label = Lang.GetValue(MoudleName.shop, "btnBuy");

            UIView.AddMouseClickEvent(buyBtn.gameObject, OnClickBuy);

            // The subscriptions added here are removed in OnDestroy, and the same method
            // references are passed to both calls.
            NotificationManager.Instance.Subscribe(NotificationType.GC_GOODS_LIST_RESULT, this.OnUpdateShopList);
            NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GOODS_LIST_RESULT, this.OnUpdateShopList);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
        }

        public void SetData(int day)
        {
            currentDay = day;
            // The cached list is used when it has entries and needs no refresh, so the panel draws
            // without a round trip; otherwise the reply arrives through OnUpdateShopList.
            shopList = ShopModelLocator.Instance.GetGoodsDataList(7);
            if(shopList==null  || shopList.Count==0 || ShopModelLocator.Instance.NeedRefresh(7))
                StoreCGMessage.CG_GOODS_LIST(7);
            else
                UpdatePanel();
        }

        void OnUpdateShopList(MessageObject eb)
        {
            object[] datas = eb.MsgValue as object[];
            int shopType = (int)datas[0];
            // The notification is shared by every shop type, so replies for any type other than 7
            // are ignored.
            if (shopType != 7) return;
            var itemDataList = datas[1] as List<GoodsItemData>;
            shopList = itemDataList;
            UpdatePanel();
        }

        private void GC_BUY_GOODS_RESULT(MessageObject eb)
        {
            object[] datas = eb.MsgValue as object[];
            int shopType = (int)datas[0];
            if (shopType != 7) return;
            // Element 5 of the payload holds the purchased goods id, and the panel is redrawn only
            // when it matches the goods shown, so that buyCount is refreshed.
            int goodsId = (int)datas[5];
            shopList = ShopModelLocator.Instance.GetGoodsDataList(shopType);
            if (goodsItemData != null && goodsItemData.goodsId == goodsId)
            {
                UpdatePanel();
            }
        }

        /// <summary>
        /// Holds the entry for currentDay after UpdatePanel runs, or null when the list has none;
        /// OnClickBuy reads it.
        /// </summary>
        GoodsItemData goodsItemData;
        private void UpdatePanel()
        {
            goodsItemData = null;
            foreach(var item in shopList)
            {
                if(!string.IsNullOrEmpty(item.extraInfo))
                {
                    var dict = Json.Deserialize(item.extraInfo) as Dictionary<string, object>;
                    // Entries without a "GD" key count as day 0. For example, extraInfo {"GD":3}
                    // with currentDay 3 is chosen, and the loop stops at the first match.
                    var day = dict.ContainsKey("GD") ? Convert.ToInt32(dict["GD"]) : 0;
                    if (day == currentDay)
                    {
                        goodsItemData = item;
                        break;
                    }
                }
            }
            // If no entry matches the day, the panel keeps whatever it showed before, but buying is disabled.
            if (goodsItemData == null)
            {
                buyBtn.isEnabled = false;
                StyleManager.Singleton.SetObjectGray(buyBtn.gameObject, true);
                return;
            }
            var curTmp = ShopManager.Singleton.GetItemTemplateById(goodsItemData.goodsId);
            if(curTmp == null)
            {
                Debug.LogWarning("can't find goods template by id" + goodsItemData.goodsId);
                return;
            }
            // The template's ItemType is cast straight to a reward type, and the same type, id and
            // count feed both the icon and the rewardData used in the confirm text.
            RewardConstent.RewardType type = (RewardConstent.RewardType)curTmp.ItemType;
            rewardItem.SetData(type, curTmp.ItemId, goodsItemData.itemCount);
            rewardData = new RewardData(type, curTmp.ItemId, goodsItemData.itemCount);
            int pre = goodsItemData.primPrice;
            prePriceLabel.IconName = MoneyType.GetMoneySpriteName(curTmp.CurrencyType);
            prePriceLabel.Content = pre.ToString();
            nowPriceLabel.IconName = MoneyType.GetMoneySpriteName(curTmp.CurrencyType);
            nowPriceLabel.Content = goodsItemData.curPrice.ToString();

            int lvLimit = 0;
            int mbLimit = 0;
            if (!string.IsNullOrEmpty(goodsItemData.extraInfo))
            {
                var dict = Json.Deserialize(goodsItemData.extraInfo) as Dictionary<string, object>;
                // Missing keys default to 0, and both values are formatted into the tip text.
                lvLimit = dict.ContainsKey("LK") ? Convert.ToInt32(dict["LK"]) : 0;
                mbLimit = dict.ContainsKey("MB") ? Convert.ToInt32(dict["MB"]) : 0;
            }

            tipLabel.text = Lang.GetValue(MoudleName.activity, "sevenTip", mbLimit,lvLimit);

            // Example: "LK":10 with buyCount 0 enables the button. A missing "LK" gives 0 and
            // keeps it disabled, and so does any earlier purchase of the entry.
            buyBtn.isEnabled = lvLimit > 0 && goodsItemData.buyCount == 0;
            StyleManager.Singleton.SetObjectGray(buyBtn.gameObject, !buyBtn.isEnabled);
        }

        private void OnClickBuy(object sender, EventArgs e)
        {
            int cost = goodsItemData.curPrice;
            // The purchase message is sent only inside this delegate, so no request goes out until
            // the player confirms.
            GameUtils.CostGoldConfirmDelegate confirm = () =>
            {
                StoreCGMessage.CG_BUY_GOODS(7, goodsItemData.goodsId, 1);
            };
            string itemName = rewardData.Name;
            // The count and the name are joined as one string with no separator, so count 5 and a
            // name produce "5" followed by the name.
            string content = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "windowshopbuyDes"), cost, rewardData.Count  + itemName);
            string title = Lang.GetValue(MoudleName.gamealertConfirm, "halfPriceTitle");
            GameUtils.CostGoldConfirm(content, title, confirm);
        }
    }
}
