/*
 * List entry that shows a treasure template: its name coloured by star, its bracketed equipment
 * type, quality text, its icon and a frame chosen by star.
 */
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Treasure
{
	internal class UITreasureBaseItem : ListItem
	{
		private UISprite newSprite;
		private UIPlus nameLabel;
		private UIPlus equipTypeLabel;
		private UILabel qualityLabel;
		private Image iconImage;
		private UISprite frameSprite;
		/// <summary>
		/// Write-only: it just shows or hides the new-marker sprite.
		/// </summary>
		public bool IsNew
		{
			set
			{
				this.newSprite.gameObject.SetActive(value);
			}
		}
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			this.newSprite = base.FindChildComponent<UISprite>("Sprite_NewIcon", null);
			this.nameLabel = base.FindChildComponent<UIPlus>("Label_Name", null);
			this.equipTypeLabel = base.FindChildComponent<UIPlus>("Label_EquipType", null);
			this.qualityLabel = base.FindChildComponent<UILabel>("Label_Quality", null);
			this.iconImage = base.FindChildComponent<Image>("Image_Icon", null);
			this.frameSprite = base.FindChildComponent<UISprite>("Sprite_Frame", null);
		}
		public void SetData(TreasureItemTemplate itemTemplate)
		{
			// A null template leaves the entry showing its previous contents.
			if (itemTemplate == null)
			{
				return;
			}
			this.nameLabel.Color = ColorType.GetColorByStar(itemTemplate.Star);
			this.nameLabel.Text = itemTemplate.Name;
			this.equipTypeLabel.Text = string.Format("【{0}】", EquipType.GetEquipNameBySubType(itemTemplate.SubType));
			this.qualityLabel.text = Lang.GetValue(MoudleName.equipWindow, "equipStarCount", new object[]
			{
				itemTemplate.Quality.ToString()
			});
			this.iconImage.Source = ResourcePath.GetItemImage(itemTemplate.IconId.ToString());
			this.frameSprite.spriteName = ColorType.GetFrameByStar(itemTemplate.Star);
			// Filling the entry always clears the new marker, so a caller that wants it must set
			// IsNew afterwards.
			this.IsNew = false;
		}
	}
}
