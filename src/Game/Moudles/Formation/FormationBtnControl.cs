/*
 * Connects five formation-screen buttons (hero change, one-key equip, level up, strengthen and
 * fashion) to public Action callbacks that the owning screen assigns. The constructor only stores
 * the root object; OnInitComponents then finds the child buttons, sets the localized labels on the
 * three SimpleButtons and binds each click to a private handler. Each handler forwards the click
 * to its callback when one is set. EnableSelHeroBtn uses the cached SimpleButton fields, so it
 * only works after OnInitComponents has run.
 */
using System;
using UnityEngine;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Formation
{
    /// <summary>
    /// 换英雄 一键穿装 强化 升阶 时装 按钮控制
    /// </summary>
    public class FormationBtnControl : UIView
    {
        /// <summary>
        /// The owner assigns these after construction; while one is null, the matching click does
        /// nothing.
        /// </summary>
        public Action StrengthCallback;
        public Action OneKeyCallback;
        public Action LvlUpCallback;
        public Action SelHeroCallback;
        public Action FashionCallback;


        private SimpleButton btnSelHero;
        private SimpleButton btnOneKey;
        private SimpleButton btnFashion;

        public FormationBtnControl(GameObject root)
        {
            ViewRoot = root;
        }

        /// <summary>
        /// Shows either the hero-change button or the fashion button, never both. The fields are
        /// filled in OnInitComponents, so calling this earlier throws NullReferenceException.
        /// </summary>
        public void EnableSelHeroBtn(bool active)
        {
            btnSelHero.IsActive = active;
            btnFashion.IsActive = !active;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            btnSelHero = FindChildComponent<SimpleButton>("SimpleButton_SelHero");
            btnOneKey = FindChildComponent<SimpleButton>("SimpleButton_OneKey");
            btnFashion = FindChildComponent<SimpleButton>("SimpleButton_Fashion");
            btnSelHero.Label = UI.Lang.GetValue(UI.MoudleName.formation,"btnChange");
            btnOneKey.Label = UI.Lang.GetValue(UI.MoudleName.formation, "btnOneKey");
            btnFashion.Label = UI.Lang.GetValue(UI.MoudleName.fashion, "btnFashion");
            AddMouseClickEvent(btnSelHero.gameObject, OnSelHero);
            AddMouseClickEvent(btnOneKey.gameObject, OnOneKey);
            // Level-up and strengthen are bound to raw child objects, so no label or field is kept
            // for them.
            AddMouseClickEvent(FindChild("Btn-LvlUp"),  OnLvlUp);
            AddMouseClickEvent(FindChild("Btn-Strength"), OnStrength);
            AddMouseClickEvent(btnFashion.gameObject, OnFashion);
        }

        void OnStrength(object sender, EventArgs e)
        {
            if (StrengthCallback != null)
            {
                StrengthCallback();
            }
        }

        void OnOneKey(object sender, EventArgs e)
        {
            if (OneKeyCallback != null)
            {
                OneKeyCallback();
            }
        }

        void OnLvlUp(object sender, EventArgs e)
        {
            if (LvlUpCallback != null)
            {
                LvlUpCallback();
            }
        }

        void OnSelHero(object sender, EventArgs e)
        {
            // Only this handler also requires its button to be enabled, so a click on a disabled
            // hero-change button is dropped.
            if (SelHeroCallback != null && btnSelHero.isEnabled)
            {
                SelHeroCallback();
            }
            
        }
        
        void OnFashion(object sender, EventArgs e)
        {
            if (FashionCallback != null)
            {
                FashionCallback();
            }
        }
    }
}
