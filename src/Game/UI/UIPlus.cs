/*
 * Adds localization and styling to a label. UIPlus sits on a game object, translates its Key
 * through Lang when it starts, and applies a named CSS style through StyleSheet. StyleSheet
 * converts a style between its typed fields and a serialized string. In that string each colour is
 * four comma-separated invariant-culture floats and the effect is an integer. UpdateStyle finds
 * the style string by reflecting on a CSS field named after the style.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Utils.Text;
using System;
using System.Globalization;
using UnityEngine;

namespace Assets.Scripts.Game.UI
{
    public class UIPlus : MonoBehaviour
    {
        public CSS.Styles Name;
        public MoudleName ModName;
        /// <summary>
        /// Starts as null and is filled from the object's components by the first Text or FontSize
        /// set, then reused.
        /// </summary>
        UILabel currentLabel;
        public CSSFontSize SizeType = CSSFontSize.None;
        public string Key = string.Empty;
        public UISoundAudioDefine.AudioUISoundType SoundType = UISoundAudioDefine.AudioUISoundType.Default;

        public string Text
        {
            set
            {
                if (this.currentLabel == null)
                {
                    this.currentLabel = this.gameObject.GetComponent<UILabel>();
                }
                // Setting Text does nothing if the object has no UILabel.
                if (this.currentLabel != null)
                {
                    this.currentLabel.text = value;
                }
            }
        }

        void Start()
        {
            // Start applies the Name style only when SizeType is not None, even though UpdateStyle
            // itself reads only Name.
            if (SizeType != CSSFontSize.None)
            {
                StyleSheet.UpdateStyle(this);
            }
            //自动翻译
            string value = Lang.GetValue(this.ModName, this.Key);
            // Lang returns the key when it has no text, so an untranslated key shows up as the key
            // itself. Only an empty result leaves the label unchanged.
            if (!string.IsNullOrEmpty(value))
            {
                this.Text = value;
            }
        }

        public CSS.Styles Color
        {
            set
            {
                // The new style is stored and applied at once, so later UpdateStyle calls reuse
                // it.
                Name = value;
                StyleSheet.UpdateStyle(this);
            }
        }

        public int FontSize
        {
            set
            {
                if (this.currentLabel == null)
                {
                    this.currentLabel = this.gameObject.GetComponent<UILabel>();
                }
                // Requires a UILabel on the object. Unlike Text, there is no null check here.
                this.currentLabel.fontSize = value;
            }
        }
    }

    public class StyleSheet
    {
        public string type = string.Empty;
        public string name = string.Empty;
        public Color color = new Color();
        public int fontSize;
        public UILabel.Effect effectStyle;
        public Color effectColor = new Color();
        public bool gradient;
        public Color topColor = new Color();
        public Color bottomColor = new Color();

        /// <summary>
        /// A string-only mirror of the style fields, used as the serialized form so every value is
        /// stored as text.
        /// </summary>
        class StyleClass
        {
            public string type = string.Empty;
            public string name = string.Empty;
            public string color = string.Empty;
            public string fontSize = string.Empty;
            public string effectStyle = string.Empty;
            public string effectColor = string.Empty;
            public string gradient = string.Empty;
            public string topColor = string.Empty;
            public string bottomColor = string.Empty;
        }

        /// <summary>
        /// Colours use invariant culture so a comma never serves as a decimal separator. For
        /// example, opaque white is written "1,1,1,1" and the gradient flag as "True" or "False".
        /// </summary>
        public override string ToString()
        {
            return Core.Utils.Text.Serializer.Serialize(new StyleClass()
            {
                type = type,
                name = name,
                color = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", color.r, color.g, color.b, color.a),
                fontSize = fontSize.ToString(),
                effectStyle = ((int)effectStyle).ToString(),
                effectColor = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", effectColor.r, effectColor.g, effectColor.b, effectColor.a),
                topColor = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", topColor.r, topColor.g, topColor.b, topColor.a),
                bottomColor = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", bottomColor.r, bottomColor.g, bottomColor.b, bottomColor.a),
                gradient = gradient.ToString()
            }, true);
        }

        public void ParseFromStyleString(string StyleClass)
        {
            Deserializer des = new Deserializer();
            var csssheet = des.Deserialize<StyleClass>(StyleClass);
            this.type = csssheet.type;
            this.name = csssheet.name;
            // Each colour string needs at least four comma-separated parts, or indexing throws.
            // Any extra parts are ignored.
            string[] colorArray = csssheet.color.Split(new char[] { ',' });
            this.color = new Color(float.Parse(colorArray[0], CultureInfo.InvariantCulture), float.Parse(colorArray[1], CultureInfo.InvariantCulture), float.Parse(colorArray[2], CultureInfo.InvariantCulture), float.Parse(colorArray[3], CultureInfo.InvariantCulture));
            this.fontSize = int.Parse(csssheet.fontSize);
            this.effectStyle = (UILabel.Effect)(int.Parse(csssheet.effectStyle));
            string[] effectColorArray = csssheet.effectColor.Split(new char[] { ',' });
            this.effectColor = new Color(float.Parse(effectColorArray[0], CultureInfo.InvariantCulture), float.Parse(effectColorArray[1], CultureInfo.InvariantCulture), float.Parse(effectColorArray[2], CultureInfo.InvariantCulture), float.Parse(effectColorArray[3], CultureInfo.InvariantCulture));

            string[] topColorArray = csssheet.topColor.Split(new char[] { ',' });
            this.topColor = new Color(float.Parse(topColorArray[0], CultureInfo.InvariantCulture), float.Parse(topColorArray[1], CultureInfo.InvariantCulture), float.Parse(topColorArray[2], CultureInfo.InvariantCulture), float.Parse(topColorArray[3], CultureInfo.InvariantCulture));
            string[] bottomColorArray = csssheet.bottomColor.Split(new char[] { ',' });
            this.bottomColor = new Color(float.Parse(bottomColorArray[0], CultureInfo.InvariantCulture), float.Parse(bottomColorArray[1], CultureInfo.InvariantCulture), float.Parse(bottomColorArray[2], CultureInfo.InvariantCulture), float.Parse(bottomColorArray[3], CultureInfo.InvariantCulture));

            // Only the exact text "True", as bool.ToString writes it, turns the gradient on.
            this.gradient = csssheet.gradient == "True";
        }

        /// <summary>
        /// Same lookup as UIStyleModle.UpdateStyle, but it handles only the label type, so a sprite
        /// style changes nothing here.
        /// </summary>
        public static void UpdateStyle(UIPlus item)
        {
            StyleSheet ss = new StyleSheet();
            string strName = item.Name.ToString();
            if (strName != "None")
            {
                CSS CSS = new CSS();
                System.Reflection.FieldInfo field = CSS.GetType().GetField(strName,
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Static |
                    System.Reflection.BindingFlags.Public);
                if (field != null)
                {
                    ss.ParseFromStyleString((string)field.GetValue(CSS));
                    switch (ss.type)
                    {
                        case "label":
                            SetUIStyle(ss, item.GetComponent<UILabel>());
                            break;
                    }
                }
            }
        }

        public static void SetUIStyle(StyleSheet css, UILabel label)
        {
            label.color = css.color;
            label.effectStyle = css.effectStyle;
            label.effectColor = css.effectColor;
            label.applyGradient = css.gradient;
            // Gradient colours are copied only when the gradient is on, so turning it off leaves
            // the label's earlier gradient colours in place.
            if (css.gradient)
            {
                label.gradientTop = css.topColor;
                label.gradientBottom = css.bottomColor;
            }
        }
    }
}
