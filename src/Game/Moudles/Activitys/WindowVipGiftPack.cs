/*
 * Hosts the VIP gift window, which has two tabs. The daily tab is a list of UIVipPackageDailyItem
 * rows; the weekly tab is an embedded WindowVipWeekPack. On init it subscribes to the daily info
 * and pick reply notifications, requests daily info and shows loading. The info reply builds the
 * row data and the pick reply marks one row received. OnShow requests again if the daily reset
 * time has passed or the rows start below the current level, and OnDestroy destroys the week view
 * and unsubscribes.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Activitys
{
    public class WindowVipGiftPack : UIWindow
    {
        private ToggleGroup menuGroup;
        private GameObject dailyInfoObj;

        private UIList dailyItemList;

        private WindowVipWeekPack windowVipWeek;

        /// <summary>
        /// Built by the daily info reply and null before the first reply; isDailyInit records
        /// whether that reply has arrived.
        /// </summary>
        private List<VipPackageDailyData> dailyDatas;

        private bool isDailyInit;


        private UISprite dailyGiftRemindFlag;
        private UISprite weekGiftRemindFlag;

        public  WindowVipGiftPack()
        {
            this.Load("Activitys/Window_VipGiftPack");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.dailyInfoObj = this.FindChild("DailyInfo");

            UILabel label = this.FindChildComponent<UILabel>("Label_Tip");
            label.text = Lang.GetValue(MoudleName.activity, "vipGiftPackTip");
            this.dailyItemList = this.FindChildComponent<UIList>("ItemList");
            this.dailyItemList.Initialize<UIVipPackageDailyItem>(4);

            // The week view uses the WeekInfo child as its root instead of loading a prefab of its
            // own.
            this.windowVipWeek = new WindowVipWeekPack(this.FindChild("WeekInfo"));
            this.menuGroup = this.FindChildComponent<ToggleGroup>("MenuGroup");
            this.menuGroup.OnChange += this.OnMenuChanged;

            this.dailyGiftRemindFlag = this.FindChildComponent<UISprite>("dailyGiftRemindFlag");
            this.weekGiftRemindFlag = this.FindChildComponent<UISprite>("weekGiftRemindFlag");


            // Label assignment needs at least two buttons under the menu group, the first for the
            // daily tab and the second for the weekly tab.
            SimpleButton[] buttons = this.menuGroup.GetComponentsInChildren<SimpleButton>();
            buttons[0].Label = Lang.GetValue(MoudleName.activity, "vipPackName");
            buttons[1].Label = Lang.GetValue(MoudleName.activity, "vipPackName1");

            NotificationManager.Instance.Subscribe(NotificationType.GC_VIP_DAILY_INFO, this.OnGCVipDailyInfoHandler);
            NotificationManager.Instance.Subscribe(NotificationType.GC_PICK_VIP_REWARD, this.OnPickVipRewardHandler);

            // OnGCVipDailyInfoHandler turns this loading state off again when the reply arrives.
            VippackageCGMessage.CG_REQ_VIP_DAILY_INFO();
            this.SetLoading(true, 5, true, false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (this.windowVipWeek != null)
            {
                this.windowVipWeek.Destroy();
            }
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_VIP_DAILY_INFO, this.OnGCVipDailyInfoHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_PICK_VIP_REWARD, this.OnPickVipRewardHandler);

        }

        private void OnPickVipRewardHandler(MessageObject eb)
        {
            // MsgValue carries the picked template Id as a boxed int.
            int id = (int)eb.MsgValue;

            int result = this.dailyDatas.Count;

            for (int i = 0; i < result; i++)
            {
                VipPackageDailyData data = this.dailyDatas[i];
                // Only the first row with a matching Id changes. If no row matches, the list is
                // still refreshed with unchanged data.
                if (data.DailyRewardTemplate.Id == id)
                {
                    data.ReceiveState = UIRewardBox.ReceiveState.Received;
                    WindowPrizeTip.OpenPrizeTip(data.DailyRewardTemplate.RewardId, string.Empty);
                    break;
                }
            }

            this.dailyItemList.SetDataProvider(this.dailyDatas);
        }

        private void OnGCVipDailyInfoHandler(MessageObject eb)
        {
            this.SetLoading(false, 5);
            this.isDailyInit = true;

            // viplv is player property 409 + 9, the same value that OnShow and the week view
            // compare against.
            int viplv = PlayerModelLocator.Singleton.GetProperty(409+9);

            int maxViplv = VipPackageManager.Instance.GetMaxVipLevel();
            bool isTopMax = viplv == maxViplv;
            int next = viplv + 1;
            // Rows run from viplv to viplv + 1, or just viplv at the maximum level. For example,
            // level 3 with a maximum of 10 gives rows 3 and 4, and level 10 gives row 10 only.
            int end = isTopMax ? maxViplv : next;

            this.dailyDatas = new List<VipPackageDailyData>();

            for (int i = viplv; i <= end; i++)
            {

                VipPackageDailyData vipGiftPackageData = new VipPackageDailyData();

                vipGiftPackageData.DailyRewardTemplate = VipPackageManager.Instance.GetVipDailyRewardTemplate(i);

                // Only the current level's row can be claimed, and only while PickedDailyVipLvls
                // lacks it. The next level's row is locked and shows the recharge prompt.
                if (i <= viplv)
                {
                    vipGiftPackageData.ReceiveState = VippackageModelLocator.Instance.PickedDailyVipLvls.Contains(i) ? UIRewardBox.ReceiveState.Received : UIRewardBox.ReceiveState.CanReceive;
                }
                else
                {
                    vipGiftPackageData.ReceiveState = UIRewardBox.ReceiveState.CanNotReceive;
                }
                this.dailyDatas.Add(vipGiftPackageData);
            }

            this.dailyItemList.SetDataProvider(this.dailyDatas);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Each show returns the window to the daily tab.
            this.menuGroup.SelectIndex = 0;

            // Before the first info reply there are no rows to check, and the request sent on init
            // is still pending.
            if (this.isDailyInit)
            {
                bool flag1 = DateTime.Now >= VippackageModelLocator.Instance.DailyResetTime;
                if (flag1)
                {
                    this.SetLoading(true, 5, true, false);
                    VippackageCGMessage.CG_REQ_VIP_DAILY_INFO();
                }

                int viplv = PlayerModelLocator.Singleton.GetProperty(409 + 9);
                // If the first row's template Id is below viplv, the level has risen since the
                // rows were built, so the rows are requested again.
                if (this.dailyDatas.Count > 0 && this.dailyDatas[0].DailyRewardTemplate.Id < viplv)
                {
                    this.SetLoading(true, 5, true, false);
                    VippackageCGMessage.CG_REQ_VIP_DAILY_INFO();
                }
            }
            SetDailyGiftRemindFlagState();
        }

        public void SetDailyGiftRemindFlagState()
        {
            // Both flag sprites must exist before either one is updated.
            if (this.dailyGiftRemindFlag == null || this.weekGiftRemindFlag == null)
            {
                return;
            }

            int dayGiftFlag = PlayerModelLocator.Singleton.GetProperty(918);
            int weekGiftFlag = PlayerModelLocator.Singleton.GetProperty(936);
            // Each flag is visible while its player property is positive: 918 for daily, 936 for
            // weekly.
            this.dailyGiftRemindFlag.gameObject.SetActive(dayGiftFlag > 0);
            this.weekGiftRemindFlag.gameObject.SetActive(weekGiftFlag > 0);
        }

        private void OnMenuChanged()
        {
            if (this.menuGroup.SelectIndex == 0)
            {
                this.dailyInfoObj.SetActive(true);
                this.windowVipWeek.IsActive = false;
            }
            else
            {
                // Show is given the parent of the week root, so the week view stays where it
                // already sits inside this window.
                this.windowVipWeek.Show(this.windowVipWeek.ViewRoot.transform.parent);
                this.dailyInfoObj.SetActive(false);
            }
        }
    }
}
