/*
 * Shows the challenge screen for one activity raid and starts its battle. OnData takes a
 * RaidActivityData and fills the VIP attack and HP bonuses, the reward range, the first stage's
 * info and an extra reward table whose rows depend on the activity's drop mode. The
 * activetyInfoData and raidStage saved there are what OnBattle and RaidDailyResultHandler use
 * later. OnBattle checks energy, stores the activity in the static CurActivetyInfoData, hides this
 * window and the map and list windows, and requests the PVE battle. The daily result notification
 * then hands the activity to BattleResult with a face state picked from the drop mode.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.Map;
using Assets.Scripts.Game.Moudles.Mission;
using Assets.Scripts.Game.Moudles.Shop;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Template.vip;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.ActivityRaid
{
    public class WindowActivityMission : UIWindow
    {
        private UIExtraRewardTable extraRewardTable;
        private MissionBaseInfo missionBaseInfo;
        private RaidStageTemplate raidStage;
        private RaidActivityData activetyInfoData;
        /// <summary>
        /// Static copy of the activity, set when a battle starts, so it outlives this window being
        /// hidden.
        /// </summary>
        public static RaidActivityData CurActivetyInfoData = null;
        private UILabel atkAdded;
        private UILabel hpAdded;
        private UIDailyRewardItem dailyRewardItem;
        private Transform dailyRewardItemParent;
        private UIVipItem vipItem;
        private UIScrollView scrollView;

        public WindowActivityMission()
            : base()
        {
        }

        /// <summary>
        /// 总共有3种方式对界面初始化
        /// A.Load之后的回调
        /// B.调用UIView.AwakeView
        /// C.在继承类的构造函数调用OnInitComponents
        /// </summary>
        protected override void OnInitComponents()
        {
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = false; //OnHide hide的时候 会取消ui 显示  导致再次show 需要注册

            base.OnInitComponents();
            vipItem = new UIVipItem(FindChild("Vip"));
            missionBaseInfo = new MissionBaseInfo(FindChild("Infos"));
            extraRewardTable = new UIExtraRewardTable(FindChild("UIExtraRewardTable"));
            var battleBtn = this.FindChildComponent<SimpleButton>("ChanllengeBtn");
            battleBtn.Label = Lang.GetValue(MoudleName.raid, "btnChallenge");

            AddChildMouseClickEvent("FormationBtn", OnSetFormation);
            AddChildMouseClickEvent("Close", OnClose);
            AddMouseClickEvent(battleBtn.gameObject, OnBattle);
            atkAdded = this.FindChildComponent<UILabel>("AtkChanged");
            hpAdded = this.FindChildComponent<UILabel>("HpChanged");
            dailyRewardItemParent = this.FindChildComponent<Transform>("Reward");
            scrollView = this.FindChildComponent<UIScrollView>("Scroll View");

            // Paired with the UnSubscribe in OnDestroy, so the handler stays active while the
            // window is only hidden.
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_DAILY_RESULT, RaidDailyResultHandler);
            // Registers the challenge button under a fixed id that routes to the same OnBattle
            // handler as a direct click.
            UIModelLocator.Singleton.AddUI("btn_dailychallage", new UIPointObject(battleBtn.gameObject, OnBattle, 0.35f));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (vipItem != null)
                vipItem.Destroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_DAILY_RESULT, RaidDailyResultHandler);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Re-shows the stage info panel under its own parent each time the window appears,
            // because Hide sets it inactive.
            missionBaseInfo.Show(missionBaseInfo.ViewRoot.transform.parent);
            // Scrolls back to the start so a reopened window does not keep the previous scroll
            // offset.
            scrollView.ResetPosition();
        }

        public override void Hide()
        {
            base.Hide();

            missionBaseInfo.IsActive = false;
            // Destroys the reward widget built by OnData; each OnData creates a new one, so
            // reopening does not stack widgets.
            dailyRewardItem.Destroy();
        }

        private void RaidDailyResultHandler(MessageObject eb)
        {
            // The message value is an object array whose third element holds the drop mode as an
            // int.
            object[] objs = (object[])eb.MsgValue;
            int mode = (int)objs[2];

            RaidConstent.DropMode dropmode = (RaidConstent.DropMode)mode;
            // Damage mode maps to the damage face state; every other mode, round mode included,
            // maps to the round face state.
            BattleResult.FACESTATUS faceState = dropmode == RaidConstent.DropMode.DamageMode ? BattleResult.FACESTATUS.DAMAGE_DAILY_BATTLE : BattleResult.FACESTATUS.ROUND_DAILY_BATTLE;

            // Uses the activity saved in OnData, so the result screen receives the window's last
            // bound activity.
            BattleResult.SetFaceData(faceState, activetyInfoData);
        }

        protected override void OnData()
        {
            base.OnData();

            activetyInfoData = Data as RaidActivityData;
            // Null or other data types leave every widget as it was.
            if (activetyInfoData != null)
            {
                int vipLevel = PlayerModelLocator.Singleton.GetProperty((int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL);
                vipItem.SetVip(vipLevel);

                var vipLevelTmpl = ActivitysManager.Singleton.GetVipLevelTemplate(vipLevel);
                // A char plus a string concatenates, so an AdditionAtk of 12 shows as +12.
                atkAdded.text = '+' + vipLevelTmpl.AdditionAtk.ToString();
                hpAdded.text = '+' + vipLevelTmpl.AdditionHp.ToString();

                var raidActivityTemplate = activetyInfoData.RaidActivityTemplate;
                int dropItemType = raidActivityTemplate.DropItemType;

                // Built fresh on each bind and destroyed again by Hide.
                dailyRewardItem = new UIDailyRewardItem((RewardConstent.RewardType)dropItemType, raidActivityTemplate.DropItemTemplateId, dailyRewardItemParent, 91, 0);
                dailyRewardItem.RefreshRange(raidActivityTemplate.DropMin, raidActivityTemplate.DropMax);

                var raidStages = RaidManager.Instance.GetStagesByRaidId(raidActivityTemplate.RaidId);
                //only first level can set.
                raidStage = raidStages[0];
                // This first stage drives the info panel and is also the stage that OnBattle
                // checks energy against and starts.
                missionBaseInfo.Data = raidStage;

                //raid aid
                int actId = raidActivityTemplate.Id;

                RaidConstent.DropMode mode = (RaidConstent.DropMode)raidActivityTemplate.DropMode;

                // Damage mode lists total-damage thresholds with their extra rewards, and round
                // mode lists round keys with this activity's reward. Any other mode leaves the
                // table as previously set.
                if (mode == RaidConstent.DropMode.DamageMode)
                {
                    Dictionary<int, DamangeRewardTemplate> rewardMemTmpls = RaidManager.Instance.GetDamangeRewardTempByActId(actId);
                    Dictionary<int, int> pairs = new Dictionary<int, int>();
                    foreach (var kvPair in rewardMemTmpls)
                    {
                        DamangeRewardTemplate drTmpl = kvPair.Value;
                        // Keys are TotalDamange values, so two templates with the same value make
                        // Dictionary.Add throw ArgumentException.
                        pairs.Add(drTmpl.TotalDamange, drTmpl.ExtraReward);
                    }


                    extraRewardTable.SetData(pairs,
                        Lang.GetValue(MoudleName.raid, "extraRewardName1"),
                        Lang.GetValue(MoudleName.raid, "extraRewardDesc1"),
                        Lang.GetValue(MoudleName.raid, "extraRewardDesc3", RaidManager.Instance.GetDropItemStrByType(dropItemType)));
                }
                else if (mode == RaidConstent.DropMode.RoundMode)
                {
                    var roundRewardTmpls = RaidManager.Instance.Raid.RoundTmpls;
                    Dictionary<int, int> pairs = new Dictionary<int, int>();
                    foreach (var kvPair in roundRewardTmpls)
                    {
                        // Picks the reward row whose ActivityId matches this activity; Find
                        // returns null when none matches, so each round entry needs one for this
                        // activity.
                        DailyRaidRewardTemp dailyRaidRewardTmpl = kvPair.Value.DailyRaidReward.Find(item => item.ActivityId == actId);
                        pairs.Add(kvPair.Key, dailyRaidRewardTmpl.Reward);
                    }
                    // SetData sorts the keys ascending, so the table order does not depend on
                    // dictionary order.
                    extraRewardTable.SetData(pairs,
                        Lang.GetValue(MoudleName.raid, "extraRewardName2"),
                        Lang.GetValue(MoudleName.raid, "extraRewardDesc2"),
                        Lang.GetValue(MoudleName.raid, "extraRewardDesc3", RaidManager.Instance.GetDropItemStrByType(dropItemType)));
                }
            }
        }

        private void OnBattle(object sender, EventArgs e)
        {
            //检测体力是否足够是否弹出购买体力界面
            var costEnergy = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENERGY);

            // The local holds the player's current energy; when it is below the stage cost, the
            // purchase window opens instead of a battle.
            if (costEnergy < raidStage.CostEnergy)
            {
                //如果体力不足直接打开购买体力界面
                WindowSimpleShop.OpenWindowBuyItem(1);
                return;
            }

            if (raidStage != null)
            {
                var raidId = raidStage.RaidId;
                // Saved before the battle request so that later result handling can read which
                // activity was fought.
                CurActivetyInfoData = activetyInfoData;
                //记录下底图的索引与梭哈值
                BattleResult.SetBattleTypeViaRaidId(raidId, raidStage.Id);
                // Hides this window, the map window and the activity list before the battle
                // request goes out.
                WindowManager.HideWindow(Constant.WindowType.WINDOW_ACTIVITYMISSION);
                WindowManager.HideWindow(Constant.WindowType.WINDOW_SELECTMAP);  //关闭底图界面
                WindowManager.HideWindow(Constant.WindowType.WINDOW_ACTIVITYRAID);
                BattleResult.RequestPveBattle(raidStage.Id, 1);
            }
        }

        private void OnSetFormation(object sender, EventArgs e)
        {
            // Assigning CurrentWindow switches straight to the formation window.
            WindowManager.CurrentWindow = Constant.WindowType.WINDOW_SETFORMATION;
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
            // Clear runs after Hide, on the stage info panel that Hide has already deactivated.
            missionBaseInfo.Clear();
        }

        /// <summary>
        /// Wraps the existing Vip child object instead of loading its own prefab.
        /// </summary>
        class UIVipItem : UIView
        {
            private UILabel vipLbl;

            public UIVipItem(UnityEngine.GameObject root)
            {
                ViewRoot = root;
            }

            protected override void OnInitComponents()
            {
                base.OnInitComponents();
                vipLbl = this.FindChildComponent<UILabel>("CurVip");

                AddChildMouseClickEvent("VipExtend", OnVip);

                // The notification id is the property-change base plus the VIP property id, so
                // only VIP level changes reach OnVipChanged.
                NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + (int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL, OnVipChanged);
            }

            protected override void OnDestroy()
            {
                base.OnDestroy();
                NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + (int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL, OnVipChanged);
            }

            private void OnVipChanged(MessageObject eb)
            {
                vipLbl.text = "VIP " + PlayerModelLocator.Singleton.GetProperty((int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL);
            }

            /// <summary>
            /// Used by OnData with the level read at bind time; OnVipChanged covers changes after
            /// that.
            /// </summary>
            public void SetVip(int vip)
            {
                vipLbl.text = "VIP " + vip;
            }

            private void OnVip(object sender, EventArgs e)
            {
                WindowManager.ToggleView(Constant.WindowType.WINDOW_RECHARGE, 0);
            }
        }
    }
}
