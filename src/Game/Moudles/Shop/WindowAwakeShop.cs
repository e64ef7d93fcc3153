/*
 * Runs the awake exchange shop window, with six slot widgets, currency labels, a countdown to the
 * next automatic refresh and a manual refresh button. OnShow marks AwakeShop as the current shop
 * and requests the list with requestShop. The reply arrives through the shop-refresh notification,
 * where OnUpdateShopList stores goodsList and leftCount, fills the slots, and starts a timer whose
 * completion requests the list again. Buy results update one slot in place by finding its goodsId
 * in goodsList, whose order matches m_ItemList. The notifications and the timer registered here
 * are released in OnDestroy, which also destroys the slots.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;

namespace Assets.Scripts.Game.Moudles.Shop
{
	/// <summary>
	/// 觉醒兑换商店界面
	/// </summary>
	public class WindowAwakeShop : UIWindow
	{
		/// <summary>
		/// Slot widgets bound to children Element0 to Element5. The slot at index i always shows
		/// goodsList[i].
		/// </summary>
		List<AwakeShopItem> m_ItemList;

		SimpleLabel goldLabel;//金币
		SimpleLabel shenhunLabel;//神魂
		IconButton getWayBtn;

		SimpleLabel timeLabel;
		SimpleLabel refreshTimesLabel;
		SimpleLabel refreshCountLabel;
		SimpleButton refreshBtn;

		/// <summary>
		/// Key for the refresh countdown; the same key is passed to TimerManager.Remove in
		/// OnDestroy.
		/// </summary>
		string clockId = "Awake_Shop_Refresh_Time";
		/// <summary>
		/// Starts empty, so a buy result that arrives before the first list matches nothing.
		/// </summary>
		private List<GoodsItemData> goodsList;
		private TimerClock clock;

		/// <summary>
		/// 剩余刷新次数
		/// </summary>
		private int leftCount;

		protected override void OnInitComponents()
		{
			base.OnInitComponents();

			m_ItemList = new List<AwakeShopItem>();

			// Exactly six slots exist; SetItemList iterates the slots, so list entries beyond the
			// sixth are not shown.
			for (int i = 0; i < 6; i++)
			{
				m_ItemList.Add(new AwakeShopItem(FindChild("Element" + i)));
			}

			//备用货币
			shenhunLabel = FindChildComponent<SimpleLabel>("SimpleLabel_ShenHun");
			goldLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Gold");
			getWayBtn = FindChildComponent<IconButton>("IconButton_GetWay");
			timeLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Time");
			refreshTimesLabel = FindChildComponent<SimpleLabel>("SimpleLabel_RefreshTimes");
			refreshCountLabel = FindChildComponent<SimpleLabel>("SimpleLabel_RefreshCount");
			refreshBtn = FindChildComponent<SimpleButton>("SimpleButton_Refresh");
			shenhunLabel.Title = string.Empty;
			shenhunLabel.IconName = MoneyType.GetMoneySpriteName(9);
			goldLabel.Title = string.Empty;
			goldLabel.IconName = MoneyType.GetMoneySpriteName(2);
			refreshBtn.Label = Lang.GetValue(MoudleName.shop, "smBtnRefresh");
			timeLabel.Title = Lang.GetValue(MoudleName.shop, "smNextRefresh");
			refreshTimesLabel.Title = Lang.GetValue(MoudleName.shop, "smRefreshTimes");

			AddMouseClickEvent(getWayBtn.gameObject, OnGetWay);
			AddMouseClickEvent(refreshBtn.gameObject, OnRefresh);

			IconButton closeBtn = FindChildComponent<IconButton>("IconButton_Close");
			AddMouseClickEvent(closeBtn.gameObject, OnClose);

			AddChildMouseClickEvent("IconButton_SelectItem", OnClickSelect);

			// These notifications are shared by all shops, so both handlers drop messages whose
			// shop type is not AwakeShop.
			NotificationManager.Instance.Subscribe(NotificationType.GC_REFRESH_X_SHOP_RESULT, OnUpdateShopList);

			NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);

			// Both gold properties route to UpdateGold, which shows their combined TotalGold
			// rather than either one.
			NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFCHARGE, UpdateGold);
			NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFGIFT, UpdateGold);
			NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_SHEN_SPIRIT, UpdateJiangHun);
			
			goodsList = new List<GoodsItemData>();
			
			UIModelLocator.Singleton.AddUI("btn_specialshopclose", new UIPointObject(closeBtn.gameObject, OnClose, 0, false, null));
		}

		/// <summary>
		/// 界面被打开的时候
		/// </summary>
		protected override void OnShow()
		{
			base.OnShow();

			ShopManager.Singleton.CurrentShopType = ShopType.AwakeShop;
			// The list request only starts the exchange; the slots fill when OnUpdateShopList
			// receives the reply.
			StoreCGMessage.CG_REFRESH_SHOP((int)ShopType.AwakeShop, requestShop);
			// Currency labels are filled here directly because the property notifications fire
			// only on later changes.
			UpdateGold(null);
			UpdateJiangHun(null);
		}
		/// <summary>
		/// requestShop is used by OnShow and by the timer; refreshShop is sent only by the refresh
		/// button.
		/// </summary>
		int requestShop = 1;//请求公会兑换商店物品
		int refreshShop = 2;//刷新公会兑换商店物品

		void OnUpdateShopList(MessageObject eb)
		{
			// Payload layout used here: [0] goods list, [1] refreshes left, [3] next refresh time
			// in milliseconds, and [4] a shop key that ShopManager maps to a shop type.
			object[] param = (object[])eb.MsgValue;
			long refreshTime = (long)param[3];
			string param1 = param[4].ToString();
			int shopType = ShopManager.Singleton.GetShopType(param1);
			if (shopType != (int)ShopType.AwakeShop)
			{
				return;
			}
			goodsList = (List<GoodsItemData>)param[0];
			leftCount = (int)param[1];
			SetLoading(false, 5);
			SetItemList();
			ShopConfigTemplate template = ShopManager.Singleton.GetShopConfigTemplate();
			// Converts milliseconds to whole seconds. For example, a refresh 90,500 ms after
			// server now gives 90.
			int shopTimer = (int)((refreshTime - TimeUtils.GetServerTimeStampNow) / 1000);

			// The old clock's handler is removed first so that one expiry does not trigger
			// CompleteHandler once for every earlier reply.
			if (clock != null)
			{
				clock.OnComplete -= CompleteHandler;
			}
			// A refresh time that is already due or past gives zero or less, so no timer is
			// started and the label is blanked.
			if (shopTimer > 0)
			{
				clock = TimerManager.Instance.Add(clockId, shopTimer);
				clock.OnComplete += CompleteHandler;
				timeLabel.Content = TimeUtils.GetShopRefreshTime(refreshTime);
			}
			else {
				timeLabel.Content = string.Empty;
			}
			refreshTimesLabel.Content = leftCount.ToString();
			// If the player holds the refresh item, the label shows that count out of 1; otherwise
			// it shows the money cost of a refresh.
			int refreshItemCount = ItemManager.Singleton.GetItemCountByTemplateId(template.AwakeRefreshItemId, ItemManager.ItemType.NormalItem);
			if (refreshItemCount > 0)
			{
				refreshCountLabel.Title = Lang.GetValue(MoudleName.shop, "smCurrentCount");
				refreshCountLabel.IconName = string.Empty;
				refreshCountLabel.Content = refreshItemCount + "/1";
			}
			else {
				refreshCountLabel.Title = Lang.GetValue(MoudleName.shop, "smCostYuanbao");
				refreshCountLabel.IconName = MoneyType.GetMoneySpriteName(1);
				refreshCountLabel.Content = template.AwakeRefreshCostMoneyCount.ToString();
			}
		}

		/// <summary>
		/// 购买完成
		/// </summary>
		/// <param name="eb"></param>
		private void GC_BUY_GOODS_RESULT(MessageObject eb)
		{
			object[] msgValue = (object[])eb.MsgValue;
			// Payload indices used here: [0] shop type, [2] the value used to advance buyCount,
			// and [5] goodsId.
			int shopType = (int)msgValue[0];
			if (shopType != (int)ShopType.AwakeShop)
			{
				return;
			}
			int primPrice = (int)msgValue[2];
			int goodsId = (int)msgValue[5];
			GoodsItemData itemData = null;
			int index = 0;
			foreach (GoodsItemData data in goodsList)
			{
				if (data.goodsId == goodsId)
				{
					// buyCount grows by msgValue[2] divided by itemCount using integer division.
					// For example, 10 over itemCount 5 adds 2, which is enough to lock the slot.
					int count = primPrice / data.itemCount;
					data.buyCount += count;
					itemData = data;
					break;
				}
				// index counts the entries before the match, so it names the slot that SetItemList
				// gave this entry.
				index++;
			}
			// With no match, no slot is redrawn.
			if (itemData != null)
			{
				m_ItemList[index].SetData(itemData);
			}
		}

		private void SetItemList()
		{
			int count = goodsList.Count;
			int i = 0;
			foreach (AwakeShopItem item in m_ItemList)
			{
				if (i < count)
				{
					item.IsActive = true;
					item.SetData(goodsList[i]);
				}
				else {
					// Hidden slots keep their old data until a later list fills them again.
					item.IsActive = false;
				}
				i++;
			}
		}

		private void CompleteHandler()
		{
			// When the countdown expires, the list is fetched again with requestShop, and the
			// reply restarts the countdown.
			StoreCGMessage.CG_REFRESH_SHOP((int)ShopType.AwakeShop, requestShop);
		}

		/// <summary>
		/// 更新将魂
		/// </summary>
		/// <param name="eb"></param>
		private void UpdateJiangHun(MessageObject eb = null)
		{
			shenhunLabel.Content = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_SHEN_SPIRIT));
		}

		/// <summary>
		/// 更新元宝
		/// </summary>
		/// <param name="eb"></param>
		private void UpdateGold(MessageObject eb = null)
		{
			goldLabel.Content = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.TotalGold);
		}

		private void OnRefresh(object sender, EventArgs e)
		{
			int playerTotalGold = PlayerModelLocator.Singleton.TotalGold;
			ShopConfigTemplate shopTemplate = ShopManager.Singleton.GetShopConfigTemplate();
			int refreshMeney = shopTemplate.AwakeRefreshCostMoneyCount;
			int refreshItemCount = ItemManager.Singleton.GetItemCountByTemplateId(shopTemplate.AwakeRefreshItemId, ItemManager.ItemType.NormalItem);
			// The count of refreshes left is checked first and comes from the last list reply;
			// when it is zero, only a tip is shown.
			if (leftCount <= 0)
			{
				TipManager.Instance.ReleaseBubble();
				TipManager.Instance.Bubble(Lang.GetValue(MoudleName.shop, "smUseFinish"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
				return;
			}

			// The refresh is blocked only when gold is below the cost and the player also holds no
			// refresh item. Confirming the alert opens the recharge window.
			if (playerTotalGold < refreshMeney && refreshItemCount <= 0)
			{
				TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.shop, "smYuanbaoShort"), ResourcePath.GetCharHalfBody("npc6"), true, delegate(bool isOk)
				{
					if (isOk)
					{
						WindowManager.ToggleView(WindowType.WINDOW_RECHARGE, 1);
					}
			    });
				return;
			}
			StoreCGMessage.CG_REFRESH_SHOP((int)ShopType.AwakeShop, refreshShop);
		}

		private void OnGetWay(object sender, EventArgs e)
		{
			JumpUIManager.Singleton.Jump(-1, WindowType.WINDOW_REFINE, 1);
		}

		private void OnClickSelect(object sender, EventArgs e)
		{
			WindowManager.ToggleView(WindowType.WINDOW_WAKEITEM_SELECT);
		}

		private void OnClose(object sender, EventArgs e)
		{
			Hide();
			// Besides hiding the window, ShopManager is told that the special shop was closed.
			ShopManager.Singleton.CloseSpeicalShop();
		}

		protected override void OnHide()
		{
			base.OnHide();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Stops the countdown by its key so that CompleteHandler cannot send requests after
			// the window is gone.
			TimerManager.Instance.Remove(clockId);
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_REFRESH_X_SHOP_RESULT, OnUpdateShopList);
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
			NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFCHARGE, UpdateGold);
			NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFGIFT, UpdateGold);
			NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_SHEN_SPIRIT, UpdateJiangHun);
			foreach (AwakeShopItem item in m_ItemList)
			{
				item.Destroy();
			}
		}
	}
}
