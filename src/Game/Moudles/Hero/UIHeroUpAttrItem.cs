/*
 * A row in the hero upgrade view that shows an attribute's title, its current value and the amount
 * it will gain, each in its own child label. The three string properties read and write the label
 * text directly. SetAddValue formats the gain and shows or hides only that label.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    /// <summary>
    /// 英雄升级静态属性Item
    /// </summary>
    public class UIHeroUpAttrItem : UIView
    {
        private UILabel titleLabel;
        private UILabel curretnLabel;
        private UILabel addLabel;

        public UIHeroUpAttrItem(GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            curretnLabel = FindChildComponent<UILabel>("Label_CurrentValue");
            addLabel = FindChildComponent<UILabel>("Label_AddValue");
        }
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return titleLabel.text; }
            set { titleLabel.text = value; }
        }
        /// <summary>
        /// 当前值
        /// </summary>
        public string CurrentValue
        {
            get { return curretnLabel.text; }
            set { curretnLabel.text = value; }
        }
        /// <summary>
        /// 增加的值
        /// </summary>
        public string AddValue
        {
            get { return addLabel.text; }
            set { addLabel.text = value; }
        }
        /// <summary>
        /// 设置增加值
        /// </summary>
        public void SetAddValue(object value, bool isActive, bool isSymbol = true)
        {
            // With isSymbol true, the value is prefixed with a plus sign, so 25 becomes "+25".
            // With isSymbol false, ToString is called on the value, which throws if the value is
            // null.
            addLabel.text = isSymbol ? "+" + value : value.ToString();
            // Only the gain label is toggled; the title and current-value labels keep their own
            // active state.
            addLabel.gameObject.SetActive(isActive);
        }
    }
}
