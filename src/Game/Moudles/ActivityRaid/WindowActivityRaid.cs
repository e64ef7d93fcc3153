/*
 * Lists every activity raid with its open state and manages the shared attempt counter. OnShow
 * builds one RaidActivityData per activity template from the current level and VIP level and hands
 * the list to the UIList, whose rows are UIActivityRaidItem. The rest-times label is refreshed on
 * show and on two notifications. OnExtend lets the player buy more attempts, or points to the
 * recharge window once the VIP limit is used up. Closing switches the select map window back to
 * normal raids.
 */
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Moudles.Shop;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Map;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Template.vip;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Moudles.ActivityRaid
{
    public class WindowActivityRaid : Core.World.UI.UIWindow
    {
        /// <summary>
        /// Reused across shows; InitRaidActivityInfoDatas clears and refills it.
        /// </summary>
        private readonly List<RaidActivityData> raidActivityDatas = new List<RaidActivityData>();
        private UIList activityRaidList;
        private UIPanel panel;
        private UILabel restTimesLbl;
        private UIRestoreItem restoreItem;
        private static Action<bool> oc;
        private static Action<bool> od;

        public WindowActivityRaid()
            : base()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            activityRaidList = this.FindChildComponent<UIList>("DailyMapList");

            int count = RaidManager.Instance.Raid.RaidActivityTmpls.Count;
            // The list gets as many rows as there are activity templates when the window is
            // initialised.
            activityRaidList.Initialize<UIActivityRaidItem>(count);

            panel = this.FindChildComponent<UIPanel>("ScrollView");
            restTimesLbl = this.FindChildComponent<UILabel>("RestTimesLbl");
            AddChildMouseClickEvent("ExtendBtn", OnExtend);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddChildMouseClickEvent("EnergyExtend", OnAddEnergy);
            // Keeps the energy label tied to the energy and recovery-time properties; it is
            // destroyed in OnDestroy.
            restoreItem = new UIRestoreItem(this.FindChildComponent<UILabel>("EnergyLabel"), Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENERGY, Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENERGY_RECOVER_SECS);

            // Both subscriptions are removed only in OnDestroy, so the label keeps updating while
            // the window is hidden.
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_ACTIVITY_UPDATE_TIMES, OnRaidActivityUpdateTimes);
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_UPDATE_BUY_TIMES, OnActivityUpdateBuyTimes);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (restoreItem != null)
                restoreItem.Destroy();

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_ACTIVITY_UPDATE_TIMES, OnRaidActivityUpdateTimes);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_UPDATE_BUY_TIMES, OnActivityUpdateBuyTimes);
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
            // When the map window is still open, it is switched back to the normal raid menu and
            // position.
            if (WindowManager.IsOpen(Constant.WindowType.WINDOW_SELECTMAP))
            {
                WindowSelectMap windowSelectMap = WindowManager.GetWindow(Constant.WindowType.WINDOW_SELECTMAP) as WindowSelectMap;
                if (windowSelectMap != null)
                {
                    windowSelectMap.OnMenuChange(RaidConstent.SelMapType.NormalRaid);
                    windowSelectMap.initPos(RaidConstent.SelMapType.NormalRaid);
                }
            }
        }

        private void OnAddEnergy(object sender, EventArgs e)
        {
            WindowSimpleShop.OpenWindowBuyItem(1);
        }

        private void OnActivityUpdateBuyTimes(MessageObject eb)
        {
            restTimesLbl.text = RaidModelLocator.Instance.ActivityRestTimes.ToString();
        }

        protected override void OnShow()
        {
            base.OnShow();
            restTimesLbl.text = RaidModelLocator.Instance.ActivityRestTimes.ToString();
            // The panel is hidden while the data is rebuilt and fed to the list, then shown again.
            panel.alpha = 0f;
            InitRaidActivityInfoDatas();
            // Rebuilt on each show, so open states pick up level or VIP changes made while the
            // window was closed.
            activityRaidList.SetDataProvider(raidActivityDatas, true);
            panel.alpha = 1f;
        }

        private void OnRaidActivityUpdateTimes(MessageObject eb)
        {
            restTimesLbl.text = RaidModelLocator.Instance.ActivityRestTimes.ToString();
        }

        private void OnExtend(object sender, EventArgs e)
        {
            var curBuyTimes = RaidModelLocator.Instance.ActivityBuyTimes;
            // Cost template for the next purchase: with 2 purchases made, the template for
            // purchase 3 is read.
            var rdTempl = RaidManager.Instance.GetBuyTimesTemplate(curBuyTimes + 1);
            var charVip = PlayerModelLocator.Singleton.GetProperty((int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL);
            var vipTmpl = ActivitysManager.Singleton.GetVipLevelTemplate(charVip);
            int curBuyTimesLim = vipTmpl.DailyRaidBuyTimesLimit;
            // With a limit of 5 and 2 purchases made, 3 remain and the buy confirmation is shown;
            // at 0 or below, the VIP prompt appears instead.
            int remainTimes = curBuyTimesLim - curBuyTimes;
            int maxVip = ActivitysManager.Singleton.GetMaxVipTemplate(charVip).Id;
            var vipTemplNext = ActivitysManager.Singleton.GetVipLevelTemplate(charVip + 1);
            // Without a template for the next VIP level, the current limit is shown instead.
            var nextBuyTimesLim = vipTemplNext == null ? curBuyTimesLim : vipTemplNext.DailyRaidBuyTimesLimit;
            // At the maximum VIP level the tip names that level; otherwise it names the next one,
            // so VIP 4 gives 5.
            var needVip = charVip == maxVip ? maxVip : charVip + 1;

            if (remainTimes > 0)
            {
                TipManager.Instance.Alert(
                    -1,
                    Lang.GetValue(MoudleName.raid, "activityTip4", rdTempl.DailyRaidBuyCost),
                    true,
                    isOk => { if (isOk) Game.Message.Message.RaidCGMessage.CG_RAID_ACTIVITY_BUY_TIMES(); },
                    null,
                    null,
                    Lang.GetValue(MoudleName.raid, "activityTip5")
                    );
            }
            else
            {
                TipManager.Instance.GameAlert(-1,
                   Lang.GetValue(MoudleName.shop, "childTip12", needVip, nextBuyTimesLim),
                   ResourcePath.GetCharHalfBody("npc6"),
                   true,
                   isOk =>
                   {
                       if (isOk)
                       {
                           WindowManager.ToggleView(Constant.WindowType.WINDOW_RECHARGE, 1);
                       }
                   });
            }
        }

        private void InitRaidActivityInfoDatas()
        {
            var raidActivityTmpls = RaidManager.Instance.Raid.RaidActivityTmpls;
            // Cleared first so that repeated shows do not append duplicates.
            raidActivityDatas.Clear();

            foreach (var kvPair in raidActivityTmpls)
            {
                RaidActivityTemplate rdActTempl = kvPair.Value;
                RaidTemplate rdTempl = RaidManager.Instance.GetRaidTemplate(rdActTempl.RaidId);
                int characterLevel = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL);
                int vipLevel = PlayerModelLocator.Singleton.GetProperty((int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL);

                RaidActivityData raidActivityData = new RaidActivityData()
                {
                    RaidActivityTemplate = rdActTempl,
                    IsOpen = characterLevel >= rdTempl.OpenLvl || (rdActTempl.OpenVipLimit != 0 && vipLevel >= rdActTempl.OpenVipLimit)
                };

                raidActivityDatas.Add(raidActivityData);
            }
        }
    }
}
