/*
 * Shows one suit piece by avatar item id: its icon, its name tinted by star rating, and a frame
 * sprite chosen by star. An effect sprite animation is turned on and restarted from its first
 * frame when the piece is active. Otherwise the animation is hidden and disabled.
 */
using UnityEngine;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Template.item;

namespace Assets.Scripts.Game.Moudles.Fashion
{
    class UINeedSuitItem : UIView
    {
        private UISprite bgSprite;
        private Image iconImage;
        private UIPlus nameLabel;
        private UISpriteAnimation spriteAnimation;

        public UINeedSuitItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            iconImage = FindChildComponent<Image>("Image_Icon");
            nameLabel = FindChildComponent<UIPlus>("Label_HeroName");
            bgSprite = FindChildComponent<UISprite>("Sprite_Frame");

            //特效
            spriteAnimation = FindChildComponent<UISpriteAnimation>("UIEffect");
        }

        public void SetData(int equipId, bool active)
        {
            // The template lookup is expected to return a template for this id, because its fields
            // are read right away.
            AvatarItemTemplate template = ItemManager.Singleton.GetAvatarItemTemplate(equipId);
            iconImage.Source = ResourcePath.GetItemImage(template.IconId.ToString());
            nameLabel.Text = template.Name;
            nameLabel.Color = ColorType.GetColorByStar(template.Star);
            bgSprite.spriteName = ColorType.GetFrameByStar(template.Star);

            // Both the object and the component are toggled, so an inactive piece neither draws
            // nor advances the animation.
            spriteAnimation.gameObject.SetActive(active);
            spriteAnimation.enabled = active;
            if (active)
            {
                // Resetting before Play makes each activation start the effect from its first
                // frame instead of where it last stopped.
                spriteAnimation.ResetToBeginning();
                spriteAnimation.Play();
            }
        }
    }
}
