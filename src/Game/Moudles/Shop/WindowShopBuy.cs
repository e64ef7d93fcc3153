/*
 * Runs the purchase dialog for one shop item. OnInitComponents binds child widgets, sets localized
 * captions and wires the click handlers. OnShow reads the GoodsItemData passed as Data, resolves
 * its template, works out how many units may still be bought and opens the count at 1 or 0. The
 * plus and minus buttons change mBuyCount, and each change goes through ShowPrice, which
 * recomputes the total, checks the player's balance and refreshes the labels only when the total
 * is affordable. OnBuy sends CG_BUY_GOODS, first asking for confirmation when the item is paid in
 * currency type 1 or 2. The handlers rely on OnShow having set goodsItemData, template and
 * rewardData.
 */
#region

using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;

#endregion

namespace Assets.Scripts.Game.Moudles.Shop
{
    public class WindowShopBuy : UIWindow
    {
        #region ui

        private UIPlus nameLabel;
        private Image itemImage;
        private UISprite moneySprite;
        private SimpleLabel haveCountLabel;
        private UILabel buyCountLabel;
        private SimpleLabel priceLabel;

        private Image costItemImage;
        private UILabel costCountLabel;

        private UILabel limitTipLabel;

        private SimpleButton butBtn;
        private SimpleButton cancleBtn;

        private UISprite frameSprite;

        #endregion

        /// <summary>
        /// Units currently chosen; Add and Cut keep it between 0 and maxBuyCount.
        /// </summary>
        private int mBuyCount;
        /// <summary>
        /// Remaining purchasable units, or int.MaxValue when the goods have no buy limit.
        /// </summary>
        private int maxBuyCount;
        /// <summary>
        /// Last total that ShowPrice accepted; OnBuy compares it with the player's gold.
        /// </summary>
        private int mPrice;

        /// <summary>
        /// Container for the extra item cost; ShowPrice shows it only when the goods also cost an
        /// item.
        /// </summary>
        private GameObject otherCostItem;

        private GoodsItemData goodsItemData;

        private GoodsTemplate template;
        private RewardData rewardData;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLabel = FindChildComponent<UIPlus>("Label_Name");
            itemImage = FindChildComponent<Image>("Image_Icon");
            moneySprite = FindChildComponent<UISprite>("Sprite_Money");
            haveCountLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Count");

            buyCountLabel = FindChildComponent<UILabel>("Label_CurrentCount");

            // Only needs its caption set, so it is kept as a local.
            var priceTitleLabel = FindChildComponent<UILabel>("Label_PriceTitle");
            priceLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Price");

            otherCostItem = FindChild("OtherCost");
            costItemImage = FindChildComponent<Image>("Image_CostItem");
            costCountLabel = FindChildComponent<UILabel>("Label_CostCount");
            limitTipLabel = FindChildComponent<UILabel>("Label_LimitTip");

            butBtn = FindChildComponent<SimpleButton>("SimpleButton_Buy");
            cancleBtn = FindChildComponent<SimpleButton>("SimpleButton_Cancle");

            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");

            haveCountLabel.Title = Lang.GetValue(MoudleName.shop, "childHave");
            priceTitleLabel.text = Lang.GetValue(MoudleName.shop, "childTotalPrice") + ":";
            // The title is cleared because priceTitleLabel already shows the caption.
            priceLabel.Title = string.Empty;
            butBtn.Label = Lang.GetValue(MoudleName.shop, "btnBuy");
            cancleBtn.Label = Lang.GetValue(MoudleName.common, "cancel");

            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddChildMouseClickEvent("Sprite_Add10", OnAddTen);
            AddChildMouseClickEvent("Sprite_Add", OnAdd);
            AddChildMouseClickEvent("Sprite_Cut10", OnCutTen);
            AddChildMouseClickEvent("Sprite_Cut", OnCut);
            AddMouseClickEvent(butBtn.gameObject, OnBuy);
            AddMouseClickEvent(cancleBtn.gameObject, OnClose);

            // Registers the buy button and its OnBuy handler with UIModelLocator under a fixed
            // key.
            UIModelLocator.Singleton.AddUI("btn_shopcommitbuy", new UIPointObject(butBtn, OnBuy));
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (Data == null)
                return;
            goodsItemData = Data as GoodsItemData;

            template = ShopManager.Singleton.GetItemTemplateById(goodsItemData.goodsId);
            // Goods without a template cannot be shown or priced, so the dialog closes.
            if (template == null)
            {
                Hide();
                return;
            }

            var type = (RewardConstent.RewardType)template.ItemType;
            rewardData = new RewardData(type, template.ItemId, goodsItemData.itemCount);
            nameLabel.Text = rewardData.Name;
            nameLabel.Color = ColorType.GetColorByStar(rewardData.Star);
            itemImage.Source = rewardData.Source;
            moneySprite.spriteName = rewardData.Money;
            frameSprite.spriteName = ColorType.GetFrameByStar(rewardData.Star);
            // A limit of zero or less means unlimited. Otherwise remaining = limit − already
            // bought, e.g. limit 5 with 3 bought gives 2.
            if (goodsItemData.buyLimitCount <= 0)
                maxBuyCount = int.MaxValue;
            else
                maxBuyCount = ShopManager.Singleton.GetBuyLimitCount(goodsItemData, template) - goodsItemData.buyCount;
            haveCountLabel.Content = DataTypeHelper.formatRound(rewardData.HaveCount);
            // Opens at one unit unless nothing remains.
            mBuyCount = maxBuyCount == 0 ? 0 : 1;
            mPrice = 0;
            if (!ShowPrice())
            {
                // A single unit is unaffordable, so open at zero and refresh the labels.
                mBuyCount = 0;
                ShowPrice();
            }

            var content = string.Empty;

            // Limit types 2 and 5 show the daily tip, 3 the weekly tip and 4 the total tip, each
            // with the remaining count. Type 1 and any other value leave the tip empty.
            switch (goodsItemData.buyLimitType)
            {
                case 1:
                    break;
                case 2:
                case 5:
                    content = Lang.GetValue(MoudleName.shop, "ptTodayLimitTip", maxBuyCount);
                    break;
                case 3:
                    content = Lang.GetValue(MoudleName.shop, "ptWeekLimitTip", maxBuyCount);
                    break;
                case 4:
                    content = Lang.GetValue(MoudleName.shop, "ptTotalLimitTip", maxBuyCount);
                    break;
            }

            limitTipLabel.text = content;
        }

        private void OnBuy(object sender, System.EventArgs e)
        {
            if (mBuyCount <= 0)
            {
                return;
            }
            // Currency types 1 and 2 are checked against TotalGold. On a shortage the alert's
            // confirm opens the recharge window, and the early return keeps this dialog open.
            if (template.CurrencyType == 1 || template.CurrencyType == 2)
            {
                if (mPrice > PlayerModelLocator.Singleton.TotalGold)
                {
                    TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.shop, "smYuanbaoShort"), ResourcePath.GetCharHalfBody("npc6"), true,
                    (bool isOk) =>
                    {
                        if (isOk)
                        {
                            WindowManager.ToggleView(Constant.WindowType.WINDOW_RECHARGE, 1);
                        }
                    });
                    return;
                }
                else
                {
                    // Copies the total for the confirmation text. The message is sent from the
                    // delegate given to GameUtils.CostGoldConfirm rather than directly.
                    var tmpPrice = mPrice;
                    GameUtils.CostGoldConfirmDelegate param = () =>
                    {
                        StoreCGMessage.CG_BUY_GOODS((int)ShopManager.Singleton.CurrentShopType, goodsItemData.goodsId, mBuyCount);
                    };
                    var name = rewardData.Name;
                    var des = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "windowshopbuyDes"), tmpPrice, name);
                    var sTitle = Lang.GetValue(MoudleName.gamealertConfirm, "windowshopbuyTitle");

                    GameUtils.CostGoldConfirm(des, sTitle, param);
                }
            }
            else
            {
                // Other currencies are bought without a confirmation step.
                StoreCGMessage.CG_BUY_GOODS((int)ShopManager.Singleton.CurrentShopType, goodsItemData.goodsId, mBuyCount);
            }
            Hide();
        }

        private void OnAdd(object sender, System.EventArgs e)
        {
            Add();
        }

        private void OnAddTen(object sender, System.EventArgs e)
        {
            Add(10);
        }

        /// <summary>
        /// Steps one unit at a time so ShowPrice checks each count and the loop stops at the first
        /// unaffordable one. E.g. balance 250, unit price 100, count 1, Add(10): count 2 costs 200
        /// and passes, count 3 costs 300 and fails, so the count returns to 2.
        /// </summary>
        private void Add(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                mBuyCount += 1;
                // Once the cap is reached, later iterations recheck the same count.
                mBuyCount = mBuyCount > maxBuyCount ? maxBuyCount : mBuyCount;
                if (mBuyCount <= 0) // 第一次点击就达到限制
                {
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "ptTodayMaxTip"));
                }

                if (!ShowPrice())
                {
                    mBuyCount -= 1;
                    break;
                }
            }
        }

        private void OnCut(object sender, System.EventArgs e)
        {
            Cut();
        }

        private void OnCutTen(object sender, System.EventArgs e)
        {
            Cut(10);
        }

        /// <summary>
        /// Clamps at zero and ignores ShowPrice's result.
        /// </summary>
        private void Cut(int count = 1)
        {
            mBuyCount -= count;
            mBuyCount = mBuyCount < 0 ? 0 : mBuyCount;
            ShowPrice();
        }

        /// <summary>
        /// Returns false when the total for mBuyCount exceeds the player's balance. In that case it
        /// keeps the labels and the previous mPrice, and leaves mBuyCount for the caller to roll
        /// back.
        /// </summary>
        private bool ShowPrice()
        {
            int tempPrice = mPrice;
            mPrice = 0;
            if (goodsItemData.buyLimitType == 2 || goodsItemData.buyLimitType == 5)
            {
                if (template.Prices != null && template.Prices.Count > 0)
                {
                    // Tiered pricing starts at the index of the next unit after those already
                    // bought, and indexes past the end reuse the last price. E.g. Prices
                    // [10,20,50], buyCount 1, mBuyCount 3 gives indices 1,2,2, so 20+50+50 = 120.
                    for (int i = goodsItemData.buyCount; i < goodsItemData.buyCount + mBuyCount; i++)
                    {
                        var tempindex = i < template.Prices.Count ? i : (template.Prices.Count - 1);
                        mPrice += template.Prices[tempindex];
                    }
                }
                else
                {
                    // Flat unit price, using curPrice unless it is zero, then primPrice.
                    mPrice = ((goodsItemData.curPrice != 0 ? goodsItemData.curPrice : goodsItemData.primPrice) * mBuyCount);
                }
            }
            else
            {
                mPrice = ((goodsItemData.curPrice != 0 ? goodsItemData.curPrice : goodsItemData.primPrice) * mBuyCount);
            }

            // isStartSale means the sale has started and has no end time; isSale means now lies
            // strictly between start and end.
            bool isStartSale = goodsItemData.discountStartTime > 0 && TimeUtils.GetServerTimeStampNow > goodsItemData.discountStartTime
                                  && goodsItemData.discountEndTime == 0;
            bool isSale = TimeUtils.GetServerTimeStampNow > goodsItemData.discountStartTime && TimeUtils.GetServerTimeStampNow < goodsItemData.discountEndTime;

            if (isStartSale || isSale)
            {
                // Writes to the shared goodsItemData, so the flag stays set after this call.
                goodsItemData.saleStat = 1;
            }

            if (goodsItemData.saleStat == 1)
            {
                if (isStartSale || isSale)
                {
                    // The discount is in tenths: 120 × 8 × 0.1 = 96. The int cast truncates, and a
                    // zero product keeps the full price.
                    var discountPrice = mPrice * goodsItemData.discount * 0.1f;
                    mPrice = discountPrice != 0f ? (int)discountPrice : mPrice;
                }
            }

            bool success = true;
            var tempid = RewardManager.Instance.GetCurrencyRoleProperty((RewardConstent.CurrencyRewardType)template.CurrencyType);
            // Types 1 and 2 are compared with TotalGold. Other types use the role property that
            // GetCurrencyRoleProperty maps from the currency type.
            if (template.CurrencyType == 1 || template.CurrencyType == 2)// 特殊处理
            {
                if (mPrice > PlayerModelLocator.Singleton.TotalGold)
                {
                    var haveName = RewardManager.Instance.GetCurrencyName((RewardConstent.CurrencyRewardType)template.CurrencyType);
                    // Formats the shortage message with the currency name and mBuyCount − 1.
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "childShort", haveName, mBuyCount - 1));
                    success = false;
                }
            }
            else
            {
                if (mPrice > PlayerModelLocator.Singleton.GetProperty(tempid))
                {
                    var haveName = RewardManager.Instance.GetCurrencyName((RewardConstent.CurrencyRewardType)template.CurrencyType);
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "childShort", haveName, mBuyCount - 1));
                    success = false;
                }
            }

            if (success)
            {
                priceLabel.IconName = MoneyType.GetMoneySpriteName(template.CurrencyType);
                // A zero total shows an empty price rather than 0.
                priceLabel.Content = mPrice > 0 ? DataTypeHelper.formatRound(mPrice) : string.Empty;

                var flag = goodsItemData.costItemId > 0 && goodsItemData.costItemCount > 0;
                otherCostItem.SetActive(flag);
                if (flag)
                {
                    costItemImage.Source = ResourcePath.GetItemImage(ItemManager.Singleton.GetItemIconByTempId(goodsItemData.costItemId));
                    // The item cost scales with the chosen count.
                    costCountLabel.text = (goodsItemData.costItemCount * mBuyCount).ToString();
                    // The container sits lower when primPrice is positive.
                    otherCostItem.transform.localPosition = new Vector3(98, goodsItemData.primPrice > 0 ? -90 : -55);
                }
                buyCountLabel.text = mBuyCount.ToString();
            }
            else
            {
                // Restores the accepted total so mPrice keeps matching the labels still on screen.
                mPrice = tempPrice;
            }
            return success;
        }

        /// <summary>
        /// Shared by the close icon and the cancel button.
        /// </summary>
        private void OnClose(object sender, System.EventArgs e)
        {
            Hide();
        }
    }
}
