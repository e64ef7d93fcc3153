/*
 * Shows one hero slot as a portrait with a star-colored frame, and opens that hero's detail view
 * when the portrait is clicked. SetData must run before a click so that the stored id belongs to
 * the hero on display.
 */
namespace Assets.Scripts.Game.Moudles.Plunder
{
    using System;

    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Template.Hero;
    using Assets.Scripts.Game.Widget;

    using UnityEngine;

    internal class HeroItem : UIView
    {
        private Image itemImage;
        private UISprite frameSprite;
        private int heroId;

        public HeroItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            itemImage = FindChildComponent<Image>("Image_Item");
            frameSprite = FindChildComponent<UISprite>("Sprite_ItemBg");
            AddChildMouseClickEvent("Image_Item", OnShowHeroInfo);
        }

        internal void SetData(HeroTemplate heroTemplate)
        {
            // A null template leaves the previous icon, frame and id in place.
            if (heroTemplate == null)
            {
                return;
            }
            itemImage.Source = ResourcePath.GetCharHead(heroTemplate.Icon.ToString());
            frameSprite.spriteName = ColorType.GetFrameByStar(heroTemplate.Star);
            heroId = heroTemplate.Id;
        }

        void OnShowHeroInfo(object sender, EventArgs e)
        {
            // Uses the id saved by the last SetData; before any call it is still 0.
            HeroDetailManager.Singleton.OpenHeroDetail(null, heroId);
        }
    }
}
