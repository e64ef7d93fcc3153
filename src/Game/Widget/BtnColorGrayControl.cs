using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    /// <summary>
    /// Greys a button or item when disabled (StyleManager.SetObjectGray on the object and its
    /// children) and, while DisableCollider is true, also turns its collider off so clicks stop.
    /// </summary>
    public class BtnColorGrayControl : MonoBehaviour
    {
        public bool DisableCollider = true;

        private bool mIsEnabled = true;

        public bool IsEnabled
        {
            get { return mIsEnabled; }
            set
            {
                mIsEnabled = value;
                StyleManager.Singleton.SetObjectGray(gameObject, !value);
                if (DisableCollider)
                {
                    SetBoxCollider(value);
                }
            }
        }

        /// <summary>
        /// Back to the enabled, ungreyed state.
        /// </summary>
        public void Reset()
        {
            IsEnabled = true;
        }

        /// <summary>
        /// The object's own BoxCollider, or else the first one in its children (the one click
        /// handlers are put on).
        /// </summary>
        public void SetBoxCollider(bool enabled)
        {
            BoxCollider box = GetComponent<BoxCollider>();
            if (box == null)
            {
                BoxCollider[] boxes = GetComponentsInChildren<BoxCollider>(true);
                box = boxes.Length > 0 ? boxes[0] : null;
            }
            if (box != null)
            {
                box.enabled = enabled;
            }
        }
    }
}
