/*
 * Runs the score war shop window: showing it sets the current shop type, then either binds the
 * cached goods list or requests a new one and shows a loading state until the matching list result
 * arrives. Goods pass a template and player-level filter before being bound to a UIList of
 * ScoreWarShopItem rows. Notifications keep the silver and honor labels, the two gold cost items
 * and single rows current, and OnAttachEvent and OnDetachEvent subscribe and remove the same
 * handlers. Each row shows its reward, buy limit, prices and owned count, and listens for currency
 * or item updates according to what it sells. ShopCostItem shows one item's name, icon and owned
 * count.
 */
using Assets.Scripts.Core.Manager;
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
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.ScoreWar
{
    class WindowScoreWarShop : UIWindow
    {
        private UILabel titleLabel;
        private SimpleLabel honorLabel;
        private SimpleLabel silverLabel;
        private ShopCostItem goldHeroItem;
        private ShopCostItem goldEquipItem;
        private UIList shopList;

        /// <summary>
        /// Unfiltered goods for the current shop type, taken from the model cache or from the last
        /// matching list result; UpdateList builds the displayed list from it.
        /// </summary>
        private List<GoodsItemData> goodsList;

        public WindowScoreWarShop()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            honorLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Honor");
            silverLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Silver");
            goldHeroItem = new ShopCostItem(FindChild("CostItem_GoldHero"));
            goldEquipItem = new ShopCostItem(FindChild("CostItem_GoldEquip"));
            shopList = FindChildComponent<UIList>("ShopList");
            shopList.Initialize<ScoreWarShopItem>(10);
            titleLabel.text = Lang.GetValue(MoudleName.scoreWar, "scoreWarShop");
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Set before any request because both result handlers compare the incoming shop type
            // against it and drop results for other shops.
            ShopManager.Singleton.CurrentShopType = ShopType.ScoreWarShop;
            goodsList = ShopModelLocator.Instance.GetGoodsDataList((int)ShopManager.Singleton.CurrentShopType);
            // A server request is made when nothing is cached or the cache reports it needs a
            // refresh; otherwise the cached list is shown at once. The currency and cost labels
            // below are refreshed on either path.
            if (goodsList == null || ShopModelLocator.Instance.NeedRefresh((int)ShopManager.Singleton.CurrentShopType))
            {
                StoreCGMessage.CG_GOODS_LIST((int)ShopManager.Singleton.CurrentShopType);
                // The loading state is cleared only in GC_GOODS_LIST_RESULT, and only for a result
                // whose type matches the current shop.
                SetLoading(true);
            }
            else
            {
                UpdateList();
            }
            UpdateSilver();
            UpdateHonor();
            // Called with no message so the bag check in UpdateItemCost is skipped and both cost
            // items always refresh.
            UpdateItemCost();
        }

        protected override void OnAttachEvent()
        {
            base.OnAttachEvent();
            NotificationManager.Instance.Subscribe(NotificationType.GC_GOODS_LIST_RESULT, GC_GOODS_LIST_RESULT);
            NotificationManager.Instance.Subscribe(NotificationType.GC_ITEM_UPDATE, UpdateItemCost);
            NotificationManager.Instance.Subscribe(NotificationType.GC_REMOVE_ITEM, UpdateItemCost);
            NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            // Property-change notification names are the base name with the role property key
            // appended, so silver and honor each have their own channel; OnDetachEvent must build
            // the same names to unsubscribe.
            NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER, UpdateSilver);
            NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_HONOR, UpdateHonor);
        }

        protected override void OnDetachEvent()
        {
            base.OnDetachEvent();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GOODS_LIST_RESULT, GC_GOODS_LIST_RESULT);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ITEM_UPDATE, UpdateItemCost);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_REMOVE_ITEM, UpdateItemCost);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER, UpdateSilver);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_HONOR, UpdateHonor);
        }

        /// <summary>
        /// MsgValue is an object array holding the shop type at [0] and the goods list at [1]; a
        /// matching result replaces goodsList and reapplies the filters in UpdateList.
        /// </summary>
        private void GC_GOODS_LIST_RESULT(MessageObject eb)
        {
            object[] values = (object[])eb.MsgValue;
            int type = (int)values[0];
            if (type != (int)ShopManager.Singleton.CurrentShopType)
                return;

            goodsList = (List<GoodsItemData>)values[1];
            SetLoading(false);
            UpdateList();
        }

        /// <summary>
        /// MsgValue holds the shop type at [0] and the bought goods id at [5]. The first entry in
        /// goodsList with that id gives the index, and the fresh data from ShopModelLocator
        /// replaces the row at that index; if no entry matches, nothing changes.
        /// </summary>
        private void GC_BUY_GOODS_RESULT(MessageObject eb)
        {
            object[] values = (object[])eb.MsgValue;
            int type = (int)values[0];
            if (type != (int)ShopManager.Singleton.CurrentShopType)
                return;

            // The index is counted over goodsList, not over the filtered list given to shopList.
            int goodsId = (int)values[5];
            int index = 0;
            foreach (var item in goodsList)
            {
                if (item.goodsId == goodsId)
                {
                    var itemData = ShopModelLocator.Instance.GetGoodsData(type, goodsId);
                    shopList.UpdateItemData(index, itemData);
                    break;
                }
                index ++;
            }
        }

        /// <summary>
        /// Keeps goodsList order and drops goods with no template or whose minLevel is above the
        /// player's level. For example, at level 20 an item with minLevel 25 is dropped and one
        /// with minLevel 20 is kept, because the comparison is strict.
        /// </summary>
        private void UpdateList()
        {
            var dataList = new List<GoodsItemData>();
            foreach (var item in goodsList)
            {
                GoodsTemplate template = ShopManager.Singleton.GetItemTemplateById(item.goodsId);
                //找不到物品就滤掉
                if (template == null)
                {
                    continue;
                }

                //没达到等级就滤掉
                if (PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL) < item.minLevel)
                {
                    continue;
                }

                dataList.Add(item);
            }
            shopList.SetDataProvider(dataList);
        }

        private void UpdateSilver(MessageObject eb = null) 
        {
            silverLabel.Content = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER));
        }

        private void UpdateHonor(MessageObject eb = null) 
        {
            honorLabel.Content = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_HONOR));
        }


        /// <summary>
        /// Item notifications only count when values[0], the bag id, is the item bag, so other bags
        /// leave the cost labels as they are. A null message, such as the call from OnShow, always
        /// refreshes.
        /// </summary>
        private void UpdateItemCost(MessageObject eb = null)
        {
            if (eb != null)
            {
                object[] values = (object[])eb.MsgValue;
                byte type = (byte)values[0];
                if (type != (byte)ItemManager.BagType.Item)
                {
                    return;
                }
            }

            // ShopManager.GoldHeroOrder and GoldEquipOrder are passed as item ids, so each cost
            // item shows the owned count of that item.
            goldHeroItem.SetData(ShopManager.GoldHeroOrder);
            goldEquipItem.SetData(ShopManager.GoldEquipOrder);
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            Hide();
            // Hides the window and then tells ShopManager to close the shop.
            ShopManager.Singleton.CloseUniqueShop();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            shopList.Clear();
        }
    }

    /// <summary>
    /// One shop row: shows the reward icon and name, the buy limit text, the price and any extra
    /// item cost, and the owned count, and sends purchases to ShopManager.
    /// </summary>
    public class ScoreWarShopItem : ListItem
    {
        private SimpleButton m_SimpleButtonBuy;
        private UIPlus m_LabelName;
        private UILabel m_LabelBuyLimitDesc;
        private UIRewardItem rewardItem;
        private UILabel haveCountLabel;
        private SimpleLabel priceLabel;
        private GameObject otherCostItem;
        private Image costItemImage;
        private UILabel costCountLabel;

        private GoodsItemData goodsItemData;
        private GoodsTemplate goodTempalte;
        /// <summary>
        /// Name of the property-change channel this row listens to when it sells a currency; empty
        /// when it listens to none, so it can be removed on rebind or destroy.
        /// </summary>
        private string moneyMsgType;

        public ScoreWarShopItem()
        {
            Load("ScoreWar/ScoreWarShopItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            m_LabelName = base.FindChildComponent<UIPlus>("Label_Name");
            rewardItem = new UIRewardItem(FindChild("ItemIcon").transform, false, true, Moudles.Reward.RewardStyle.Normal, true);
            rewardItem.SetSize(105);

            m_LabelBuyLimitDesc = base.FindChildComponent<UILabel>("Label_BuyCountLimit");
            m_SimpleButtonBuy = base.FindChildComponent<SimpleButton>("SimpleButton_Buy");
            m_SimpleButtonBuy.Label = Lang.GetValue(MoudleName.shop, "btnBuy");
            haveCountLabel = FindChildComponent<UILabel>("Label_Have");
            priceLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Price");
            otherCostItem = FindChild("OtherCost");
            costItemImage = FindChildComponent<Image>("Image_CostItem");
            costCountLabel = FindChildComponent<UILabel>("Label_CostCount");
            UIView.AddMouseClickEvent(m_SimpleButtonBuy.gameObject, new System.EventHandler<System.EventArgs>(OnBuy));
        }

        protected override void OnData()
        {
            base.OnData();
            goodsItemData = Data as GoodsItemData;
            // With no template the row logs a warning and returns, leaving the labels and
            // subscriptions from any earlier data in place.
            goodTempalte = ShopManager.Singleton.GetItemTemplateById(goodsItemData.goodsId);
            if (goodTempalte == null)
            {
                Debug.LogWarning("can't find goods template by id" + goodsItemData.goodsId);
                return;
            }
            RewardConstent.RewardType rewardType = (RewardConstent.RewardType)goodTempalte.ItemType;
            RewardData rewardData = new RewardData(rewardType, goodTempalte.ItemId, goodsItemData.itemCount);

            bool isFragment = rewardType == RewardConstent.RewardType.ItemFragment || rewardType == RewardConstent.RewardType.HeroFragmet;
            //显示图标
            rewardItem.SetData(rewardType, goodTempalte.ItemId, goodsItemData.itemCount);
            m_LabelName.Text = rewardData.Name;
            m_LabelName.Color = ColorType.GetColorByStar(rewardData.Star);

            string limitDesc = string.Empty;
            int totalLimitCount = goodsItemData.buyLimitCount;
            // For example, a limit of 5 with 2 already bought gives 3, and 3 and 5 are passed to
            // the limit text format.
            int canBuyCount = totalLimitCount - goodsItemData.buyCount;
            // Type 1 shows no limit text and keeps the button enabled; types 2, 3 and 4 use the
            // today, this-week and total texts. Any other value leaves the text empty while the
            // button still depends on canBuyCount.
            switch (goodsItemData.buyLimitType)
            {
                case 1:
                    break;
                case 2:
                    limitDesc = string.Format(Lang.GetValue(MoudleName.unique, "canbuyToday"), canBuyCount, totalLimitCount);
                    break;
                case 3:
                    limitDesc = string.Format(Lang.GetValue(MoudleName.unique, "canbuyThisWeek"), canBuyCount, totalLimitCount);
                    break;
                case 4:
                    limitDesc = string.Format(Lang.GetValue(MoudleName.unique, "canBuyTotal"), canBuyCount, totalLimitCount);
                    break;
            }
            m_LabelBuyLimitDesc.text = limitDesc;
            m_SimpleButtonBuy.Label = Lang.GetValue(MoudleName.unique, "btnBuy");
            if (goodsItemData.buyLimitType == 1)
            {
                m_SimpleButtonBuy.isEnabled = true;
            }
            else
            {
                // With 5 of 5 bought canBuyCount is 0 and the button is disabled.
                m_SimpleButtonBuy.isEnabled = canBuyCount > 0;
            }
            priceLabel.IconName = MoneyType.GetMoneySpriteName(goodTempalte.CurrencyType);
            priceLabel.Content = goodsItemData.primPrice.ToString();
            // The price label is hidden when primPrice is 0 or less, which leaves room for the
            // extra item cost below.
            priceLabel.IsActive = goodsItemData.primPrice > 0;

            // The extra cost is shown only when both the item id and the count are positive.
            bool haveOtherCost = goodsItemData.costItemId > 0 && goodsItemData.costItemCount > 0;
            otherCostItem.SetActive(haveOtherCost);
            if (haveOtherCost)
            {
                costItemImage.Source = ResourcePath.GetItemImage(ItemManager.Singleton.GetItemIconByTempId(goodsItemData.costItemId));
                costCountLabel.text = goodsItemData.costItemCount.ToString();
                // The extra cost sits at y -87 under a visible price, or moves up to -50 when the
                // price is hidden.
                otherCostItem.transform.localPosition = new Vector3(-46, goodsItemData.primPrice > 0 ? -87 : -50);
            }
            
            int haveCount = rewardData.HaveCount;
            // Fragments show owned and needed counts as "have/need"; other rewards show only the
            // owned count.
            haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad") + (!isFragment ? DataTypeHelper.formatRound(haveCount) : string.Format("{0}/{1}", DataTypeHelper.formatRound(haveCount), DataTypeHelper.formatRound(rewardData.NeedCount)));
            // Rows are rebound to new data, so the previous bind's subscriptions are removed
            // before subscribing again for the new reward type.
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ITEM_UPDATE, GC_ITEM_UPDATE);
            if (!string.IsNullOrEmpty(moneyMsgType))
            {
                NotificationManager.Instance.UnSubscribe(moneyMsgType, UpdateMoney);
                moneyMsgType = string.Empty;
            }
            // Currency rewards listen to the property-change channel of their role property and
            // item rewards listen to item updates; other reward types subscribe to nothing.
            if (rewardType == RewardConstent.RewardType.Currency) 
            {
                int type = RewardManager.Instance.GetCurrencyRoleProperty((RewardConstent.CurrencyRewardType)goodTempalte.ItemId);
                moneyMsgType = NotificationType.GC_CHARACTER_PROPERTY_CHANGED + type;
                NotificationManager.Instance.Subscribe(moneyMsgType, UpdateMoney);
            }
            else if (rewardType == RewardConstent.RewardType.Item)
            {
                NotificationManager.Instance.Subscribe(NotificationType.GC_ITEM_UPDATE, GC_ITEM_UPDATE);
            }
        }

        /// <summary>
        /// Recomputes only the owned-count label, in the same way as OnData, from the stored
        /// template and goods data.
        /// </summary>
        private void UpdateMoney(MessageObject eb = null) 
        {
            if (goodTempalte == null)
            {
                return;
            }
            RewardConstent.RewardType rewardType = (RewardConstent.RewardType)goodTempalte.ItemType;
            RewardData rewardData = new RewardData(rewardType, goodTempalte.ItemId, goodsItemData.itemCount);
            bool isFragment = rewardType == RewardConstent.RewardType.ItemFragment || rewardType == RewardConstent.RewardType.HeroFragmet;
            int haveCount = rewardData.HaveCount;
            haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad") + (!isFragment ? DataTypeHelper.formatRound(haveCount) : string.Format("{0}/{1}", DataTypeHelper.formatRound(haveCount), DataTypeHelper.formatRound(rewardData.NeedCount)));
        }

        /// <summary>
        /// MsgValue holds the changed CommonItemData at [1]; the label refreshes only when its
        /// template id equals the row's item id.
        /// </summary>
        private void GC_ITEM_UPDATE(MessageObject eb) 
        {
            object[] values = (object[])eb.MsgValue;
            CommonItemData item = (CommonItemData)values[1];
            if (goodTempalte != null && item.templateId == goodTempalte.ItemId)
            {
                UpdateMoney();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the same subscriptions OnData may have added, so a destroyed row gets no
            // more notifications.
            if (!string.IsNullOrEmpty(moneyMsgType))
            {
                NotificationManager.Instance.UnSubscribe(moneyMsgType, UpdateMoney);
                moneyMsgType = string.Empty;
            }
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ITEM_UPDATE, GC_ITEM_UPDATE);
        }

        private void OnBuy(object sender, System.EventArgs e)
        {
            if (goodTempalte == null)
            {
                return;
            }
            // ShopManager.BuyItem receives the base price and the full goods data; the result
            // comes back through GC_BUY_GOODS_RESULT.
            ShopManager.Singleton.BuyItem(goodsItemData.primPrice, goodsItemData);
        }
    }
    /// <summary>
    /// Wraps a GameObject already in the window instead of loading its own prefab.
    /// </summary>
    class ShopCostItem : UIView
    {
        private UILabel nameLabel;
        private Image itemImage;
        private UILabel countLabel;

        public ShopCostItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLabel = FindChildComponent<UILabel>("Label_CostName");
            itemImage = FindChildComponent<Image>("Image_CostItem");
            countLabel = FindChildComponent<UILabel>("Label_CostCount");
        }

        public void SetData(int itemId)
        {
            // Count 1 only builds the RewardData; the label shows the owned count from HaveCount.
            var rewardData = new RewardData(RewardConstent.RewardType.Item, itemId, 1);
            nameLabel.text = string.Format("{0}:", rewardData.Name);
            itemImage.Source = rewardData.Source;
            countLabel.text = DataTypeHelper.formatRound(rewardData.HaveCount);
        }
    }
}
