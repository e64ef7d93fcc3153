/*
 * Shows one goods entry of the arena shop list and lets the player buy it. When the list hands it
 * a GoodsItemData, OnData looks up the goods template and fills the icon, name, owned count,
 * buy-limit text, price and optional extra cost. It also decides whether the buy button is
 * enabled. It then moves its notification subscription to match the goods type, so a reused row
 * only refreshes the owned count of the goods it now shows. OnDestroy removes whatever
 * subscription is left, and clicking buy passes the price and data to ShopManager.
 */
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;

namespace Assets.Scripts.Game.Moudles.Shop
{
    public class ItemArenaShop : ListItem
    {        

        SimpleButton m_SimpleButtonBuy;
        UIPlus m_LabelName;
        UILabel m_LabelBuyLimitDesc;
        UIRewardItem rewardItem;
        UILabel haveCountLabel;
        SimpleLabel priceLabel;
        Image costItemImage;
        UILabel costCountLabel;

        GoodsItemData goodsItemData;
        GoodsTemplate goodTempalte;

        /// <summary>
        /// Name of the attribute-change notification this row subscribed to for a currency good. It
        /// is empty when there is none, so OnData and OnDestroy know whether one must be removed.
        /// </summary>
        string moneyMsgType;

        public ItemArenaShop()
        {
            Load("Shop/Item_ArenaShop");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            m_LabelName = FindChildComponent<UIPlus>("Label_Name");
            rewardItem = new UIRewardItem(FindChild("ItemIcon").transform, false, true );
            rewardItem.SetSize(105);
            m_LabelBuyLimitDesc = FindChildComponent<UILabel>("Label_BuyCountLimit");
            m_SimpleButtonBuy = FindChildComponent<SimpleButton>("SimpleButton_Buy");
            haveCountLabel = FindChildComponent<UILabel>("Label_Have");
            priceLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Price");
            costItemImage = FindChildComponent<Image>("Image_CostItem");
            costCountLabel = FindChildComponent<UILabel>("Label_CostCount");

            AddMouseClickEvent(m_SimpleButtonBuy.gameObject, OnBuy);
        }

        protected override void OnData()
        {
            base.OnData();
            // Data must be a GoodsItemData; goodsId, counts, limits, ranks and prices are all read
            // from it.
            goodsItemData = Data as GoodsItemData;

            goodTempalte = ShopManager.Singleton.GetItemTemplateById(goodsItemData.goodsId);
            // A missing template logs a warning and returns early, leaving labels, button state
            // and subscriptions as they were set for the previous data.
            if (goodTempalte == null)
            {
                UnityEngine.Debug.LogWarning("can't find goods template by id" + goodsItemData.goodsId);
                return;
            }
            RewardConstent.RewardType type = (RewardConstent.RewardType)goodTempalte.ItemType;
            RewardData rewardData = new RewardData(type, goodTempalte.ItemId, goodsItemData.itemCount);
            rewardItem.SetData(type, goodTempalte.ItemId, goodsItemData.itemCount);
            m_LabelName.Text = rewardData.Name;
            m_LabelName.Color = ColorType.GetColorByStar(rewardData.Star);

            int haveCount = rewardData.HaveCount;
            // Fragments show owned over needed, for example 12 owned of 50 needed gives "12/50"
            // after the owned-text prefix; other types show only the rounded owned count.
            bool isFragment = type == RewardConstent.RewardType.ItemFragment || type == RewardConstent.RewardType.HeroFragmet;
            haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad") + (isFragment ? string.Format("{0}/{1}", DataTypeHelper.formatRound(haveCount), rewardData.NeedCount) : DataTypeHelper.formatRound(haveCount));

            string remindText = string.Empty;
            int buyLimitCount = goodsItemData.buyLimitCount;
            // Remaining purchases are the limit minus the times already bought, for example limit
            // 5 and bought 2 gives 3.
            int leftCount = buyLimitCount - goodsItemData.buyCount;
            switch (goodsItemData.buyLimitType)
            {
                // Type 1 sets the remaining count to int.MaxValue so it never blocks buying, and
                // shows no limit text. Types 2 to 4 show remaining and total with the today,
                // this-week and total texts. Any other type keeps the computed count with empty
                // text.
                case 1:
                    leftCount = int.MaxValue;
                    break;
                case 2:
                    remindText = string.Format(Lang.GetValue(MoudleName.unique, "canbuyToday"), leftCount, buyLimitCount);
                    break;
                case 3:
                    remindText = string.Format(Lang.GetValue(MoudleName.unique, "canbuyThisWeek"), leftCount, buyLimitCount);
                    break;
                case 4:
                    remindText = string.Format(Lang.GetValue(MoudleName.unique, "canBuyTotal"), leftCount, buyLimitCount);
                    break;
            }
            bool canBuy = leftCount > 0;
            // Arena reward goods with a minRank replace the limit text with a rank requirement.
            // They also need the player's CHARACTER_ARENA_TOP to be non-zero and at most minRank:
            // with minRank 100, rank 57 passes, while rank 0 or 150 fails.
            if (goodTempalte.SubType == (int)ProductType.ArenaReward && goodsItemData.minRank != 0)
            {
                remindText = Lang.GetValue(MoudleName.shop, "swRankLimit", goodsItemData.minRank);
                int rank = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ARENA_TOP);
                canBuy = canBuy && rank != 0 && rank <= goodsItemData.minRank;
            }
            // The "already bought" caption is used only when the limit is exactly used up. A row
            // blocked only by rank keeps the buy caption but is disabled.
            bool hasBuy = leftCount == 0;
            if (!canBuy && hasBuy)
            {
                m_SimpleButtonBuy.Label = Lang.GetValue(MoudleName.unique, "btnHaveBuy");
            }
            else
            {
                m_SimpleButtonBuy.Label = Lang.GetValue(MoudleName.unique, "btnBuy");
            }
            m_SimpleButtonBuy.isEnabled = canBuy;
            m_LabelBuyLimitDesc.text = remindText;

            priceLabel.IconName = MoneyType.GetMoneySpriteName(goodTempalte.CurrencyType);
            priceLabel.Content = goodsItemData.primPrice.ToString();

            // The extra cost is shown only when both its item id and count are positive. Toggling
            // the parent object hides the icon and the count together.
            bool hasCost = goodsItemData.costItemId > 0 && goodsItemData.costItemCount > 0;
            costItemImage.transform.parent.gameObject.SetActive(hasCost);
            if (hasCost)
            {
                costItemImage.Source = ResourcePath.GetItemImage( ItemManager.Singleton.GetItemIconByTempId(goodsItemData.costItemId));
                costCountLabel.text = goodsItemData.costItemCount.ToString();
            }
            // The key includes ItemIndex, so each row registers its own pointer target for the buy
            // button.
            Assets.Scripts.Game.Message.ModelLocator.UIModelLocator.Singleton.AddUI("btn_arenashopbuy" + ItemIndex, new Message.ModelLocator.UIPointObject(m_SimpleButtonBuy, OnBuy, 0.2f));

            // The same row is re-bound to different goods, so earlier subscriptions are dropped
            // before new ones are chosen; otherwise a reused row could keep refreshing for its old
            // goods.
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ITEM_UPDATE,GC_ITEM_UPDATE);
            if (!string.IsNullOrEmpty(moneyMsgType))
            {
                NotificationManager.Instance.UnSubscribe(moneyMsgType, UpdateMoney);
                moneyMsgType = string.Empty;
            }

            // Currency goods listen to the attribute-change notification of the role property that
            // holds that currency; its name is the base type followed by the property number. Item
            // goods listen to item updates, and every other type subscribes to nothing.
            if (type == RewardConstent.RewardType.Currency)
            {
                int property = RewardManager.Instance.GetCurrencyRoleProperty((RewardConstent.CurrencyRewardType)goodTempalte.ItemId);
                moneyMsgType = NotificationType.CHARACTER_ATTRIBUTE_CHANG + property;
                NotificationManager.Instance.Subscribe(moneyMsgType, UpdateMoney);
            }
            else if(type == RewardConstent.RewardType.Item)
            {
                NotificationManager.Instance.Subscribe(NotificationType.GC_ITEM_UPDATE,GC_ITEM_UPDATE);
            }
        }

        /// <summary>
        /// Recomputes only the owned-count label, in the same format as OnData. The optional
        /// argument lets GC_ITEM_UPDATE call it directly.
        /// </summary>
        void UpdateMoney(MessageObject eb = null)
        {
            if (goodTempalte == null)
            {
                return;
            }
            RewardConstent.RewardType type = (RewardConstent.RewardType)goodTempalte.ItemType;
            RewardData rewardData = new RewardData(type, goodTempalte.ItemId, goodsItemData.itemCount);
            int haveCount = rewardData.HaveCount;
            bool isFragment = type == RewardConstent.RewardType.ItemFragment || type == RewardConstent.RewardType.HeroFragmet;
            haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad") + (isFragment ? string.Format("{0}/{1}", DataTypeHelper.formatRound(rewardData.HaveCount), rewardData.NeedCount) : DataTypeHelper.formatRound(rewardData.HaveCount));

        }

        void GC_ITEM_UPDATE(MessageObject eb)
        {
            // The second element of the message array is the changed item. The label refreshes
            // only when that item's template id is the item this row sells.
            object[] objarr = (object[])eb.MsgValue;
            object theitem = (CommonItemData)objarr[1];
            if (goodTempalte != null && ((CommonItemData)theitem).templateId == goodTempalte.ItemId)
            {
                UpdateMoney();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (!string.IsNullOrEmpty(moneyMsgType))
            {
                NotificationManager.Instance.UnSubscribe(moneyMsgType, UpdateMoney);
                moneyMsgType = string.Empty;
            }
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ITEM_UPDATE, GC_ITEM_UPDATE);
        }

        /// <summary>
        /// The base price is sent with the goods data. After the purchase, WindowArenaShop updates
        /// this row when the buy-result notification arrives.
        /// </summary>
        void OnBuy(object sender, EventArgs e)
        {
            ShopManager.Singleton.BuyItem(goodsItemData.primPrice, goodsItemData);
        }

    }
}
