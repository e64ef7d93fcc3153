/*
 * Shows the Unique shop window: a tabbed list of goods split into four kinds, plus the player's
 * honour, the held count of one cost item and a reward reminder flag. OnShow takes the cached
 * goods list from ShopModelLocator or requests a new one and shows a loading state. The server
 * reply arrives through OnUpdateShopList and is sorted, then OnChanegMenu splits it by template
 * SubType into four lists and hands the selected one to the UIList of ItemUniqueShop rows. A
 * purchase result refreshes only the bought row, and item or honour notifications refresh the
 * header values. OnDestroy removes the handlers that OnInitComponents subscribes.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Moudles.Reward;

namespace Assets.Scripts.Game.Moudles.Shop
{
    public class WindowUniqueShop : UIWindow
    {
        private UIList m_ShopList;
        private ToggleGroup m_MenuTab;
        private SimpleLabel prestigeLabel;
        private UILabel dialogLabel;

        /// <summary>
        /// goodsList holds the whole Unique shop list, either from the ShopModelLocator cache or
        /// from the server reply. The four lists below partition it by template SubType, are
        /// rebuilt on every tab change, and are shown one at a time through m_ShopList.
        /// </summary>
        private List<GoodsItemData> goodsList;
        private List<GoodsItemData> uniqueItemList;
        private List<GoodsItemData> purpleList;
        private List<GoodsItemData> redList;
        private List<GoodsItemData> giftList;

        // 主菜单按钮特殊处理
        private SimpleButton[] btns;
        private UISprite rewardRemindFlag;
        private UILabel costCountLabel;
        private Image costImage;

        public WindowUniqueShop() : base()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            prestigeLabel = FindChildComponent<SimpleLabel>("SimpleLabel_WM");
            dialogLabel = FindChildComponent<UILabel>("Label_Dialog");
            costCountLabel = FindChildComponent<UILabel>("Label_CostCount");
            costImage = FindChildComponent<Image>("Image_CostItem");
            m_ShopList = FindChildComponent<UIList>("ShopList");
            m_ShopList.Initialize<ItemUniqueShop>(10);
            m_MenuTab = FindChildComponent<ToggleGroup>("MenuGroup");
            // Each tab change rebuilds the four lists and shows the one for the newly selected
            // tab.
            m_MenuTab.OnChange += OnChanegMenu;

            // Buttons come back in hierarchy order, and positions 0 to 3 are taken to match tab
            // indexes 0 to 3 in OnChanegMenu; fewer than four buttons throws here.
            btns = m_MenuTab.GetComponentsInChildren<SimpleButton>();
            btns[0].Label = Lang.GetValue(MoudleName.shop, "szName1");
            btns[1].Label = Lang.GetValue(MoudleName.shop, "szName2");
            btns[2].Label = Lang.GetValue(MoudleName.shop, "szName3");
            btns[3].Label = Lang.GetValue(MoudleName.shop, "szName4");

            rewardRemindFlag = FindChildComponent<UISprite>("rewardRemindFlag");
            rewardRemindFlag.gameObject.SetActive(false);

            IconButton btnClose = FindChildComponent<IconButton>("IconButton_Close");

            UIView.AddMouseClickEvent(btnClose.gameObject, OnClose);

            // Each subscription is undone in OnDestroy with the same key and handler. Any handler
            // added here needs a matching removal there, or it stays attached after the window is
            // destroyed.
            NotificationManager.Instance.Subscribe(NotificationType.GC_GOODS_LIST_RESULT, OnUpdateShopList);
            NotificationManager.Instance.Subscribe(NotificationType.GC_ITEM_UPDATE, UpdateItemCost);
            NotificationManager.Instance.Subscribe(NotificationType.GC_REMOVE_ITEM, UpdateItemCost);
            NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_HONOUR, UpdatePrestige);

            uniqueItemList = new List<GoodsItemData>();
            purpleList = new List<GoodsItemData>();
            redList = new List<GoodsItemData>();
            giftList = new List<GoodsItemData>();

            // Registers the tab-3 button, the gift list, with the UI locator, so a click routed
            // through that name selects the tab.
            AddUI("btn_uniqueshopreward", 3);
            UIModelLocator.Singleton.AddUI("btn_uniqueshopclose", new UIPointObject(btnClose.gameObject, OnClose));
        }

        private void AddUI(string uiname, int index)
        {
            // The lambda captures index, so each registered name selects the tab it was created
            // for.
            UIModelLocator.Singleton.AddUI(uiname, new UIPointObject(btns[index], (o, e) =>
            {
                m_MenuTab.SelectIndex = index;
            }));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            m_ShopList.Clear();

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GOODS_LIST_RESULT, OnUpdateShopList);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ITEM_UPDATE, UpdateItemCost);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_REMOVE_ITEM, UpdateItemCost);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_HONOUR, UpdatePrestige);
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Marks Unique as the current shop on ShopManager before any request or list fill.
            ShopManager.Singleton.CurrentShopType = ShopType.Unique;

#region 物品列表
            goodsList = ShopModelLocator.Instance.GetGoodsDataList((int)ShopType.Unique);
            // A request is sent when nothing is cached or the cache is stale, and OnUpdateShopList
            // clears the loading state when the reply comes. A stale list that is not null is
            // still shown in the meantime.
            if (goodsList == null || ShopModelLocator.Instance.NeedRefresh((int)ShopType.Unique))
            {
                StoreCGMessage.CG_GOODS_LIST((int)ShopType.Unique);
                SetLoading(true, (int)ShopType.Unique);
            }

            // If tab 0 is already selected the lists are rebuilt directly; otherwise selecting tab
            // 0 goes through the OnChange handler.
            if (m_MenuTab.SelectIndex == 0)
            {
                OnChanegMenu();
            }
            else
            {
                m_MenuTab.SelectIndex = 0;
            }
            #endregion
            // 声望
            UpdatePrestige();

            UpdateItemCost();

            // 随机文字
            dialogLabel.text = Lang.GetValue(MoudleName.shop, "szTip" + UnityEngine.Random.Range(1, 4));
            SetRewardRemindFlagState();

        }


        private void OnChanegMenu()
        {
            // Nothing is shown until the goods list has arrived; OnUpdateShopList calls this again
            // once it has.
            if (goodsList == null) return;
            uniqueItemList.Clear();
            purpleList.Clear();
            redList.Clear();
            giftList.Clear();
            foreach (GoodsItemData item in goodsList)
            {
                GoodsTemplate temp = ShopManager.Singleton.GetItemTemplateById(item.goodsId);
                // Goods are dropped when they have no template or when their minLevel is above the
                // player's level; a SubType outside the four kinds is dropped as well.
                if (temp == null || PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL) < item.minLevel)
                {
                    continue;
                }
                if (temp.SubType == (int)ProductType.UniqueItem)
                {
                    uniqueItemList.Add(item);
                }
                else if (temp.SubType == (int)ProductType.Purple)
                {
                    purpleList.Add(item);
                }
                else if (temp.SubType == (int)ProductType.Red)
                {
                    redList.Add(item);
                }
                else if (temp.SubType == (int)ProductType.Gift)
                {
                    giftList.Add(item);
                }
            }

            // The tab index picks the list. Gift goods are re-sorted each time they are shown, and
            // the other lists keep the order they were added in.
            switch (m_MenuTab.SelectIndex)
            {
                case 0:
                    m_ShopList.SetDataProvider(uniqueItemList);
                    break;
                case 1:
                    m_ShopList.SetDataProvider(purpleList);
                    break;
                case 2:
                    m_ShopList.SetDataProvider(redList);
                    break;
                case 3:
                    giftList.Sort(SortCompare);
                    m_ShopList.SetDataProvider(giftList);
                    break;
            }
        }
        /// <summary>
        /// Sorts by goodCanBuy descending: buyable goods (1) first, then goods with no template
        /// (0), then locked (-1), then unlocked but sold out (-2). Ties go by ascending needStar,
        /// so a buyable item needing 5 stars comes before a sold-out one needing 1.
        /// </summary>
        private int SortCompare(GoodsItemData leftData, GoodsItemData rightData)
        {
            int leftValue = goodCanBuy(leftData);
            int rightValue = goodCanBuy(rightData);
            if (leftValue > rightValue)
            {
                return -1;
            }
            else if (leftValue < rightValue)
            {
                return 1;
            }
            else
            {
                if (leftData.needStar > rightData.needStar)
                {
                    return 1;
                }
                else if (leftData.needStar < rightData.needStar)
                {
                    return -1;
                }
                return 0;
            }
        }
        // -1不可购买 ， 1可购买 ， -2已解锁但已售完 ， 0无模板
        private int goodCanBuy(GoodsItemData goodsItemData)
        {
            GoodsTemplate temp = ShopManager.Singleton.GetItemTemplateById(goodsItemData.goodsId);
            if (temp == null)
            {
                return 0;
            }

            bool canBuy;
            // Star-gated goods unlock when the best star count reaches needStar, read from
            // RaidHandler.UniqueInfo when present and from the player property otherwise. Unlocked
            // goods with exactly zero purchases left score -2; in every other case the score
            // follows the unlock alone.
            if (goodsItemData.needStar > 0)
            {
                int totalLimit = goodsItemData.buyLimitCount;
                int limitCount = totalLimit - goodsItemData.buyCount;
                bool unlockCondition = false;
                if (RaidHandler.UniqueInfo != null)
                {
                    unlockCondition = RaidHandler.UniqueInfo.topStarNum >= goodsItemData.needStar;
                }
                else
                {
                    int property = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_UNIQUE_STAR_PROMPT);
                    unlockCondition = property >= goodsItemData.needStar;
                }

                bool isNull = (limitCount == 0);

                canBuy = unlockCondition;
                if (unlockCondition && isNull)
                {
                    return -2;
                }
            }
            else
            {
                // Other goods use the limit count carried on the data itself. Unlimited goods
                // score 1, and limited goods score 1 while purchases remain and -1 after.
                int totalLimit = goodsItemData.buyLimitCount;
                int limitCount = totalLimit - goodsItemData.buyCount;
                if (goodsItemData.buyLimitType == (int)BuyLimitType.None)
                {
                    canBuy = true;
                }
                else
                {
                    canBuy = limitCount > 0;
                }
            }

            if (canBuy) return 1;
            return -1;
        }

        public void SetRewardRemindFlagState()
        {
            if (rewardRemindFlag == null)
            {
                return;
            }

            // Any positive value of the prompt property shows the flag; zero or negative hides it.
            int uiRewardReceived = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_WUSHUANG_SHOP_PROMPT);

            if (uiRewardReceived > 0)
            {
                rewardRemindFlag.gameObject.SetActive(true);
            }
            else
            {
                rewardRemindFlag.gameObject.SetActive(false);
            }
        }
        
        void OnUpdateShopList(MessageObject eb)
        {
            // The payload is an object array with the shop type at 0 and the goods list at 1;
            // replies for other shop types are ignored.
            object[] value = (object[])eb.MsgValue;
            int shopType = (int)value[0];
            if (shopType != (int)ShopType.Unique)
            {
                return;
            }

            goodsList = (List<GoodsItemData>)value[1];
            SetLoading(false, (int)ShopType.Unique);

            // The reply is sorted with ShopManager.ShopSort before the split, which fixes the row
            // order in the non-gift tabs.
            goodsList.Sort(ShopManager.ShopSort);
            OnChanegMenu();
        }
        void GC_BUY_GOODS_RESULT(MessageObject eb)
        {
            // The payload carries the shop type at position 0 and the goods id at position 5. The
            // template's SubType names the sublist that holds the goods.
            object[] value = (object[])eb.MsgValue;
            int shopType = (int)value[0];
            if (shopType != (int)ShopType.Unique)
            {
                return;
            }

            int goodId = (int)value[5];
            GoodsTemplate temp = ShopManager.Singleton.GetItemTemplateById(goodId);
            if (temp == null)
            {
                return;
            }

            UpdateItem(shopType, goodId, temp.SubType);
        }
        void UpdateItem(int shopType, int goodId, int type)
        {
            GoodsItemData updateItem = null;
            List<GoodsItemData> allList = null;
            switch(type)
            {
                case (int)ProductType.UniqueItem:
                    allList = uniqueItemList;
                    break;
                case (int)ProductType.Purple:
                    allList = purpleList;
                    break;
                case (int)ProductType.Red:
                    allList = redList;
                    break;
                case (int)ProductType.Gift:
                    allList = giftList;
                    break;
            }
            if (allList == null)
            {
                return;
            }
            // i counts the entries before the match, giving the goods' row index within its
            // sublist. That row is then replaced with fresh data from ShopModelLocator without
            // rebuilding the list.
            int i = 0;
            foreach (GoodsItemData item in allList)
            {
                if (item.goodsId == goodId)
                {
                    updateItem = ShopModelLocator.Instance.GetGoodsData(shopType, goodId);
                    break;
                }
                i++;
            }

            if (updateItem != null)
            {
                m_ShopList.UpdateItemData(i, updateItem, false);
            }

        }
        void UpdateItemCost(MessageObject eb = null)
        {
            // OnShow calls this without a message. For item notifications, only changes to the
            // item bag (type at position 0) refresh the count.
            if (eb != null)
            {
                object[] value = eb.MsgValue as object[];
                byte type = (byte)value[0];
                if (type != (byte)ItemManager.BagType.Item)
                {
                    return;
                }
            }
            // RewardData supplies the icon of this fixed item id and how many of it the player
            // holds.
            RewardData data = new RewardData(RewardConstent.RewardType.Item, 46011002, 1);

            costImage.Source = data.Source;
            costCountLabel.text = DataTypeHelper.formatRound(data.HaveCount);
        }


        void UpdatePrestige(MessageObject eb = null)
        {
            // The optional parameter lets OnShow call this directly as well as from the
            // honour-change notification.
            prestigeLabel.Content = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_HONOUR));
        }
        void OnClose(object sender, System.EventArgs e)
        {
            // Hides the window first, then lets ShopManager handle closing the unique shop.
            Hide();
            ShopManager.Singleton.CloseUniqueShop();
        }
    }
}
