/*
 * Detail section that shows a treasure's level as level/MaxLvl, plus up to two attribute bonuses
 * that TreasureManager returns for that level, one bonus per row.
 */
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Treasure
{
	internal class TreasureDetailLevelAttribute : HeroBaseAttribute
	{
		private UILabel levelTitleLabel;
		private UILabel leveLabel;
		private List<TreasureLevelAttrItem> itemList;
		public TreasureDetailLevelAttribute(GameObject obj)
		{
			this.ViewRoot = obj;
		}
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			this.titleLabel.text = Lang.GetValue(MoudleName.equipWindow, "levelTitle");
			this.levelTitleLabel = base.FindChildComponent<UILabel>("Label_LevelTitle", null);
			this.leveLabel = base.FindChildComponent<UILabel>("Label_Level", null);
			this.levelTitleLabel.text = Lang.GetValue(MoudleName.equipWindow, "upTitle");
			this.itemList = new List<TreasureLevelAttrItem>();
			for (int i = 1; i <= 2; i++)
			{
				TreasureLevelAttrItem treasureLevelAttrItem = new TreasureLevelAttrItem(base.FindChild("AttrAdd" + i, null));
				this.itemList.Add(treasureLevelAttrItem);
			}
		}
		public void SetData(CommonItemData itemData, TreasureItemTemplate itemTemplate)
		{
			// No item data is treated as level 1, so a template alone can still be shown.
			int level = (itemData == null) ? 1 : itemData.level;
			this.leveLabel.text = string.Format("{0}/{1}", level, itemTemplate.MaxLvl);
			Dictionary<int, double> treasureLevelAttrs = TreasureManager.Singleton.GetTreasureLevelAttrs(level, itemTemplate);
			int index = 0;
			int count = this.itemList.Count;
			// Fills rows in enumeration order and drops entries past the last row; the while loop
			// then hides any unused rows. Example: one bonus shows row 0 and hides row 1, while
			// three bonuses fill both rows and the third is not shown.
			foreach (KeyValuePair<int, double> current in treasureLevelAttrs)
			{
				if (index < count)
				{
					TreasureLevelAttrItem treasureLevelAttrItem = this.itemList[index];
					treasureLevelAttrItem.IsActive = true;
					treasureLevelAttrItem.SetData(PropertiesType.GetNameByKey(current.Key), PropertiesType.GetAttrValue(current.Key, current.Value, false));
				}
				index++;
			}
			while (index < count)
			{
				TreasureLevelAttrItem treasureLevelAttrItem2 = this.itemList[index];
				treasureLevelAttrItem2.IsActive = false;
				index++;
			}
		}
	}
}
