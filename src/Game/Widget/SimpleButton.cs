using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    /// <summary>
    /// A button made of a child ToggleButton (its skin sprite and the BoxCollider that receives
    /// clicks, where UIView.AddMouseClickEvent puts the handler) and a child UILabel for the text.
    /// Disabling turns the collider off, so clicks stop reaching the handlers.
    /// </summary>
    public class SimpleButton : SkinAbleBehaviour
    {
        private UILabel mLabel;
        private ToggleButton mButton;

        /// <summary>
        /// Free value the owning view keeps with the button (for example an add/change state).
        /// </summary>
        public short State { get; set; }

        private UILabel LabelWidget
        {
            get
            {
                if (mLabel == null)
                {
                    UILabel[] labels = GetComponentsInChildren<UILabel>(true);
                    mLabel = labels.Length > 0 ? labels[0] : null;
                }
                return mLabel;
            }
        }

        private ToggleButton Button
        {
            get
            {
                if (mButton == null)
                {
                    ToggleButton[] buttons = GetComponentsInChildren<ToggleButton>(true);
                    mButton = buttons.Length > 0 ? buttons[0] : null;
                }
                return mButton;
            }
        }

        public string Label
        {
            get { return LabelWidget != null ? LabelWidget.text : string.Empty; }
            set
            {
                if (LabelWidget != null)
                {
                    LabelWidget.text = value;
                }
            }
        }

        /// <summary>
        /// The child ToggleButton's enabled state (its collider), which also greys its skin.
        /// Without one, the first BoxCollider in the children is used.
        /// </summary>
        public bool isEnabled
        {
            get
            {
                if (Button != null)
                {
                    return Button.isEnabled;
                }
                BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>(true);
                return colliders.Length > 0 && colliders[0].enabled;
            }
            set
            {
                if (Button != null)
                {
                    Button.isEnabled = value;
                    return;
                }
                BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>(true);
                if (colliders.Length > 0)
                {
                    colliders[0].enabled = value;
                }
            }
        }

        public bool IsActive
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        /// <summary>
        /// Sets the width of the skin sprite.
        /// </summary>
        public override int Width
        {
            set
            {
                base.Width = value;
                if (Button != null && Button.SkinTarget != null)
                {
                    Button.SkinTarget.width = value;
                }
            }
        }

        public void SetNormalSkinSprite(string name)
        {
            if (Button != null)
            {
                Button.SetNormalSkinSprite(name);
            }
        }

        public void SetPressedSkinSprite(string name)
        {
            if (Button != null)
            {
                Button.SetPressedSkinSprite(name);
            }
        }
    }
}
