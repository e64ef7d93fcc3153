/*
 * Shared hero card behind UIHeroItem and UISaleHeroItem. It finds the name, type, country and
 * color widgets plus a TextureModel body, and SetData fills them from a HeroTemplate and optional
 * HeroData. Name color, color sprite and model come from the template. The exception is the player
 * hero wearing an avatar that resolves to a template, which shows the avatar's model instead.
 * Clear also clears the loaded body model.
 */
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class UIHeroBaseItem : ListItem
    {
        private UIPlus nameLabel;
        private UIPlus heroTypeLabel;
        private UISprite countrySprite;
        private UISprite heroColorSprite;
        private TextureModel body;

        public UIHeroBaseItem()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLabel = FindChildComponent<UIPlus>("Label_Name");
            heroTypeLabel = FindChildComponent<UIPlus>("Label_HeroType");
            countrySprite = FindChildComponent<UISprite>("Sprite_Country");
            heroColorSprite = FindChildComponent<UISprite>("Sprite_HeroColor");
            body = new TextureModel(FindChildComponent<UITexture>("Body"));
        }

        public void SetData(HeroData heroData,HeroTemplate heroTemplate,bool isFrag=false )
        {
            // A null template returns and leaves every widget unchanged.
            if (heroTemplate == null)
            {
                return;
            }
            // Without HeroData, GetHeroName gets a property value of 0 and the hero is never
            // treated as the player hero.
            int halId = heroData != null ?   HeroManager.Singleton.GetHeroProperty(heroData, 606) : 0;
            bool isPlayerHero = heroData != null ? HeroManager.Singleton.IsPlayerHero(heroData): false;
            string name = HeroManager.Singleton.GetHeroName(halId, heroTemplate.Name,isPlayerHero);
            // For fragments the name is placed into the localized "fragText" format.
            nameLabel.Text = isFrag ? Lang.GetValue(MoudleName.common, "fragText", (name)) : name;
            nameLabel.Color = ColorType.GetColorByStar(heroTemplate.Star);
            heroTypeLabel.Text = AttackType.GetHeroType(heroTemplate.AtkType);
            countrySprite.spriteName = HeroManager.Singleton.GetHeroCountrySpriteName(heroTemplate.Country);
            heroColorSprite.spriteName = ColorType.GetHeroTextColorByStar(heroTemplate.Star);

            string modelId = heroTemplate.Model;
            // The avatar model applies only when the worn avatar id resolves to a template;
            // otherwise the template's Model stays.
            if (isPlayerHero)
            {
                int avatarId = FashionManager.Singleton.WearAvatarId;
                var avatar = ItemManager.Singleton.GetAvatarItemTemplate(avatarId);
                if (avatar != null)
                {
                    modelId = avatar.ModelId.ToString();
                }
            }
            body.Load(modelId, 0, 1.8f, 0, 1, null);
        }

        public override void Clear()
        {
            base.Clear();
            // The body model is created in OnInitComponents, so Clear relies on init having run.
            body.Clear();
        }
    }
}
