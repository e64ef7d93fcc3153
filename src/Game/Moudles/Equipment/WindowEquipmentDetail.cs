/*
 * Shows the detail view for the equipment held in EquipDetailManager. The info panel is always
 * shown, and the Data index chooses the second panel: attributes for 0, or upgrade for any other
 * value, which also receives that index. The attribute panel gets OpenUpgradeEnergy as a callback
 * that switches to the upgrade panel with index 1. Closing is handed back to EquipDetailManager.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Equipment
{
	public class WindowEquipmentDetail : UIWindow
	{
		private UIFuncOpenView funcOpenView;

		private ContentDetailEquipInfo equipInfoContent;

		private ContentDetailUpgrade upgradeContent;

		private ContentDetailAttribute attributeContent;

		private CommonItemData itemData;

		private EquipItemTemplate itemTemplate;

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			equipInfoContent = new ContentDetailEquipInfo(base.FindChild("Content_EquipInfo", null));
			upgradeContent = new ContentDetailUpgrade(base.FindChild("Content_Upgrade", null));
			attributeContent = new ContentDetailAttribute(base.FindChild("Content_Attribute", null));
			IconButton iconButton = this.FindChildComponent<IconButton>("IconButton_Close", null);
			UIView.AddMouseClickEvent(iconButton.gameObject, OnClose);
			funcOpenView = new UIFuncOpenView(this);
			funcOpenView.StartMoniterFuncOpen(new List<int>
			{
				14
			}, false);
			UIModelLocator.Singleton.AddUI("btn_equipdetailclose", new UIPointObject(iconButton.gameObject, OnClose, 0f, false, null, false, false));
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Each content is checked before Destroy, so teardown also works if that content was
			// never created.
			if (equipInfoContent != null)
			{
				equipInfoContent.Destroy();
			}
			if (upgradeContent != null)
			{
				upgradeContent.Destroy();
			}
			if (attributeContent != null)
			{
				attributeContent.Destroy();
			}
		}

		protected override void OnShow()
		{
			base.OnShow();
			// With no Data, the panels keep their previous state; otherwise Data must be a boxed
			// int, or the cast throws.
			if (Data == null)
			{
				return;
			}
			int index = (int)Data;
			// The item and template come from EquipDetailManager rather than from Data, so they
			// must be set there before the window is shown.
			itemData = EquipDetailManager.Singleton.currentItemData;
			itemTemplate = EquipDetailManager.Singleton.currentItemTemplate;
			OnShowContent(index);
		}

		private void OnShowContent(int index)
		{
			equipInfoContent.IsActive = true;
			equipInfoContent.SetData(itemData, itemTemplate);
			// Both optional panels are hidden first so that only the chosen one ends up active.
			attributeContent.IsActive = false;
			upgradeContent.IsActive = false;
			if (index == 0)
			{
				attributeContent.IsActive = true;
				attributeContent.SetData(itemData, itemTemplate, OpenUpgradeEnergy);
			}
			else
			{
				upgradeContent.IsActive = true;
				upgradeContent.SetData(itemData, itemTemplate, index);
			}
		}

		private void OpenUpgradeEnergy()
		{
			OnShowContent(1);
		}

		private void OnClose(object sender, EventArgs e)
		{
			EquipDetailManager.Singleton.CloseDetail();
		}
	}
}
