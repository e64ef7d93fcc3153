/*
 * Fills one suit-piece slot with the item's icon, its name coloured by star and its star frame. A
 * looping effect plays only when the piece is worn.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Equipment
{
    class EquipIconAttrItem : UIView
    {
        private UISprite bgSprite;
        private Image iconImage;
        private UIPlus nameLabel;        
        private UISpriteAnimation spriteAnimation;
        public EquipIconAttrItem(UnityEngine.GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            iconImage = FindChildComponent<Image>("Image_Icon");
            nameLabel = FindChildComponent<UIPlus>("Label_EquipName");
            bgSprite = FindChildComponent<UISprite>("Sprite_ItemBg"); 
            spriteAnimation = FindChildComponent<UISpriteAnimation>("UIEffect");
        }
        /// <summary>
        /// isWear both shows the effect object and enables its animation component. Unworn slots
        /// have the effect hidden and stopped.
        /// </summary>
        public void SetData(EquipItemTemplate itemTemplate, bool isWear)
        {
            iconImage.Source = ResourcePath.GetItemImage(itemTemplate.IconId.ToString());
            nameLabel.Text = itemTemplate.Name;
            nameLabel.Color = ColorType.GetColorByStar(itemTemplate.Star);
            bgSprite.spriteName = ColorType.GetFrameByStar(itemTemplate.Star);
            spriteAnimation.gameObject.SetActive(isWear);
            spriteAnimation.enabled = isWear;
            if (isWear)
            {
                // Rewinding before Play restarts the effect from its first frame each time the
                // slot is refilled.
                spriteAnimation.ResetToBeginning();
                spriteAnimation.Play();
            }
        }
    }
}
