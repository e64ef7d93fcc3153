/*
 * Keeps the player's on/off settings for music, sound effects, several reminders and gold-spending
 * confirmation, stored in PlayerPrefs as the strings "true" and "false". The first read of any
 * property loads all of them at once through Init. Setters update the field and write PlayerPrefs
 * right away. For the reminder and confirmation settings, the setter also sends a SETTING_CHANGED
 * notification suffixed with the setting's key, so listeners can react. The two sound setters do
 * not notify; SetSoundState adds the notification for music.
 */
using System.Text;
using Assets.Scripts.Core.Manager;
using UnityEngine;

namespace Assets.Scripts.Game.Manager
{
    public class SettingManager
    {
        /// <summary>
        /// PlayerPrefs keys; if one is changed, any choice stored under the old key is no longer
        /// read and the default from Init applies instead.
        /// </summary>
        public const string OpenSoundKey = "NewOpenSound_1";
        public const string OpenSoundEffectKey = "NewOpenSoundEffect_1";
        public const string EnergyNoticeKey = "EnergyNotice";
        public const string StaminaNoticeKey = "StaminaNotice";
        public const string LunchNoticeKey = "LunchNotice";
        public const string DinnerNoticeKey = "DinnerNotice";
        public const string OpenCostGoldConfirmKey = "OpenCostGoldConfirm";

        private static SettingManager instance;
        public static SettingManager Singleton
        {
            get
            {
                return instance ?? (instance = new SettingManager());
            }
        }

        public void Reset()
        {
            instance = null;
        }

        private bool isInit;
        private bool openSound;
        /// <summary>
        /// A setter does not mark the manager loaded. Because it writes PlayerPrefs first, the Init
        /// triggered by a later read loads the same value back.
        /// </summary>
        public bool OpenSound
        {
            get
            {
                if (isInit) return openSound;
                Init();
                return openSound;
            }
            set
            {
                openSound = value;
                PlayerPrefs.SetString(OpenSoundKey, value ? "true" : "false");
            }
        }

        private bool openSoundEffect;
        public bool OpenSoundEffect
        {
            get
            {
                if (isInit) return openSoundEffect;
                Init();
                return openSoundEffect;
            }
            set
            {
                openSoundEffect = value;
                PlayerPrefs.SetString(OpenSoundEffectKey, value ? "true" : "false");
            }
        }

        private bool energyNotice;
        public bool EnergyNotice
        {
            get
            {
                if (isInit) return energyNotice;
                Init();
                return energyNotice;
            }
            set
            {
                energyNotice = value;
                PlayerPrefs.SetString(EnergyNoticeKey, value ? "true" : "false");
                NotificationManager.Instance.Notify("SETTING_CHANGED" + EnergyNoticeKey, value);
            }
        }

        private bool staminaNotice;
        public bool StaminaNotice
        {
            get
            {
                if (isInit) return staminaNotice;
                Init();
                return staminaNotice;
            }
            set
            {
                staminaNotice = value;
                PlayerPrefs.SetString(StaminaNoticeKey, value ? "true" : "false");
                NotificationManager.Instance.Notify("SETTING_CHANGED" + StaminaNoticeKey, value);
            }
        }

        private bool lunchNotice;
        public bool LunchNotice
        {
            get
            {
                if (isInit) return lunchNotice;
                Init();
                return lunchNotice;
            }
            set
            {
                lunchNotice = value;
                PlayerPrefs.SetString(LunchNoticeKey, value ? "true" : "false");
                NotificationManager.Instance.Notify("SETTING_CHANGED" + LunchNoticeKey, value);
            }
        }

        private bool dinnerNotice;
        public bool DinnerNotice
        {
            get
            {
                if (isInit) return dinnerNotice;
                Init();
                return dinnerNotice;
            }
            set
            {
                dinnerNotice = value;
                PlayerPrefs.SetString(DinnerNoticeKey, value ? "true" : "false");
                NotificationManager.Instance.Notify("SETTING_CHANGED" + DinnerNoticeKey, value);
            }
        }

        private bool openCostGoldConfirm;
        public bool OpenCostGoldConfirm
        {
            get
            {
                if (isInit) return openCostGoldConfirm;
                Init();
                return openCostGoldConfirm;
            }
            set
            {
                openCostGoldConfirm = value;
                PlayerPrefs.SetString(OpenCostGoldConfirmKey, value ? "true" : "false");
                NotificationManager.Instance.Notify("SETTING_CHANGED" + OpenCostGoldConfirmKey, value);
            }
        }

        /// <summary>
        /// Sets isInit before loading, so the getters do not call Init again. Both sound settings
        /// default to off when AppManager.IsLowestPhone() is true and to on otherwise; every other
        /// setting defaults to on. A default is used only when its key has never been written.
        /// </summary>
        private void Init()
        {
            isInit = true;
            InitVal(OpenSoundKey, out openSound, AppManager.Instance.IsLowestPhone() ? "false" : "true");
            InitVal(OpenSoundEffectKey, out openSoundEffect, AppManager.Instance.IsLowestPhone() ? "false" : "true");
            InitVal(EnergyNoticeKey, out energyNotice, "true");
            InitVal(StaminaNoticeKey, out staminaNotice, "true");
            InitVal(LunchNoticeKey, out lunchNotice, "true");
            InitVal(DinnerNoticeKey, out dinnerNotice, "true");
            InitVal(OpenCostGoldConfirmKey, out openCostGoldConfirm, "true");
        }

        /// <summary>
        /// Only the exact string "true" reads as true. Any other stored string, such as "false" or
        /// a differently cased "True", reads as false.
        /// </summary>
        private void InitVal(string key, out bool varible,string defaultValue = "false")
        {
            string value = PlayerPrefs.GetString(key,defaultValue);
            varible = value == "true";
        }

        /// <summary>
        /// Goes through the OpenSound setter to store the value, then sends the change notification
        /// that this setter does not send itself, keyed on OpenSoundKey.
        /// </summary>
        public void SetSoundState(bool state)
        {
            Singleton.OpenSound = state;
            NotificationManager.Instance.Notify("SETTING_CHANGED" + OpenSoundKey, state);
        }
    }
}
