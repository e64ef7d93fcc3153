/*
 * Runs the raid stage sweep window: either a single sweep, or a repeated sweep of up to ten clears
 * with a half-second gap, each result listed as a row. OnShow reads the stage template and
 * difficulty from Data, lays out hero and equipment fragment counters, and sets the buttons from
 * the stage's remaining daily times. A sweep click disables the buttons and goes through
 * CheckLevelUp, whose stored action sends CG_RAID_CLEAR and arms a five-second timeout. Each reply
 * adds rows and, in repeat mode, schedules the next clear.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Moudles.Mission;
using Assets.Scripts.Game.Moudles.Shop;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Mission
{
    public class WindowStageSweep : UIWindow
    {
        #region º¯Êý¶¨Òå
        public WindowStageSweep() { }

        /// <summary>
        /// Setting the count also rewrites the repeat button's label with that number, so assign
        /// through this property rather than the field.
        /// </summary>
        private int CurTimesSweep
        {   
            get { return curTimesSweep; }
            set { curTimesSweep = value; btnsweepTimes.Label = Lang.GetValue(MoudleName.raid, "btnSweepTimes", value); }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            stageNameLbl = this.FindChildComponent<UILabel>("Label_Name");
            btnClose = this.FindChildComponent<IconButton>("IconButton_Close");
            fragTransform = this.FindChildComponent<Transform>("FragPanel");
            heroFragment = new UIFragmentCountItem(FindChild("HeroFragCount"));
            itemFragment = new UIFragmentCountItem(FindChild("EquipFragCount"));
            fragBgSprite = this.FindChildComponent<UISprite>("FragBg");
            timesTip = FindChild("Layer-Tips").transform;
            timesDescUiLabel = this.FindChildComponent<UILabel>("ValueLbl");
            timesDescUiLabel.text = Lang.GetValue(MoudleName.raid, "sweepDesc");

            btnSweepOnce = this.FindChildComponent<SimpleButton>("SimpleButton_SweepOnce");
            btnsweepTimes = this.FindChildComponent<SimpleButton>("SimpleButton_SweepTimes");

            btnSweepOnce.Label = Lang.GetValue(MoudleName.raid, "btnSweepOnce");
            oncePosCached = btnSweepOnce.transform.localPosition;
            // The midpoint of the two buttons' scene positions, where the single button moves when
            // it stands alone; for example, buttons at x -100 and 100 give x 0.
            midPosCached = (oncePosCached + btnsweepTimes.transform.localPosition) * 0.5f;

            sweepItemList = this.FindChildComponent<UIList>("SweepItemList");
            // The list receives the same cap of ten that limits repeat sweeps.
            sweepItemList.Initialize<UISweepItem>(MaxSweepCount);
            scrollView = sweepItemList.GetComponentInChildren<UIScrollView>();
            grid = sweepItemList.GetComponentInChildren<UIGrid>();

            AddMouseClickEvent(btnClose.gameObject, OnClose);
            AddMouseClickEvent(btnSweepOnce.gameObject, OnSweepOnce);
            AddMouseClickEvent(btnsweepTimes.gameObject, OnSweepTimes);

            // Replies to CG_RAID_CLEAR arrive here; OnDestroy removes the subscription.
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_CLEAR_REWARDS, RaidClearHandler);
        }

        protected override void OnShow()
        {
            base.OnShow();
            WindowMainPlayerLevelUp.StartCacheData();

            sweepItemList.gameObject.SetActive(false);
            // Data must be an object array holding the RaidStageTemplate and the difficulty as an
            // int. A null template skips all the layout below but still clears sweepFinish.
            var data = (object[])Data;
            raidStageTemplate = data[0] as RaidStageTemplate;
            difficulty = (int)data[1];

            if (raidStageTemplate != null)
            {
                stageNameLbl.text = raidStageTemplate.StageName;
                int dropId = raidStageTemplate.DisplayDrop;
                var rewardInfos = RewardManager.Instance.GetRewardTemplateById(dropId).Rewards;
                var heroReward = rewardInfos.Find((t) => t.RewardType == (int)RewardConstent.RewardType.HeroFragmet);
                var equipReward = rewardInfos.Find((t) => t.RewardType == (int)RewardConstent.RewardType.ItemFragment);

                // The panel is hidden first, then exactly one of the four cases below sets the
                // background height and which counters show: 70 with none or both, 40 with one.
                fragTransform.gameObject.SetActive(false);
                if (heroReward == null && equipReward == null)
                {
                    this.fragBgSprite.height = 70;
                    this.fragTransform.gameObject.SetActive(false);
                }

                if (heroReward != null && equipReward == null)
                {
                    this.fragBgSprite.height = 40;
                    this.fragTransform.gameObject.SetActive(true);
                    heroFragment.ViewRoot.SetActive(true);
                    itemFragment.ViewRoot.SetActive(false);
                    // A lone counter sits at oneFragPos; when both show, the hero counter takes
                    // twoFragPos[0] and the equipment counter twoFragPos[1].
                    heroFragment.ViewRoot.transform.localPosition = oneFragPos;
                    heroFragment.SetData(RewardConstent.RewardType.HeroFragmet, heroReward.Id);
                }

                if (heroReward == null && equipReward != null)
                {
                    this.fragBgSprite.height = 40;
                    this.fragTransform.gameObject.SetActive(true);
                    heroFragment.ViewRoot.SetActive(false);
                    itemFragment.ViewRoot.SetActive(true);
                    itemFragment.ViewRoot.transform.localPosition = oneFragPos;
                    itemFragment.SetData(RewardConstent.RewardType.ItemFragment, equipReward.Id);
                }

                if (heroReward != null && equipReward != null)
                {
                    this.fragBgSprite.height = 70;
                    heroFragment.ViewRoot.transform.localPosition = twoFragPos[0];
                    itemFragment.ViewRoot.transform.localPosition = twoFragPos[1];
                    this.fragTransform.gameObject.SetActive(true);
                    heroFragment.ViewRoot.SetActive(true);
                    itemFragment.ViewRoot.SetActive(true);
                    heroFragment.SetData(RewardConstent.RewardType.HeroFragmet, heroReward.Id);
                    itemFragment.SetData(RewardConstent.RewardType.ItemFragment, equipReward.Id);
                }

                int restTimes = RaidModelLocator.Instance.GetRestTimesByStageId(raidStageTemplate.Id);
                // The count is capped at MaxSweepCount; for example, 15 remaining times sets 10,
                // and 3 sets 3.
                CurTimesSweep = Mathf.Min(restTimes, MaxSweepCount);

                //ÖØÖÃ´ÎÊý
                if (restTimes <= 0)
                {
                    btnSweepOnce.transform.localPosition = midPosCached;
                    btnSweepOnce.Label = Lang.GetValue(MoudleName.raid, "btnReset");
                    btnsweepTimes.IsActive = false;
                }
                else if (restTimes == 1)
                {
                    btnSweepOnce.transform.localPosition = midPosCached;
                    btnSweepOnce.Label = Lang.GetValue(MoudleName.raid, "btnSweepOnce");
                    btnsweepTimes.IsActive = false;
                }
                else
                {
                    btnSweepOnce.transform.localPosition = oncePosCached;
                    btnSweepOnce.Label = Lang.GetValue(MoudleName.raid, "btnSweepOnce");
                    btnsweepTimes.IsActive = true;
                }
            }

            // Cleared so the single button sweeps again instead of closing the window.
            sweepFinish = false;
        }
        /// <summary>
        /// ÈÎÎñ¹éÀ´-×éÄÌÑËÂÀ
        /// </summary>
        private void RaidClearHandler(MessageObject eb)
        {
            // The payload carries the flat drop list, the per-clear lengths that split it into
            // consecutive runs, and the experience gained at index 2.
            var data = (object[])eb.MsgValue;
            List<DropInfoData> drops = data[0] as List<DropInfoData>;
            List<int> lenthList = data[1] as List<int>;
            int dropExp = (int)data[2];

            int lenthListCount = lenthList.Count;
            int startIndex = 0;

            for (int index = 0; index < lenthListCount; index++)
            {
                // Index uses clearCount before it is incremented below, so the first reply of a
                // run gets 1; every row from this reply gets the same Exp.
                var itemData = new SweepItemData() { StageTempId = raidStageTemplate.Id, Diffculty=difficulty, Index = clearCount + 1, DropInfoDatas = drops.GetRange(startIndex, lenthList[index]), Exp = dropExp };

                // Rows accumulate over a whole run; the list is only cleared when a new sweep is
                // clicked or the window is destroyed.
                sweepItemDatas.Add(itemData);

                startIndex += lenthList[index];
            }

            if (isTimesClearing)
            {
                clearCount++;
                // For example, with CurTimesSweep 3, the first two replies schedule another clear,
                // and the third resets the counter and finishes.
                if (clearCount < CurTimesSweep)
                {
                    // Stopping first leaves at most one pending DoSendClear, so a duplicate reply
                    // cannot start two sends.
                    StopAllCoroutines();
                    StartCoroutine(DoSendClear());
                }
                else
                {
                    clearCount = 0;
                    isTimesClearing = false;
                    //Round end
                    SweepFinish();
                }
            }
            else
            {
                //Round end
                SweepFinish();
            }

            // The list is rebuilt from every row gathered so far. The grid and scroll view are
            // then reset to their start so the new rows are laid out.
            sweepItemList.gameObject.SetActive(true);
            sweepItemList.SetDataProvider(sweepItemDatas);
            grid.repositionNow = true;
            scrollView.ResetPosition();

            //delayfix
            GameUtils.DelayExcute(0.1f, () => { scrollView.ResetPosition(); });

            // Even in the middle of a run, energy below the stage cost ends the sweep here,
            // because the next clear could not be paid.
            if (PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENERGY) < raidStageTemplate.CostEnergy)
            {
                isTimesClearing = false;
                clearCount = 0;
                SweepFinish();
            }

            // A reply has arrived, so the five-second timeout armed when the request was sent is
            // cancelled.
            SetWaiting(false);
        }

        private IEnumerator DoSendClear()
        {
            // The half-second gap between repeated clears.
            yield return new WaitForSeconds(IntervalTime);
            CheckLevelUp();
        }

        public void CheckLevelUp()
        {
            // The clear request and the timeout are stored as PanjunCancelAction rather than run
            // here; this method itself only stores the action, then calls ShowLevelUp and
            // StartCacheData.
            RaidUIManager.Instance.PanjunCancelAction = () =>
            {
                RaidCGMessage.CG_RAID_CLEAR(raidStageTemplate.Id, difficulty);
                SetWaiting(true);
            };

            WindowMainPlayerLevelUp.ShowLevelUp(true, null);
            WindowMainPlayerLevelUp.StartCacheData();
        }

        /// <summary>
        /// ¸ü¿ÉÑ«´Î
        /// </summary>
        private void RestTimesHandler(MessageObject eb)
        {
            var data = (object[])eb.MsgValue;
            int stageTempId = (int)data[0];

            if (stageTempId == raidStageTemplate.Id)
            {
                var usedTimes = (int)data[1];
                // The payload is the stage id and the times used. Remaining times are
                // DailyLimitTimes minus used; for example, a limit of 10 with 4 used leaves 6.
                var _restTimes = raidStageTemplate.DailyLimitTimes - usedTimes;
                // During a repeat run the target count stays fixed, so the loop's end condition
                // does not move.
                if (!isTimesClearing)
                {
                    CurTimesSweep = Mathf.Min(_restTimes, MaxSweepCount);
                }

                // With no times left the sweep view ends; otherwise both buttons return to their
                // normal layout.
                if (_restTimes == 0)
                {
                    SweepFinish();
                }
                else
                {
                    btnSweepOnce.transform.localPosition = oncePosCached;
                    btnSweepOnce.Label = Lang.GetValue(MoudleName.raid, "btnSweepOnce");
                    btnsweepTimes.IsActive = true;
                }
            }
        }

        private void OnSweepTimes(object sender, EventArgs e)
        {
            int playerEnergy = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENERGY);
            // When energy is short, the shop buy window opens instead of a sweep starting.
            if (playerEnergy < raidStageTemplate.CostEnergy)
            {
                isTimesClearing = false;
                WindowSimpleShop.OpenWindowBuyItem(1);
            }
            else
            {
                // The buttons stay disabled until SweepFinish or OnHide enables them again, which
                // blocks a second send while clears are running.
                isFinish = false;
                SetButtonsStatus(isFinish);
                sweepItemDatas.Clear();
                sweepItemList.gameObject.SetActive(false);

                CheckLevelUp();

                timesTip.gameObject.SetActive(false);

                // Set after the first clear has been started; RaidClearHandler reads it on each
                // reply to decide whether to send again.
                isTimesClearing = true;
            }
        }

        private void ShowResetTimes()
        {
            // curTimes is the number of resets already used, and the price comes from the
            // buy-times template for the next reset; for example, 1 used reads template 2, and a
            // VIP limit of 3 then leaves 2.
            int curTimes = RaidModelLocator.Instance.GetNormalResetTimes(raidStageTemplate.Id);
            int gold = RaidManager.Instance.GetBuyTimesTemplate(curTimes + 1).MainLineBuyCost;

            int vipLevel = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL);

            int resetLimit = ActivitysManager.Singleton.GetVipLevelTemplate(vipLevel).MainLineRaidResetLimit;

            int restTimes = resetLimit - curTimes;

            if (restTimes > 0)
            {
                // Only confirming sends the reset request; cancelling does nothing.
                TipManager.Instance.Alert(-1, string.Format(Lang.GetValue(MoudleName.raid, "resetDesc"), gold, restTimes), true, (bool isOk) =>
                {
                    if (isOk)
                    {
                        RaidCGMessage.CG_RAID_RESET_NORMAL_TIMES(raidStageTemplate.Id);
                    }
                }, Lang.GetValue(MoudleName.common, "confirm"), Lang.GetValue(MoudleName.common, "cancel"), Lang.GetValue(MoudleName.raid, "buyItem"), string.Empty, false);
            }
            else
            {
                // With no resets left, the dialog points to the next VIP level and its reset limit
                // if that level exists, and confirming opens the recharge window. At the top level
                // only a limit notice shows.
                int maxVipLevel = ActivitysManager.Singleton.GetMaxVipTemplate(vipLevel).Id;

                int nextVipLevel = vipLevel + 1;

                if (nextVipLevel <= maxVipLevel)
                {
                    int nextVipResetTimes = ActivitysManager.Singleton.GetVipLevelTemplate(nextVipLevel).MainLineRaidResetLimit;
                    TipManager.Instance.GameAlert(-1, string.Format(Lang.GetValue(MoudleName.raid, "resetVipToDesc"), nextVipLevel, nextVipResetTimes), ResourcePath.GetCharHalfBody("npc6"), true, (bool isOk) =>
                    {
                        if (isOk)
                        {
                            WindowManager.ToggleView(WindowType.WINDOW_RECHARGE, 1);
                        }
                    }, Lang.GetValue(MoudleName.raid, "gotoVip"), Lang.GetValue(MoudleName.raid, "thinkDesc"), string.Empty);
                }
                else
                {
                    TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.raid, "resetLimitDesc"), ResourcePath.GetCharHalfBody("npc6"));
                }
            }
        }

        private void OnSweepOnce(object sender, EventArgs e)
        {
            // After a sweep has finished, the single button reads as finished, and clicking it
            // closes the window.
            if (sweepFinish)
            {
                Hide();
                return;
            }

            var stageTempId = raidStageTemplate.Id;

            //ÖØÖÃ´ÎÊý
            var restSweepTimes = RaidModelLocator.Instance.GetRestTimesByStageId(stageTempId);
            // With no times left, the reset dialog opens instead of a sweep starting.
            if (restSweepTimes == 0)
            {
                ShowResetTimes();
                return;
            }
            int playerEnergy = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENERGY);
            if (playerEnergy < raidStageTemplate.CostEnergy)
            {
                WindowSimpleShop.OpenWindowBuyItem(1);
            }
            else
            {
                // This starts the same way as a repeat sweep, but isTimesClearing stays false, so
                // the first reply ends the sweep.
                isFinish = false;
                SetButtonsStatus(isFinish);
                sweepItemDatas.Clear();
                sweepItemList.gameObject.SetActive(false);
                CheckLevelUp();
                timesTip.gameObject.SetActive(false);
            }
        }

        private void SetButtonsStatus(bool isFinish)
        {
            // One flag drives both buttons, and it is false while clears are in flight.
            this.btnSweepOnce.isEnabled = isFinish;
            this.btnsweepTimes.isEnabled = isFinish;
        }

        private void SweepFinish()
        {
            // Ends any sweep: the single button is centred and relabelled and the repeat button is
            // hidden. sweepFinish makes the next click on the single button close the window.
            this.btnSweepOnce.transform.localPosition = midPosCached;
            this.btnSweepOnce.Label = Lang.GetValue(MoudleName.raid, "sweepFinish");
            this.btnsweepTimes.IsActive = false;
            this.sweepFinish = true;
            this.isFinish = true;
            SetButtonsStatus(isFinish);
        }

        private void SetWaiting(bool isWait)
        {
            if (isWait)
            {
                // If no reply arrives within five seconds, the run is abandoned and the finished
                // state shown, so the buttons do not stay disabled.
                waitTimer = GameUtils.DelayExcute(5f, () =>
                {
                    isTimesClearing = false;
                    clearCount = 0;
                    SweepFinish();
                });
            }
            else
            {
                if (waitTimer != null)
                {
                    DelayManager.Instance.Destroy(waitTimer);
                }
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void OnHide()
        {
            // Hiding resets the repeat loop and re-enables the buttons so a reopened window starts
            // clean; OnShow then sets the layout again.
            timesTip.gameObject.SetActive(true);
            clearCount = 0;
            isTimesClearing = false;
            isFinish = true;
            SetButtonsStatus(isFinish);
            WindowMainPlayerLevelUp.ShowLevelUp(true, null);

            MissonEnterLocator.Instance.isPassWindowElite = false;
        }

        /// <summary>
        /// OnDestroy
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (heroFragment != null)
            {
                // The counters are destroyed here so they drop their own reward subscriptions.
                heroFragment.Destroy();
            }
            if (itemFragment != null)
            {
                itemFragment.Destroy();
            }
            if (sweepItemList != null)
            {
                sweepItemList.Clear();
            }

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_UPDATE_FINISH_TIMES, RestTimesHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_CLEAR_REWARDS, RaidClearHandler);
            sweepItemDatas.Clear();
        }
        #endregion

        #region ×Ö¶Î

        /// <summary>
        /// Caps both the repeat count and the number passed to the list's Initialize.
        /// </summary>
        private const int MaxSweepCount = 10;
        private const float IntervalTime = 0.5f;

        /// <summary>
        /// Mirrors whether the sweep buttons are enabled, and starts as true.
        /// </summary>
        bool isFinish = true;

        readonly List<SweepItemData> sweepItemDatas = new List<SweepItemData>();

        UILabel stageNameLbl;
        UILabel timesLbl;

        string sweepTimeText;

        RaidStageTemplate raidStageTemplate;
        int difficulty;

        int curTimesSweep;

        UIList sweepItemList;

        UIScrollView scrollView;
        UIGrid grid;

        Transform timesTip;

        SimpleButton btnSweepOnce;
        SimpleButton btnsweepTimes;

        Vector3 oncePosCached;
        Vector3 midPosCached;

        Transform fragTransform;
        UIFragmentCountItem heroFragment;
        UIFragmentCountItem itemFragment;

        bool isTimesClearing;
        /// <summary>
        /// Counts the replies received in the current repeat run. It is reset to 0 when the run
        /// ends, times out, runs out of energy or the window hides.
        /// </summary>
        int clearCount;

        bool sweepFinish;

        IconButton btnClose;

        /// <summary>
        /// The single counter's y of -50 lies midway between the two rows at -35 and -65 used when
        /// both counters show.
        /// </summary>
        Vector3 oneFragPos = new Vector3(-40, -50);

        List<Vector3> twoFragPos = new List<Vector3>() { new Vector3(-40, -35), new Vector3(-40, -65) };

        UISprite fragBgSprite;

        UILabel timesDescUiLabel;


        /// <summary>
        /// The timeout armed by SetWaiting(true); it is destroyed when a reply arrives.
        /// </summary>
        Timer waitTimer;

        #endregion
    }
}
