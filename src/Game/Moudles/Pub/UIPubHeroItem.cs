/*
 * Renders one hero template as a row inside a list widget. The constructor loads the row prefab,
 * and OnInitComponents binds the child widgets and a click handler. OnData then fills the widgets
 * from the HeroTemplate given as the row's data. Clicking the row opens the hero detail view for
 * the template bound last.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Widget;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Pub
{
	internal class UIPubHeroItem : ListItem
	{
		private Image iconImage;

		private UISprite heroTypeSprite;

		private UISprite frameSprite;

		private UILabel heroNameLabel;

		private HeroTemplate heroTemplate;

		public UIPubHeroItem()
		{
			base.Load("Pub/UIPubHeroItem", null);
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			this.iconImage = base.FindChildComponent<Image>("Image_Icon", null);
			this.heroTypeSprite = base.FindChildComponent<UISprite>("Sprite_HeroType", null);
			this.heroNameLabel = base.FindChildComponent<UILabel>("Label_HeroName", null);
			this.frameSprite = base.FindChildComponent<UISprite>("Sprite_Frame", null);
			UIView.AddMouseClickEvent(base.ViewRoot, new EventHandler<EventArgs>(this.OnShowHeroDetail));
		}

		protected override void OnData()
		{
			base.OnData();
			// The cast expects the list to supply HeroTemplate items; a null entry hides the row
			// and leaves the widgets with their previous content.
			this.heroTemplate = (HeroTemplate)base.Data;
			base.IsActive = (this.heroTemplate != null);
			if (this.heroTemplate == null)
			{
				return;
			}
			this.iconImage.Source = ResourcePath.GetCharHead(this.heroTemplate.Icon.ToString());
			this.heroTypeSprite.spriteName = HeroManager.Singleton.GetHeroAtkTypeName(this.heroTemplate.AtkType);
			// The star value picks both the name color and the frame sprite, so the two always
			// match.
			this.heroNameLabel.text = ColorType.GetColorByStar(this.heroTemplate.Star, this.heroTemplate.Name, false);
			this.frameSprite.spriteName = ColorType.GetFrameByStar(this.heroTemplate.Star);
		}

		private void OnShowHeroDetail(object sender, EventArgs e)
		{
			HeroDetailManager.Singleton.OpenHeroDetail(null, this.heroTemplate.Id, 0, false, false, false);
		}
	}
}
