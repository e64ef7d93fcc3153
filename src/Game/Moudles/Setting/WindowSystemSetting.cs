/*
 * Builds the system settings window, which has one table of toggles for music, sound effects and,
 * when enabled remotely, gold-cost confirmation, and a second table of four notification toggles.
 * OnInitComponents looks up the widgets once and hides the lower layer unless the SDK is qq or
 * xiaomi, the language is neither ko_KR nor zh_TW, and the remote version enables push. Each
 * OnShow destroys the previous rows, reads the current values from SettingManager, builds fresh
 * UISystemSettingItem rows, and repositions both tables one frame later. Each toggle event is
 * mapped back to a setting by the row's position in its list.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config.Device.XingGe;
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Setting
{
    public class WindowSystemSetting : UIWindow
    {
        /// <summary>
        /// Label order matters: a row's index in settingItems selects the setting in
        /// OnSettingChanged, so 0 is music, 1 is sound effects and 2 is gold confirmation.
        /// </summary>
        private List<string> settings = new List<string>() { Lang.GetValue(MoudleName.atlas, "btnSetYinYue"), Lang.GetValue(MoudleName.atlas, "btnSetYinXiao"), Lang.GetValue(MoudleName.atlas, "btnConfirm")};
        /// <summary>
        /// These four labels line up by index with noticeArray in OnShow and with the branches in
        /// OnNoticeSettingChanged, so reordering one list means reordering all three.
        /// </summary>
        private readonly List<string> noticeSettings = new List<string>() { Lang.GetValue(MoudleName.atlas, "btnSetTiLiBack"), Lang.GetValue(MoudleName.atlas, "btnSetNaiLiBack"), Lang.GetValue(MoudleName.atlas, "btnSetWuTong"), Lang.GetValue(MoudleName.atlas, "btnSetWanTong") };
        private List<UISystemSettingItem> settingItems;
        private List<UISystemSettingItem> noticeItems;
        private UITable settingTable;
        private UITable noticeTable;
        private UILabel systemSetLabel;
        private UILabel tongZhiLabel;
        private Transform downLayer;

        private UISprite bg;
        private UISprite innerBg;
        private UISprite upBg;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            systemSetLabel = FindChildComponent<UILabel>("SystemSetLabel");
            tongZhiLabel = FindChildComponent<UILabel>("TongzhiLabel");
            systemSetLabel.text = Lang.GetValue(MoudleName.atlas, "systemSetTitle");
            tongZhiLabel.text = Lang.GetValue(MoudleName.atlas, "tongzhi");
            AddChildMouseClickEvent("Close", OnClose);
            settingTable = FindChildComponent<UITable>("SettingItems");
            noticeTable = FindChildComponent<UITable>("NoticeItems");

            settingItems = new List<UISystemSettingItem>();
            noticeItems = new List<UISystemSettingItem>();

            downLayer = FindChildComponent<Transform>("DownLayer");
            bg = FindChildComponent<UISprite>("Bg");
            innerBg= FindChildComponent<UISprite>("InnerBg");
            upBg = FindChildComponent<UISprite>("UpBg");

            // Any one of these three checks can hide downLayer, and none of them shows it again,
            // so the layer stays visible only when all three conditions pass.
            if (PlatformConfig.SdkType != PlatformConfig.SDKs.qq && PlatformConfig.SdkType != PlatformConfig.SDKs.xiaomi)
            {
                downLayer.gameObject.SetActive(false);
            }

            if (AppManager.Instance.AppSetting.Language == Constant.AppConstant.LocaleInfo.Language.ko_KR || AppManager.Instance.AppSetting.Language == Constant.AppConstant.LocaleInfo.Language.zh_TW)
            {
                downLayer.gameObject.SetActive(false);
            }

            // A missing RemoteVersion counts as push disabled.
            var openConfirmPush = AppManager.Instance.RemoteVersion != null && AppManager.Instance.RemoteVersion.AppVersion.openPush;
            if (!openConfirmPush)
            {
                downLayer.gameObject.SetActive(false);
            }
        }

        protected override void OnShow()
        {
            base.OnShow();

            // The row lists and the table children are both cleared, so repeated shows do not
            // stack duplicate rows or leave stale handlers in the index lookups.
            settingItems.Clear();
            noticeItems.Clear();
            ClearItems();

            List<bool> settingArray;


            // 开关金币探究
            bool openGoldConfirm = AppManager.Instance.RemoteVersion!=null && AppManager.Instance.RemoteVersion.AppVersion.openCostGoldConfirm;
            Debug.Log("openCostGoldConfirm:" + openGoldConfirm);
            // With gold confirmation on, three rows are laid out in two columns, and the lower
            // layer and backgrounds are moved and resized to fit the extra row.
            if (openGoldConfirm)
            {
                settingArray = new List<bool>() {SettingManager.Singleton.OpenSound, SettingManager.Singleton.OpenSoundEffect,SettingManager.Singleton.OpenCostGoldConfirm };
                settingTable.columns = 2;
                downLayer.transform.localPosition = new Vector3(downLayer.transform.localPosition.x, -20f);
                bg.height = 454;
                innerBg.height = 372;
                upBg.height = 157;
            }
            else
            {
                settingArray = new List<bool>() { SettingManager.Singleton.OpenSound, SettingManager.Singleton.OpenSoundEffect};
                // The label list is replaced with two entries so that its count matches the
                // two-value settingArray, which the loop below depends on.
                settings = new List<string>() { Lang.GetValue(MoudleName.atlas, "btnSetYinYue"), Lang.GetValue(MoudleName.atlas, "btnSetYinXiao")};
            }

            var noticeArray = new List<bool>() { SettingManager.Singleton.EnergyNotice, SettingManager.Singleton.StaminaNotice, SettingManager.Singleton.LunchNotice, SettingManager.Singleton.DinnerNotice };

            // settings[i] is paired with settingArray[i], so both lists must have the same length
            // or the indexing throws.
            int count = settings.Count;
            for (int i = 0; i < count; i++)
            {
                UISystemSettingItem item = new UISystemSettingItem(settingTable.transform, settings[i], settingArray[i]);
                item.SettingChanged += OnSettingChanged;
                settingItems.Add(item);
            }

            count = noticeSettings.Count;
            for (int i = 0; i < count; i++)
            {
                UISystemSettingItem item = new UISystemSettingItem(noticeTable.transform, noticeSettings[i], noticeArray[i]);
                item.SettingChanged += OnNoticeSettingChanged;
                noticeItems.Add(item);
            }

            // Repositioning is deferred because rows destroyed by ClearItems are only removed at
            // the end of the frame and would otherwise still take up space in the tables.
            StartCoroutine(RestPos(0f));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Stops a pending RestPos so it cannot touch the tables after the window is destroyed.
            StopAllCoroutines();
        }

        /// <summary>
        /// Yields once, so the repositioning runs on the next frame; the time argument is not used.
        /// </summary>
        public IEnumerator RestPos(float time)
        {
            yield return 0;
            settingTable.Reposition();
            noticeTable.Reposition();
        }

        private void ClearItems()
        {
            // 先清除之前的
            int count = settingTable.transform.childCount;
            // Walks the children from the last to the first, so the index of each remaining child
            // stays valid while the loop runs.
            for (int i = count - 1; i >= 0; i--)
            {
                Object.Destroy(settingTable.transform.GetChild(i).gameObject);
            }

            int count2 = noticeTable.transform.childCount;
            for (int i = count2 - 1; i >= 0; i--)
            {
                Object.Destroy(noticeTable.transform.GetChild(i).gameObject);
            }
        }

        private void OnSettingChanged(UISystemSettingItem obj)
        {
            // The row's position in settingItems identifies the setting; any index other than 0 or
            // 1 falls through to the gold-confirmation branch.
            int index = settingItems.IndexOf(obj);
            if (index == 0)
            {
                SettingManager.Singleton.OpenSound = obj.Setting;
                // The two sound toggles also broadcast their new value, so listeners can apply the
                // change right away.
                NotificationManager.Instance.Notify("SETTING_CHANGEDNewOpenSound_1", new object[] { obj.Setting });
            }
            else if (index == 1)
            {
                SettingManager.Singleton.OpenSoundEffect = obj.Setting;
                NotificationManager.Instance.Notify("SETTING_CHANGEDNewOpenSoundEffect_1", new object[] { obj.Setting });
            }
            else // 花费金币
            {
                // The remote flag is checked again when the toggle fires, and if it is now off the
                // change is dropped without being stored.
                var openConfirmPush = AppManager.Instance.RemoteVersion != null && AppManager.Instance.RemoteVersion.AppVersion.openCostGoldConfirm;
                if (!openConfirmPush)
                {
                    return;
                }

                SettingManager.Singleton.OpenCostGoldConfirm = obj.Setting;
                NotificationManager.Instance.Notify("SETTING_CHANGEDOpenCostGoldConfirm", new object[] { obj.Setting });
            }
        }

        private void OnNoticeSettingChanged(UISystemSettingItem obj)
        {
            int index = noticeItems.IndexOf(obj);
            if (index == 0)
            {
                SettingManager.Singleton.EnergyNotice = obj.Setting;
            }
            else if (index == 1)
            {
                SettingManager.Singleton.StaminaNotice = obj.Setting;
            }

            // This is a separate if chain from the one above, but because the indexes do not
            // overlap, each row still updates exactly one notification setting.
            if (index == 2)
            {
                SettingManager.Singleton.LunchNotice = obj.Setting;
            }
            else if (index == 3)
            {
                SettingManager.Singleton.DinnerNotice = obj.Setting;
            }

            // Turning off any notification clears the pending local notifications through the
            // XingGe SDK, and turning one on clears nothing.
            if (!obj.Setting)
            {
                XingGeSdk.ClearLocalNotification();
            }
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            Hide();
        }
    }
}
