/*
 * Sells equipment in bulk, with selection and prices kept in EquipSaleManager. Each show and each
 * sale result runs UpdatePanel, which clears the manager, reloads the sale list and points the
 * manager's refresh callbacks at this window. The star button opens WindowSelectSaleStar and
 * forwards each star choice to the manager. The sale button asks the manager to sell, and
 * GC_SELL_EQUIP_RESULT plays a reward sound before rebuilding the panel.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Equipment
{
	internal class WindowSaleEquipment : UIWindow
	{
		private UIList equipList;

		private SimpleLabel selectCountLabel;

		private SimpleLabel getMoneyLabel;

		private SimpleButton starSelectBtn;

		private SimpleButton saleBtn;

		private static Action<int, bool> sv;

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			equipList = this.FindChildComponent<UIList>("EquipList", null);
			equipList.Initialize<UISaleEquipItem>(10);
			selectCountLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_SelectCount", null);
			getMoneyLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_GetMoney", null);
			starSelectBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Select", null);
			saleBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Sale", null);
			selectCountLabel.Title = Lang.GetValue(MoudleName.sale, "selectCount", new object[0]);
			getMoneyLabel.Title = Lang.GetValue(MoudleName.sale, "saleGetMoney", new object[0]);
			saleBtn.Label = Lang.GetValue(MoudleName.sale, "btnSale", new object[0]);
			starSelectBtn.Label = Lang.GetValue(MoudleName.heroWindow, "qualitySelect", new object[0]);
			UIView.AddMouseClickEvent(starSelectBtn.gameObject, OnSelect);
			UIView.AddMouseClickEvent(saleBtn.gameObject, OnSale);
			AddChildMouseClickEvent("IconButton_Close", OnClose);
			NotificationManager.Instance.Subscribe(NotificationType.GC_SELL_EQUIP_RESULT, GC_SELL_EQUIP_RESULT);
		}

		protected override void OnShow()
		{
			base.OnShow();
			UpdatePanel();
		}

		private void UpdatePanel()
		{
			// Clear runs before the sale list is read, and the labels are refreshed last so they
			// match the reloaded state.
			EquipSaleManager.Singleton.Clear();
			equipList.SetDataProvider(EquipSaleManager.Singleton.GetSaleList, true, true);
			// Plain assignment replaces any earlier callbacks instead of adding to them, so only
			// this window receives them.
			EquipSaleManager.Singleton.OnRefreshPrice = UpdatePrice;
			EquipSaleManager.Singleton.OnRefreshItem = UpdateSelectItem;
			UpdatePrice();
		}

		private void UpdateSelectItem()
		{
			// Rewrites every row with its own data so that selection changes show; an empty list
			// does nothing.
			int row = 0;
			foreach (object datum in equipList.DataProvider)
			{
				equipList.UpdateItemData(row, datum, true);
				row++;
			}
		}

		private void UpdatePrice()
		{
			selectCountLabel.Content = EquipSaleManager.Singleton.TotalSelectCount.ToString();
			getMoneyLabel.Content = EquipSaleManager.Singleton.TotalPrice.ToString();
		}

		private void GC_SELL_EQUIP_RESULT(MessageObject eb)
		{
			AudioManager.Instance.PlayEffectSound(EffectAudioDefine.AudioEffectSoundType.OnReward);
			UpdatePanel();
		}

		private void OnSelect(object sender, EventArgs e)
		{
			// Each star choice and its selected state are forwarded unchanged to EquipSaleManager.
			WindowSelectSaleStar.Select(delegate(int star, bool isSelect)
			{
				EquipSaleManager.Singleton.OnSelectSaleEquip(star, isSelect);
			}, 1);
		}

		private void OnSale(object sender, EventArgs e)
		{
			EquipSaleManager.Singleton.SaleEquip();
		}

		private void OnClose(object sender, EventArgs e)
		{
			WindowManager.CurrentWindow = 2901;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Removes the only subscription made in OnInitComponents.
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_SELL_EQUIP_RESULT, GC_SELL_EQUIP_RESULT);
		}
	}
}
