/*
 * Detail section that shows a treasure's refine level as washLevel/MaxJlLvl, plus up to two refine
 * bonuses that TreasureManager returns for that level, one bonus per row.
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
	internal class TreasureDetailRefineAttribute : HeroBaseAttribute
	{
		private UILabel refineTitleLabel;
		private UILabel leveLabel;
		private List<TreasureRefineAttrItem> itemList;
		public TreasureDetailRefineAttribute(GameObject obj)
		{
			this.ViewRoot = obj;
		}
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			this.titleLabel.text = Lang.GetValue(MoudleName.equipWindow, "refineTitle");
			this.refineTitleLabel = base.FindChildComponent<UILabel>("Label_RefineTitle", null);
			this.refineTitleLabel.text = Lang.GetValue(MoudleName.equipWindow, "refineLevelTitle");
			this.leveLabel = base.FindChildComponent<UILabel>("Label_RefineLevel", null);
			this.itemList = new List<TreasureRefineAttrItem>();
			for (int i = 1; i <= 2; i++)
			{
				TreasureRefineAttrItem treasureRefineAttrItem = new TreasureRefineAttrItem(base.FindChild("AttrAdd" + i, null));
				this.itemList.Add(treasureRefineAttrItem);
			}
		}
		public void SetData(CommonItemData itemData, TreasureItemTemplate itemTemplate)
		{
			// No item data is treated as refine level 0, the unrefined state.
			int washLevel = (itemData == null) ? 0 : itemData.washLevel;
			this.leveLabel.text = string.Format("{0}/{1}", washLevel, itemTemplate.MaxJlLvl);
			Dictionary<int, double> treasureRefineAttrs = TreasureManager.Singleton.GetTreasureRefineAttrs(washLevel, itemTemplate);
			int index = 0;
			int count = this.itemList.Count;
			// Rows are filled in enumeration order up to the row count. Extra entries are skipped
			// but still counted, so the while loop only hides rows left empty. Example: an empty
			// bonus set hides both rows.
			foreach (KeyValuePair<int, double> current in treasureRefineAttrs)
			{
				if (index < count)
				{
					TreasureRefineAttrItem treasureRefineAttrItem = this.itemList[index];
					treasureRefineAttrItem.IsActive = true;
					treasureRefineAttrItem.SetData(PropertiesType.GetNameByKey(current.Key), PropertiesType.GetAttrValue(current.Key, current.Value, false));
				}
				index++;
			}
			while (index < count)
			{
				TreasureRefineAttrItem treasureRefineAttrItem2 = this.itemList[index];
				treasureRefineAttrItem2.IsActive = false;
				index++;
			}
		}
	}
}
