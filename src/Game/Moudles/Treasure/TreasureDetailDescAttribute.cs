/*
 * One section of the treasure detail view that shows the template's description under a localized
 * title. SetData writes the text and then calls the inherited Refresh.
 */
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Treasure
{
	internal class TreasureDetailDescAttribute : HeroBaseAttribute
	{
		private UILabel descLabel;
		public TreasureDetailDescAttribute(GameObject obj)
		{
			this.ViewRoot = obj;
		}
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			this.titleLabel.text = Lang.GetValue(MoudleName.treasureWindow, "descTitle");
			this.descLabel = base.FindChildComponent<UILabel>("Label_Desc", null);
		}
		public void SetData(TreasureItemTemplate itemTemplate)
		{
			this.descLabel.text = itemTemplate.Desc;
			this.Refresh();
		}
	}
}
