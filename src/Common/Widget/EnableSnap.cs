/*
 * Keeps an NGUI widget on the same GameObject pixel-perfect. It snaps once each time the component
 * is enabled. In Update mode it also compares the sprite name or texture every frame and snaps
 * again when that reference changes. The cached name and texture are cleared on disable, so a
 * sprite or texture that is already set counts as a change on the first Update after re-enabling.
 */
using UnityEngine;

namespace Assets.Scripts.Common.Widget
{
    public class EnableSnap : MonoBehaviour
    {
        public enum SnapType
        {
            Enable,             //使用的时候Snap
            Update,             //采用Update的方式嗅探图片引用的更新
        }
        public SnapType snapType;
        /// <summary>
        /// Looked up only in OnEnable; if there is no UIWidget here, Update does nothing.
        /// </summary>
        private UIWidget widget;
        private string sname = string.Empty;
        private Texture texture = null;

        private void OnEnable()
        {
            widget = gameObject.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.MakePixelPerfect();
            }
        }

        private void OnDisable()
        {
            sname = string.Empty;
            texture = null;
        }

        private void Update()
        {
            // In Enable mode the only snap is the one made in OnEnable.
            if (snapType == SnapType.Enable) return;
            if (widget != null)
            {
                bool shouldSnap = false;
                if (widget is UISprite)
                {
                    string csname = (widget as UISprite).spriteName;
                    // Comparing with the last name seen makes the snap happen once, on the frame
                    // the name changes, rather than every frame.
                    shouldSnap = sname != csname;
                    sname = csname;
                }
                else if (widget is UITexture)
                {
                    Texture ctexture = (widget as UITexture).mainTexture;
                    shouldSnap = texture != ctexture;
                    texture = ctexture;
                }
                if (shouldSnap)
                {
                    widget.MakePixelPerfect();
                }
            }
        }
    }
}
