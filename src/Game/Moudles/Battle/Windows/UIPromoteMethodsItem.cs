/*
 * Panel of four shortcut buttons, loaded from a prefab under the given parent; each button toggles
 * another window: formation, hero, equipment or treasure.
 */
using System;

using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    /// <summary>
    /// 跳转英雄/武将/装备界面
    /// </summary>
    public class UIPromoteMethodsItem : UIView
    {
        public UIPromoteMethodsItem(Transform parent)
        {
            // The prefab is moved under parent once it has loaded; the button handlers are wired
            // in OnInitComponents.
            Load("Battle/Result/UIPromoteMethodsItem",
                (o) => { GameUtils.MoveToParent(parent, o.transform); });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // Each handler only toggles a window, and the panel keeps no state of its own.
            AddChildMouseClickEvent("HeroCalling", OnSetFormation);
            AddChildMouseClickEvent("Hero", OnHero);
            AddChildMouseClickEvent("Equip", OnEquip);
            AddChildMouseClickEvent("Treasure", OnTreasure);
        }

        private void OnSetFormation(object sender, EventArgs e)
        {
            // The formation window is toggled with an extra argument of 0, unlike the other three.
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FORMATION, 0);
        }

        private void OnHero(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_HERO);
        }

        private void OnEquip(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_EQUIPMENT);
        }

        private void OnTreasure(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_TREASURE);
        }
    }
}
