/*
 * Arena shop window that loads the arena goods list, splits it into an item tab and a reward tab,
 * and keeps the silver and cost-item counters current. OnInitComponents builds a list of
 * ItemArenaShop rows and subscribes to item, goods-list, buy-result and silver notifications;
 * OnDestroy removes all of them. OnShow sends CG_GOODS_LIST when no list is cached or a refresh is
 * due. OnChanegMenu then filters goodsList by player level into itemList and rewardList and hands
 * the selected tab to the list. A buy result replaces a single row rather than rebuilding the tab.
 */
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using static Assets.Scripts.Game.Message.Message.StoreCGMessage;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Moudles.Shop
{
    public class WindowArenaShop : UIWindow
    {
        
        UIList shopList;
        SimpleLabel swLabel;
        UILabel costCountLabel;
        ToggleGroup menuGroup;
        Image costImage;

        /// <summary>
        /// goodsList is the list held by ShopModelLocator and is null until one is available.
        /// itemList and rewardList are cleared and refilled by every OnChanegMenu call.
        /// </summary>
        List<GoodsItemData> goodsList;
        List<GoodsItemData> itemList;
        List<GoodsItemData> rewardList;
        /// <summary>
        /// Stays true until the first OnChanegMenu, which delays that first fill of the list by 0.1
        /// seconds.
        /// </summary>
        bool isfrist;

        SimpleButton[] btns;
        UISprite rewardFlag;
        
        public WindowArenaShop()
        {

        }
        
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            shopList = FindChildComponent<UIList>("ShopList");
            shopList.Initialize<ItemArenaShop>(5);
            menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
            // Buttons are taken in child order: index 0 is the item tab and index 1 the reward
            // tab, matching the SelectIndex switch in OnChanegMenu. At least two buttons must
            // exist.
            btns = menuGroup.GetComponentsInChildren<SimpleButton>();
            menuGroup.OnChange += OnChanegMenu;
            btns[0].Label = Lang.GetValue(MoudleName.shop,"swName1");
            btns[1].Label = Lang.GetValue(MoudleName.shop, "swName2");

            rewardFlag = FindChildComponent<UISprite>("RewardRemindFlag");
            rewardFlag.gameObject.SetActive(false);

            swLabel = FindChildComponent<SimpleLabel>("SimpleLabel_SW");
            costCountLabel = FindChildComponent<UILabel>("Label_CostCount");
            costImage = FindChildComponent<Image>("Image_CostItem");            

            IconButton closeButton = FindChildComponent<IconButton>("IconButton_Close");
            AddMouseClickEvent(closeButton.gameObject, OnClose);

            NotificationManager.Instance.Subscribe(NotificationType.GC_ITEM_UPDATE, UpdateItemCost);
            NotificationManager.Instance.Subscribe(NotificationType.GC_REMOVE_ITEM, UpdateItemCost);

            NotificationManager.Instance.Subscribe(NotificationType.GC_GOODS_LIST_RESULT, OnUpdateShopList);

            NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            NotificationManager.Instance.Subscribe(NotificationType.CHARACTER_ATTRIBUTE_CHANG+Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER, UpdateGold);

            isfrist = true;
            goodsList = null;
            itemList = new List<GoodsItemData>();
            rewardList = new List<GoodsItemData>();

            Assets.Scripts.Game.Message.ModelLocator.UIModelLocator.Singleton.AddUI("btn_arenashopclose",new Message.ModelLocator.UIPointObject(closeButton.gameObject,OnClose));
            // Registers the reward tab button (index 1) as a pointer target.
            AddUI("btn_arenatabreward", 1);
        }

        /// <summary>
        /// Wraps a tab button in a pointer object whose action selects that tab, with the pointer
        /// shifted 40 units down. The lambda captures index, so each registration selects its own
        /// tab.
        /// </summary>
        void AddUI(string uiname,int index)
        {
            Message.ModelLocator.UIPointObject uiobject = new Message.ModelLocator.UIPointObject(btns[index], (o, e) => 
            {
                menuGroup.SelectIndex = index;
            },0.2f);
            uiobject.offset = new UnityEngine.Vector3(0, -40f, 0);
            Assets.Scripts.Game.Message.ModelLocator.UIModelLocator.Singleton.AddUI(uiname, uiobject);

        }        

        protected override void OnShow()
        {
            base.OnShow();
            ShopManager.Singleton.CurrentShopType = ShopType.ArenaShop;
            goodsList = ShopModelLocator.Instance.GetGoodsDataList((int)ShopType.ArenaShop);
            // A missing or stale list triggers a request and a loading state. Any cached list is
            // still shown until OnUpdateShopList replaces it.
            if (goodsList == null || ShopModelLocator.Instance.NeedRefresh((int)ShopType.ArenaShop))
            {
                StoreCGMessage.CG_GOODS_LIST((int)ShopType.ArenaShop);
                SetLoading(true, 5);
            }
            // If tab 0 is already selected, the list is rebuilt by a direct call; otherwise
            // switching to tab 0 goes through OnChange, which is OnChanegMenu.
            if (menuGroup.SelectIndex == 0)
            {
                OnChanegMenu();
            }
            else
            {
                menuGroup.SelectIndex = 0;
            }

            UpdateGold();
            UpdateItemCost();

            SetRewardRemindFlag();
        }

        void UpdateItemCost(MessageObject eb = null)
        {
            // From a notification, element 0 of the message array is the bag type, and only
            // item-bag changes refresh. A direct call with null always refreshes.
            if (eb!=null)
            {
                object[] objarr = (object[])eb.MsgValue;
                byte packBagType = (byte)objarr[0];
                if (packBagType != (byte)ItemManager.BagType.Item)
                    return;
            }
            // Builds reward data for one fixed item template only to read its icon and owned count
            // for the cost display.
            Moudles.Reward.RewardData rewardData = new Moudles.Reward.RewardData(RewardConstent.RewardType.Item, 46011001, 1);
            costImage.Source = rewardData.Source;
            costCountLabel.text = rewardData.HaveCount.ToString();
        }

        void OnUpdateShopList(MessageObject eb)
        {
            object[] args = (object[])eb.MsgValue;
            int templateId = (int)args[0];
            // Goods-list results for other shops are ignored. The arena list is re-read and sorted
            // with ShopManager.ShopSort before being split into tabs.
            if (templateId != (int)ShopType.ArenaShop)
                return;
            SetLoading(false);
            goodsList = ShopModelLocator.Instance.GetGoodsDataList(templateId);
            goodsList.Sort(ShopManager.ShopSort);
            OnChanegMenu();
        }

        void GC_BUY_GOODS_RESULT(MessageObject eb)
        {
            // Message array layout: element 0 is the shop type, element 2 the result code and
            // element 5 the goods id.
            object[] args = (object[])eb.MsgValue;
            int shopType = (int)args[0];
            int result = (int)args[2];
            int goodId = (int)args[5];
            if (shopType != (int)ShopType.ArenaShop)
                return;
            // Searches itemList and then rewardList. index counts the position within the list
            // being searched, and the row at that position is replaced with data re-read from the
            // model, which carries the updated counts.
            int index = 0;
            GoodsItemData data = null;
            foreach (GoodsItemData item in itemList)
            {
                if (item.goodsId == goodId)
                {
                    data = ShopModelLocator.Instance.GetGoodsData(shopType, goodId);
                    break;
                }
                index++;
            }
            if (data == null)
            {
                index = 0;
                foreach (GoodsItemData item in rewardList)
                {
                    if (item.goodsId == goodId)
                    {
                        data = ShopModelLocator.Instance.GetGoodsData(shopType, goodId);
                        break;
                    }
                    index++;
                }
            }
            if (data != null)
            {
                shopList.UpdateItemData(index, data);
            }
        }

        /// <summary>
        /// Skips goods without a template or whose minLevel is above the player's CHARACTER_LEVEL.
        /// Goods whose subtype is neither ArenaItem nor ArenaReward appear in no tab.
        /// </summary>
        void OnChanegMenu()
        {
            if (goodsList == null) return;
            itemList.Clear();
            rewardList.Clear();
            foreach (GoodsItemData data in goodsList)
            {
                GoodsTemplate template = ShopManager.Singleton.GetItemTemplateById(data.goodsId);
                if (template == null || PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL) < data.minLevel)
                {
                    continue;
                }
                if(template.SubType == (int)ProductType.ArenaItem)
                {
                    itemList.Add(data);
                }
                else if(template.SubType == (int)ProductType.ArenaReward)
                {
                    rewardList.Add(data);
                }
            }

            float time = 0f;
            if(isfrist)
            {
                isfrist = false;
                time = 0.1f;
            }

            // SelectIndex is read when the delayed callback runs, so the tab selected at that
            // moment is shown. The reward tab is re-sorted with SortCompare each time, while the
            // item tab keeps goodsList order.
            GameUtils.DelayExcute(time, delegate 
            {
                switch (menuGroup.SelectIndex)
                {
                    case 0:
                        shopList.SetDataProvider(itemList, true, true);
                        break;
                    case 1:
                        rewardList.Sort(SortCompare);
                        shopList.SetDataProvider(rewardList, true, true);
                        break;
                }
            });
            
        }

        /// <summary>
        /// Sorts by goodCanBuy in descending order: buyable (1) first, then a missing template (0),
        /// then blocked (-1), then sold out (-2). Ties put goods with no rank requirement first,
        /// then larger minRank before smaller; for example minRank 0, 500 and 100 sort as 0, 500,
        /// 100.
        /// </summary>
        int SortCompare(GoodsItemData leftData, GoodsItemData rightData)
        {
            int leftC = goodCanBuy(leftData);
            int rightC = goodCanBuy(rightData);
            if (leftC > rightC)
            {
                return -1;
            }
            else if (leftC < rightC)
            {
                return 1;
            }
            else
            {
                if (leftData.minRank == 0)
                    return rightData.minRank == 0 ? 0 : -1;
                if (rightData.minRank == 0)
                    return 1;
                if (leftData.minRank > rightData.minRank)
                {
                    return -1;
                }
                else if (leftData.minRank < rightData.minRank)
                {
                    return 1;

                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Uses the same buy rules as the row's button but takes the limit from
        /// ShopManager.GetBuyLimitCount. Example: limit 3 and bought 3 gives leftCount 0, so -2;
        /// limit 3, bought 1 and a rank requirement not met gives -1.
        /// </summary>
        int goodCanBuy(GoodsItemData goodData)
        {
            GoodsTemplate goodTempalte = ShopManager.Singleton.GetItemTemplateById(goodData.goodsId);
            if (goodTempalte == null)
                return 0;
            int limitCount = ShopManager.Singleton.GetBuyLimitCount(goodData, goodTempalte);
            int leftCount = limitCount - goodData.buyCount;
            bool canBuy = leftCount > 0;
            if (goodTempalte.SubType == (int)ProductType.ArenaReward && goodData.minRank != 0)
            {
                int rank = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ARENA_TOP);
                canBuy = canBuy && rank != 0 && rank <= goodData.minRank;
            }
            bool hasBuy = leftCount == 0;
            if (!canBuy && hasBuy)
            {
                return -2;
            }
            else if (canBuy)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        void UpdateGold(MessageObject eb = null)
        {
            swLabel.Content = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER));
        }
        void UpdateJinghua()
        {

        }
        /// <summary>
        /// The null check covers calls made before OnInitComponents has found the flag. The flag is
        /// visible while PROMPT_ARENA_SHOP_PROMPT is above zero.
        /// </summary>
        public void SetRewardRemindFlag()
        {
            if(rewardFlag == null)
            {
                return;
            }
            int flag = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_ARENA_SHOP_PROMPT);
            if (flag > 0)
            {
                rewardFlag.gameObject.SetActive(true);
            }
            else
            {
                rewardFlag.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only hides the window; subscriptions stay active until OnDestroy.
        /// </summary>
        void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Clears the list and removes the five subscriptions added in OnInitComponents, using the
        /// same notification names and handlers.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            shopList.Clear();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ITEM_UPDATE, UpdateItemCost);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_REMOVE_ITEM, UpdateItemCost);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GOODS_LIST_RESULT, OnUpdateShopList);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            NotificationManager.Instance.UnSubscribe(NotificationType.CHARACTER_ATTRIBUTE_CHANG + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER, UpdateGold);

        }
    }
}
