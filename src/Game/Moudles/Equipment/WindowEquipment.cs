/*
 * Shows the equipment bag in two tabs: tab 0 lists equipment along with bag capacity, and tab 1
 * lists equipment fragments. OnInitComponents wires up widgets, buttons and notification handlers,
 * and OnDestroy unsubscribes those handlers. OnShow returns the window to tab 0, recomputes the
 * red-dot flags and resets RefineManager to equipment mode. Server notifications either patch one
 * equipment row in place or rebuild the visible tab through OnChange. The home EQUIP flag turns on
 * whenever the fragment tab flag is showing or RemindFlagManager reports that equipment can be
 * broken.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using static Assets.Scripts.Game.Moudles.Refine.ContentRefine;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Equipment
{
	public class WindowEquipment : UIWindow
	{
		private UIList equipList;

		private UIList fragList;

		private IconButton breakBtn;

		private IconButton saleBtn;

		private ToggleGroup mMenuGroup;

		private SimpleLabel capacityLabel;

		private GameObject capacityObj;

		private UISprite btn0_flag;

		private UISprite btn1_flag;

		private UISprite breakFlag;

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			mMenuGroup = this.FindChildComponent<ToggleGroup>("MenuGroup", null);
			// Buttons are taken in child order, so the first two must be the tabs that match
			// SelectIndex 0 and 1 in OnChange.
			SimpleButton[] componentsInChildren = mMenuGroup.GetComponentsInChildren<SimpleButton>();
			componentsInChildren[0].Label = Lang.GetValue(MoudleName.equipWindow, "equipTitle", new object[0]);
			componentsInChildren[1].Label = Lang.GetValue(MoudleName.equipWindow, "equipFragTitle", new object[0]);
			btn0_flag = this.FindChildComponent<UISprite>("Btn0_flag", null);
			btn1_flag = this.FindChildComponent<UISprite>("Btn1_flag", null);
			// All three flags start hidden; OnShow and the notification handlers decide when they
			// appear.
			btn0_flag.gameObject.SetActive(false);
			btn1_flag.gameObject.SetActive(false);
			breakFlag = this.FindChildComponent<UISprite>("Break_flag", null);
			breakFlag.gameObject.SetActive(false);
			equipList = this.FindChildComponent<UIList>("List_Equipment", null);
			fragList = this.FindChildComponent<UIList>("List_EquipFrag", null);
			capacityLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Capacity", null);
			capacityObj = base.FindChild("Capacity", null);
			capacityLabel.Title = Lang.GetValue(MoudleName.common, "bagSize", new object[0]);
			breakBtn = this.FindChildComponent<IconButton>("IconButton_Break", null);
			saleBtn = this.FindChildComponent<IconButton>("IconButton_Sale", null);
			AddChildMouseClickEvent("IconButton_Close", OnClose);
			UIView.AddMouseClickEvent(breakBtn.gameObject, OnClickBreak);
			UIView.AddMouseClickEvent(saleBtn.gameObject, OnClickSale);
			// Every Subscribe here has a matching UnSubscribe in OnDestroy, and any new
			// subscription needs one there too.
			NotificationManager.Instance.Subscribe("GC_ITEM_UPDATE", OnUpdateBagList);
			NotificationManager.Instance.Subscribe("GC_REMOVE_ITEM", GC_REMOVE_ITEM);
			NotificationManager.Instance.Subscribe("GC_RESET_CAPACITY", UpdateCapacity);
			NotificationManager.Instance.Subscribe("GC_EQUIP_CHIPS", OnCombineSucc);
			NotificationManager.Instance.Subscribe("GC_EQUIP_CHIP_UPDATE", OnCombineSucc);
			NotificationManager.Instance.Subscribe("REFINE_RFRESHVIW", RefreshView);
			// The index is set before OnChange is attached, so this assignment does not rebuild
			// the lists; OnShow does that.
			mMenuGroup.SelectIndex = 0;
			mMenuGroup.OnChange += OnChange;
			equipList.Initialize<UIEquipItem>(10);
			fragList.Initialize<UIEquipFragItem>(10);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			NotificationManager.Instance.UnSubscribe("GC_ITEM_UPDATE", OnUpdateBagList);
			NotificationManager.Instance.UnSubscribe("GC_REMOVE_ITEM", GC_REMOVE_ITEM);
			NotificationManager.Instance.UnSubscribe("GC_EQUIP_CHIPS", OnCombineSucc);
			NotificationManager.Instance.UnSubscribe("GC_EQUIP_CHIP_UPDATE", OnCombineSucc);
			NotificationManager.Instance.UnSubscribe("GC_RESET_CAPACITY", UpdateCapacity);
			NotificationManager.Instance.UnSubscribe("REFINE_RFRESHVIW", RefreshView);
		}

		protected override void OnShow()
		{
			base.OnShow();
			// When tab 0 is already selected, assigning 0 again may not raise the change event, so
			// OnChange is called directly; otherwise, switching the index to 0 lets the group's
			// change event run OnChange.
			if (mMenuGroup.SelectIndex == 0)
			{
				OnChange();
			}
			else
			{
				mMenuGroup.SelectIndex = 0;
			}
			OnChangeChipTapFlagState();
			EquipBreakRemindFlag();
			// RefineManager is cleared and put in equipment mode on every show, before the break
			// button can open the refine view.
			RefineManager.Singleton.Clear();
			RefineManager.Singleton.CurState = RefineType.Equip;
		}

		private void EquipBreakRemindFlag()
		{
			bool remindersOn = PlayerModelLocator.Singleton.OpenRemindFlagFunc();
			if (!remindersOn)
			{
				// With reminders off, the flag keeps whatever visibility it already had.
				return;
			}
			bool canBreak = RemindFlagManager.Singleton.CanEquipBreak();
			if (canBreak && breakFlag != null)
			{
				breakFlag.gameObject.SetActive(true);
			}
			else
			{
				breakFlag.gameObject.SetActive(false);
			}
		}

		private void OnChange()
		{
			// Both lists and the break and sale buttons follow the tab: the equipment list and
			// both buttons show on tab 0, and only the fragment list shows on tab 1.
			equipList.gameObject.SetActive(mMenuGroup.SelectIndex == 0);
			fragList.gameObject.SetActive(!(mMenuGroup.SelectIndex == 0));
			breakBtn.IsActive = (saleBtn.IsActive = (mMenuGroup.SelectIndex == 0));
			if (mMenuGroup.SelectIndex == 0)
			{
				List<CommonItemData> bagItemData = ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Equipment);
				bagItemData.Sort(EquipManager.EquipCompare);
				equipList.SetDataProvider(bagItemData, true, true);
				capacityObj.SetActive(true);
				// Null is passed because UpdateCapacity ignores its message argument.
				UpdateCapacity(null);
				bool canBreak = RemindFlagManager.Singleton.CanEquipBreak();
				// This is the same rule as at the end of OnChangeChipTapFlagState, using the
				// fragment flag as it was last computed there.
				if (btn1_flag.gameObject.activeSelf || canBreak)
				{
					RemindFlagManager.Singleton.OnChangeHomeFuncFlagState(FuncId.EQUIP, true);
				}
				else
				{
					RemindFlagManager.Singleton.OnChangeHomeFuncFlagState(FuncId.EQUIP, false);
				}
			}
			else
			{
				List<EquipChipInfoData> equipChips = ItemModelLocator.Singleton.EquipChips;
				equipChips.Sort(EquipManager.EquipFragCompare);
				fragList.SetDataProvider(equipChips, true, true);
				capacityObj.SetActive(false);
			}
		}

		private void OnCombineSucc(MessageObject eb)
		{
			OnChangeChipTapFlagState();
			OnChange();
		}

		private void OnUpdateBagList(MessageObject eb)
		{
			// MsgValue carries the bag type as a byte at position 0 and the changed item at
			// position 1.
			object[] values = (object[])eb.MsgValue;
			byte bagType = (byte)values[0];
			CommonItemData commonItemData = (CommonItemData)values[1];
			// Only updates for bag type 2 that arrive while tab 0 is selected are handled; all
			// others are ignored.
			if (mMenuGroup.SelectIndex == 0 && bagType == 2)
			{
				int row = 0;
				// This is a linear search by item index. If the changed item sits in row 3, row 3
				// is replaced with fresh data from ItemManager and the search stops; an item that
				// is not in the list changes nothing.
				foreach (CommonItemData datum in equipList.DataProvider)
				{
					if (datum.index == commonItemData.index)
					{
						equipList.UpdateItemData(row, ItemManager.Singleton.GetEquipmentDataByIndex(commonItemData.index), false);
						break;
					}
					row++;
				}
			}
		}

		private void GC_REMOVE_ITEM(MessageObject eb)
		{
			object[] values = (object[])eb.MsgValue;
			byte bagType = (byte)values[0];
			// A removal in bag type 2 rebuilds whichever tab is currently selected instead of
			// patching a single row.
			if (bagType == 2)
			{
				OnChange();
			}
		}

		private void OnChangeChipTapFlagState()
		{
			List<EquipChipInfoData> equipChips = ItemModelLocator.Singleton.EquipChips;
			bool anyCombinable = false;
			// The loop stops at the first fragment whose count reaches its compose count; for
			// example, 30 owned with 30 needed turns the flag on. A fragment without a template
			// returns at once, leaving both flags unchanged.
			foreach (EquipChipInfoData item in equipChips)
			{
				EquipItemTemplate equipItemTemplateById = ItemManager.Singleton.GetEquipItemTemplateById(item.templateId);
				if (equipItemTemplateById == null)
				{
					return;
				}
				if (item.count >= equipItemTemplateById.ComposeNeedCount)
				{
					anyCombinable = true;
					break;
				}
			}
			if (anyCombinable)
			{
				btn1_flag.gameObject.SetActive(true);
			}
			else
			{
				btn1_flag.gameObject.SetActive(false);
			}
			bool canBreak = RemindFlagManager.Singleton.CanEquipBreak();
			if (btn1_flag.gameObject.activeSelf || canBreak)
			{
				RemindFlagManager.Singleton.OnChangeHomeFuncFlagState(FuncId.EQUIP, true);
			}
			else
			{
				RemindFlagManager.Singleton.OnChangeHomeFuncFlagState(FuncId.EQUIP, false);
			}
		}

		private void RefreshView(MessageObject eb)
		{
			if (!base.IsActive)
			{
				return;
			}
		}

		private void UpdateCapacity(MessageObject eb)
		{
			// Shows the owned equipment count over the bag size property; for example, 45 items
			// with size 100 gives "45/100".
			capacityLabel.Content = ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Equipment).Count + "/" + PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_EQUIP_BAG_SIZE);
		}

		private void OnClickBreak(object sender, EventArgs e)
		{
			RefineManager.Singleton.OpenRefine();
		}

		private void OnClickSale(object sender, EventArgs e)
		{
			WindowManager.CurrentWindow = 2905;
		}

		private void OnClose(object sender, EventArgs e)
		{
			Hide();
		}
	}
}
