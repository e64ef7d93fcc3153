/*
 * Fills one shop-list row from a GoodsItemData and sends a purchase to ShopManager when its buy
 * button is clicked. OnInitComponents binds the child widgets and the click handler, and OnData,
 * which needs those widgets, resolves the goods template and lays out the row. The row shows the
 * item name, owned count, purchase limit or star requirement, price and an optional extra cost
 * item. OnData also replaces the row's notification subscriptions to match the reward type, so
 * currency or item changes redraw only the owned-count label through UpdateMoney. OnDestroy
 * removes whichever subscriptions remain.
 */
namespace Assets.Scripts.Game.Moudles.Shop
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Handler;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Template.Shop;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Utils;
    using Assets.Scripts.Game.Widget;
    using System;
    using UnityEngine;

    public class ItemUniqueShop : ListItem
    {
        private SimpleButton m_SimpleButtonBuy;
        private UIPlus m_LabelName;
        private UILabel m_LabelBuyLimitDesc;
        private UIRewardItem rewardItem;
        private UILabel haveCountLabel;
        private SimpleLabel priceLabel;
        private Image costItemImage;
        private UILabel costCountLabel;
        /// <summary>
        /// Row data set in OnData; its goodsId selects the template, and its counts drive the limit
        /// text and the button state.
        /// </summary>
        private GoodsItemData goodsItemData;
        /// <summary>
        /// Template looked up in OnData; it is null when the id is unknown, and then OnBuy and
        /// GC_ITEM_UPDATE do nothing.
        /// </summary>
        private GoodsTemplate goodTempalte;
        /// <summary>
        /// Name of the notification UpdateMoney is subscribed to, or empty when there is none. It
        /// is stored because the name depends on the currency, and unsubscribing needs the same
        /// name.
        /// </summary>
        private string moneyMsgType;

        public ItemUniqueShop()
        {
            // Loads the row layout from this resource path; the children bound in OnInitComponents
            // come from it.
            base.Load("Shop/Item_UniqueShop", null);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (!string.IsNullOrEmpty(this.moneyMsgType))
            {
                NotificationManager.Instance.UnSubscribe(this.moneyMsgType, new NotificationManager.MsgCallback(this.UpdateMoney));
                this.moneyMsgType = string.Empty;
            }
            NotificationManager.Instance.UnSubscribe("GC_ITEM_UPDATE", new NotificationManager.MsgCallback(this.GC_ITEM_UPDATE));
        }

        protected override void OnData()
        {
            base.OnData();
            this.goodsItemData = base.Data as GoodsItemData;
            this.goodTempalte = ShopManager.Singleton.GetItemTemplateById(this.goodsItemData.goodsId);
            if (this.goodTempalte == null)
            {
                Debug.LogWarning("can't find goods template by id" + this.goodsItemData.goodsId);
                // The money subscription is dropped because UpdateMoney reads the template without
                // a null check. A GC_ITEM_UPDATE subscription left from earlier data does no harm,
                // since that handler tests the template first.
                if (!string.IsNullOrEmpty(this.moneyMsgType))
                {
                    NotificationManager.Instance.UnSubscribe(this.moneyMsgType, new NotificationManager.MsgCallback(this.UpdateMoney));
                    this.moneyMsgType = string.Empty;
                }
            }
            else
            {
                RewardConstent.RewardType itemType = (RewardConstent.RewardType) this.goodTempalte.ItemType;
                RewardData data = new RewardData(itemType, this.goodTempalte.ItemId, this.goodsItemData.itemCount);
                // Fragments show owned and needed counts, such as 12/50, instead of just the owned
                // count.
                bool isFragment = (itemType == RewardConstent.RewardType.ItemFragment) || (itemType == RewardConstent.RewardType.HeroFragmet);
                this.rewardItem.SetData(itemType, this.goodTempalte.ItemId, this.goodsItemData.itemCount);
                this.m_LabelName.Text = data.Name;
                this.m_LabelName.Color = ColorType.GetColorByStar(data.Star);
                // A positive needStar gates the row by stars: the button follows the star
                // threshold, not the remaining purchase count.
                if (this.goodsItemData.needStar > 0)
                {
                    this.m_LabelBuyLimitDesc.text = string.Format(Lang.GetValue(MoudleName.unique, "canBuyUntilStars", new object[0]), this.goodsItemData.needStar);
                    int buyLimitCount = this.goodsItemData.buyLimitCount;
                    int num2 = buyLimitCount - this.goodsItemData.buyCount;
                    bool flag3 = false;
                    // Star progress comes from RaidHandler.UniqueInfo when it is set, otherwise
                    // from player property 0x39b; for example, needStar 30 with 32 stars enables
                    // the button.
                    if (RaidHandler.UniqueInfo != null)
                    {
                        flag3 = RaidHandler.UniqueInfo.topStarNum >= this.goodsItemData.needStar;
                    }
                    else
                    {
                        int num4 = PlayerModelLocator.Singleton.GetProperty(0x39b);
                        flag3 = num4 >= this.goodsItemData.needStar;
                    }
                    // True when every purchase is used; for example, limit 1 with buyCount 1
                    // leaves 0.
                    bool flag4 = num2 == 0;
                    this.m_SimpleButtonBuy.isEnabled = flag3;
                    // Only goods with SubType 6 lock and switch to the already-bought label when
                    // sold out. Other sold-out goods stay enabled while the star threshold is met.
                    if ((flag3 && flag4) && (this.goodTempalte.SubType == 6))
                    {
                        this.m_SimpleButtonBuy.isEnabled = false;
                        this.m_SimpleButtonBuy.Label = Lang.GetValue(MoudleName.unique, "btnHaveBuy", new object[0]);
                    }
                    else
                    {
                        this.m_SimpleButtonBuy.Label = Lang.GetValue(MoudleName.unique, "btnBuy", new object[0]);
                    }
                }
                else
                {
                    string str = string.Empty;
                    int num5 = this.goodsItemData.buyLimitCount;
                    int num6 = num5 - this.goodsItemData.buyCount;
                    // Limit types 2, 3 and 4 each pick their own localized format, which takes the
                    // remaining and total counts; any other type leaves the text empty.
                    switch (this.goodsItemData.buyLimitType)
                    {
                        case 2:
                            str = string.Format(Lang.GetValue(MoudleName.unique, "canbuyToday", new object[0]), num6, num5);
                            break;

                        case 3:
                            str = string.Format(Lang.GetValue(MoudleName.unique, "canbuyThisWeek", new object[0]), num6, num5);
                            break;

                        case 4:
                            str = string.Format(Lang.GetValue(MoudleName.unique, "canBuyTotal", new object[0]), num6, num5);
                            break;
                    }
                    this.m_LabelBuyLimitDesc.text = str;
                    this.m_SimpleButtonBuy.Label = Lang.GetValue(MoudleName.unique, "btnBuy", new object[0]);
                    // Type 1 keeps the button enabled whatever the counts. Other types need more
                    // than zero remaining: limit 5 with 3 bought leaves 2 and stays enabled, while
                    // 5 bought disables it.
                    if (this.goodsItemData.buyLimitType == 1)
                    {
                        this.m_SimpleButtonBuy.isEnabled = true;
                    }
                    else
                    {
                        this.m_SimpleButtonBuy.isEnabled = num6 > 0;
                    }
                }
                this.priceLabel.IconName = MoneyType.GetMoneySpriteName(this.goodTempalte.CurrencyType);
                this.priceLabel.Content = this.goodsItemData.primPrice.ToString();
                // The cost-item widget's parent is shown only when both the id and the count are
                // positive, so rows without an extra item cost hide it entirely.
                bool hasCostItem = (this.goodsItemData.costItemId > 0) && (this.goodsItemData.costItemCount > 0);
                this.costItemImage.transform.parent.gameObject.SetActive(hasCostItem);
                if (hasCostItem)
                {
                    this.costItemImage.Source = ResourcePath.GetItemImage(ItemManager.Singleton.GetItemIconByTempId(this.goodsItemData.costItemId));
                    this.costCountLabel.text = this.goodsItemData.costItemCount.ToString();
                }
                int haveCount = data.HaveCount;
                this.haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad", new object[0]) + (isFragment ? $"{DataTypeHelper.formatRound(haveCount)}/{DataTypeHelper.formatRound(data.NeedCount)}" : DataTypeHelper.formatRound(haveCount));
                // Registers the buy button under a key made unique per row by ItemIndex, with
                // OnBuy as its action.
                UIModelLocator.Singleton.AddUI("btn_composeitem" + base.ItemIndex, new UIPointObject(this.m_SimpleButtonBuy, new Action<object, EventArgs>(this.OnBuy), 0.2f, false, null, false, false));
                // Old subscriptions are removed before new ones are added, so running OnData again
                // for other goods neither keeps the previous handler nor adds a second copy.
                NotificationManager.Instance.UnSubscribe("GC_ITEM_UPDATE", new NotificationManager.MsgCallback(this.GC_ITEM_UPDATE));
                if (!string.IsNullOrEmpty(this.moneyMsgType))
                {
                    NotificationManager.Instance.UnSubscribe(this.moneyMsgType, new NotificationManager.MsgCallback(this.UpdateMoney));
                    this.moneyMsgType = string.Empty;
                }
                // Currency goods listen for the property-change notification of their currency,
                // and item goods listen for GC_ITEM_UPDATE; other reward types get no live
                // refresh.
                if (itemType == RewardConstent.RewardType.Currency)
                {
                    int currencyRoleProperty = RewardManager.Instance.GetCurrencyRoleProperty((RewardConstent.CurrencyRewardType) this.goodTempalte.ItemId);
                    this.moneyMsgType = "GC_CHARACTER_PROPERTY_CHANGED" + currencyRoleProperty;
                    NotificationManager.Instance.Subscribe(this.moneyMsgType, new NotificationManager.MsgCallback(this.UpdateMoney));
                }
                else if (itemType == RewardConstent.RewardType.Item)
                {
                    NotificationManager.Instance.Subscribe("GC_ITEM_UPDATE", new NotificationManager.MsgCallback(this.GC_ITEM_UPDATE));
                }
            }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.m_LabelName = this.FindChildComponent<UIPlus>("Label_Name", null);
            // ItemIcon is wrapped in a reward widget sized 0x69, which OnData fills through
            // SetData.
            this.rewardItem = new UIRewardItem(base.FindChild("ItemIcon", null).transform, false, true, RewardStyle.Normal, true);
            this.rewardItem.SetSize(0x69);
            this.m_LabelBuyLimitDesc = this.FindChildComponent<UILabel>("Label_BuyCountLimit", null);
            this.m_SimpleButtonBuy = this.FindChildComponent<SimpleButton>("SimpleButton_Buy", null);
            // This label uses the shop module's text; OnData replaces it with the unique module's
            // text once data arrives.
            this.m_SimpleButtonBuy.Label = Lang.GetValue(MoudleName.shop, "btnBuy", new object[0]);
            this.haveCountLabel = this.FindChildComponent<UILabel>("Label_Have", null);
            this.priceLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Price", null);
            this.costItemImage = this.FindChildComponent<Image>("Image_CostItem", null);
            this.costCountLabel = this.FindChildComponent<UILabel>("Label_CostCount", null);
            UIView.AddMouseClickEvent(this.m_SimpleButtonBuy.gameObject, new EventHandler<EventArgs>(this.OnBuy));
        }

        private void OnBuy(object sender, EventArgs e)
        {
            // Without a template the row was never laid out, so clicks are ignored.
            if (this.goodTempalte != null)
            {
                ShopManager.Singleton.BuyItem(this.goodsItemData.primPrice, this.goodsItemData);
            }
        }

        /// <summary>
        /// Rebuilds only the owned-count label, the same way OnData does, from fresh RewardData. It
        /// needs goodTempalte and goodsItemData, which are set whenever a subscription exists. The
        /// message is unused, so the method works both as a callback and as a direct call.
        /// </summary>
        private void UpdateMoney(MessageObject eb = null)
        {
            RewardConstent.RewardType itemType = (RewardConstent.RewardType) this.goodTempalte.ItemType;
            RewardData data = new RewardData(itemType, this.goodTempalte.ItemId, this.goodsItemData.itemCount);
            bool isFragment = (itemType == RewardConstent.RewardType.ItemFragment) || (itemType == RewardConstent.RewardType.HeroFragmet);
            int haveCount = data.HaveCount;
            this.haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad", new object[0]) + (isFragment ? $"{DataTypeHelper.formatRound(haveCount)}/{DataTypeHelper.formatRound(data.NeedCount)}" : DataTypeHelper.formatRound(haveCount));
        }

        private void GC_ITEM_UPDATE(MessageObject eb)
        {
            // The payload is an object array whose element 1 holds the changed item; only a change
            // to this row's item template refreshes the label.
            object[] msgValue = eb.MsgValue as object[];
            CommonItemData data = (CommonItemData) msgValue[1];
            if ((this.goodTempalte != null) && (data.templateId == this.goodTempalte.ItemId))
            {
                this.UpdateMoney(null);
            }
        }
    }
}
