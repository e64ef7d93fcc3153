/*
 * Runs the guild shop window with three tabs: mystery, guild and fashion. It also shows the
 * player's contribution, gold and the shop building's level. Picking a tab sends a goods-list
 * request and turns on loading. The matching GC_GOODS_LIST_RESULT reply is sorted, stored,
 * filtered by character level and handed to the shared row list. A buy reply redraws only the
 * bought row, found by its position in the filtered list for that shop. Handlers are subscribed in
 * OnInitComponents and removed only in OnDestroy, so they keep receiving messages while the window
 * is hidden.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Shop
{
    /// <summary>
    /// Tab positions 0, 1 and 2 stand for the mystery, guild and fashion shops, both for the button
    /// labels and in OnChanegMenu.
    /// </summary>
    public class WindowFactionShop : UIWindow
    {
        private UILabel titleLabel;
        private UIList shopList;
        private ToggleGroup menuGroup;
        private SimpleButton[] btns;
        private SimpleLabel contriLabel;
        private SimpleLabel goldLabel;
        private SimpleLabel sjsxLabel;
        private SimpleLabel zjsdLabel;
        private SimpleLabel lvLabel;

        private UILabel timeTipLabel;

        /// <summary>
        /// Holds the last mystery reply, already sorted by ShopManager.ShopSort.
        /// </summary>
        List<GoodsItemData> goodsListMystery;
        /// <summary>
        /// Holds the last reply for either the guild or the fashion shop, since both cases in
        /// OnUpdateShopList write here.
        /// </summary>
        List<GoodsItemData> goodsList;

        /// <summary>
        /// The three filtered lists are the data providers for shopList. An entry's index in them
        /// is its row index, which GC_BUY_GOODS_RESULT relies on.
        /// </summary>
        List<GoodsItemData> specialItemList;
        List<GoodsItemData> normalItemList;
        List<GoodsItemData> fashionItemList;

        private int FactionShopLevel;
        /// <summary>
        /// The tab to select on show. OnData clamps it to 0..2 and OnClose resets it to 0.
        /// </summary>
        private int defaultSelectIndex; 

        public WindowFactionShop()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_title");
            titleLabel.text = Lang.GetValue(MoudleName.faction, "labelFactionShopTitle");

            shopList = FindChildComponent<UIList>("ShopList");
            // Every row in the list is an ItemFactionShop, whatever tab is shown.
            shopList.Initialize<ItemFactionShop>(10);
            menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
            menuGroup.OnChange += OnChanegMenu;
            // Buttons come back in child order, so the first three must be the mystery, guild and
            // fashion tabs for the labels below to match OnChanegMenu.
            btns = menuGroup.GetComponentsInChildren<SimpleButton>();

            btns[0].Label = Lang.GetValue(MoudleName.shop, "ptName3");
            btns[1].Label = Lang.GetValue(MoudleName.shop, "ptName1");
            btns[2].Label = Lang.GetValue(MoudleName.fashion, "btnFashion");

            contriLabel = FindChildComponent<SimpleLabel>("SimpleLabel_SW");  //我的贡献
            goldLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Gold");  //金币
            sjsxLabel = FindChildComponent<SimpleLabel>("SimpleLabel_SX");    //升级所需贡献
            zjsdLabel = FindChildComponent<SimpleLabel>("SimpleLabel_ZJ");    //总贡献
            lvLabel = FindChildComponent<SimpleLabel>("SimpleLabel_lv");

            sjsxLabel.Title = Lang.GetValue(MoudleName.faction, "labelLevelUpNeedTitle");
            zjsdLabel.Title = Lang.GetValue(MoudleName.faction, "labelContribTitle");

            lvLabel.IconName = "lv";

            timeTipLabel = FindChildComponent<UILabel>("TimeTipLabel");

            IconButton closeBtn = FindChildComponent<IconButton>("IconButton_Close");
            UIView.AddMouseClickEvent(closeBtn.gameObject, OnClose);

            // These stay subscribed until OnDestroy and must be removed there with the same
            // handler.
            NotificationManager.Instance.Subscribe(NotificationType.GC_GOODS_LIST_RESULT, OnUpdateShopList);
            NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            NotificationManager.Instance.Subscribe(NotificationType.GC_UPDATE_GUILD_PROP, GC_UPDATE_GUILD_PROP);

            // The key is the property-change type plus a property id. A change to either gift gold
            // or charge gold redraws the total gold label.
            NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_GOLDOFGIFT, UpdateGold);
            NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_GOLDOFCHARGE, UpdateGold);

            // The lists are created once and reused; UpdateGoodsList clears and refills the same
            // instances.
            specialItemList = new List<GoodsItemData>();
            normalItemList = new List<GoodsItemData>();
            fashionItemList = new List<GoodsItemData>();
        }

        protected override void OnData()
        {
            base.OnData();
            if (Data != null)
            {
                // Data must be an int tab index. It is clamped, so 5 becomes 2 and -1 becomes 0.
                // When Data is null the previous value is kept.
                int index = (int)Data;
                defaultSelectIndex = Math.Min(2, Math.Max(0, index));
            }
        }


        protected override void OnShow()
        {
            base.OnShow();
            // The fashion tab button is shown only while the AvatarShop function is open.
            btns[2].IsActive = FuncOpenManager.Instance.IsFuncOpen((int)FuncType.AvatarShop);
            zjsdLabel.Content = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curTotalContirb);
            FactionShopLevel = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(2);
            GuildBuildingLevelUpTemplate temp = GuildManager.Singleton.GetLevelUpTemplateByBuildingIdAndLevel(Faction.FactionBuildingType.Faction_Shop, FactionShopLevel);

            // With no level-up template, the "yiman" text is shown instead of a contribution cost.
            if (temp!=null)
            {
                // When the shop building is one below the level-up limit, "--" replaces the cost.
                if (GuildManager.Singleton.GetBuildingCurLevelByBuildingId(Faction.FactionBuildingType.Faction_Shop) 
            == GuildModelLocator.Singleton.levelUpLimit - 1)
                {
                    sjsxLabel.Content = "--";
                }
                else
                {
                    sjsxLabel.Content = DataTypeHelper.formatRound(temp.BuildingLevelUpNeedContrib).ToString();
                }
            }
            else
            {
                sjsxLabel.Content = Lang.GetValue(MoudleName.faction, "yiman");
            }
            lvLabel.Content = FactionShopLevel.ToString();

            // Calling OnChanegMenu directly covers the case where the wanted tab is already
            // selected. That way a fresh goods list is still requested on every show.
            int selectIndex = menuGroup.SelectIndex;

            if (selectIndex == defaultSelectIndex)
            {
                OnChanegMenu();
            }
            else
            {
                menuGroup.SelectIndex = defaultSelectIndex;
            }
			
            GuildTemplate guildTemplate = GuildManager.Singleton.GetGuildTemplate();

            if (guildTemplate != null)
            {
                // The refresh-time text is set only when a guild template exists; otherwise the
                // label keeps its earlier text.
                timeTipLabel.text = Lang.GetValue(MoudleName.shop, "refreshTime", guildTemplate.GuildShopMysteryTime);
            }
            contriLabel.Content = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curSelfContirb);
            goldLabel.Content = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.TotalGold);
        }

        private void OnClose(object sender, EventArgs e)
        {
            // Resetting after Hide makes the next open without Data start on the mystery tab.
            Hide();
            defaultSelectIndex = 0;
        }

        private void OnUpdateShopList(MessageObject eb)
        {
            // The payload holds the shop type in slot 0 and the goods list in slot 1.
            object[] result = (object[])eb.MsgValue;
            int menuIndex = (int)result[0];
            switch (menuIndex)
            {
                case (int)ShopType.GuildMystery:
                    goodsListMystery = (List<GoodsItemData>)result[1];
                    goodsListMystery.Sort(ShopManager.ShopSort);
                    break;
                case (int)ShopType.Guild:
                    goodsList = (List<GoodsItemData>)result[1];
                    goodsList.Sort(ShopManager.ShopSort);
                    break;
                case (int)ShopType.Fashion:
                    goodsList = (List<GoodsItemData>)result[1];
                    goodsList.Sort(ShopManager.ShopSort);
                    break;
                // Replies for other shop types leave this window's lists and loading state
                // untouched.
                default:
                    return;
            }
            // Loading is cleared only once a reply for one of this window's three shops has been
            // stored.
            SetLoading(false, 5);
            UpdateGoodsList(menuIndex);
        }

        private void GC_BUY_GOODS_RESULT(MessageObject eb)
        {
            // The payload holds the shop type in slot 0 and the goods id in slot 5.
            object[] result = (object[])eb.MsgValue;
            int menuIndex = (int)result[0];
            if (menuIndex != (int)ShopType.Guild && menuIndex != (int)ShopType.GuildMystery && menuIndex != (int)ShopType.Fashion)
            {
                return;
            }
            int goodsId = (int)result[5];
            int listIndex = 0;
            GoodsItemData data=null;
            // listIndex counts positions while searching. If the goods is the third entry,
            // listIndex is 2 and row 2 is redrawn.
            foreach (GoodsItemData temp in specialItemList)
            {
                if (menuIndex == (int)ShopType.GuildMystery && temp.goodsId==goodsId)
                {
                    // The row gets fresh data from ShopModelLocator rather than the entry already
                    // in the list.
                    data = ShopModelLocator.Instance.GetGoodsData(menuIndex, goodsId);
                    break;
                }
                listIndex++;
            }
            // The lists are searched in order: mystery, guild, fashion. Only the list that matches
            // the reply's shop type can match by goodsId.
            if (data == null)
            {
                listIndex = 0;
                foreach (GoodsItemData temp in normalItemList)
                {
                    if (menuIndex == (int)ShopType.Guild && temp.goodsId == goodsId)
                    {
                        data = ShopModelLocator.Instance.GetGoodsData(menuIndex, goodsId);
                        break;
                    }
                    listIndex++;
                }
            }
            if (data == null)
            {
                listIndex = 0;
                foreach (GoodsItemData temp in fashionItemList)
                {
                    if (menuIndex == (int)ShopType.Fashion && temp.goodsId == goodsId)
                    {
                        data = ShopModelLocator.Instance.GetGoodsData(menuIndex, goodsId);
                        break;
                    }
                    listIndex++;
                }
            }
            // Nothing is redrawn when no filtered list holds the goods, for example when it was
            // filtered out by level.
            if ( data!= null)
            {
                shopList.UpdateItemData(listIndex, data, false);
            }
        }

        private void OnChanegMenu()
        {
            // Each tab asks the server for its shop's goods and shows loading. Only the mystery
            // tab shows the refresh-time tip.
            int selectIndex = menuGroup.SelectIndex;
            switch (selectIndex)
            {
                case 0: //神秘商店
                    StoreCGMessage.CG_GOODS_LIST((int)ShopType.GuildMystery);
                    SetLoading(true, 5);
                    timeTipLabel.gameObject.SetActive(true);
                    break;
                case 1: //帮派商店
                    StoreCGMessage.CG_GOODS_LIST((int)ShopType.Guild);
                    SetLoading(true, 5);
                    timeTipLabel.gameObject.SetActive(false);
                    break;
                case 2: //时装商店
                    StoreCGMessage.CG_GOODS_LIST((int)ShopType.Fashion);
                    SetLoading(true, 5);
                    timeTipLabel.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the filtered list for one shop type and makes it the row source; it also sets
        /// ShopManager's current shop type. Goods with no template, or whose minLevel is above the
        /// character's level, are skipped. For example, at level 30 a goods with minLevel 35 is
        /// left out. It returns early, with no change, when no reply for that shop has arrived yet.
        /// </summary>
        private void UpdateGoodsList(int shopType)
        {
            switch (shopType)
            {
                case (int)ShopType.GuildMystery: //神秘商店
                    if (goodsListMystery == null)
                    {
                        return;
                    }
                    ShopManager.Singleton.CurrentShopType = ShopType.GuildMystery;
                    specialItemList.Clear();
                    foreach (GoodsItemData data in goodsListMystery)
                    {
                        GoodsTemplate temp = ShopManager.Singleton.GetItemTemplateById(data.goodsId);
                        if (temp == null || PlayerModelLocator.Singleton.GetProperty((int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL) < data.minLevel)
                        {
                            continue;
                        }
                        specialItemList.Add(data);
                    }
                    shopList.SetDataProvider(specialItemList);
                    break;
                case (int)ShopType.Guild: //帮派商店
                    if (goodsList == null)
                    {
                        return;
                    }
                    normalItemList.Clear();
                    ShopManager.Singleton.CurrentShopType = ShopType.Guild;
                    foreach (GoodsItemData data in goodsList)
                    {
                        GoodsTemplate temp = ShopManager.Singleton.GetItemTemplateById(data.goodsId);
                        if (temp == null || PlayerModelLocator.Singleton.GetProperty((int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL) < data.minLevel)
                        {
                            continue;
                        }
                        normalItemList.Add(data);
                    }
                    shopList.SetDataProvider(normalItemList);
                    break;
                // The fashion list is built from goodsList, the same field the guild reply writes.
                case (int)ShopType.Fashion: //时装商店
                    if (goodsList == null)
                    {
                        return;
                    }
                    fashionItemList.Clear();
                    ShopManager.Singleton.CurrentShopType = ShopType.Fashion;
                    foreach (GoodsItemData data in goodsList)
                    {
                        GoodsTemplate temp = ShopManager.Singleton.GetItemTemplateById(data.goodsId);
                        if (temp == null || PlayerModelLocator.Singleton.GetProperty((int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL) < data.minLevel)
                        {
                            continue;
                        }
                        fashionItemList.Add(data);
                    }
                    shopList.SetDataProvider(fashionItemList);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Redraws both the player's and the total contribution labels. The default null lets it
        /// run without a message.
        /// </summary>
        private void GC_UPDATE_GUILD_PROP(MessageObject eb = null)
        {
            contriLabel.Content = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curSelfContirb);
            zjsdLabel.Content = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curTotalContirb);
        }

        /// <summary>
        /// Shows the combined total from PlayerModelLocator rather than either gold property alone.
        /// </summary>
        private void UpdateGold(MessageObject eb = null)
        {
            goldLabel.Content = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.TotalGold);
        }


        /// <summary>
        /// Clears the rows and removes each subscription made in OnInitComponents, using the same
        /// type and handler pair.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            shopList.Clear();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GOODS_LIST_RESULT, OnUpdateShopList);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_UPDATE_GUILD_PROP, GC_UPDATE_GUILD_PROP);

            //元宝和绑定金币角色属性发生变化时
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_GOLDOFGIFT, UpdateGold);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_GOLDOFCHARGE, UpdateGold);
        }
             
    }
}
