/*
 * Granary exchange window that shows the player's personal provisions and honor above a list of
 * ItemGranaryShop entries for shop type 11. On show it uses the cached goods list unless that list
 * is missing or flagged for refresh. In that case it requests the list from the server and shows
 * loading until GC_GOODS_LIST_RESULT arrives. UpdateGoodsList sets ShopManager's current shop type
 * and keeps only goods that have a template and whose minLevel is not above player property 408.
 * After a buy result it replaces the one affected entry with fresh cached data.
 */
using Assets.Scripts.Core.Audio;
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
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Moudles.Shop
{
    public class WindowGranaryShop : UIWindow
    {
        UILabel titleLabel;
        UIList shopList;
        SimpleLabel foodLabel;
        SimpleLabel gongxunLabel;
        private List<GoodsItemData> goodsList;
        private List<GoodsItemData> showList;

        private int FactionShopLevel; //当前帮派商店等级(用于判断是否可以购买)

        public WindowGranaryShop()
            : base()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_title");
            titleLabel.text = Lang.GetValue(MoudleName.faction, "granaryExchange");//粮仓兑换
            shopList = FindChildComponent<UIList>("ShopList");
            shopList.Initialize<ItemGranaryShop>(10);
            foodLabel = FindChildComponent<SimpleLabel>("SimpleLabel_food");
            gongxunLabel = FindChildComponent<SimpleLabel>("SimpleLabel_gongxun");
            IconButton closeBtn = FindChildComponent<IconButton>("IconButton_Close");
            UIView.AddMouseClickEvent(closeBtn.gameObject, OnClose);

            // These subscriptions are made once here and removed only in OnDestroy.
            NotificationManager.Instance.Subscribe(NotificationType.GC_GOODS_LIST_RESULT, OnUpdateShopList);
            NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);

            NotificationManager.Instance.Subscribe("GC_UPDATE_GUILD_PERSONAL_PROVISIONS", GC_UPDATE_GUILD_PERSONAL_PROVISIONS);

            // Created here because UpdateGoodsList and the buy-result handler both use it.
            showList = new List<GoodsItemData>();
        }

        protected override void OnShow()
        {
            base.OnShow();
            foodLabel.Content = GuildModelLocator.Singleton.PersonalProvisions.ToString();
            gongxunLabel.Content = GuildModelLocator.Singleton.PersonalHonor.ToString();

            goodsList = ShopModelLocator.Instance.GetGoodsDataList(11);
            // Either a missing cache or a refresh flag triggers a server request. Otherwise the
            // cached list is shown right away.
            if (goodsList == null || ShopModelLocator.Instance.NeedRefresh(11))
            {
                StoreCGMessage.CG_GOODS_LIST(11);
                SetLoading(true, 5, true, false);
            }
            else
            {
                UpdateGoodsList(11);
            }
        }

        void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// MsgValue is an object array holding the shop type and the goods list. The list is stored
        /// and sorted only for type 11, but loading is cleared for any type. UpdateGoodsList then
        /// ignores other types.
        /// </summary>
        void OnUpdateShopList(MessageObject eb)
        {
            object[] valueList = (object[])eb.MsgValue;
            int type = (int)valueList[0];
            if (type == 11)
            {
                goodsList = (List<GoodsItemData>)valueList[1];
                goodsList.Sort(ShopManager.ShopSort);
            }
            SetLoading(false, 5, true, false);
            UpdateGoodsList(type);
        }

        /// <summary>
        /// Element 0 of the payload is the shop type and element 5 is the goods id. index counts
        /// positions in showList, which is the order given to the list. For example, a match at the
        /// third entry gives index 2. If the id is not found, newData stays null and nothing
        /// changes.
        /// </summary>
        void GC_BUY_GOODS_RESULT(MessageObject eb)
        {
            object[] valueList = (object[])eb.MsgValue;
            int type = (int)valueList[0];

            if (type != 11)
            {
                return;
            }
            int goodsId = (int)valueList[5];
            int index = 0;
            GoodsItemData newData = null;
            foreach (GoodsItemData data in showList)
            {
                if (data.goodsId == goodsId)
                {
                    newData = ShopModelLocator.Instance.GetGoodsData(type, goodsId);
                    break;
                }
                ++index;
            }
            if (newData != null)
            {
                shopList.UpdateItemData(index, newData);
            }
        }

        void UpdateGoodsList(int shopType)
        {
            if (shopType == 11)
            {
                if (goodsList == null)
                {
                    return;
                }
                // Set before SetDataProvider so that items filled from showList see GranaryShop
                // when their OnData runs.
                ShopManager.Singleton.CurrentShopType = ShopType.GranaryShop;
                showList.Clear();
                foreach (GoodsItemData data in goodsList)
                {
                    GoodsTemplate temp = ShopManager.Singleton.GetItemTemplateById(data.goodsId);
                    if (temp == null)
                    {
                        continue;
                    }
                    // Goods whose minLevel is above player property 408 are hidden, as are goods
                    // without a template.
                    if (PlayerModelLocator.Singleton.GetProperty(408) < data.minLevel)
                    {
                        continue;
                    }
                    showList.Add(data);
                }
                shopList.SetDataProvider<GoodsItemData>(showList);
            }
        }

        /// <summary>
        /// Both balances are refreshed together on this notification.
        /// </summary>
        private void GC_UPDATE_GUILD_PERSONAL_PROVISIONS(MessageObject msgObj)
        {
            foodLabel.Content = GuildModelLocator.Singleton.PersonalProvisions.ToString();
            gongxunLabel.Content = GuildModelLocator.Singleton.PersonalHonor.ToString();
        }

        /// <summary>
        /// Removes every subscription made in OnInitComponents.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            shopList.Clear();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GOODS_LIST_RESULT, OnUpdateShopList);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);

            NotificationManager.Instance.UnSubscribe("GC_UPDATE_GUILD_PERSONAL_PROVISIONS", GC_UPDATE_GUILD_PERSONAL_PROVISIONS);
        }
    }
}
