/*
 * Drives one selectable buff card. A parent window builds it over an existing GameObject, fills it
 * with SetData and toggles its highlight with SetChooseStatus. When the card is clicked, it passes
 * its slot index back through OnClickCallBack. An index of -1 marks an empty card whose clicks are
 * ignored.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Unique
{
    class BuffContent : UIWindow
    {
        private UISprite titleLabel;
        private UILabel buffDescLabel;
        private UILabel costLabel;
        private GameObject pass;

        private UILabel Label_SelfCostAttName;

        /// <summary>
        /// Set by the owning window. It is invoked with the stored index only when it is assigned
        /// and the card holds data.
        /// </summary>
        public System.Action<int> OnClickCallBack;
        /// <summary>
        /// Slot number passed back on click; -1 means SetData received null.
        /// </summary>
        int index;
        public BuffContent(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = this.FindChildComponent<UISprite>("Title");
            buffDescLabel = this.FindChildComponent<UILabel>("Label_BuffDesc");
            costLabel = this.FindChildComponent<UILabel>("Label_CostValue");
            pass = FindChild("Pass");

            Label_SelfCostAttName = this.FindChildComponent<UILabel>("Label_SelfCostAttName");
            Label_SelfCostAttName.text = Lang.GetValue(MoudleName.unique, "cost");
            
            AddMouseClickEvent(ViewRoot, OnClick);
        }

        /// <summary>
        /// Always clears the highlight first, so a refilled card starts unselected. A null element
        /// blanks the texts and sprite and sets index to -1.
        /// </summary>
        public void SetData(UniquePropertysData elem, int index)
        {
            pass.SetActive(false);
            if (elem == null)
            {
                this.index = -1;
                costLabel.text = string.Empty;
                titleLabel.spriteName = string.Empty;
                buffDescLabel.text = string.Empty;
                return;
            }

            this.index = index;
            costLabel.text = elem.star.ToString();
            titleLabel.depth = 20;
            string buffTitle = PropertiesType.GetBuffTypeStr(elem.effectPropKey);
            titleLabel.spriteName = buffTitle;
            // Hides the title sprite when the buff type maps to an empty sprite name, so no blank
            // sprite is drawn.
            titleLabel.gameObject.SetActive(!string.IsNullOrEmpty(buffTitle));
            buffDescLabel.text = PropertiesType.GetNameByKey(elem.effectPropKey) +
                "\n[12ff00]" + Constant.PropertiesType.GetBuffAttrValue(elem.effectPropKey, elem.effectPropVal) + "[-]";
        }

        public void SetChooseStatus(bool status)
        {
            pass.SetActive(status);
        }

        private void OnClick(object sender, System.EventArgs e)
        {
            if (OnClickCallBack != null && index != -1)
            {
                OnClickCallBack(index);
            }
        }
    }
}
