/*
 * Lets the player pick equipment for a wear slot. The static OpenSelectEquipment records the slot
 * and open mode and keeps only items of the requested sub type whose wearIndex is 255. It then
 * opens this window with those items, shows the acquisition path of a default item when none
 * remain, or shows a tip when ItemManager returns no list. OnData sorts and displays the list, and
 * the window hides itself once GC_TEAM_CHANGE_EQUIP_SUCC arrives.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.itemconf;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Equipment
{
	public class WindowEquipmentSelect : UIWindow
	{
		private UIList equipmentList;

		/// <summary>
		/// This field is static so the slot chosen in OpenSelectEquipment can be read through
		/// CurWearIndex independently of any window instance.
		/// </summary>
		private static int curWearIndex;

		private static int openType;

		public static int CurWearIndex
		{
			get
			{
				return curWearIndex;
			}
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			UILabel titleLabel = this.FindChildComponent<UILabel>("Label_Title", null);
			titleLabel.text = Lang.GetValue(MoudleName.equipWindow, "selectTitle", new object[0]);
			AddChildMouseClickEvent("IconButton_Close", OnClose);
			equipmentList = this.FindChildComponent<UIList>("List_Equipment", null);
			equipmentList.Initialize<UISelectEquipItem>(10);
			NotificationManager.Instance.Subscribe("GC_TEAM_CHANGE_EQUIP_SUCC", OnChangeEquipSucc);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			NotificationManager.Instance.UnSubscribe("GC_TEAM_CHANGE_EQUIP_SUCC", OnChangeEquipSucc);
		}

		protected override void OnData()
		{
			base.OnData();
			if (Data == null)
			{
				return;
			}
			// Data must be a List<CommonItemData>; it is sorted in place, so the caller's list is
			// reordered too.
			List<CommonItemData> list = (List<CommonItemData>)Data;
			list.Sort(EquipManager.EquipCompare);
			equipmentList.SetDataProvider(list, true, true);
		}

		public static void OpenSelectEquipment(int type, int wearIndex, int subType)
		{
			openType = type;
			curWearIndex = wearIndex;
			List<CommonItemData> equipmentListByType = ItemManager.Singleton.GetEquipmentListByType(subType);
			// A null result shows the tip and stops, while an empty list or one with no matching
			// items falls through to the default-item path below.
			if (equipmentListByType == null)
			{
				TipManager.Instance.Bubble(Lang.GetValue(MoudleName.equipWindow, "selectTip", new object[0]), null, Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
				return;
			}
			List<CommonItemData> list = new List<CommonItemData>();
			foreach (CommonItemData item in equipmentListByType)
			{
				if (item.wearIndex == 255)
				{
					list.Add(item);
				}
			}
			if (list.Count == 0)
			{
				ItemConfigTemplate itemConfigTemplate = ItemManager.Singleton.GetItemConfigTemplate;
				int index = 0;
				// Sub types 1 to 4 pick the weapon, hat, clothes or necklace default; any other
				// value leaves index 0.
				switch (subType)
				{
				case 1:
					index = itemConfigTemplate.DefaultWeapon;
					break;
				case 2:
					index = itemConfigTemplate.DefaultHat;
					break;
				case 3:
					index = itemConfigTemplate.DefaultClothes;
					break;
				case 4:
					index = itemConfigTemplate.DefaultNecklace;
					break;
				}
				WindowFromWay.ShowFromWay(RewardConstent.RewardType.Item, index, 0);
			}
			else
			{
				// Open type 1 always shows the window, and any other type toggles it; either way,
				// the filtered list is passed as data.
				if (openType == 1)
				{
					WindowManager.ShowWindow(WindowType.WINDOW_EQUIPMENT_SELECT, list, null, 0);
				}
				else
				{
					WindowManager.ToggleView(WindowType.WINDOW_EQUIPMENT_SELECT, list);
				}
			}
		}

		private void OnChangeEquipSucc(MessageObject eb)
		{
			Hide();
		}

		private void OnClose(object sender, EventArgs e)
		{
			Hide();
		}
	}
}
