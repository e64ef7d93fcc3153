/*
 * Shows a button whose selected state, together with an enabled state held by the object's
 * Collider, picks the sprite name, size and label style drawn on SkinTarget. Input arrives as NGUI
 * press and click messages: ungrouped buttons (GroupIndex below 0) follow the press, group 0 flips
 * on click, and positive groups only latch to selected. Every real change of IsSelected redraws
 * through Refresh and then raises OnChange, which ToggleGroup listens to so it can keep a single
 * selection. Refresh gives any selected button the pressed look, otherwise the normal or disabled
 * look, and grays the object only when it is disabled and unselected.
 */
using System;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.UI.Event;
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    /// <summary>
    /// 一个按钮带有选中状态，改变目标Sprite上名字的图片
    /// 如果target==null，无图片显示
    /// </summary>
    [AddComponentMenu("NGUI/Simple/Toggle Button")]
    public class ToggleButton : UIWidgetContainer
    {
        /// <summary>
        /// Raised only when IsSelected actually changes, after Refresh has redrawn, so handlers
        /// already see the new look.
        /// </summary>
        public event Action<ToggleButton> OnChange;

        /// <summary>
        /// When null, Refresh does nothing: no sprite, size, label style or graying is applied.
        /// </summary>
        public UISprite SkinTarget;

        public string NormalSkinSprite;

        public string PressedSkinSprite;

        public string DisabledSkinSprite;

        public UIWidget.Pivot spritePivot = UIWidget.Pivot.Center;

        //调整target的大小
        public Vector2 NormalSpriteSize = Vector2.zero;

        /// <summary>
        /// A zero vector keeps whatever width and height SkinTarget already has; other sizes are
        /// truncated to whole pixels.
        /// </summary>
        public Vector2 PressedSpriteSize = Vector2.zero;

        public Vector2 DisabledSpriteSize = Vector2.zero;

        /// <summary>
        /// A style whose integer value is 0 makes the matching Set method leave the label's style
        /// alone.
        /// </summary>
        public CSS.Styles NormalColor = CSS.Styles.STYLE_BUTTON_GREEN_Label;

        public CSS.Styles PressedColor = CSS.Styles.STYLE_BUTTON_GREEN_Label;

        public CSS.Styles DisabledColor = CSS.Styles.STYLE_GRAY_Label;

        /// <summary>
        /// 按钮分组，-1为不分，0为可以和其它不分组按钮一起选中,
        /// 值相同的为一个组，点击组内的一个按钮会切换组内的按钮为选中状态
        /// </summary>
        public int GroupIndex = -1;

        /// <summary>
        /// Each skin setter stores the name and redraws at once, so a change to the current state's
        /// sprite shows immediately.
        /// </summary>
        public void SetNormalSkinSprite(string name)
        {
            this.NormalSkinSprite = name;
            this.Refresh();
        }

        public void SetPressedSkinSprite(string name)
        {
            this.PressedSkinSprite = name;
            this.Refresh();
        }

        public void SetDisabledSkinSprite(string name)
        {
            this.DisabledSkinSprite = name;
            this.Refresh();
        }

        /// <summary>
        /// Enabled state lives on the GameObject's Collider; with no Collider the button reads as
        /// disabled and setting the value does nothing.
        /// </summary>
        public bool isEnabled
        {
            set
            {
                Collider col = gameObject.GetComponent<Collider>();
                if (!col)
                {
                    return;
                }

                if (col.enabled != value)
                {
                    col.enabled = value;
                    Refresh();
                }
            }

            get
            {
                Collider col = gameObject.GetComponent<Collider>();
                return col && col.enabled;
            }
        }

        private bool mIsSelected;

        public bool mIsNeedRefresh = false;

        /// <summary>
        /// First UILabel under this object, looked up lazily by the Set methods and kept once
        /// found.
        /// </summary>
        private UILabel targetLabel;

        public bool IsSelected
        {
            set
            {
                // Assigning the current value is ignored, so there is no redraw and no event.
                if (mIsSelected != value)
                {
                    mIsSelected = value;
                    Refresh();
                    if (OnChange != null)
                    {

                        OnChange(this);
                    }
                }
            }
            get { return mIsSelected; }
        }

        void Start()
        {
            var scale = gameObject.GetComponentInChildren<UIButtonScale>();
            if (scale)
            {
                // Shrinks hover and pressed scale to 0.9 on the first UIButtonScale found on this
                // object or its children.
                scale.hover = scale.pressed = new Vector3(0.9f, 0.9f, 0.9f);
            }
            Refresh();
        }

        void OnEnable()
        {
            // Redraws on each re-enable so a state changed while inactive is shown.
            if (SkinTarget != null)
            {
                Refresh();
            }
        }

        void OnPress(bool pressed)
        {
            if (isEnabled)
            {
                // Only ungrouped buttons follow the press: selected while held, deselected on
                // release.
                if (GroupIndex < 0) IsSelected = pressed;
            }
        }

        private void OnClick()
        {
            if (!isEnabled)
            {
                return;
            }
            // For GroupIndex 0 a click flips the state; for a positive group it only selects, so
            // clicking an already selected grouped button keeps it selected; below 0 the click
            // changes nothing, since OnPress already handled it.
            switch (GroupIndex)
            {
                case 0:// 不分组直接按反选
                    IsSelected = !IsSelected;
                    break;
                default:
                    if (GroupIndex > 0)
                    {// 为分组按钮，只允许按下状态
                        if (!IsSelected)
                        {
                            IsSelected = true;
                        }
                    }
                    break;
            }

            // The click sound is skipped when a UIMouseClick child exists.
            var mouseClick = gameObject.GetComponentInChildren<UIMouseClick>();
            if (mouseClick == null)
                AudioManager.Instance.PlayUISound(UISoundAudioDefine.AudioUISoundType.OnClick);
        }

        public virtual void Refresh()
        {
            if (SkinTarget != null)
            {
                SkinTarget.pivot = this.spritePivot;
                // Selection takes priority over enabled state: a disabled but selected button
                // shows the pressed look and is not grayed.
                if (IsSelected)
                {
                    SetPressed();
                }
                else
                {
                    if (isEnabled)
                    {
                        SetNormal();
                    }
                    else
                    {
                        SetDisabled();
                    }
                }
                StyleManager.Singleton.SetObjectGray(gameObject, !isEnabled && !IsSelected);
            }
        }

        public void SetNormal()
        {
            SkinTarget.spriteName = NormalSkinSprite;
            if (NormalSpriteSize != Vector2.zero)
            {
                SkinTarget.width = (int)NormalSpriteSize.x;
                SkinTarget.height = (int)NormalSpriteSize.y;
            }

            if (targetLabel == null)
            {
                targetLabel = GetComponentInChildren<UILabel>();
            }

            // Without a child label, or with a zero style, only the sprite changes.
            if (targetLabel == null || (int)NormalColor == 0)
            {
                return;
            }
            StyleManager.Singleton.ResetLabelStyle(this.NormalColor, targetLabel);
        }

        public void SetPressed()
        {
            // Only a null PressedSkinSprite falls back to the normal sprite name.
            SkinTarget.spriteName = PressedSkinSprite ?? NormalSkinSprite;
            if (PressedSpriteSize != Vector2.zero)
            {
                SkinTarget.width = (int)PressedSpriteSize.x;
                SkinTarget.height = (int)PressedSpriteSize.y;
            }

            if (targetLabel == null)
            {
                targetLabel = GetComponentInChildren<UILabel>();
            }

            if (targetLabel == null || (int)PressedColor == 0)
            {
                return;
            }
            StyleManager.Singleton.ResetLabelStyle(this.PressedColor, targetLabel);
        }

        public void SetDisabled()
        {
            // Same fallback as SetPressed: a null disabled sprite uses the normal one.
            SkinTarget.spriteName = DisabledSkinSprite ?? NormalSkinSprite;
            if (DisabledSpriteSize != Vector2.zero)
            {
                SkinTarget.width = (int)DisabledSpriteSize.x;
                SkinTarget.height = (int)DisabledSpriteSize.y;
            }

            if (targetLabel == null)
            {
                targetLabel = GetComponentInChildren<UILabel>();
            }

            if (targetLabel == null || (int)DisabledColor == 0)
            {
                return;
            }
            StyleManager.Singleton.ResetLabelStyle(this.DisabledColor, targetLabel);
        }
    }
}
