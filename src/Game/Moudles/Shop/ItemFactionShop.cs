/*
 * Renders one goods entry in the list for the guild, guild-mystery and fashion shops, and sends
 * its purchase request. OnData runs when the list assigns a GoodsItemData. It resolves the goods
 * template, lets LimitBuyCount set the remaining-count text and the button state for the current
 * shop type, then fills the icon, name, owned count and price. Item-type goods also subscribe to
 * an owned-count notification, which OnDestroy removes. OnBuy reads the fields OnData stored,
 * checks the player's contribution or gold, and then either shows a tip, offers the recharge
 * window, or sends a buy request for one unit.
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
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Shop
{
    public class ItemFactionShop : ListItem
    {
        UIPlus nameLabel;
        UIRewardItem rewardItem;
        SimpleLabel currentOwnLabel;
        SimpleLabel priceLabel;
        SimpleLabel otherPriceLabel;
        UILabel buyLimitDescLabel;
        UILabel limitLabel;
        SimpleButton buyBtn;

        /// <summary>
        /// Set by OnData and read by OnBuy and the owned-count handler. goodTempalte is null when
        /// the template lookup fails, and the handler returns early in that case.
        /// </summary>
        GoodsItemData goodsItemData;
        GoodsTemplate goodTempalte;

        //帮派商店可买次数
        int factionCanBuyCount;
        //当前帮派商店等级(用于判断是否可以购买)
        int FactionShopLevel;


        /// <summary>
        /// Built from the template's item type and id plus itemCount. It supplies the name, star
        /// colour and owned count, and the notification handler rebuilds it.
        /// </summary>
        RewardData rewardData;
        //打折状态
        private int saleState;

        /// <summary>
        /// Loads the prefab by path. Every child name looked up in OnInitComponents has to exist in
        /// that prefab.
        /// </summary>
        public ItemFactionShop()
        {
            Load("Shop/Item_FactionShop", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLabel = FindChildComponent<UIPlus>("Label_Name");
            rewardItem = new UIRewardItem(FindChild("ItemIcon").transform, false, true, RewardStyle.Normal, true);
            rewardItem.SetSize(105);
            currentOwnLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Own");

            priceLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Price");
            otherPriceLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Other");
            buyLimitDescLabel = FindChildComponent<UILabel>("Label_BuyCountLimit");
            limitLabel = FindChildComponent<UILabel>("Label_Limit");
            limitLabel.gameObject.SetActive(false);

            buyBtn = FindChildComponent<SimpleButton>("SimpleButton_Buy");
            buyBtn.Label = Lang.GetValue(MoudleName.shop, "btnBuy");
            // OnBuy is registered once here and works on whatever data OnData stored last.
            UIView.AddMouseClickEvent(buyBtn.gameObject, OnBuy);
        }

        protected override void OnData()
        {
            base.OnData();
            // Read again on every OnData call. Only the Guild branch of LimitBuyCount uses it,
            // where it is compared with costItemCount as a required level.
            FactionShopLevel = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(2); //读取帮派商店等级
            goodsItemData = (GoodsItemData)Data;
            goodTempalte = ShopManager.Singleton.GetItemTemplateById(goodsItemData.goodsId);
            // On a missing template the method stops before any limit, label, price or
            // subscription is set.
            if (goodTempalte == null)
            {
                Debug.LogWarning("can't find goods template by id" + goodsItemData.goodsId);
                return;
            }

            // Shop types other than these three skip LimitBuyCount, so the limit text and the
            // button state are not set for them.
            switch (ShopManager.Singleton.CurrentShopType)
            {
                case ShopType.GuildMystery:
                    // In this branch costItemCount is the total purchase allowance, not a price.
                    factionCanBuyCount = goodsItemData.costItemCount;
                    if (!string.IsNullOrEmpty(goodsItemData.extraInfo))
                    {
                        // extraInfo is parsed as a JSON object. The BC value is subtracted from
                        // the total, and a missing BC key counts as 0.
                        Dictionary<string, object> info = Core.Utils.Text.Json.Deserialize(goodsItemData.extraInfo) as Dictionary<string, object>;
                        int buyCount = info.ContainsKey("BC") ? Convert.ToInt32(info["BC"]) : 0;
                        // In the mystery shop costItemCount is the total allowed, so 5 allowed
                        // with BC 2 leaves 3. When extraInfo is empty nothing has been bought and
                        // the full total is left.
                        factionCanBuyCount = goodsItemData.costItemCount - buyCount;
                    }
                    // Must run after factionCanBuyCount is set, because the GuildMystery branch of
                    // LimitBuyCount reads it.
                    LimitBuyCount(ShopType.GuildMystery);
                    break;
                case ShopType.Guild:
                case ShopType.Fashion:
                    LimitBuyCount(ShopManager.Singleton.CurrentShopType);
                    break;
            }

            // The template's ItemType is cast straight to RewardType, so its numbering must match
            // that enum.
            RewardConstent.RewardType rewardType = (RewardConstent.RewardType)goodTempalte.ItemType;
            rewardData = new RewardData(rewardType, goodTempalte.ItemId, goodsItemData.itemCount);
            rewardItem.SetData(rewardType, goodTempalte.ItemId, goodsItemData.itemCount);
            nameLabel.Text = rewardData.Name;
            nameLabel.Color = ColorType.GetColorByStar(rewardData.Star);
            //如果是道具可能随时产生新的拥有值
            NotificationManager.Instance.UnSubscribe("GC_HERO_ADD_TO_UPDATE_SHOPS", GC_HERO_ADD_TO_UPDATE_SHOPS);
            // The unsubscribe just above runs before this conditional subscribe, so assigning
            // goods of a non-item type leaves no handler attached.
            if (goodTempalte.ItemType == 2)//0:未知和十革，1:卡牌，2：道具，3：金币，4：钻石，5：竞技点等
            {
                NotificationManager.Instance.Subscribe("GC_HERO_ADD_TO_UPDATE_SHOPS", GC_HERO_ADD_TO_UPDATE_SHOPS);
            }
            currentOwnLabel.Content = DataTypeHelper.formatRound(rewardData.HaveCount);

            int primPrice = 0;
            // Fashion shows two amounts: primPrice with money sprite 2, and costItemId as a second
            // amount using the same icon other shops use for currency type 0. Both labels are
            // moved so they fit together.
            if (ShopManager.Singleton.CurrentShopType == ShopType.Fashion)
            {
                priceLabel.transform.localPosition = new Vector3(-60, -131f);
                otherPriceLabel.transform.localPosition = new Vector3(-60f, -172f);
                primPrice = goodsItemData.primPrice;
                priceLabel.IconName = MoneyType.GetMoneySpriteName(2);
                priceLabel.Content = primPrice.ToString();
                otherPriceLabel.IsActive = true;
                otherPriceLabel.IconName = "icon_jtgx";
                otherPriceLabel.Content = goodsItemData.costItemId.ToString();
            }
            else
            {
                priceLabel.transform.localPosition = new Vector3(-50f, -148f);
                primPrice = goodsItemData.primPrice;
                // Currency type 0 gets the shared icon. Any other type gets a money sprite looked
                // up by its number.
                priceLabel.IconName = goodTempalte.CurrencyType == 0 ? "icon_jtgx" : MoneyType.GetMoneySpriteName(goodTempalte.CurrencyType);
                priceLabel.Content = primPrice.ToString();
                // The second amount is shown only for Fashion.
                otherPriceLabel.IsActive = false;
            }
        }

        /// <summary>
        /// Sets the remaining-purchases text and the enabled state of the buy button for the given
        /// shop type, then greys the button to match. Guild goods reuse costItemCount as a required
        /// shop level. For example, level 3 against costItemCount 4 shows the open-level text and
        /// disables the button, while level 4 falls through to the personal limit check.
        /// </summary>
        private void LimitBuyCount(ShopType shopType)
        {
            // Stays empty for the None limit type, so the label is cleared rather than keeping old
            // text.
            string buyCountContent = string.Empty;
            switch (shopType)
            {
                case ShopType.GuildMystery:
                    buyCountContent = Lang.GetValue(MoudleName.shop, "canBuyCount", factionCanBuyCount);
                    // Disabled when the remaining count is zero or below, for example a total of 5
                    // with BC 5.
                    buyBtn.isEnabled = factionCanBuyCount > 0;
                    break;
                case ShopType.Guild:
                    if (FactionShopLevel < goodsItemData.costItemCount)
                    {
                        buyCountContent = Lang.GetValue(MoudleName.shop, "openLevel", goodsItemData.costItemCount);
                        buyBtn.isEnabled = false;
                    }
                    else
                    {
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
                        // The button follows limit minus bought; goods whose limit type is None
                        // stay enabled.
                        buyBtn.isEnabled = goodsItemData.buyLimitType == (int)(Assets.Scripts.Game.Manager.BuyLimitType.None) || goodsItemData.buyLimitCount - goodsItemData.buyCount > 0;
                    }
                    break;
                // Same personal-limit handling as the Guild else branch, but without the level
                // gate.
                case ShopType.Fashion:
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
                    buyBtn.isEnabled = goodsItemData.buyLimitType == (int)(Assets.Scripts.Game.Manager.BuyLimitType.None) || goodsItemData.buyLimitCount - goodsItemData.buyCount > 0;
                    break;
            }
            buyLimitDescLabel.text = buyCountContent;

            // Must come after the switch, since every handled branch sets isEnabled first.
            StyleManager.Singleton.SetObjectGray(buyBtn.gameObject, !buyBtn.isEnabled);
        }

        /// <summary>
        /// Fashion goods take their own path and return. For the other shops, currency type 0 is
        /// checked against curSelfContirb and sent at once. Types 1 and 2 are checked against
        /// TotalGold. Every non-zero type goes through a gold-cost confirmation before the request
        /// is sent.
        /// </summary>
        void OnBuy(object sender, System.EventArgs e)
        {
            if(ShopManager.Singleton.CurrentShopType == ShopType.Fashion)
            {
                int primPrice = goodsItemData.primPrice;
                int currencyType = goodsItemData.costItemId;
                int costNum = goodsItemData.costItemCount;
                // For fashion, costItemId is compared with curSelfContirb before gold is checked,
                // and a negative costItemId skips this check. For example, costItemId 50 against
                // 30 contribution shows the shortage bubble and sends nothing.
                if (currencyType >= 0 && currencyType > GuildModelLocator.Singleton.curSelfContirb)
                {
                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "tipGongxianBuzu"), null, CSS.Styles.STYLE_GREEN_TIP_Label, null, "");
                }
                else if (primPrice > PlayerModelLocator.Singleton.TotalGold)
                {
                    // No request is sent here. Accepting the alert only opens the recharge window.
                    TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.shop, "smYuanbaoShort"), ResourcePath.GetCharHalfBody("npc6"), true,
                        (isOk) =>
                        {
                            if (isOk)
                            {
                                WindowManager.ToggleView(WindowType.WINDOW_RECHARGE, 1);
                            }
                        });
                }
                else
                {
                    // Reached only when both checks pass, and buys a quantity of 1.
                    StoreCGMessage.CG_BUY_GOODS((int)ShopManager.Singleton.CurrentShopType, goodsItemData.goodsId, 1);
                }
                return;
            }
            
            // The contribution check runs before the gold check, so type 0 never reaches the gold
            // comparison.
            if (goodTempalte.CurrencyType == 0 && goodsItemData.primPrice > GuildModelLocator.Singleton.curSelfContirb)//功勋不够
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "tipGongxianBuzu"));
                return;
            }

            // Only types 1 and 2 are compared with gold. Other non-zero types go straight to the
            // confirmation.
            if (goodTempalte.CurrencyType == 1 ||
                goodTempalte.CurrencyType == 2)
            {
                if (goodsItemData.primPrice > PlayerModelLocator.Singleton.TotalGold)
                {
                    TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.shop, "smYuanbaoShort"), ResourcePath.GetCharHalfBody("npc6"), true,
                        (isOk) =>
                        {
                            if (isOk)
                            {
                                WindowManager.ToggleView(WindowType.WINDOW_RECHARGE, 1);
                            }
                        }
                        );
                    return;
                }
            }
            if (goodTempalte.CurrencyType == 0)//功勋
            {
                StoreCGMessage.CG_BUY_GOODS((int)ShopManager.Singleton.CurrentShopType, goodsItemData.goodsId, (int)1);
            }
            else
            {
                // The purchase is sent only from this callback, after the player accepts the
                // confirmation.
                GameUtils.CostGoldConfirmDelegate confirm = () =>
                {
                    StoreCGMessage.CG_BUY_GOODS((int)ShopManager.Singleton.CurrentShopType, goodsItemData.goodsId, (int)1);
                };
                int curPrice = goodsItemData.primPrice;
                string content = rewardData.Name;
                // The localized text is formatted with the price as the first argument and the
                // item name as the second.
                string LogInfo = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "windowshopbuyDes"), curPrice, content);
                // 立即完成
                string finishNow = Lang.GetValue(MoudleName.gamealertConfirm, "finishNow");
                GameUtils.CostGoldConfirm(LogInfo, finishNow, confirm);
            }

        }

        /// <summary>
        /// Rebuilding rewardData re-reads the owned count. The null guard covers a notification
        /// that arrives before OnData has succeeded.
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
