/*
 * Runs the special shop window. When shown, it sets ShopManager's current shop type, requests the
 * goods list with code 1, and shows a loading state until a special-shop list result arrives.
 * OnUpdateShopList fills up to six SpecialShopItem slots and stores the remaining refresh count.
 * It also starts a timer that re-requests the list after the server's refresh time, and shows
 * whether the next refresh uses a held refresh item or money. The refresh button sends code 2
 * after checking refreshes left, items and gold, and buy results update the matching slot in
 * place. OnDestroy removes the timer and every subscription made at init.
 */
using System;
using System.Collections.Generic;
using static CSS;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Reward;

namespace Assets.Scripts.Game.Moudles.Shop
{
    /// <summary>
    /// 配方界面集市分为5部分：
    /// 货币显示部分：显示玩家所有金币，魂玉数量
    /// 获取途径按钮：点击打开锻造炼药界面....
    /// 刷新时间：剩余时间、剩余刷新次数
    /// 刷新按钮：点击按钮刷新商品
    /// 商品展示部分：6个商品，点击购买商品
    /// </summary>
    public class WindowSpecialShop : UIWindow
    {
        /// <summary>
        /// Six slots, one per child Element0 to Element5. Slot i shows goodsList[i].
        /// </summary>
        private List<SpecialShopItem> m_ItemList;
        
        private SimpleLabel goldLabel;
        private SimpleLabel jianghunLabel;
        private SimpleButton getWayBtn;
        private SimpleLabel timeLabel;
        private SimpleLabel refreshTimesLabel;
        private SimpleLabel refreshCountLabel;
        private SimpleButton refreshBtn;
        /// <summary>
        /// Latest list from the server. Its positions line up with m_ItemList, which lets
        /// GC_BUY_GOODS_RESULT find the slot to update.
        /// </summary>
        private List<GoodsItemData> goodsList;
        /// <summary>
        /// Kept so its completion handler can be detached before a newer list result replaces it.
        /// </summary>
        private TimerClock clock;
        /// <summary>
        /// Fixed id passed to TimerManager on both Add and Remove.
        /// </summary>
        private string clockId = "X_Shop_Refresh_Time";
        /// <summary>
        /// Codes sent with CG_REFRESH_X_SHOP: requestShop on show and on timer completion,
        /// refreshShop from the refresh button.
        /// </summary>
        private int requestShop =1;  //请求集市商品
        private int refreshShop = 2; //刷新集市商品

        /// <summary>
        /// Refreshes left, as reported by the last list result. It defaults to 0, so OnRefresh
        /// shows the used-up tip until the first result arrives.
        /// </summary>
        private int leftCount;
        private static Action<bool> acb;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.ClearLabelContent();
            
            //初始化商品
            m_ItemList = new List<SpecialShopItem>();
            for (int i = 0; i< 6;i++)
            {
                // The prefab must contain children named Element0 through Element5.
                m_ItemList.Add(new SpecialShopItem(this.FindChild("Element"+i)));
            }
            this.jianghunLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Hunyu");
            this.goldLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Gold");
            this.getWayBtn = this.FindChildComponent<SimpleButton>("SimpleButton_GetWay");
            this.timeLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Time");
            this.refreshTimesLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_RefreshTimes");
            this.refreshCountLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_RefreshCount");
            this.refreshBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Refresh");

            // Titles are cleared so these labels show only a currency icon (sprites 7 and 2) and
            // an amount.
            this.jianghunLabel.Title = string.Empty;
            this.jianghunLabel.IconName = MoneyType.GetMoneySpriteName(7);
            this.goldLabel.Title = string.Empty;
            this.goldLabel.IconName = MoneyType.GetMoneySpriteName(2);
            this.refreshBtn.Label = Lang.GetValue(MoudleName.shop, "smBtnRefresh");
            this.timeLabel.Title = Lang.GetValue(MoudleName.shop, "smNextRefresh");
            this.refreshTimesLabel.Title = Lang.GetValue(MoudleName.shop, "smRefreshTimes");
            AddMouseClickEvent(this.getWayBtn.gameObject, OnGetWay);
            AddMouseClickEvent(this.refreshBtn.gameObject, OnRefresh);

            IconButton closeBtn = this.FindChildComponent<IconButton>("IconButton_Close");
            AddMouseClickEvent(closeBtn.gameObject, OnClose);



            // Subscriptions last until OnDestroy, not OnHide, so a hidden window still receives
            // results. The shop-result handlers filter by shop type.
            NotificationManager.Instance.Subscribe(NotificationType.GC_REFRESH_X_SHOP_RESULT, OnUpdateShopList);
            NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            // Both gold properties go to UpdateGold, which shows TotalGold, so a change to either
            // refreshes the same label.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFCHARGE, UpdateGold);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFGIFT, UpdateGold);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_JIANG_SPIRIT, UpdateJiangHun);
            goodsList = new List<GoodsItemData>();

            // Registers the close button and OnClose in UIModelLocator under the key
            // btn_specialshopclose.
            UIModelLocator.Singleton.AddUI("btn_specialshopclose", new UIPointObject(closeBtn.gameObject, OnClose));
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Set before the request so buy requests sent from the slots carry the special shop
            // type.
            ShopManager.Singleton.CurrentShopType = ShopType.SpecialShop;
            StoreCGMessage.CG_REFRESH_X_SHOP(requestShop);
            // Stays in loading until OnUpdateShopList receives a special-shop result and calls
            // SetLoading(false, 5).
            this.SetLoading(true, 5);
            // Labels are filled now because the property notifications only report later changes.
            UpdateGold();
            UpdateJiangHun();

        }

        private void OnUpdateShopList(MessageObject eb)
        {
            // Payload slots used: [0] goods list, [1] refreshes left, [3] next refresh time, [4] a
            // string mapped to a shop type. Results for other shops return early and leave the
            // loading state on.
            object[] obj = (object[])eb.MsgValue;
            long refreshTime = (long)obj[3];
            string shopMessage = obj[4].ToString();
            int shopType = ShopManager.Singleton.GetShopType(shopMessage);
            if (shopType != (int)ShopType.SpecialShop)
            {
                return;
            }
            goodsList = (List<GoodsItemData>)obj[0];
            leftCount = (int)obj[1];
            this.SetLoading(false, 5);
            SetItemList();
            ShopConfigTemplate template = ShopManager.Singleton.GetShopConfigTemplate();
            // Milliseconds until the refresh, divided by 1000. A refresh 90,000 ms after server
            // now gives 90 seconds.
            int callDownSeconds = (int)((refreshTime - TimeUtils.GetServerTimeStampNow) / 1000);

            if (clock != null)
            {
                // Detaches the handler so the previous clock's completion no longer calls
                // CompleteHandler.
                clock.OnComplete -= this.CompleteHandler;
            }

            if (callDownSeconds > 0)
            {
                // Adds ten seconds past the refresh moment before re-requesting, so 90 becomes
                // 100. If the refresh time has already passed, no timer starts and the time label
                // is blanked.
                callDownSeconds += 10;
                clock = TimerManager.Instance.Add(clockId, callDownSeconds);
                clock.OnComplete += this.CompleteHandler;
                timeLabel.Content = TimeUtils.GetShopRefreshTime(refreshTime);
            }
            else
                timeLabel.Content = string.Empty;


            refreshTimesLabel.Content = leftCount.ToString();

            // Held refresh items decide the hint. With 3 items the label reads "3/1"; with none it
            // shows MRefreshCostMoneyCount next to currency sprite 1.
            int tempCount = ItemManager.Singleton.GetItemCountByTemplateId(template.MRefreshItemId, ItemManager.ItemType.NormalItem);
            if (tempCount > 0)
            {
                refreshCountLabel.Title = Lang.GetValue(MoudleName.shop, "smCurrentCount");
                refreshCountLabel.IconName = string.Empty;
                refreshCountLabel.Content = tempCount + "/1";
            }
            else
            {
                refreshCountLabel.Title = Lang.GetValue(MoudleName.shop, "smCostYuanbao");
                refreshCountLabel.IconName = MoneyType.GetMoneySpriteName(1);
                refreshCountLabel.Content = template.MRefreshCostMoneyCount.ToString();
            }           
        }

        private void GC_BUY_GOODS_RESULT(MessageObject eb)
        {
            object[] obj = (object[])eb.MsgValue;
            // Payload slots used: [0] shop kind, [2] count received, [5] goods id.
            int shopKind = (int)obj[0];
            if (shopKind != (int)ShopType.SpecialShop)
                return;

            int goodsCount = (int)obj[2];
            int goodsId = (int)obj[5];

            int index = 0;
            GoodsItemData target = null;
            foreach(GoodsItemData data in goodsList)
            {
                if (data.goodsId == goodsId)
                {
                    // Integer division turns the units received into purchases. For example, 10
                    // units with itemCount 5 adds 2 to buyCount.
                    int buyCount = goodsCount / data.itemCount;
                    data.buyCount += buyCount;
                    target = data;
                    break;
                }
                index++;
            }
            if (target != null)
            {
                // The goodsList position doubles as the slot index because SetItemList filled slot
                // i from goodsList[i]. SetData then grays the button once buyCount reaches 1.
                m_ItemList[index].SetData(target);
            }
        }


        private void SetItemList()
        {
            // Extra slots are hidden. With 4 goods, Element0 to Element3 show and Element4 and
            // Element5 hide; goods beyond the sixth are not shown.
            int count = goodsList.Count;
            int index = 0;
            foreach(SpecialShopItem item in m_ItemList)
            {
                if (index < count)
                {
                    item.IsActive = true;
                    item.SetData(goodsList[index]);
                }else{
                    item.IsActive = false;
                }
                index++;
            }
        }
 

        /// <summary>
        /// Re-requests with the plain request code, not a paid refresh. The result comes back
        /// through OnUpdateShopList, which starts the next timer.
        /// </summary>
        private void CompleteHandler()
        {
            StoreCGMessage.CG_REFRESH_X_SHOP(requestShop);
        }


        /// <summary>
        /// 魂玉改变
        /// </summary>
        /// <param name="eb"></param>
        private void UpdateJiangHun(MessageObject eb = null)
        {
            this.jianghunLabel.Content = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_JIANG_SPIRIT));
        }

        /// <summary>
        /// 玩家金币改变
        /// </summary>
        /// <param name="eb"></param>
        private void UpdateGold(MessageObject eb = null)
        {
            this.goldLabel.Content = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.TotalGold);
        }

        private void OnRefresh(object sender, EventArgs e)
        {
            // The paid-refresh check compares against the template's MRefreshCostMoneyCount,
            // the same cost shown in the label and the confirm text.
            int gold = PlayerModelLocator.Singleton.TotalGold;
            ShopConfigTemplate template = ShopManager.Singleton.GetShopConfigTemplate();
            int cost = template.MRefreshCostMoneyCount;
            int tempCount = ItemManager.Singleton.GetItemCountByTemplateId(template.MRefreshItemId, ItemManager.ItemType.NormalItem);
            // Checks run in order: refreshes left, whether the player can pay at all, then item
            // versus gold. For example, with leftCount 2, no item, gold 50 and cost 100, the
            // player sees the recharge prompt. With gold 150 they get a cost confirm, and holding
            // any refresh item sends the request at once.
            if (leftCount <= 0)
            {
                TipManager.Instance.ReleaseBubble();
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.shop, "smUseFinish"), null, Styles.STYLE_GREEN_TIP_Label);
                return;
            }
            if (gold < cost && tempCount <= 0)
            {
                // OK opens the recharge window. No refresh request is sent either way.
                TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.shop, "smYuanbaoShort"), ResourcePath.GetCharHalfBody("npc6"), true, isOk =>
                {
                    if (isOk)
                    {
                        WindowManager.ToggleView(WindowType.WINDOW_RECHARGE, 1);
                    }
            }
                );
                return;
            }

            if (tempCount <= 0)
            {
                // The paid refresh is sent only from this confirm callback.
                GameUtils.CostGoldConfirmDelegate handle = delegate()
                {
                    StoreCGMessage.CG_REFRESH_X_SHOP(refreshShop);
                };
                int goldCost = template.MRefreshCostMoneyCount;

                string content = String.Format(Lang.GetValue(MoudleName.gamealertConfirm, "specialShopDes"), goldCost);
                string title = Lang.GetValue(MoudleName.gamealertConfirm, "specialShopTitle");
                GameUtils.CostGoldConfirm(content, title, handle);
            }
            else
            {
                // With at least one refresh item held, the request goes out without confirmation.
                StoreCGMessage.CG_REFRESH_X_SHOP(refreshShop);
            }
        }

        private void OnGetWay(object sender, EventArgs e)
        {
            RefineManager.Singleton.OpenRefine();
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
            // Hides the window, then calls ShopManager.CloseSpeicalShop. The subscriptions and
            // timer stay until OnDestroy.
            ShopManager.Singleton.CloseSpeicalShop();
        }

        protected override void OnHide()
        {
            base.OnHide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the refresh timer by clockId and drops each subscription made in
            // OnInitComponents.
            TimerManager.Instance.Remove(clockId);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_REFRESH_X_SHOP_RESULT, OnUpdateShopList);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFCHARGE, UpdateGold);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFGIFT, UpdateGold);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_JIANG_SPIRIT, UpdateJiangHun);
        }
    }
}
