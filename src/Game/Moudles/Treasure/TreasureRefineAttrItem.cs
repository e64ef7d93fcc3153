/*
 * One refine-bonus row with a name label and a value label. SetData writes already formatted
 * strings, which TreasureDetailRefineAttribute builds with PropertiesType.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Treasure
{
	internal class TreasureRefineAttrItem : UIView
	{
		private UILabel nameLabel;
		private UILabel valueLabel;
		public TreasureRefineAttrItem(GameObject obj)
		{
			this.ViewRoot = obj;
		}
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			this.nameLabel = base.FindChildComponent<UILabel>("Label_AttrName", null);
			this.valueLabel = base.FindChildComponent<UILabel>("Label_AttrValue", null);
		}
		public void SetData(string attrName, string attrValue)
		{
			this.nameLabel.text = attrName;
			this.valueLabel.text = attrValue;
		}
	}
}
