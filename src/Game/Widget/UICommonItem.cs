/*
 * Sets an item's icon image and frame sprite by name, finding the Image_Icon and Sprite_Frame
 * children on first assignment and reusing them afterwards.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    internal class UICommonItem : MonoBehaviour
    {
        private Image iconImage;

        private UISprite frameSprite;

        public string IconName
        {
            set
            {
                if (iconImage == null)
                {
                    iconImage = ComponentTool.FindChildComponent<Image>("Image_Icon", gameObject);
                }
                // Both setters assume the named child exists; the lookup runs again only while the
                // cached field is null.
                iconImage.Source = value;
            }
        }

        public string FrameName
        {
            set
            {
                if (frameSprite == null)
                {
                    frameSprite = ComponentTool.FindChildComponent<UISprite>("Sprite_Frame", gameObject);
                }
                frameSprite.spriteName = value;
            }
        }
    }
}
