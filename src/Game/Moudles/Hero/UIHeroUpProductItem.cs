/*
 * Shows a currency amount in the hero upgrade view. SetData sets the currency icon, a title that
 * reads either as an owned amount or as a cost, the value formatted by DataTypeHelper.formatRound,
 * and the text color. The color is applied through the UIPlus component on the value label, which
 * TargetColor can also set later.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    /// <summary>
    /// 英雄升级货币消耗信息显示
    /// </summary>
    public class UIHeroUpProductItem : UIView
    {
        private UILabel titleLabel;
        private UILabel valueLabel;
        private UISprite itemSprite;
        private UIPlus targetPlus;

        public UIHeroUpProductItem(GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            valueLabel = FindChildComponent<UILabel>("Label_Value");
            itemSprite = FindChildComponent<UISprite>("Sprite_Item");
            // UIPlus is taken from the value label's own object, so every color change lands on
            // the same text that SetData writes.
            targetPlus = valueLabel.GetComponent<UIPlus>();
        }

        public void SetData(int moneyType, bool isHave, int value, bool isRed = false)
        {
            itemSprite.spriteName = MoneyType.GetMoneySpriteName(moneyType);
            titleLabel.text = Lang.GetValue(MoudleName.common, isHave ? "haveMoney" : "costMoney");
            valueLabel.text = DataTypeHelper.formatRound(value);
            // isRed defaults to false, so callers get the white style unless they pass true.
            if (isRed)
            {
                targetPlus.Color = CSS.Styles.STYLE_RED_Label;
            }
            else
            {
                targetPlus.Color = CSS.Styles.STYLE_WHITE_TEXT_Label;
            }
        }
        /// <summary>
        /// 文本颜色
        /// </summary>
        public CSS.Styles TargetColor
        {
            set { targetPlus.Color = value; }
        }
    }
}
