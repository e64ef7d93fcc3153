/*
 * Shows a purchase popup for one wishing-tree shop item and lets the player pick a quantity before
 * sending a buy request. OnInitComponents caches the child widgets and wires the buttons once, and
 * OnShow then reads the GoodsItemData passed as Data, resolves its template and computes the
 * remaining purchase limit. The +1/+10/−1/−10 buttons adjust mBuyCount, and every change goes
 * through ShowPrice. ShowPrice recomputes the total, applies any active discount, checks the three
 * apple counts held by WishTreeLocator, and refreshes the cost rows. OnBuy sends the request for
 * the current count, asking for a gold confirmation first on the gold currency types.
 */
using System;
using UnityEngine;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Template.Shop;
namespace Assets.Scripts.Game.Moudles.WishingTree
{
    /// <summary>
    /// 许愿树商店
    /// </summary>
    public class WindowWishTreeShop : UIWindow
    {
        /// <summary>
        /// Widgets are looked up by child name in OnInitComponents and reused on every show.
        /// </summary>
        private Assets.Scripts.Game.UI.UIPlus nameLabel;
        private Assets.Scripts.Game.Widget.Image itemImage;
        private UISprite moneySprite;
        private SimpleLabel haveCountLabel;            //拥有数量
        private UILabel buyCountLabel;
        private UILabel goldLabel;                     //花费的元宝
        private UILabel silverLabel;                   //银苹果
        private UILabel copperLabel;                   //铜苹果

        private GameObject goldItem;
        private GameObject silverItem;
        private GameObject copperItem;
        private UILabel limitTipLabel;

        private SimpleButton butBtn;
        private SimpleButton cancleBtn;
        private UISprite frameSprite;

        /// <summary>
        /// Stays between 0 and maxBuyCount; ShowPrice refuses counts the player's apples cannot
        /// cover.
        /// </summary>
        private int mBuyCount;                             //购买数量
        /// <summary>
        /// int.MaxValue means the item has no purchase limit.
        /// </summary>
        private int maxBuyCount;                           //最大购买数量
        /// <summary>
        /// Holds the last total that ShowPrice accepted; on a refused count ShowPrice restores the
        /// previous value, so OnBuy never sees an unaffordable total.
        /// </summary>
        private int mPrice;                                //当前价格
		private GoodsItemData goodsItemData;
		private GoodsTemplate template;
        private RewardData rewardData;
		private UITable uitable;
		private UILabel totalLabel;
        private static Action<bool> ada;

        public WindowWishTreeShop () : base() { }

        /// <summary>
        /// Runs once per window instance, so the lookups, localized texts and click handlers set
        /// here are shared by every later OnShow.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLabel = FindChildComponent<UIPlus>("Label_Name");
            itemImage = FindChildComponent<Assets.Scripts.Game.Widget.Image>("Image_Icon");
            moneySprite = FindChildComponent<UISprite>("Sprite_Money");
            haveCountLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Count");
            buyCountLabel = FindChildComponent<UILabel>("Label_CurrentCount");
			uitable = FindChildComponent<UITable>("UITable");
			goldItem = FindChild("GoldItem");
            silverItem = FindChild("SilverItem");
            copperItem = FindChild("CopperItem");
            goldLabel = FindChildComponent<UILabel>("GoldContentLabel");
            silverLabel = FindChildComponent<UILabel>("SilverContentLabel");
            copperLabel = FindChildComponent<UILabel>("CopperContentLabel");
			totalLabel = FindChildComponent<UILabel>("TitleLabelName");
            limitTipLabel = FindChildComponent<UILabel>("Label_LimitTip");
            butBtn = FindChildComponent<SimpleButton>("SimpleButton_Buy");
			cancleBtn = FindChildComponent<SimpleButton>("SimpleButton_Cancle");
            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");

            haveCountLabel.Title = Lang.GetValue(MoudleName.shop, "childHave");
			totalLabel.text = Lang.GetValue(MoudleName.shop, "childTotalPrice");
            butBtn.Label = Lang.GetValue(MoudleName.activity, "toExchange");
			cancleBtn.Label = Lang.GetValue(MoudleName.common, "cancel");
            AddChildMouseClickEvent("IconButton_Close", OnClose);
           
            AddChildMouseClickEvent("Sprite_Add10", OnAddTen);
            AddChildMouseClickEvent("Sprite_Add", OnAdd);
            AddChildMouseClickEvent("Sprite_Cut10", OnCutTen);
            AddChildMouseClickEvent("Sprite_Cut", OnCut);
            UIView.AddMouseClickEvent(butBtn.gameObject, OnBuy);
            UIView.AddMouseClickEvent(cancleBtn.gameObject, OnClose);//取消
            // Registers the buy button with UIModelLocator under a key, paired with OnBuy as its
            // handler.
            UIModelLocator.Singleton.AddUI("btn_shopcommitbuy", new Assets.Scripts.Game.Message.ModelLocator.UIPointObject(butBtn, OnBuy));
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Without data the window keeps whatever item and count it showed last.
            if (Data == null)
            {
                return;
            }
            goodsItemData = Data as GoodsItemData;
            template = ShopManager.Singleton.GetItemTemplateById(goodsItemData.goodsId);
            if (template == null)
            {
                // An unknown goods id closes the popup instead of showing empty fields.
                Hide();
                return;
            }
            RewardConstent.RewardType type = (RewardConstent.RewardType)template.ItemType;
            rewardData = new RewardData(type, template.ItemId, goodsItemData.itemCount);
            nameLabel.Text = rewardData.Name;
            nameLabel.Color = ColorType.GetColorByStar(rewardData.Star);
            itemImage.Source = rewardData.Source;
            moneySprite.spriteName = rewardData.Money;
            frameSprite.spriteName = ColorType.GetFrameByStar(rewardData.Star);

            // A limit of zero or less means unlimited; otherwise the remainder is the limit minus
            // what was already bought, e.g. limit 5 with 3 bought leaves 2.
            if (goodsItemData.buyLimitCount <= 0)
            {
                maxBuyCount = int.MaxValue;
            }
            else
            {
                maxBuyCount = ShopManager.Singleton.GetBuyLimitCount(goodsItemData, template) - goodsItemData.buyCount;
            }
            // Item ids 22, 23 and 24 show the red, gold and copper apple counts held by
            // WishTreeLocator; any other item shows the reward's own owned count.
            if (template.ItemId == 22)
            {
                haveCountLabel.Content = WishTreeLocator.Instance.redApple + "";
            }
            else if (template.ItemId == 23)
            {
                haveCountLabel.Content = WishTreeLocator.Instance.goldApple + "";
            }
            else if (template.ItemId == 24)
            {
                haveCountLabel.Content = WishTreeLocator.Instance.copperApple + "";
            }
            else
            {
                haveCountLabel.Content = DataTypeHelper.formatRound(rewardData.HaveCount);
            }
            // Start at one unit unless nothing is left to buy. If ShowPrice rejects that one
            // unit, the count drops to zero so the labels match this item.
            mBuyCount = maxBuyCount == 0 ? 0 : 1;
            mPrice = 0;
            if (!ShowPrice())
            {
                mBuyCount = 0;
                ShowPrice();
            }
            string des = string.Empty;
            // Limit types 2 through 5 show the remaining purchase count; type 1 and unknown types
            // leave the tip empty.
            switch (goodsItemData.buyLimitType)
            {
                case 1:
                    break;
                case 2:
                case 5:
                    des = Lang.GetValue(MoudleName.wishTree, "shopTimes", maxBuyCount);
                    break;
                case 3:
                    des = Lang.GetValue(MoudleName.wishTree, "shopTimes", maxBuyCount);
                    break;
                case 4:
                    des = Lang.GetValue(MoudleName.wishTree, "shopTimes", maxBuyCount);
                    break;
            }
            limitTipLabel.text = des;
        }
        /// <summary>
        /// 购买
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnBuy(System.Object sender, EventArgs e)
        {
            // A zero count, from a used-up limit or from cutting to zero, makes the buy button do
            // nothing.
            if (mBuyCount <= 0)
            {
                return;
            }
            //处理购买逻辑
            if (template.CurrencyType == 1 || template.CurrencyType == 2)
            {
                //验证元宝
                if (mPrice > PlayerModelLocator.Singleton.TotalGold)
                {
                    // When the player is short of gold, the popup stays open and the alert offers
                    // to open the recharge window instead.
                    TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.shop, "smYuanbaoShort"), ResourcePath.GetCharHalfBody("npc6"), true, (isOk) =>
                    {
                        if (isOk)
                        {
                            WindowManager.ToggleView(Constant.WindowType.WINDOW_RECHARGE, 1);
                        }
                    });
                    return;
                }
                // The total is copied here for the confirmation text, while the request lambda
                // reads mBuyCount only when the player confirms.
                int confirmPrice = mPrice;
                GameUtils.CostGoldConfirmDelegate func = () =>
                {
                    StoreCGMessage.CG_BUY_GOODS((int)ShopManager.Singleton.CurrentShopType, goodsItemData.goodsId, mBuyCount);
                };
                string itemName = rewardData.Name;
                string tip = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "windowshopbuyDes"), confirmPrice, itemName);
                string title = Lang.GetValue(MoudleName.gamealertConfirm, "windowshopbuyTitle");
				GameUtils.CostGoldConfirm(tip, title, func);
            }
            else
            {
                // Other currency types send the request at once with no confirmation step.
                StoreCGMessage.CG_BUY_GOODS((int)ShopManager.Singleton.CurrentShopType, goodsItemData.goodsId, mBuyCount);
            }
            // The popup hides right after the request is sent or the confirmation is raised; the
            // confirmation dialog runs on its own.
            Hide();
        }
        /// <summary>
        /// 增加一个
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnAdd(System.Object sender, EventArgs e)
        {
            Add();
        }
        /// <summary>
        /// 增加十个
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnAddTen(System.Object sender, EventArgs e)
        {
            Add(10);
        }

        /// <summary>
        /// Steps one unit at a time so the limit and the apple check apply to each unit. At the
        /// limit the count is clamped and stays there. If maxBuyCount is 0 the count stays 0 and a
        /// bubble explains it. The first unit ShowPrice refuses is undone, and the loop stops
        /// there.
        /// </summary>
        void Add(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                mBuyCount++;
                mBuyCount = mBuyCount > maxBuyCount ? maxBuyCount : mBuyCount;
                if (mBuyCount <= 0)
                {
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "ptTodayMaxTip"));
                }
                //验证是否能购买
                if (!ShowPrice())
                {
                    mBuyCount--;
                    break;
                }
            }
        }

        void OnCut(System.Object sender, EventArgs e)
        {
            Cut();
        }
        void OnCutTen(System.Object sender, EventArgs e)
        {
            Cut(10);
        }
        /// <summary>
        /// Drops the count by up to count units but never below zero, then refreshes the totals;
        /// the result of ShowPrice is not checked here.
        /// </summary>
        void Cut(int count = 1)
        {
            mBuyCount -= count;
            mBuyCount = mBuyCount < 0 ? 0 : mBuyCount;
            ShowPrice();
        }
        /// <summary>
        /// 显示价格
        /// </summary>
        bool ShowPrice()
        {
            // The old total is kept so a refused count can restore it at the end.
            int oldPrice = mPrice;
            mPrice = 0;
            // Limit types 2 and 5 use a price per purchase index when the template has a price
            // list. The last price repeats beyond the list. Example: 3 already bought, 2 more,
            // Prices [10,20,30,40] gives index 3, then index 4 clamped to 3, so 40+40=80.
            if (goodsItemData.buyLimitType == 2 || goodsItemData.buyLimitType == 5)
            {
                if (template.Prices != null && template.Prices.Count > 0)
                {
                    for (int i = goodsItemData.buyCount; i < goodsItemData.buyCount + mBuyCount; i++)
                    {
                        int index = i < template.Prices.Count ? i : template.Prices.Count - 1;
                        mPrice += template.Prices[index];
                    }
                }
                else
                {
                    // Without a price list, or for other limit types, the unit price is curPrice,
                    // or primPrice when curPrice is 0, times the count.
                    mPrice = ((goodsItemData.curPrice == 0) ? goodsItemData.primPrice : goodsItemData.curPrice) * mBuyCount;
                }
            }
            else
            {
                mPrice = ((goodsItemData.curPrice == 0) ? goodsItemData.primPrice : goodsItemData.curPrice) * mBuyCount;
            }
            // The first check covers a sale that has started and has no end time; the second
            // covers the time between the start and end stamps.
            bool isDiscountTimeSale = goodsItemData.discountStartTime > 0 && TimeUtils.GetServerTimeStampNow > (long)goodsItemData.discountStartTime && goodsItemData.discountEndTime == 0;
            bool isDiscountTimeSale2 = TimeUtils.GetServerTimeStampNow > (long)goodsItemData.discountStartTime && TimeUtils.GetServerTimeStampNow < (long)goodsItemData.discountEndTime;
            if (isDiscountTimeSale || isDiscountTimeSale2)
            {
                // This marks the shared GoodsItemData as on sale, and nothing in this class resets
                // it.
                goodsItemData.saleStat = 1;
            }

            if (goodsItemData.saleStat == 1)
            {
                if (isDiscountTimeSale || isDiscountTimeSale2)
                {
                    // The discount is applied as tenths of the total: 200 with discount 8 gives
                    // 160. A zero result keeps the undiscounted total.
                    float tempPrice = mPrice * goodsItemData.discount * 0.1f;
                    mPrice = tempPrice != 0 ? (int)tempPrice : mPrice;
                }
            }
            bool isDo = true;
            // The three apple costs are checked in order, and only the first shortfall shows a
            // bubble. primPrice, costItemId and costItemCount, each multiplied by the count, are
            // compared with the red, gold and copper apple counts.
            if (goodsItemData.primPrice * mBuyCount > WishTreeLocator.Instance.redApple)
            {
                //红苹果
                string tipText = Lang.GetValue(MoudleName.wishTree, "redApple");
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.wishTree, "noEnoughApple", tipText));
                isDo = false;
                
            }
            else if (goodsItemData.costItemId * mBuyCount > WishTreeLocator.Instance.goldApple)
            {
                //金苹果
                string tipText = Lang.GetValue(MoudleName.wishTree, "yellowApple");
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.wishTree, "noEnoughApple", tipText));
                isDo = false;
            }
            else if (goodsItemData.costItemCount * mBuyCount > WishTreeLocator.Instance.copperApple)
            {
                //铜苹果
                string tipText = Lang.GetValue(MoudleName.wishTree, "blueApple");
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.wishTree, "noEnoughApple",tipText));
                isDo = false;
            }

            if (isDo)
            {
                // Only costs with a positive per-unit amount get a visible row, and each row shows
                // that amount times the count.
                if (goodsItemData.primPrice > 0)
                {
                    goldItem.SetActive(true);
                    goldLabel.text = goodsItemData.primPrice * mBuyCount + "";
                }
                else
                {
                    goldItem.SetActive(false);
                }
                if (goodsItemData.costItemId > 0)
                {
                    silverItem.SetActive(true);
                    silverLabel.text = goodsItemData.costItemId * mBuyCount + "";
                }
                else
                {
                    silverItem.SetActive(false);
                }
                if (goodsItemData.costItemCount > 0)
                {
                    copperItem.SetActive(true);
                    copperLabel.text = goodsItemData.costItemCount * mBuyCount + "";
                }
                else
                {
                    copperItem.SetActive(false);
                }
                // The table is repositioned because hiding or showing rows changes the layout.
                if (uitable != null)
                {
                    uitable.Reposition();
                }
                buyCountLabel.text = mBuyCount.ToString();
            }
            else {
                // On a refused count the labels keep showing the last accepted count, and the
                // caller must roll back mBuyCount itself.
                mPrice = oldPrice;
            }
            return isDo;
        }
		/// <summary>
		/// Close and cancel only hide the window, and no purchase request is sent.
		/// </summary>
		void OnClose(System.Object sender, EventArgs e)
        {
            Hide();
        }
    }

}
