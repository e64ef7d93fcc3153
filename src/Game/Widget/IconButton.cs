/*
 * Wraps a button GameObject whose parts are found lazily among its children. On start, a child
 * UIButtonScale is set to shrink to 0.9 on hover and press. isEnable reads and writes the enabled
 * flag of the first child Collider. IconName sets the first child UISprite's sprite, and IsActive
 * mirrors a stored flag onto the GameObject's active state.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    public class IconButton : MonoBehaviour
    {
        private bool mIsActive = false;
        private Collider mcollider = null;
        private UISprite iconSprite = null;

        void Start()
        {
            UIButtonScale uis = base.gameObject.GetComponentInChildren<UIButtonScale>();
            if (uis)
            {
                uis.hover = uis.pressed = new Vector3(0.9f, 0.9f, 0.9f);
            }
        }

        public bool isEnable
        {
            get
            {
                // The collider is looked up on first use and cached; with no collider the button
                // reports disabled and writes are ignored.
                if (mcollider == null)
                {
                    mcollider = base.GetComponentInChildren<Collider>();
                }
                if (mcollider != null)
                {
                    return mcollider.enabled;
                }
                return false;
            }
            set
            {
                if (mcollider == null)
                {
                    mcollider = base.GetComponentInChildren<Collider>();
                }
                if (mcollider != null)
                {
                    mcollider.enabled = value;
                }
            }
        }
        public bool IsActive
        {
            get { return mIsActive; }
            // The flag is only what was last set here; it is not read back from the GameObject, so
            // activating it elsewhere leaves IsActive false.
            set { mIsActive = value; gameObject.SetActive(mIsActive); }
        }
        public string IconName
        {
            set
            {
                if (iconSprite == null)
                {
                    iconSprite = GetComponentInChildren<UISprite>();
                }
                if (iconSprite != null)
                {
                    iconSprite.spriteName = value;
                }
            }
        }

        void OnClick()
        {
            // Clicks are ignored while the collider is disabled.
            if (!isEnable)
            {
                return;
            }
        }
    }
}
