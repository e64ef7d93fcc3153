/*
 * Coordinates the shop screens. It switches WindowManager to the private-order and time-limited
 * shop windows and back, looks up goods and shop config templates, and opens the right detail view
 * for a shop entry. It also checks that the player can afford an item before opening the purchase
 * window, and provides ordering and parsing helpers for goods data. The previous-window fields
 * link each Open and Close pair: Open saves the current window, and Close restores it and sets the
 * field to -1 to mark that nothing is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Chat;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Moudles.Bag;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Template.item;

namespace Assets.Scripts.Game.Manager
{
    public class ShopManager
    {
        /// <summary>
        /// Hold the window to return to when the matching shop closes; -1 means nothing is saved.
        /// They start at 0 on a new instance, so a Close with no earlier Open switches to window 0.
        /// </summary>
        public int PreviousUniqueShopView;
        public int PreviousSpeicalShopView;

        public const int GoldHeroOrder = 46011001;
        public const int GoldEquipOrder = 46011002;
        public ShopType CurrentShopType;

        /// <summary>
        /// Created lazily by Singleton and dropped by Reset, which also discards CurrentShopType
        /// and both saved windows.
        /// </summary>
        private static ShopManager instance = null;
        /// <summary>
        /// Read from TemplateManager on each access rather than cached.
        /// </summary>
        private Shop m_ShopTemplate
        {
            get
            {
                return TemplateManager.GetTemplate<Shop>();
            }
        }

        public static ShopManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new ShopManager();
                }
                return instance;
            }
        }

        public void Reset()
        { 
            instance = null; 
        }

        //打开私人订制商店
        public void OpenUniqueShop()
        {
            // Opens only when the function-unlock check passes; otherwise neither the current
            // window nor the saved field changes.
            if (FuncOpenManager.Instance.CheckFun(Assets.Scripts.Game.Manager.FuncType.CommonShop))
                {
                    PreviousUniqueShopView = WindowManager.CurrentWindow;
                    WindowManager.CurrentWindow = Constant.WindowType.WINDOW_SHOP_UNIQUE;
                }
        }
        //关闭私人订制商店
        public void CloseUniqueShop()
        {
            // Restores only when a window was saved, then clears the mark so that a second close
            // does nothing.
            if (PreviousUniqueShopView != -1)
            {
                WindowManager.CurrentWindow = PreviousUniqueShopView;
                PreviousUniqueShopView = -1;
            }
        }

        //打开限时抢购商店
        public void OpenSpeicalShop()
        {
            // Same save-then-switch pattern as OpenUniqueShop, gated on the mystery-shop function
            // and saving into PreviousSpeicalShopView.
            if (FuncOpenManager.Instance.CheckFun((int)FuncType.MysteryShop))
            {
                PreviousSpeicalShopView = WindowManager.CurrentWindow;
                WindowManager.CurrentWindow = Constant.WindowType.WINDOW_SPECIAL_SHOP;
            }
        }
        /// <summary>
        /// Returns the goods' own limit unless its limit type is VIPDaily. In that case the
        /// template's per-VIP list is indexed by the player's current VIP level. For example, at
        /// VIP level 3 the count is BuyVipLimitCounts[3], the fourth entry, so that list must hold
        /// an entry for every reachable VIP level.
        /// </summary>
        public int GetBuyLimitCount(GoodsItemData itemData, GoodsTemplate template)
        {
            int count = itemData.buyLimitCount;
            if (itemData.buyLimitType == (int)BuyLimitType.VIPDaily)
            {
                int vipLevel = PlayerModelLocator.Singleton.GetProperty((int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL);
                count = template.BuyVipLimitCounts[vipLevel];
            }
            return count;
        }
        /// <summary>
        /// Besides restoring the saved window as CloseUniqueShop does, this also hides the scene
        /// loading display, but only when a window had been saved.
        /// </summary>
        public void CloseSpeicalShop()
        {
            if (PreviousSpeicalShopView != -1)
            {
                {
                    WindowManager.CurrentWindow = PreviousSpeicalShopView;
                    PreviousSpeicalShopView = -1;

                    SceneManager.Instance.HideLoading();
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown goods id.
        /// </summary>
        public GoodsTemplate GetItemTemplateById(int id)
        {
            GoodsTemplate item = null;
            m_ShopTemplate.GoodsTmpls.TryGetValue(id,out item);
            return item;
        }

        /// <summary>
        /// Takes the first value in the dictionary's enumeration order. The shop config table must
        /// hold at least one entry, or indexing the empty array throws.
        /// </summary>
        public ShopConfigTemplate GetShopConfigTemplate()
        {
            return m_ShopTemplate.ShopCfgTmpls.Values.ToArray()[0];
        }

        /// <summary>
        /// Dispatches on the reward type of a shop entry to the matching detail view. Plain items
        /// are split again by item type, and a qualifying usable item opens the VIP pack window
        /// with its RewardId rather than the template id. Reward types and item types that have no
        /// case do nothing.
        /// </summary>
        public void ShowItemInfo(int templateId, int shopItemType)
        {
            switch (shopItemType)
            {
                case (int)RewardConstent.RewardType.Item:
                    ItemManager.ItemType itemType = ItemManager.Singleton.GetItemTypeByTemplateId(templateId);
                    switch(itemType)
                    {
                        case ItemManager.ItemType.NormalItem:
                        case ItemManager.ItemType.UseItem:
                            UsableItemTemplate item = ItemManager.Singleton.GetUseItemTemplateById(templateId);
                            if (item != null && item.SubType == 3) //礼包
                            {
                                WindowManager.ToggleView(Constant.WindowType.WINDOW_VIP_PACK_INFO, item.RewardId);
                            }
                            else
                            {
                                WindowManager.ToggleView(Constant.WindowType.WINDOW_ITEM_DETAIL, templateId);
                            }
                            break;
                        case ItemManager.ItemType.Equipment:
                            EquipDetailManager.Singleton.OpenEquipDetail(null, ItemManager.Singleton.GetEquipItemTemplateById(templateId),
            0, false, false);
                            break;
                        case ItemManager.ItemType.Treasure:
                            TreasureDetailManager.Singleton.OpenTreasureDetail(null, ItemManager.Singleton.GetTreasureTemplateById(templateId),
            0, false);
                            break;
                        case ItemManager.ItemType.Fashion:
                            WindowManager.ToggleView(Constant.WindowType.WINDOW_FASHION_DETAIL, ItemManager.Singleton.GetAvatarItemTemplate(templateId));
                            break;
                    }
                    break;
                case (int)RewardConstent.RewardType.ItemFragment:
                    EquipDetailManager.Singleton.OpenEquipDetail(null, ItemManager.Singleton.GetEquipItemTemplateById(templateId),
                                                                0,false,false);
                    break;
                case (int)RewardConstent.RewardType.Hero:
                    HeroDetailManager.Singleton.OpenHeroDetail(null,templateId, 0,
                                                           false,false,false);
                    break;
                case (int)RewardConstent.RewardType.HeroFragmet:
                    HeroDetailManager.Singleton.OpenHeroDetail(null, templateId, 0, false, false, true);
                    break;
                case (int)RewardConstent.RewardType.TreasureFragment:
                    TreasureDebrisTemplate debrisTemp = ItemManager.Singleton.GetTreasureDebrisTemplate(templateId);
                    WindowManager.ToggleView(Constant.WindowType.WINDOW_FRAG_DETAIL, debrisTemp);
                    break;
                case (int)RewardConstent.RewardType.AwakeItem:
                    AwakeItemTemplate equipAwakeStoneTemp = ItemManager.Singleton.GetAwakeItemTemplate(templateId);
                    WindowWakeItemInfo.ShowInfo(equipAwakeStoneTemp,0,0,0);
                    break;
                case (int)RewardConstent.RewardType.FashionGoods:
                    // The avatar item is looked up from both the goods id and the player's hero
                    // template id, not from the goods id alone.
                    int heroTemID = PlayerModelLocator.Singleton.GetProperty((int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_TEMPLATE_ID);
                    AvatarItemTemplate shopAvatarItem = FashionManager.Singleton.GetShopAvatarItemTemplate(templateId,heroTemID);
                    WindowManager.ToggleView(Constant.WindowType.WINDOW_FASHION_DETAIL, shopAvatarItem);
                    break;
            }
        }

        /// <summary>
        /// Runs the affordability checks in order and opens the purchase window only when all of
        /// them pass. Gold-priced goods compare the price against TotalGold, which counts both gold
        /// kinds; if the player is short, an alert offers to open recharge on confirm. Other
        /// currencies read the balance through RewardManager's role-property mapping and show a
        /// bubble naming the currency. Example: a price of 200 silver with 150 silver held stops at
        /// the bubble, and the purchase window never opens.
        /// </summary>
        public void BuyItem(int needMoney, GoodsItemData goodsItemData)
        {
            GoodsTemplate bItem = Singleton.GetItemTemplateById(goodsItemData.goodsId);
            if (bItem.CurrencyType == (int)RewardConstent.CurrencyRewardType.GivenCoins ||
                bItem.CurrencyType == (int)RewardConstent.CurrencyRewardType.ChargeCoins)
            {
                if(needMoney > PlayerModelLocator.Singleton.TotalGold)
                {         
                    TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.shop, "smYuanbaoShort"), ResourcePath.GetCharHalfBody("npc6"), true, (bool isOk) =>
                    {
						if(isOk)
						{
	                        {
	                            WindowManager.ToggleView(Constant.WindowType.WINDOW_RECHARGE, 1);
	                        }
						}
                    });
                    return;
                }
            }
            else
            {
                int roleProperty = RewardManager.Instance.GetCurrencyRoleProperty((RewardConstent.CurrencyRewardType)bItem.CurrencyType);
                if (needMoney > PlayerModelLocator.Singleton.GetProperty(roleProperty))
                {
                    string currencyName = RewardManager.Instance.GetCurrencyName((RewardConstent.CurrencyRewardType)bItem.CurrencyType);
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "childShort2",currencyName));
                    return;
                }
            }

            // Some goods also cost an item. This check applies only when both the id and the count
            // are positive, and it compares against the player's normal-item count for that
            // template.
            if(goodsItemData.costItemId > 0 && goodsItemData.costItemCount > 0)
            {
                int haveCount = ItemManager.Singleton.GetItemCountByTemplateId(goodsItemData.costItemId, ItemManager.ItemType.NormalItem);
                if(goodsItemData.costItemCount > haveCount)
                {
                    string costName = ItemManager.Singleton.GetItemNameByTempId(goodsItemData.costItemId);
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "childShort2", costName));
                    return;
                }
            }
            WindowManager.ToggleView(Constant.WindowType.WINDOW_SHOP_BUY, goodsItemData);
        }


        /// <summary>
        /// Comparison for List.Sort: ascending by needStar, then ascending by salePos, and 0 when
        /// both match. For example, needStar 0 sorts before needStar 2 whatever the positions; with
        /// equal needStar, salePos 1 sorts before salePos 3.
        /// </summary>
        public static int ShopSort(GoodsItemData left, GoodsItemData right)
        {
            int vipLeft = left.needStar;
            int vipRight = right.needStar;
            if (vipLeft > vipRight)
            {
                return 1;
            }
            if (vipLeft < vipRight)
            {
                return -1;
            }
            int salePosLeft = left.salePos;
            int salePosRight = right.salePos;
            if (salePosLeft < salePosRight)
            {
                return -1;
            }
            if (salePosLeft > salePosRight)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Reads the integer under the "ST" key of a JSON object string. It returns 0 for null or
        /// empty input, for text that does not deserialize to an object, and for a missing or empty
        /// value. Example: an object whose "ST" value is 5 returns 5. Convert.ToInt32 throws if a
        /// value is present but not numeric.
        /// </summary>
        public int GetShopType(string extraInfo)
        {
            int shopType = 0;
            if (string.IsNullOrEmpty(extraInfo))
            {
                return shopType;
            }
            var dict = Json.Deserialize(extraInfo) as Dictionary<string, object>;
            if (dict != null)
            {
                object shopTypeObj;
                dict.TryGetValue("ST", out shopTypeObj);
                if (shopTypeObj != null && !string.IsNullOrEmpty(shopTypeObj.ToString()))
                {
                    shopType = Convert.ToInt32(shopTypeObj);
                }
            }
            return shopType;
        }
    }
}
