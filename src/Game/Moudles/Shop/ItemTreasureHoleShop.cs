/*
 * Renders one shop-list row for a goods entry and lets the player buy it. OnInitComponents binds
 * the row's widgets once, and OnData then runs for each GoodsItemData assigned to the row. OnData
 * looks up the goods template through ShopManager, fills name, icon, description, prices and limit
 * text, and stores the price to charge in needMoney. OnBuy rechecks the purchase limit and either
 * shows a limit bubble or passes needMoney and the data to ShopManager.BuyItem, so it depends on
 * OnData having run for the current data.
 */
using System;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Moudles.Reward;

namespace Assets.Scripts.Game.Moudles.Shop
{
    public class ItemTreasureHoleShop : ListItem
    {
        private UIPlus nameLabel;
        private UIRewardItem rewardItem;
        private SimpleButton buyBtn;
        private UILabel descLabel;
        private UILabel buyCountLimitLabel;
        private SimpleLabel preMoneyLabel;
        private SimpleLabel curreMoneyLabel;
        private UISprite lineSprite;

        /// <summary>
        /// Row state written by OnData and read by OnBuy; needMoney is the amount actually sent
        /// with a purchase.
        /// </summary>
        private GoodsItemData goodsItemData;
        private GoodsTemplate goodTempalte;
        private int saleState;
        private int needMoney;

        public ItemTreasureHoleShop() : base()
        {
            Load("Shop/Item_TresureHoleShop");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            nameLabel = FindChildComponent<UIPlus>("Label_Name");
            rewardItem = new UIRewardItem(FindChild("ItemIcon").transform);
            rewardItem.SetSize(105);
            buyBtn = FindChildComponent<SimpleButton>("SimpleButton_Buy");
            buyBtn.Label = Lang.GetValue(MoudleName.shop, "btnBuy");
            descLabel = FindChildComponent<UILabel>("Label_Desc");
            buyCountLimitLabel = FindChildComponent<UILabel>("Label_BuyCountLimit");
            preMoneyLabel = FindChildComponent<SimpleLabel>("SimpleLabel_PrePrice");
            curreMoneyLabel = FindChildComponent<SimpleLabel>("SimpleLabel_CurrentPrice");
            curreMoneyLabel.Title = Lang.GetValue(MoudleName.shop, "nowPrice");
            lineSprite = FindChildComponent<UISprite>("Sprite_Line");

            UIView.AddMouseClickEvent(buyBtn.gameObject, OnBuy);
        }

        protected override void OnData()
        {
            base.OnData();
            
            goodsItemData = Data as GoodsItemData;
            goodTempalte = ShopManager.Singleton.GetItemTemplateById(goodsItemData.goodsId);

            // Every later step reads the template, so a missing one stops the fill after a
            // warning.
            if (goodTempalte == null)
            {
                UnityEngine.Debug.LogWarning("can't find goods template by id" + goodsItemData.goodsId);
                return;
            }

            // The template's ItemType is cast straight to a RewardType, so both must use the same
            // numbering. RewardData supplies the display name and the star-based colour, and the
            // icon widget builds its own view from the same three values.
            RewardConstent.RewardType type = (RewardConstent.RewardType)(goodTempalte.ItemType);
            RewardData rewardData = new RewardData(type, goodTempalte.ItemId, goodsItemData.itemCount);
            rewardItem.SetData(type, goodTempalte.ItemId, goodsItemData.itemCount);
            nameLabel.Text = rewardData.Name;
            nameLabel.Color = ColorType.GetColorByStar(rewardData.Star);

            // The first ShopParams entry is formatted into the description, so the template must
            // carry at least one.
            descLabel.text = Lang.GetValue(MoudleName.treasureHole, "itemGetPoint", goodTempalte.ShopParams[0]);

            int prePrice = 0;
            int currentPrice = 0;
            prePrice = goodsItemData.primPrice;

            // For limit types 2 and 5 the base price rises with purchases, indexed by buyCount
            // clamped to the last entry. With Prices [10, 20, 40], buyCount 1 picks 20 and
            // buyCount 7 picks 40. Without a price table the data's primPrice stays.
            if (goodsItemData.buyLimitType == 2 || goodsItemData.buyLimitType == 5)
            {
                if (goodTempalte.Prices != null && goodTempalte.Prices.Count > 0)
                {
                    int nowPrice = goodsItemData.buyCount < goodTempalte.Prices.Count ? goodsItemData.buyCount : goodTempalte.Prices.Count - 1;
                    prePrice = goodTempalte.Prices[nowPrice];
                }
            }

            // discount is read in tenths: with prePrice 200 and discount 8 the sale price is 200 *
            // 8 * 0.1 = 160, truncated toward zero by the int cast. In any other state the
            // server's curPrice is used.
            currentPrice = saleState == 1 ? (int)(prePrice * goodsItemData.discount * 0.1f) : goodsItemData.curPrice;

            // A zero current price means there is no separate sale price. The current-price label
            // and the strike line are then hidden, and the base price is charged under the
            // sale-price title. Otherwise the base price is shown as the old price and the current
            // one is charged.
            bool have = currentPrice != 0;

            preMoneyLabel.IconName = MoneyType.GetMoneySpriteName(goodTempalte.CurrencyType);
            preMoneyLabel.Content = prePrice.ToString();

            curreMoneyLabel.IsActive = have;
            curreMoneyLabel.IconName = MoneyType.GetMoneySpriteName(goodTempalte.CurrencyType);
            curreMoneyLabel.Content = currentPrice.ToString();

            lineSprite.gameObject.SetActive(have);

            if (have)
            {
                needMoney = currentPrice;
                preMoneyLabel.Title = Lang.GetValue(MoudleName.shop, "prePrice");

            }
            else
            {
                needMoney = prePrice;
                preMoneyLabel.Title = Lang.GetValue(MoudleName.shop, "salePrice");
            }
            int buyCountLimit = ShopManager.Singleton.GetBuyLimitCount(goodsItemData, goodTempalte);

            string text = string.Empty;
            // Remaining purchases; zero or negative disables the button below unless the goods
            // has no limit.
            int num = buyCountLimit - goodsItemData.buyCount;
            // The tip wording depends on the limit period; limit types not listed leave the text
            // empty.
            switch (goodsItemData.buyLimitType)
            {
                case (int)BuyLimitType.None:
                    break;
                case (int)BuyLimitType.Daily:
                case (int)BuyLimitType.VIPDaily:
                    text = Lang.GetValue(MoudleName.shop, "ptTodayLimitTip", num);
                    break;
                case (int)BuyLimitType.Weekly:
                    text = Lang.GetValue(MoudleName.shop, "ptWeekLimitTip", num);
                    break;
                case (int)BuyLimitType.Forever:
                    text = Lang.GetValue(MoudleName.shop, "ptTotalLimitTip", num);
                    break;
            }
            buyCountLimitLabel.text = text;
            // Unlimited goods stay buyable whatever their buyCount; the gray style follows the
            // enabled state.
            buyBtn.isEnabled = goodsItemData.buyLimitType == (int)BuyLimitType.None || num > 0;
            StyleManager.Singleton.SetObjectGray(buyBtn.gameObject, !buyBtn.isEnabled);
        }

        private void OnBuy(object sender, EventArgs e)
        {
            // The remaining count is recomputed on click, so it follows the latest buyCount on the
            // data. Types 2 and 5 show the daily bubble, 3 the weekly one and 4 the total one. Any
            // other type, or a positive remainder, sends the purchase with the needMoney chosen in
            // OnData.
            int limit = ShopManager.Singleton.GetBuyLimitCount(goodsItemData, goodTempalte);
            int num = limit - goodsItemData.buyCount;
            if (num <= 0 && (goodsItemData.buyLimitType == 2 || goodsItemData.buyLimitType == 5))
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "ptTodayMaxTip"));
            }
            else if (num <= 0 && goodsItemData.buyLimitType == 3)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "ptWeekMaxTip"));
            }
            else if (num <= 0 && goodsItemData.buyLimitType == 4)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "ptTotalMaxTip"));
            }
            else {
                ShopManager.Singleton.BuyItem(needMoney, goodsItemData);
            }
        }

    }
}
