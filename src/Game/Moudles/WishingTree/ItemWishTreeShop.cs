/*
 * Displays one exchange entry in the wishing-tree shop list and starts a purchase from it.
 * OnInitComponents binds the widgets and the buy click once. OnData then fills them from a
 * GoodsItemData and its shop template: the reward icon and name, the owned count, the remaining
 * purchase quota and up to three price rows. OnData also chooses, by reward type, which
 * notification keeps the owned count live, and OnDestroy removes every subscription. The template
 * resolved in OnData is shared state that each handler checks before touching labels. OnBuy
 * compares the three prices with the apple counters in WishTreeLocator before opening the purchase
 * window.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.WishingTree
{
	public class ItemWishTreeShop : ListItem
	{
		private SimpleButton m_SimpleButtonBuy;
		private UIPlus m_LabelName;
		private UILabel m_LabelBuyLimitDesc;
		private UIRewardItem rewardItem;
		private UILabel haveCountLabel;

		private UITable uitable;
		private GameObject goldItem;
		private GameObject silverItem;
		private GameObject copperItem;
		private UILabel goldLabel;
		private UILabel silverLabel;
		private UILabel copperLabel;
		private GoodsItemData goodsItemData;
		/// <summary>
		/// Shop template resolved from goodsItemData.goodsId. It stays null when the lookup fails,
		/// and then every notification handler returns early.
		/// </summary>
		private Assets.Scripts.Game.Template.Shop.GoodsTemplate goodTempalte;
	

		/// <summary>
		/// Name of the currency-change message this item is subscribed to, or empty when there is
		/// none. It is kept so that exactly the same string can be unsubscribed later.
		/// </summary>
		private string moneyMsgType;

		public ItemWishTreeShop()
		{
			this.Load("WishingTree/Item_WishTreeExchange");
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			this.m_LabelName = this.FindChildComponent<UIPlus>("Label_Name");
			this.rewardItem = new UIRewardItem(this.FindChild("ItemIcon").transform, false, true, RewardStyle.Normal, true);
			this.rewardItem.SetSize(105);
			this.m_LabelBuyLimitDesc = this.FindChildComponent<UILabel>("Label_BuyCountLimit");
			this.m_SimpleButtonBuy = this.FindChildComponent<SimpleButton>("SimpleButton_Buy");
			this.m_SimpleButtonBuy.Label = Lang.GetValue(MoudleName.shop, "btnBuy");
			this.haveCountLabel = this.FindChildComponent<UILabel>("Label_Have");
			this.uitable = this.FindChildComponent<UITable>("UITable");
			this.goldItem = this.FindChild("GoldItem");
			this.silverItem = this.FindChild("SilverItem");
			this.copperItem = this.FindChild("CopperItem");
			this.goldLabel = this.FindChildComponent<UILabel>("GoldContentLabel");
			this.silverLabel = this.FindChildComponent<UILabel>("SilverContentLabel");
			this.copperLabel = this.FindChildComponent<UILabel>("CopperContentLabel");

			UIView.AddMouseClickEvent(this.m_SimpleButtonBuy.gameObject, OnBuy);
			// Subscribed once here rather than in OnData, so it lasts across data changes until
			// OnDestroy. It refreshes the owned count only for the apple entries.
			NotificationManager.Instance.Subscribe("GC_WISH_TREE_PACKAGE_NUMBERS",GC_WISH_TREE_PACKAGE_NUMBERS);
		}

		/// <summary>
		/// Refreshes the owned-count text when the apple counters change. Template item ids 22, 23
		/// and 24 read redApple, goldApple and copperApple from the locator. Any other item is left
		/// untouched, because its count is kept live by the type-specific handlers.
		/// </summary>
		private void GC_WISH_TREE_PACKAGE_NUMBERS(MessageObject eb)
		{
			if (goodTempalte == null)
			{
				return;
			}
			if (goodTempalte.ItemId == 22)
			{
				haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad") + WishTreeLocator.Instance.redApple + string.Empty;
			}
			else if (goodTempalte.ItemId == 23)
			{
				haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad") + WishTreeLocator.Instance.goldApple + string.Empty;
			}
			else if (goodTempalte.ItemId == 24)
			{
				haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad") + WishTreeLocator.Instance.copperApple + string.Empty;
			}
		}

		protected override void OnData()
		{
			base.OnData();
			goodsItemData = Data as GoodsItemData;
			goodTempalte = ShopManager.Singleton.GetItemTemplateById(goodsItemData.goodsId);
			if (goodTempalte == null)
			{
				Debug.LogWarning("can't find goods template by id" + goodsItemData.goodsId);
				// Returning here leaves the labels, button state and subscriptions from the
				// previous data in place.
				return;
			}
			RewardConstent.RewardType type = (RewardConstent.RewardType)goodTempalte.ItemType;
			RewardData rewardData = new RewardData(type, goodTempalte.ItemId, goodsItemData.itemCount);
			this.rewardItem.SetData(type, goodTempalte.ItemId, goodsItemData.itemCount);
			this.m_LabelName.Text = rewardData.Name;
			this.m_LabelName.Color = ColorType.GetColorByStar(rewardData.Star);

			// These three entries take their owned count straight from the locator counters
			// instead of from RewardData.
			if (goodTempalte.ItemId == 22)
			{
				haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad") + WishTreeLocator.Instance.redApple + string.Empty;
			}
			else if (goodTempalte.ItemId == 23)
			{
				haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad") + WishTreeLocator.Instance.goldApple + string.Empty;
			}
			else if (goodTempalte.ItemId == 24)
			{
				haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad") + WishTreeLocator.Instance.copperApple + string.Empty;
			}
			else
			{
				// Fragments show progress as owned/needed, for example 12/30, while other rewards
				// show only the owned amount.
				bool isFragment = type == RewardConstent.RewardType.ItemFragment
					|| type == RewardConstent.RewardType.HeroFragmet;
				haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad")
									  + (isFragment ? string.Format("{0}/{1}", DataTypeHelper.formatRound(rewardData.HaveCount), DataTypeHelper.formatRound(rewardData.NeedCount))
									  : DataTypeHelper.formatRound(rewardData.HaveCount));
			}

			//限购
			string limitCount = string.Empty;
			int buyLimit = goodsItemData.buyLimitCount;
			// Starts at int.MaxValue, so limit type 1 and any type not listed keep the buy button
			// enabled with an empty limit text.
			int canBuyCount = int.MaxValue;
			switch (goodsItemData.buyLimitType)
			{
				case 1:
					break;
				// Types 2, 3 and 4 take the same steps: remaining equals the limit minus the
				// amount already bought. For example, buyLimitCount 5 and buyCount 3 give 2, and
				// the text is formatted with (2, 5). A buyCount of 5 gives 0 and disables the
				// button below.
				case 2:
					canBuyCount = buyLimit - goodsItemData.buyCount;
					limitCount = Lang.GetValue(MoudleName.wishTree, "shop", canBuyCount, buyLimit);
					break;
				case 3:
					canBuyCount = buyLimit - goodsItemData.buyCount;
					limitCount = Lang.GetValue(MoudleName.wishTree, "shop", canBuyCount, buyLimit);
					break;
				case 4:
					canBuyCount = buyLimit - goodsItemData.buyCount;
					limitCount = Lang.GetValue(MoudleName.wishTree, "shop", canBuyCount, buyLimit);
					break;
			}
			m_LabelBuyLimitDesc.text = limitCount;
			this.m_SimpleButtonBuy.isEnabled = canBuyCount > 0;


			// Each price row is shown only when its value is above zero, and its label gets an x
			// prefix, so 3 becomes x3. The Reposition call afterwards lets the table close the
			// gaps left by hidden rows.
			if (goodsItemData.primPrice > 0)
			{
				this.goldLabel.text = "x" + goodsItemData.primPrice;
				this.goldItem.SetActive(true);
			}
			else
			{
			  this.goldItem.SetActive(false);
			}
			if (goodsItemData.costItemId > 0)
			{
				this.silverLabel.text = "x" + goodsItemData.costItemId;
				this.silverItem.SetActive(true);
			}
			else
			{
				this.silverItem.SetActive(false);
			}
			if (goodsItemData.costItemCount > 0)
			{
				this.copperLabel.text = "x" + goodsItemData.costItemCount;
				this.copperItem.SetActive(true);
			}
			else
			{
				this.copperItem.SetActive(false);
			}
			if (uitable != null)
			{
				uitable.Reposition();
			}
			// OnData can run again with different goods, so the type-specific subscription from
			// the previous call is dropped before a new one is added. Without this, a handler
			// would be registered twice or would keep refreshing for a reward this item no longer
			// shows.
			NotificationManager.Instance.UnSubscribe("GC_ITEM_UPDATE", GC_ITEM_UPDATE);
			NotificationManager.Instance.UnSubscribe("GC_HERO_ADD_TO_UPDATE_SHOPS", GC_HERO_ADD_TO_UPDATE_SHOPS);

			if (!string.IsNullOrEmpty(moneyMsgType))
			{
				NotificationManager.Instance.UnSubscribe(moneyMsgType, UpdateMoney);
				moneyMsgType = string.Empty;
			}
			if (type == RewardConstent.RewardType.Currency)
			{
				int prop = RewardManager.Instance.GetCurrencyRoleProperty((RewardConstent.CurrencyRewardType)goodTempalte.ItemId);
				// The message name is the fixed prefix plus the role property number. For example,
				// property 5 gives GC_CHARACTER_PROPERTY_CHANGED5, so only changes to that one
				// currency trigger a refresh.
				moneyMsgType = "GC_CHARACTER_PROPERTY_CHANGED" + prop;
				NotificationManager.Instance.Subscribe(moneyMsgType, UpdateMoney);
			}
			else if (type == RewardConstent.RewardType.Item)
			{
				NotificationManager.Instance.Subscribe("GC_ITEM_UPDATE", GC_ITEM_UPDATE);
			}
			else if (type == RewardConstent.RewardType.Hero)
			{
				NotificationManager.Instance.Subscribe("GC_HERO_ADD_TO_UPDATE_SHOPS", GC_HERO_ADD_TO_UPDATE_SHOPS);
			}
		}

		/// <summary>
		/// Rebuilds the owned-count text from a fresh RewardData for the current template. The
		/// parameter is optional so that GC_ITEM_UPDATE can call this method directly. Unlike
		/// OnData, it has no special case for the apple item ids.
		/// </summary>
		private void UpdateMoney(MessageObject eb = null)
		{
			if (goodTempalte == null)
			{
				return;
			}
			RewardConstent.RewardType type = (RewardConstent.RewardType)goodTempalte.ItemType;
			RewardData rewardData = new RewardData(type, goodTempalte.ItemId, goodsItemData.itemCount);

			bool isFragment = type == RewardConstent.RewardType.ItemFragment
				|| type == RewardConstent.RewardType.HeroFragmet;
			haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad")
								  + (isFragment ? string.Format("{0}/{1}", DataTypeHelper.formatRound(rewardData.HaveCount), rewardData.NeedCount)
								  : DataTypeHelper.formatRound(rewardData.HaveCount));
		}

		private void GC_ITEM_UPDATE(MessageObject eb)
		{
			// The payload is an object array whose second element is the changed item. Only an
			// update for this entry's template item refreshes the label.
			object[] msgValue = (object[])eb.MsgValue;
			CommonItemData itemData = (CommonItemData)msgValue[1];
			if (goodTempalte != null && itemData.templateId == goodTempalte.ItemId)
			{
				UpdateMoney();
			}
		}

		/// <summary>
		/// Refreshes the owned count after hero changes, but only while this entry shows a hero
		/// reward.
		/// </summary>
		private void GC_HERO_ADD_TO_UPDATE_SHOPS(MessageObject msgObj)
		{
			if (goodsItemData == null || goodTempalte == null)
			{
				return;
			}
			if (goodTempalte.ItemType == (int)RewardConstent.RewardType.Hero)
			{
				RewardData rewardData = new RewardData((RewardConstent.RewardType)goodTempalte.ItemType, goodTempalte.ItemId, goodsItemData.itemCount);
				haveCountLabel.text = Lang.GetValue(MoudleName.unique, "haveHad") + DataTypeHelper.formatRound(rewardData.HaveCount);
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Clears the currency subscription through the stored name, then the fixed-name ones,
			// so no handler is left pointing at a destroyed item.
			if (!string.IsNullOrEmpty(moneyMsgType))
			{
				NotificationManager.Instance.UnSubscribe(moneyMsgType, UpdateMoney);
				moneyMsgType = string.Empty;
			}

			NotificationManager.Instance.UnSubscribe("GC_WISH_TREE_PACKAGE_NUMBERS", GC_WISH_TREE_PACKAGE_NUMBERS);
			NotificationManager.Instance.UnSubscribe("GC_ITEM_UPDATE", GC_ITEM_UPDATE);
			NotificationManager.Instance.UnSubscribe("GC_HERO_ADD_TO_UPDATE_SHOPS", GC_HERO_ADD_TO_UPDATE_SHOPS);
		}

		/// <summary>
		/// Checks the three prices in order against the apple counters and stops at the first
		/// shortfall, showing a bubble that names that apple. Only when all three checks pass does
		/// it open the shop purchase window with this entry's goods data.
		/// </summary>
		private void OnBuy(object sender, EventArgs e)
		{
			if (goodsItemData.primPrice > WishTreeLocator.Instance.redApple)
			{
				var itemName = Lang.GetValue(MoudleName.wishTree, "redApple");
				BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.wishTree, "noEnoughApple", itemName));
				return;
			}
			else if (goodsItemData.costItemId > WishTreeLocator.Instance.goldApple)
			{
				var itemName = Lang.GetValue(MoudleName.wishTree, "yellowApple");
				BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.wishTree, "noEnoughApple", itemName));
				return;
			}
			else if (goodsItemData.costItemCount > WishTreeLocator.Instance.copperApple)
			{
				var itemName = Lang.GetValue(MoudleName.wishTree, "blueApple");
				BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.wishTree, "noEnoughApple", itemName));
				return;
			}
			WindowManager.ToggleView(Constant.WindowType.WINDOW_WISHINGTREESHOP, goodsItemData);
		}
	}
}
