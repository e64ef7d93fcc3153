/*
 * Shows one row of the item shop list for a single GoodsItemData and sends the purchase when the
 * buy button is clicked. OnInitComponents binds the child widgets once. OnData then resolves the
 * goods template and works out a sale state from the server time. That state drives the badges, an
 * optional countdown, the displayed and charged price, the purchase-limit text and the buy
 * button's visibility. OnBuy relies on needMoney having been set by the last OnData call, and
 * OnDestroy removes the countdown timer registered under clockId.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using static Assets.Scripts.Game.Constant.AppConstant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Shop
{
    public class ItemShop : ListItem
    {
        //折扣状态
        UISprite limitStateSprite;
        UISprite discountStateSprite;
        UILabel discountStateLabel;

        //道具字段
        UIPlus nameLabel;
        UIRewardItem rewardItem;
        GameObject timeObj;
        GameObject sprite_BuyState;
        SimpleLabel timeLabel;
        SimpleLabel preMoneyLabel;
        SimpleLabel curreMoneyLabel;
        UISprite lineSprite;
        UILabel descLabel;
        UILabel buyLimitDescLabel;
        UILabel limitLabel;
        SimpleButton buyBtn;

        /// <summary>
        /// Row state set by OnData: the bound data and its template, the countdown timer and its
        /// id, the resolved SaleType value, and the price OnBuy will charge.
        /// </summary>
        GoodsItemData goodsItemData;
        GoodsTemplate goodTempalte;
        TimerClock clock;
        string clockId;
        int saleState;
        int needMoney;

        public ItemShop()
        {
            Load("Shop/Item_Shop");
        }

        /// <summary>
        /// Looks up every child widget by name and sets the fixed localized captions, so OnData
        /// only has to fill in values.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            limitStateSprite = FindChildComponent<UISprite>("Sprite_LimitState");
            discountStateSprite = FindChildComponent<UISprite>("Sprite_DiscountState");
            discountStateLabel = FindChildComponent<UILabel>("Label_DiscountState");

            nameLabel = FindChildComponent<UIPlus>("Label_Name");

            //add item
            rewardItem = new UIRewardItem(FindChild("ItemIcon").transform);
            rewardItem.SetSize(105);

            timeObj = FindChild("TimeObj");
            timeLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Time");
            preMoneyLabel = FindChildComponent<SimpleLabel>("SimpleLabel_PrePrice");
            curreMoneyLabel = FindChildComponent<SimpleLabel>("SimpleLabel_CurrentPrice");
            curreMoneyLabel.Title = Lang.GetValue(MoudleName.shop, "nowPrice");
            lineSprite = FindChildComponent<UISprite>("Sprite_Line");
            descLabel = FindChildComponent<UILabel>("Label_Desc");
            buyLimitDescLabel = FindChildComponent<UILabel>("Label_BuyCountLimit");
            limitLabel = FindChildComponent<UILabel>("Label_Limit");

            buyBtn = FindChildComponent<SimpleButton>("SimpleButton_Buy");
            sprite_BuyState = FindChild("Sprite_BuyState");
            sprite_BuyState.GetComponentInChildren<UILabel>().text = Lang.GetValue(MoudleName.unique, "btnHaveBuy");

            buyBtn.Label = Lang.GetValue(MoudleName.shop, "btnBuy");
            UIView.AddMouseClickEvent(buyBtn.gameObject, OnBuy);
        }
        protected override void OnData()
        {
            base.OnData();
            // Data must be a GoodsItemData; any other type throws an invalid cast here.
            goodsItemData = (GoodsItemData)(Data);
            goodTempalte = ShopManager.Singleton.GetItemTemplateById(goodsItemData.goodsId);

            // With no template the row keeps whatever it showed before, because every later step
            // needs the template.
            if (goodTempalte == null)
            {
                Debug.LogWarning("can't find goods template by id" + goodsItemData.goodsId);
                return;
            }
            RewardConstent.RewardType rewardType = (RewardConstent.RewardType)goodTempalte.ItemType;
            RewardData data = new RewardData(rewardType, goodTempalte.ItemId, goodsItemData.itemCount);

            rewardItem.SetData(rewardType, goodTempalte.ItemId, goodsItemData.itemCount);
            nameLabel.Text = data.Name;
            nameLabel.Color = ColorType.GetColorByStar(data.Star);
            long duringTime = 0;
            
            // Open-ended discount: it has started and has no end time (discountEndTime == 0), so
            // it shows a discount badge but no countdown.
            bool isDownFrame = (goodsItemData.discountStartTime > 0 && TimeUtils.GetServerTimeStampNow > goodsItemData.discountStartTime && goodsItemData.discountEndTime==0);
            //在折扣期
            bool isInDiscountTime = TimeUtils.GetServerTimeStampNow > goodsItemData.discountStartTime && TimeUtils.GetServerTimeStampNow < goodsItemData.discountEndTime;
            //下架判断
            //两者判断条件都不符，已经下架,闲时期优先级更高，需要检测
            bool isSaleIdle = !isInDiscountTime && !isDownFrame && (goodsItemData.saleStartTime > 0 && TimeUtils.GetServerTimeStampNow > goodsItemData.saleStartTime && goodsItemData.saleEndTime==0);
            
            // A limited-time sale counts only when no discount applies, so a discount always takes
            // priority over a sale window.
            bool isInSaleTime = !isInDiscountTime && !isDownFrame && TimeUtils.GetServerTimeStampNow > goodsItemData.saleStartTime && TimeUtils.GetServerTimeStampNow < goodsItemData.saleEndTime;
            bool isCanBuy = true;
            //无限时优惠活动/判断时间赋正确的Status---------修改包括了伪折扣判定，或限时活动判定，折扣优先---------------
            if (isInDiscountTime || isDownFrame)
            {
                // Only a bounded discount gets a countdown. The millisecond gap is scaled by
                // 0.001, so 90000 ms left gives 90.
                saleState = (int)SaleType.Discount;
                duringTime = isInDiscountTime ? (long)((goodsItemData.discountEndTime - TimeUtils.GetServerTimeStampNow) * 0.001f) : 0;
            }
            else if (isInSaleTime || isSaleIdle)
            {
                saleState = (int)SaleType.Limit;
                duringTime = isInSaleTime ? (long)((goodsItemData.saleEndTime - TimeUtils.GetServerTimeStampNow) * 0.001f) : 0;
            }
            else
            {
                //错误状态归一化
                //非活动时间或者状态无效时为正常状态
                saleState = goodsItemData.saleStat;
                // Outside any active window, a stored Discount or Limit state falls back to
                // Normal, so badges never show for an expired event.
                if (saleState == (int)SaleType.Discount)
                {
                    saleState = (int)SaleType.Normal;
                }
                else if (saleState==(int)SaleType.Limit)
                {
                    saleState = (int)SaleType.Normal;
                }
            }
                        
            limitStateSprite.gameObject.SetActive(saleState == (int)SaleType.Limit);
            discountStateSprite.gameObject.SetActive(saleState == (int)SaleType.Discount);
            if (saleState == (int)SaleType.Discount)
            {
                // Korean text gets 10 - discount instead of the raw value. For example, a stored
                // discount of 8 is shown as 2.
                if (AppManager.Instance.AppSetting.Language == LocaleInfo.Language.ko_KR)
                {
                    discountStateLabel.text = Lang.GetValue(MoudleName.shop, "saleDiscount", 10 - goodsItemData.discount);
                }
                else
                {
                    discountStateLabel.text = Lang.GetValue(MoudleName.shop, "saleDiscount", goodsItemData.discount);
                }
            }

            //---------------------------时间控件--------------------
            if (clock != null)
            {
                // OnData can run again on the same row, so handlers from the previous clock are
                // removed first. This stops one clock from driving the labels twice.
                clock.OnUpdate -= UpdateTimeHandler;
                clock.OnComplete -= CompleteHandler;
            }
            timeObj.SetActive(duringTime > 0);
            if (duringTime > 0)
            {
                timeLabel.Title = saleState == (int)SaleType.Discount ? Lang.GetValue(MoudleName.shop, "ptDiscountTime") : Lang.GetValue(MoudleName.shop, "ptLimitTime");
                timeLabel.Content = string.Empty;
                // The timer id is built from the goods id, for example "Shop_Item" + 1001, and
                // OnDestroy removes the timer by this id.
                clockId = "Shop_Item" + goodsItemData.goodsId;
                clock = TimerManager.Instance.Add(clockId, duringTime, -1, 1, 1000);
                clock.OnUpdate += UpdateTimeHandler;
                clock.OnComplete += CompleteHandler;
            }

            //----------------------------价格控件--------------------
            int primPrice = 0;
            int curPrice = 0;
            primPrice = goodsItemData.primPrice;
            // The remaining count is maxLimit minus buyCount. For example, a limit of 5 with 3
            // bought leaves 2.
            int maxLimit = ShopManager.Singleton.GetBuyLimitCount(goodsItemData, goodTempalte);
           if (goodsItemData.buyLimitType == (int)BuyLimitType.Daily || goodsItemData.buyLimitType==(int)BuyLimitType.VIPDaily)
                {
                    if (goodTempalte.Prices != null && goodTempalte.Prices.Count > 0)
                    {
                        // Daily price tiers are indexed by how many have been bought today,
                        // clamped to the last tier. With Prices [10, 20, 40] and buyCount 5 the
                        // index is 2, so the price is 40.
                        int priceIndex = (goodsItemData.buyCount < goodTempalte.Prices.Count ? goodsItemData.buyCount : goodTempalte.Prices.Count - 1);
                        primPrice = goodTempalte.Prices[priceIndex];
                    }
                }
                // A discounted price is primPrice * discount / 10, cast to int. For example, 100
                // at discount 8 gives 80. In other states the server's curPrice is used as is.
                curPrice = saleState == (int)SaleType.Discount ? (int)(primPrice * goodsItemData.discount * 0.1f) : goodsItemData.curPrice;
                // A nonzero current price shows both prices with the strike line and charges the
                // current price. A zero current price shows only the original price and charges
                // that.
                bool isDiscount = curPrice != 0;
                preMoneyLabel.IconName = MoneyType.GetMoneySpriteName(goodTempalte.CurrencyType);
                preMoneyLabel.Content = primPrice.ToString();
                curreMoneyLabel.IsActive = isDiscount;
                curreMoneyLabel.IconName = MoneyType.GetMoneySpriteName(goodTempalte.CurrencyType);
                curreMoneyLabel.Content = curPrice.ToString();
                lineSprite.gameObject.SetActive(isDiscount);
                if (isDiscount)
                {
                    needMoney = curPrice;
                    preMoneyLabel.Title = Lang.GetValue(MoudleName.shop, "prePrice");
                }
                else{
                    needMoney = primPrice;
                    preMoneyLabel.Title = Lang.GetValue(MoudleName.shop, "salePrice");
                }

            //--------------------------右下角信息-----------------
                string content = string.Empty;
                //可购买次数
                int localBuyCount = maxLimit - goodsItemData.buyCount;
                // BuyLimitType.None leaves the tip empty. Each other limit type shows the
                // remaining count in its own message.
                switch (goodsItemData.buyLimitType)
                {
                    case (int)BuyLimitType.None:
                        break;
                    case (int)BuyLimitType.Daily:
                    case (int)BuyLimitType.VIPDaily:
                        content = Lang.GetValue(MoudleName.shop, "ptTodayLimitTip", localBuyCount);
                        break;
                    case (int)BuyLimitType.Weekly:
                        //物品限购
                        content = Lang.GetValue(MoudleName.shop, "ptWeekLimitTip", localBuyCount);
                        break;
                    case (int)BuyLimitType.Forever:
                        content = Lang.GetValue(MoudleName.shop, "ptTotalLimitTip", localBuyCount);
                        break;
                }
                buyLimitDescLabel.text = content;
//------------------------购买按钮-----------------------
                buyBtn.isEnabled = (goodsItemData.buyLimitType == (int)BuyLimitType.None || localBuyCount > 0);
                // The reward's own description is used when present, and the template description
                // is the fallback.
                string desc = data.Desc;
                descLabel.text = string.IsNullOrEmpty(desc) ? goodTempalte.Desc : desc;
//------------------------- 限购等级控件-------------------------
                bool isVipLevelOk = (PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL) >= goodsItemData.minVipLevel);
                bool isLevelOk = (PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL) >= goodsItemData.minLevel);
                // VIP goods can be bought once. The button shows only when both level requirements
                // are met and nothing has been bought yet, and after a purchase the "bought"
                // marker replaces it.
                if (goodTempalte.SubType == (int)ProductType.Vip)
             {
                buyBtn.IsActive = isVipLevelOk && isLevelOk && goodsItemData.buyCount == 0;
                bool sate = isVipLevelOk && isLevelOk && goodsItemData.buyCount > 0;
                sprite_BuyState.gameObject.SetActive(sate);
             }
             else
             {
                 buyBtn.IsActive = (isVipLevelOk && isLevelOk && isCanBuy);
                 sprite_BuyState.gameObject.SetActive(false);
             }
                string needVipLevelTips = isVipLevelOk ? string.Empty : Lang.GetValue(MoudleName.shop, "ptVipTip", goodsItemData.minVipLevel);
                // A missing character level takes priority over a missing VIP level, so only one
                // requirement tip is shown at a time.
                limitLabel.text = isLevelOk ? needVipLevelTips : Lang.GetValue(MoudleName.shop, "ptLevelTip", goodsItemData.minLevel);            
        }

        /// <summary>
        /// Called by the clock set up in OnData, and copies the clock's remaining-time text into
        /// the label.
        /// </summary>
        void UpdateTimeHandler(float time)
        {
            timeLabel.Content = clock.LeftTimeString;
        }

        /// <summary>
        /// Hides the countdown when the timer finishes. The badge and price stay as they are until
        /// OnData runs again.
        /// </summary>
        void CompleteHandler()
        {
            timeObj.SetActive(false);
        }

        void OnBuy(object sender, EventArgs e)
        {
            // The remaining count is recomputed from the current data, so the check uses the
            // latest buyCount rather than the value shown when the row was drawn.
            int localBuyCount = ShopManager.Singleton.GetBuyLimitCount(goodsItemData, goodTempalte) - goodsItemData.buyCount;
            if (localBuyCount <= 0 && (goodsItemData.buyLimitType == (int)BuyLimitType.Daily|| goodsItemData.buyLimitType == (int)BuyLimitType.VIPDaily))
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "ptTodayMaxTip"));
            }
            else if (localBuyCount <= 0 && goodsItemData.buyLimitType == (int)BuyLimitType.Weekly)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "ptWeekMaxTip"));
            }
            else if (localBuyCount <= 0 && goodsItemData.buyLimitType == (int)BuyLimitType.Forever)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "ptTotalMaxTip"));
            }
            else {
                // BuyLimitType.None, and any limit with purchases left, goes straight to the
                // purchase request with the price set by the last OnData.
                ShopManager.Singleton.BuyItem(needMoney, goodsItemData);
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the countdown timer by the id used when it was added in OnData.
            TimerManager.Instance.Remove(clockId);
        }
    }
}
