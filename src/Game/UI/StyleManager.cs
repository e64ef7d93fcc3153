/*
 * Applies named styles from the CSS class to UILabel and UISprite widgets, and greys out object
 * hierarchies. The style name is looked up by reflection as a public field of CSS. StyleSheet
 * parses that field's string value, and the parsed type decides whether a label or a sprite gets
 * styled. StyleManager exposes one shared UIStyleModle through a static singleton, and
 * DropInstance sets that singleton to null.
 */
using System;
using UnityEngine;
using System.Reflection;

namespace Assets.Scripts.Game.UI
{
    public class UIStyleModle
    {
        CSS.Styles Name;
        UnityEngine.Object Target;
        string Type;

        /// <summary>
        /// Stores the type, style and target, replacing the ones from any earlier call, and applies
        /// them at once.
        /// </summary>
        public void ResetStype(string type, CSS.Styles style, UnityEngine.Object target)
        {
            Name = style;
            Target = target;
            Type = type;
            UpdateStyle();
        }

        void UpdateStyle()
        {
            StyleSheet ss = new StyleSheet();
            ss.type = Type;
            string strName = Name.ToString();
            // The enum member named None means no style, so nothing changes.
            if (strName != "None")
            {
                CSS CSS = new CSS();
                // Both static and instance flags are passed so the field is found whichever kind
                // it is. A CSS instance is created so an instance field can be read.
                System.Reflection.FieldInfo field =
                    CSS.GetType().GetField(strName,
                    BindingFlags.Static
                    | BindingFlags.Instance
                    | BindingFlags.Public);

                if (field != null)
                {
                    ss.ParseFromStyleString((string)field.GetValue(CSS));
                    // ParseFromStyleString overwrites the type set above, so the style string's
                    // own type picks the branch and an unmatched type does nothing. Target must be
                    // the widget type that matches, or the cast throws.
                    switch (ss.type)
                    {
                        case "label":
                            SetUIStyle(ss, (UILabel)Target);
                            break;
                        case "sprite":
                            SetSpriteStyle(ss, (UISprite)Target);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike StyleSheet.SetUIStyle, this copies the gradient colours even when the gradient is
        /// off.
        /// </summary>
        void SetUIStyle(StyleSheet css, UILabel label)
        {
            label.color = css.color;
            label.effectStyle = css.effectStyle;
            label.effectColor = css.effectColor;
            label.applyGradient = css.gradient;
            label.gradientTop = css.topColor;
            label.gradientBottom = css.bottomColor;
        }

        void SetSpriteStyle(StyleSheet css, UISprite sprite)
        {
            sprite.color = css.color;
        }
    }

    public class StyleManager
    {
        //UIModle设置
        private UIStyleModle m_UIModel = new UIStyleModle();

        StyleManager()
        {

        }
        private static StyleManager sInstance = new StyleManager();
        public static StyleManager Singleton
        {
            get
            {
                return sInstance;
            }
        }
        public static void DropInstance()
        {
            sInstance = null;
        }

        public void ResetLabelStyle(CSS.Styles style, UnityEngine.Object target)
        {
            m_UIModel.ResetStype("label", style, target);
        }
        public void SetObjectGray(GameObject obj, bool isGray)
        {
            // Passing true includes inactive children too.
            UISprite[] uilist = obj.GetComponentsInChildren<UISprite>(true);
            foreach (UISprite each in uilist)
            {
                Color cor = each.color;
                // Only the red channel changes, to 0 when grey and 1 otherwise. Green, blue and
                // alpha keep their values.
                cor.r = isGray ? 0 : 1;
                each.color = cor;
            }

            UITexture[] texlist = obj.GetComponentsInChildren<UITexture>(true);
            foreach (UITexture each in texlist)
            {
                Color cor = each.color;
                cor.r = isGray ? 0 : 1;
                each.color = cor;
            }
        }
    }
}
