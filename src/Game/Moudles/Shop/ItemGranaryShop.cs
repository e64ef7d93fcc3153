/*
 * Renders one goods entry in the granary exchange list and sends a purchase request for it. OnData
 * resolves the template and applies the personal purchase limit when the current shop type is
 * GranaryShop. It then fills the icon, name, owned count and price, choosing the price icon by
 * whether the currency type is 16. OnBuy checks the price against personal provisions for currency
 * type 16, or personal honor for 17, and then sends a buy request for one unit. Other currency
 * types are sent without a check. Item-type goods keep their owned count current through a
 * notification subscription that OnDestroy removes.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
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
    public class ItemGranaryShop : ListItem
    {
        UIPlus nameLabel;
        UIRewardItem rewardItem;
        SimpleLabel currentOwnLabel;
        SimpleLabel priceLabel;
        UILabel buyLimitDescLabel;
        UILabel limitLabel;
        SimpleButton buyBtn;

        /// <summary>
        /// Set by OnData. OnBuy and the notification handler read them, and goodTempalte is null
        /// when no template matches the goods id.
        /// </summary>
        GoodsItemData goodsItemData;
        GoodsTemplate goodTempalte;

        RewardData rewardData;
        int factionCanBuyCount;
        //打折状态
        private int saleState;

        public ItemGranaryShop()
        {
            // Loads the prefab by path. The child names looked up in OnInitComponents have to
            // exist in that prefab.
            Load("Shop/Item_GranaryShop", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLabel = FindChildComponent<UIPlus>("Label_Name");
            rewardItem = new UIRewardItem(FindChild("ItemIcon").transform, false, true, RewardStyle.Normal, true);
            rewardItem.SetSize(105);
            currentOwnLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Own");

            priceLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Price");
            buyLimitDescLabel = FindChildComponent<UILabel>("Label_BuyCountLimit");
            limitLabel = FindChildComponent<UILabel>("Label_Limit");
            limitLabel.gameObject.SetActive(false);

            buyBtn = FindChildComponent<SimpleButton>("SimpleButton_Buy");
            buyBtn.Label = Lang.GetValue(MoudleName.shop, "btnBuy");
            UIView.AddMouseClickEvent(buyBtn.gameObject, OnBuy);
        }

        protected override void OnData()
        {
            base.OnData();
            goodsItemData = (GoodsItemData)Data;
            goodTempalte = ShopManager.Singleton.GetItemTemplateById(goodsItemData.goodsId);
            // Without a template the method returns before the limit, labels, price or
            // subscription are set.
            if (goodTempalte == null)
            {
                Debug.LogWarning("can't find goods template by id" + goodsItemData.goodsId);
                return;
            }


            // WindowGranaryShop sets this shop type before filling its list, so the limit applies
            // to items shown there.
            if (ShopManager.Singleton.CurrentShopType == ShopType.GranaryShop)
            {
                LimitBuyCount();
            }

            // ItemType is cast straight to RewardType, so the template numbering must match that
            // enum.
            RewardConstent.RewardType rewardType = (RewardConstent.RewardType)goodTempalte.ItemType;
            rewardData = new RewardData(rewardType, goodTempalte.ItemId, goodsItemData.itemCount);
            rewardItem.SetData(rewardType, goodTempalte.ItemId, goodsItemData.itemCount);
            nameLabel.Text = rewardData.Name;
            nameLabel.Color = ColorType.GetColorByStar(rewardData.Star);
            //如果是道具可能随时产生新的拥有值
            NotificationManager.Instance.UnSubscribe("GC_HERO_ADD_TO_UPDATE_SHOPS", GC_HERO_ADD_TO_UPDATE_SHOPS);
            // The unsubscribe just above runs before this conditional subscribe, so non-item goods
            // end up with no handler attached.
            if (goodTempalte.ItemType == 2)//0:未知和10进制，1:卡牌，2：道具，3：金币，4：钻石，5：竞技点等
            {
                NotificationManager.Instance.Subscribe("GC_HERO_ADD_TO_UPDATE_SHOPS", GC_HERO_ADD_TO_UPDATE_SHOPS);
            }
            currentOwnLabel.Content = rewardData.HaveCount.ToString();

            int primPrice = 0;

            primPrice = goodsItemData.primPrice;
            priceLabel.Content = primPrice.ToString();
            // Any currency type other than 16 gets the second icon, including 17.
            priceLabel.IconName = goodTempalte.CurrencyType == 16 ? "icon_myfood" : "icon_gerengongxun";
        }

        /// <summary>
        /// Sets the remaining-count text from buyLimitCount minus buyCount. For example, a daily
        /// limit of 5 with 2 bought shows 3, and the None type leaves the text empty.
        /// </summary>
        private void LimitBuyCount()
        {
            string buyCountContent = string.Empty;
            switch (goodsItemData.buyLimitType)
            {
                case (int)(Assets.Scripts.Game.Manager.BuyLimitType.None):
                    break;
                case (int)(Assets.Scripts.Game.Manager.BuyLimitType.Daily):
                    buyCountContent = Lang.GetValue(MoudleName.shop, "selfCanBuyCount", goodsItemData.buyLimitCount - goodsItemData.buyCount);
                    break;
                case (int)(Assets.Scripts.Game.Manager.BuyLimitType.Weekly):
                    buyCountContent = Lang.GetValue(MoudleName.shop, "selfCanBuyCountWeek", goodsItemData.buyLimitCount - goodsItemData.buyCount);
                    break;
                case (int)(Assets.Scripts.Game.Manager.BuyLimitType.Forever):
                    buyCountContent = Lang.GetValue(MoudleName.shop, "selfCanBuyCountTotal", goodsItemData.buyLimitCount - goodsItemData.buyCount);
                    break;
            }
            buyLimitDescLabel.text = buyCountContent;
            // Remaining count is limit minus bought, for example 3 minus 3 gives 0 and disables
            // the button. Goods whose limit type is None stay enabled.
            buyBtn.isEnabled = goodsItemData.buyLimitType == (int)(Assets.Scripts.Game.Manager.BuyLimitType.None) || goodsItemData.buyLimitCount - goodsItemData.buyCount > 0;
        }

        /// <summary>
        /// Currency types 16 and 17 are checked against their own balances, and on a shortage a
        /// bubble is shown with nothing sent. For example, price 20 against 15 provisions shows the
        /// food-shortage tip.
        /// </summary>
        void OnBuy(object sender, System.EventArgs e)
        {
            if (goodTempalte.CurrencyType == 16)
            {
                if (GuildModelLocator.Singleton.PersonalProvisions < goodsItemData.primPrice)
                {
                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.shop, "foodShort"));
                    return;
                }
            }
            if (goodTempalte.CurrencyType == 17)
            {   //个人功勋不足
                if (GuildModelLocator.Singleton.PersonalHonor < goodsItemData.primPrice)
                {
                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.shop, "gongxunShort"));
                    return;
                }
            }

            // Buys a quantity of 1. WindowGranaryShop handles the result through
            // GC_BUY_GOODS_RESULT.
            StoreCGMessage.CG_BUY_GOODS((int)ShopManager.Singleton.CurrentShopType, goodsItemData.goodsId, (int)1);
        }

        /// <summary>
        /// Re-reads the owned count by rebuilding rewardData. It returns early if OnData never got
        /// a template.
        /// </summary>
        void GC_HERO_ADD_TO_UPDATE_SHOPS(MessageObject msgObj)
        {
            if (goodsItemData == null || goodTempalte == null)
            {
                return;
            }
            if (goodTempalte.ItemType == 2)//0:未知和10进制，1:卡牌，2：道具，3：金币，4：钻石，5：竞技点等
            {
                rewardData = new RewardData((RewardConstent.RewardType)goodTempalte.ItemType, goodTempalte.ItemId, goodsItemData.itemCount);
                currentOwnLabel.Content = DataTypeHelper.formatRound(rewardData.HaveCount);
            }
        }

        /// <summary>
        /// Pairs with the subscription made in OnData.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            //如果是道具可能随时产生新的拥有值
            NotificationManager.Instance.UnSubscribe("GC_HERO_ADD_TO_UPDATE_SHOPS", GC_HERO_ADD_TO_UPDATE_SHOPS);
        }
    }
}
