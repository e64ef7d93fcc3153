/*
 * Renders one suit bonus row: a title such as the piece-count label, and a single line listing
 * every attribute of that bonus. Colours switch between an active and a grey style according to
 * isFinish.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Equipment
{
    class EquipSuitAttrItem : UIView
    {
        private UIPlus nameLabel;
        private UIPlus descLabel;
        public EquipSuitAttrItem(UnityEngine.GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLabel = FindChildComponent<UIPlus>("Label_SuitTitle"); 
            descLabel = FindChildComponent<UIPlus>("Label_SuitDesc"); 
        }

        /// <summary>
        /// attrPairs is enumerated once. An empty list leaves the description blank.
        /// </summary>
        public void SetData(string name, List<HeroAttrPair> attrPairs, bool isFinish)
        {
            nameLabel.Text = name; 
            string str = string.Empty; 
            int index = 0;
            foreach (HeroAttrPair attr in attrPairs)
            {
                // Two spaces go between entries but not before the first. Two attributes give
                // "NameA+valA  NameB+valB", with the value text coming from PropertiesType.
                if (index != 0)
                    str += "  "; 
                str += PropertiesType.GetNameByKey(attr.Key) + PropertiesType.GetAttrValue(attr.Key, attr.Val, true); 
                index++;
            }
            descLabel.Text = str;
            // Active rows use light orange for the description and light green for the title.
            // Inactive rows use light grey for both.
            descLabel.Color = isFinish ? CSS.Styles.STYLE_LIGHTORANGE_Label : CSS.Styles.STYLE_LIGHT_GRAY_TEXT_Label;
            nameLabel.Color = isFinish ? CSS.Styles.STYLE_LIGHTGREEN_Label : CSS.Styles.STYLE_LIGHT_GRAY_TEXT_Label;
        }
    }
}
