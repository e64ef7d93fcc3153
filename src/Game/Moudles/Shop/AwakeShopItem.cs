/*
 * Shows one goods slot of the awake exchange shop and sends its purchase request. The window
 * passes a GoodsItemData to SetData, which looks up the goods template and fills the reward icon,
 * the star-coloured name, and the currency icon and price. SetData also grays the buy button and
 * shows the mark sprite. OnClickBuy reads the template and reward data that SetData stored, so it
 * only acts after SetData has succeeded at least once. A mark-success notification is subscribed
 * at init and dropped in OnDestroy, and it re-evaluates only the mark sprite.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Manager;
using UnityEngine;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Widget;
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;

namespace Assets.Scripts.Game.Moudles.Shop
{
	/// <summary>
	/// 觉醒兑换商店物品
	/// </summary>
	public class AwakeShopItem : UIView
	{
		public UIPlus m_LabelName;
		private UIRewardItem rewardItem;
		private SimpleLabel moneyLabel;
		public SimpleButton buyBtn;

		UISprite signSprite;
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			m_LabelName = FindChildComponent<UIPlus>("Label_Name");
			rewardItem = new UIRewardItem(FindChild("ItemIcon").transform, false, true, RewardStyle.Normal, true);
			rewardItem.SetSize(115);
			moneyLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Price");
			moneyLabel.Title = string.Empty;
			buyBtn = FindChildComponent<SimpleButton>("SimpleButton_Buy");
			buyBtn.Label = Lang.GetValue(MoudleName.shop, "btnBuy");
			signSprite = FindChildComponent<UISprite>("Sprite_Sign");
			AddMouseClickEvent(buyBtn.gameObject, OnClickBuy);
			// Each slot subscribes on its own, so every visible slot rechecks its own mark when
			// the notification fires.
			NotificationManager.Instance.Subscribe("GC_HERO_AWAKE_ITEM_MARK_SUCC", GC_HERO_AWAKE_ITEM_MARK_SUCC);
		}

		/// <summary>
		/// Holds the last value passed to SetData, even when that value is null.
		/// </summary>
		GoodsItemData goodsItemData;

		GoodsTemplate goodTempalte;
		RewardData rewardData;
		public AwakeShopItem(GameObject rootObject)
		{
			ViewRoot = rootObject;
		}

		public void SetData(GoodsItemData goodsItemData)
		{
			this.goodsItemData = goodsItemData;
			// A null entry returns before any widget changes, so the slot keeps showing its
			// previous contents.
			if (goodsItemData == null)
			{
				return;
			}
			goodTempalte = ShopManager.Singleton.GetItemTemplateById(goodsItemData.goodsId);
			// An unknown goodsId also returns early, before any widget, rewardData or stored
			// template is touched.
			if (goodTempalte == null)
			{
				return;
			}

			RewardConstent.RewardType rewardType = (RewardConstent.RewardType)goodTempalte.ItemType;

			rewardData = new RewardData(rewardType, goodTempalte.ItemId, goodsItemData.itemCount);
			rewardItem.SetData(rewardType, goodTempalte.ItemId, goodsItemData.itemCount);
			m_LabelName.Text = rewardData.Name;
			m_LabelName.Color = ColorType.GetColorByStar(rewardData.Star);

			moneyLabel.IconName = MoneyType.GetMoneySpriteName(goodTempalte.CurrencyType);
			moneyLabel.Content = goodsItemData.primPrice.ToString();
			// Any buyCount of 1 or more grays and disables the button. For example, buyCount 0
			// leaves it clickable and buyCount 1 locks it.
			bool isBuy = goodsItemData.buyCount >= 1;
			StyleManager.Singleton.SetObjectGray(buyBtn.gameObject, isBuy);
			buyBtn.isEnabled = !isBuy;

			// The mark appears only when the reward type is AwakeItem and the shop model reports
			// that item id as marked; every other reward type hides it.
			bool bSign = (rewardType == RewardConstent.RewardType.AwakeItem) && ShopModelLocator.Instance.IsSignShop(goodTempalte.ItemId);
			signSprite.gameObject.SetActive(bSign);
		}

		private void OnClickBuy(object sender, EventArgs e)
		{
			if (goodTempalte == null)
			{
				return;
			}
			// These two currency types first open a confirmation dialog showing price, name and
			// count. The purchase of quantity 1 is sent only when the player confirms.
			if (goodTempalte.CurrencyType == (int)RewardConstent.CurrencyRewardType.ChargeCoins || goodTempalte.CurrencyType == (int)RewardConstent.CurrencyRewardType.GivenCoins)
			{
				TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.shop, "smBuyTip", goodsItemData.primPrice, rewardData.Name, rewardData.Count), true, delegate(bool isOk)
				{
					if (isOk)
					{
						StoreCGMessage.CG_BUY_GOODS((int)ShopManager.Singleton.CurrentShopType, goodsItemData.goodsId, 1);
					}

				}, null, null, Lang.GetValue(MoudleName.shop, "smBuyTitle"), MoneyType.GetMoneySpriteName(goodTempalte.CurrencyType));
			}
			else {
				// Any other currency sends the purchase at once. The shop type comes from
				// ShopManager.CurrentShopType, which the window sets to AwakeShop on show.
				StoreCGMessage.CG_BUY_GOODS((int)ShopManager.Singleton.CurrentShopType, goodsItemData.goodsId, 1);
			}
		}

		/// <summary>
		/// 觉醒道具标记成功
		/// </summary>
		/// <param name="eb"></param>
		private void GC_HERO_AWAKE_ITEM_MARK_SUCC(MessageObject eb)
		{
			// Applies the same rule as SetData, so a marking change updates the sprite without
			// reloading the whole slot.
			RewardConstent.RewardType rewardType = (RewardConstent.RewardType)goodTempalte.ItemType;
			bool bSign = (rewardType == RewardConstent.RewardType.AwakeItem) && ShopModelLocator.Instance.IsSignShop(goodTempalte.ItemId);
			signSprite.gameObject.SetActive(bSign);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			NotificationManager.Instance.UnSubscribe("GC_HERO_AWAKE_ITEM_MARK_SUCC", GC_HERO_AWAKE_ITEM_MARK_SUCC);
		}
	}
}
