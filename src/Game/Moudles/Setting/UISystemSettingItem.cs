/*
 * Loads a toggle row from a prefab, moves it under the given parent and sets its title; clicking
 * the icon flips Setting, swaps the on or off sprite and passes the row to SettingChanged.
 */
using Assets.Scripts.Core.World.UI;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Setting
{
    public class UISystemSettingItem : UIView
    {
        private const string OffSpriteName = "swith_off";
        private const string OnSpriteName = "swith_on";
        public Action<UISystemSettingItem> SettingChanged;

        private UISprite icon;
        private bool setting;

        public UISystemSettingItem(Transform parent, string title, bool setted = true)
        {
            Load("Setting/UISystemSettingItem", new Action<GameObject>(o =>
            {
                GameUtils.MoveToParent(parent, o.transform);
                FindChildComponent<UILabel>("Title").text = title;
                icon = FindChildComponent<UISprite>("Icon");
                AddMouseClickEvent(icon.gameObject, OnSetting);
                // Set through the property so the sprite matches the starting value; this needs
                // icon to have been found first.
                Setting = setted;
            }));
        }

        public bool Setting 
        { 
            get { return setting; }
            set
            {
                setting = value;
                // The setter writes icon.spriteName, so it needs the icon found in the load
                // callback.
                icon.spriteName = value ? OnSpriteName : OffSpriteName;
            }
        }

        private void OnSetting(object sender, EventArgs e)
        {
            Setting = !Setting;
            if (SettingChanged != null)
            {
                SettingChanged(this);
            }
        }
    }
}
