/*
 * Hero head icon that loads its prefab and shows a template's name, icon and star frame. When its
 * root is clicked, it raises OnHeroHeadClicked with the template id.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    public class UIHeroHeadItem : UIView
    {
        private UIPlus nameLbl;
        private Image icon;

        /// <summary>
        /// Public delegate field; subscribers chain with +=, and it may stay null.
        /// </summary>
        public Action<int> OnHeroHeadClicked;
        private int templateId;
        private UISprite spriteFrame;

        public UIHeroHeadItem()
        {
            Load("Hero/UIHeroHeadItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLbl = FindChildComponent<UIPlus>("Name");
            icon = FindChildComponent<Image>("Icon");
            spriteFrame = FindChildComponent<UISprite>("Frame");

            AddMouseClickEvent(ViewRoot, OnHeadClicked);
        }

        /// <summary>
        /// The template id must resolve, since its fields are read without a null check. Unowned
        /// heads get a light gray name and others a color by star; the frame always follows the
        /// star.
        /// </summary>
        public void SetData(int tempId, bool isEnabled)
        {
            templateId = tempId;
            var template = HeroManager.Singleton.GetHeroTemplate(tempId);
            nameLbl.Text = template.Name;
            if (!isEnabled)
            {
                nameLbl.Color = CSS.Styles.STYLE_LIGHT_GRAY_TEXT_Label;
            }
            else
            {
                nameLbl.Color = ColorType.GetColorByStar(template.Star);
            }
            icon.Source = ResourcePath.GetCharHead(template.Icon.ToString());
            spriteFrame.spriteName = ColorType.GetFrameByStar(template.Star);
        }

        /// <summary>
        /// Reports the id from the last SetData call, or 0 before any call.
        /// </summary>
        private void OnHeadClicked(object sender, EventArgs e)
        {
            if (OnHeroHeadClicked != null)
                OnHeroHeadClicked(templateId);
        }
    }
}
