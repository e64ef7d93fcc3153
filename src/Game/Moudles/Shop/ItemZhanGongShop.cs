/*
 * Renders one row of the ZhanGong shop list from a GoodsItemData and forwards purchases to
 * ShopManager. OnInitComponents binds the widgets and the click handler, and OnData then resolves
 * the goods template. OnData fills the name, owned count, purchase limit, price and optional cost
 * item, and rewires notifications for the reward type. Currency, item and hero changes each reach
 * a handler that redraws only the owned-count label, and OnDestroy removes all three kinds of
 * subscription.
 */
namespace Assets.Scripts.Game.Moudles.Shop
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Template.Shop;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Utils;
    using Assets.Scripts.Game.Widget;
    using System;
    using UnityEngine;

    public class ItemZhanGongShop : ListItem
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
        /// Row data from OnData; it supplies the goods id, counts, price and cost item used
        /// throughout.
        /// </summary>
        private GoodsItemData goodsItemData;
        private GoodsTemplate goodTempalte;
        /// <summary>
        /// Name of the currency-change notification UpdateMoney listens to, or empty. It is stored
        /// because it is built from the currency's role property.
        /// </summary>
        private string moneyMsgType;

        public ItemZhanGongShop()
        {
            // Loads the row layout whose children OnInitComponents binds.
            base.Load("Shop/Item_ZhanGongShop", null);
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
            // The item and hero handlers are unsubscribed unconditionally, as in OnData, because
            // the row does not record which of them is active.
            NotificationManager.Instance.UnSubscribe("GC_HERO_ADD_TO_UPDATE_SHOPS", new NotificationManager.MsgCallback(this.GC_HERO_ADD_TO_UPDATE_SHOPS));
        }

        protected override void OnData()
        {
            base.OnData();
            this.goodsItemData = base.Data as GoodsItemData;
            this.goodTempalte = ShopManager.Singleton.GetItemTemplateById(this.goodsItemData.goodsId);
            if (this.goodTempalte == null)
            {
                Debug.LogWarning("can't find goods template by id" + this.goodsItemData.goodsId);
                // Only the money subscription needs clearing here: UpdateMoney reads the template
                // unchecked, while the item and hero handlers test it for null.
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
                this.rewardItem.SetData(itemType, this.goodTempalte.ItemId, this.goodsItemData.itemCount);
                this.m_LabelName.Text = data.Name;
                this.m_LabelName.Color = ColorType.GetColorByStar(data.Star);
                // Fragments show owned and needed counts, such as 12/50; other types show only the
                // owned count.
                bool isFragment = (itemType == RewardConstent.RewardType.ItemFragment) || (itemType == RewardConstent.RewardType.HeroFragmet);
                this.haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad", new object[0]) + (isFragment ? $"{DataTypeHelper.formatRound(data.HaveCount)}/{DataTypeHelper.formatRound(data.NeedCount)}" : DataTypeHelper.formatRound(data.HaveCount));
                string str = string.Empty;
                int buyLimitCount = this.goodsItemData.buyLimitCount;
                // Starts at int.MaxValue, so limit types other than 2, 3 and 4 keep the button
                // enabled and leave the limit text empty.
                int val = 0x7fffffff;
                // Each limited type computes remaining as limit minus bought and passes remaining
                // and limit to its own localized text; for example, limit 10 with 4 bought gives 6
                // and 10.
                switch (this.goodsItemData.buyLimitType)
                {
                    case 2:
                        val = buyLimitCount - this.goodsItemData.buyCount;
                        str = Lang.GetValue(MoudleName.shop, "zgTodayLimit", new object[] { val, buyLimitCount });
                        break;

                    case 3:
                        val = buyLimitCount - this.goodsItemData.buyCount;
                        str = Lang.GetValue(MoudleName.shop, "zgWeekLimit", new object[] { val, buyLimitCount });
                        break;

                    case 4:
                        val = buyLimitCount - this.goodsItemData.buyCount;
                        str = Lang.GetValue(MoudleName.shop, "zgTotalLimit", new object[] { val, buyLimitCount });
                        break;
                }
                this.m_LabelBuyLimitDesc.text = str;
                // The button is enabled only while purchases remain; 0 or less disables it.
                this.m_SimpleButtonBuy.isEnabled = val > 0;
                this.priceLabel.IconName = MoneyType.GetMoneySpriteName(this.goodTempalte.CurrencyType);
                this.priceLabel.Content = this.goodsItemData.primPrice.ToString();
                // The cost-item widget's parent is shown only when both the cost item id and count
                // are positive.
                bool hasCostItem = (this.goodsItemData.costItemId > 0) && (this.goodsItemData.costItemCount > 0);
                this.costItemImage.transform.parent.gameObject.SetActive(hasCostItem);
                if (hasCostItem)
                {
                    this.costItemImage.Source = ResourcePath.GetItemImage(ItemManager.Singleton.GetItemIconByTempId(this.goodsItemData.costItemId));
                    this.costCountLabel.text = this.goodsItemData.costItemCount.ToString();
                }
                // Previous handlers are removed first, so new data for this row never keeps an old
                // subscription or adds a duplicate.
                NotificationManager.Instance.UnSubscribe("GC_ITEM_UPDATE", new NotificationManager.MsgCallback(this.GC_ITEM_UPDATE));
                NotificationManager.Instance.UnSubscribe("GC_HERO_ADD_TO_UPDATE_SHOPS", new NotificationManager.MsgCallback(this.GC_HERO_ADD_TO_UPDATE_SHOPS));
                if (!string.IsNullOrEmpty(this.moneyMsgType))
                {
                    NotificationManager.Instance.UnSubscribe(this.moneyMsgType, new NotificationManager.MsgCallback(this.UpdateMoney));
                    this.moneyMsgType = string.Empty;
                }
                // Currency goods listen on their currency's property-change notification, items on
                // GC_ITEM_UPDATE, and heroes on GC_HERO_ADD_TO_UPDATE_SHOPS; other types get no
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
                else if (itemType == RewardConstent.RewardType.Hero)
                {
                    NotificationManager.Instance.Subscribe("GC_HERO_ADD_TO_UPDATE_SHOPS", new NotificationManager.MsgCallback(this.GC_HERO_ADD_TO_UPDATE_SHOPS));
                }
            }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.m_LabelName = this.FindChildComponent<UIPlus>("Label_Name", null);
            this.rewardItem = new UIRewardItem(base.FindChild("ItemIcon", null).transform, false, true, RewardStyle.Normal, true);
            // Sizes the reward widget to 0x69; OnData fills it with SetData.
            this.rewardItem.SetSize(0x69);
            this.m_LabelBuyLimitDesc = this.FindChildComponent<UILabel>("Label_BuyCountLimit", null);
            this.m_SimpleButtonBuy = this.FindChildComponent<SimpleButton>("SimpleButton_Buy", null);
            this.m_SimpleButtonBuy.Label = Lang.GetValue(MoudleName.shop, "btnBuy", new object[0]);
            this.haveCountLabel = this.FindChildComponent<UILabel>("Label_Have", null);
            this.priceLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Price", null);
            this.costItemImage = this.FindChildComponent<Image>("Image_CostItem", null);
            this.costCountLabel = this.FindChildComponent<UILabel>("Label_CostCount", null);
            UIView.AddMouseClickEvent(this.m_SimpleButtonBuy.gameObject, new EventHandler<EventArgs>(this.OnBuy));
        }

        private void GC_ITEM_UPDATE(MessageObject eb)
        {
            object[] msgValue = eb.MsgValue as object[];
            // Element 1 of the payload holds the changed item; only this row's item template
            // triggers a redraw.
            CommonItemData data = (CommonItemData) msgValue[1];
            if ((this.goodTempalte != null) && (data.templateId == this.goodTempalte.ItemId))
            {
                this.UpdateMoney(null);
            }
        }

        private void OnBuy(object sender, EventArgs e)
        {
            // Sends the listed price together with the row data to ShopManager.
            ShopManager.Singleton.BuyItem(this.goodsItemData.primPrice, this.goodsItemData);
        }

        private void UpdateMoney(MessageObject eb = null)
        {
            // Rebuilds the owned-count label from fresh RewardData. For fragments, the owned count
            // is formatted but the needed count is printed as it is.
            RewardConstent.RewardType itemType = (RewardConstent.RewardType) this.goodTempalte.ItemType;
            RewardData data = new RewardData(itemType, this.goodTempalte.ItemId, this.goodsItemData.itemCount);
            bool isFragment = (itemType == RewardConstent.RewardType.ItemFragment) || (itemType == RewardConstent.RewardType.HeroFragmet);
            this.haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad", new object[0]) + (isFragment ? $"{DataTypeHelper.formatRound(data.HaveCount)}/{data.NeedCount}" : DataTypeHelper.formatRound(data.HaveCount));
        }

        private void GC_HERO_ADD_TO_UPDATE_SHOPS(MessageObject msgObj)
        {
            // Rows without data or template ignore the notification. Only ItemType 2 redraws, and
            // it shows the plain owned count with no needed count.
            if ((this.goodsItemData != null) && (this.goodTempalte != null))
            {
                if (this.goodTempalte.ItemType == 2)
                {
                    RewardData data = new RewardData((RewardConstent.RewardType) this.goodTempalte.ItemType, this.goodTempalte.ItemId, this.goodsItemData.itemCount);
                    this.haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad", new object[0]) + DataTypeHelper.formatRound(data.HaveCount);
                }
            }
        }
    }
}
