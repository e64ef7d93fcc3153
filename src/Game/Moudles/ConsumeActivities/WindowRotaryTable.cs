/*
 * Runs a two-wheel lucky-draw screen for a consumption activity: wheel type 1 uses the normal
 * bonus list and common costs, and any other type uses the luxury list and deluxe costs. On show
 * it loads both bonus lists, draws wheel 1 at once and asks the server for wheel info; the
 * GC_LUCKY_WHEEL_INFO reply stores state, costs, free times and totals, then refreshes the timer,
 * cost items and score. A draw button checks gold, sends a draw request and locks the buttons. The
 * GC_LUCKY_WHEEL_DRAW reply spins the pointer with RotaryTableRun and, five seconds later, opens a
 * reward window and unlocks the buttons. Bonus lists must be loaded before CurrentRotaryType is
 * set, because its setter reads them.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.LuckyWheel;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using static CSS;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class WindowRotaryTable : UIWindow
    {
        #region Widget
        private UILabel titleLabel;

        private UILabel goldLabel;
        private UILabel timerLabel;
        private UILabel talkLabel;

        private UILabel pointTitleLabel;
        private UILabel pointValueLabel;


        private UILabel rankTitleLabel;
        private UILabel rankValueLabel;

        private UILabel totalGoldTitleLabel;
        private UILabel totalGoldValueLabel;

        private SimpleButton btnOne;
        private SimpleButton btnTen;

        private RotaryCostItem oneCostItem;
        private RotaryCostItem tenCostItem;

        /// <summary>
        /// Eight pointer sprites, one per wheel slot, paired by index with the entries of
        /// rewardsList that OnInitComponents builds in the same loop.
        /// </summary>
        private UISprite[] pointerArray = new UISprite[8];
        private List<RotaryRewardItem> rewardsList = new List<RotaryRewardItem>();

        private UISprite rotaryTypeSprite;
        private IconButton rotaryTypeButton;

        private UITexture rotaryTable1;
        private UITexture rotaryTable2;

        private GameObject activityObj;
        private UIGetHoleRewardItem rewardObj;
        #endregion
        private TweenScale tweenScale;
        private GameObject centerObj;

        /// <summary>
        /// Registered with TimerManager under RotaryTableTimer_ID, so each Remove by that ID drops
        /// whichever timer is current.
        /// </summary>
        private TimerClock RotaryTableTimer;
        private string RotaryTableTimer_ID = "RotaryTableTimer_ID";

        //竞速活动状态 0未开放 1开放 2结算 
        private int activityState;

        /// <summary>
        /// Server values for each wheel type, filled by GC_LUCKY_WHEEL_INFO and read by
        /// UpdateCostItem and the two click handlers.
        /// </summary>
        private int commonTotalGold;
        private int deluxeTotalGold;

        private int commonFreeTimes;
        private int deluxeFreeTimes;

        private int commonSingleCost;
        private int deluxeSingleCost;

        private int commonMultipleCost;
        private int deluxeMultipleCost;

        private UIEffect uiEffect_oneRunning;
        private UIEffect uiEffect_tenRunning;
        private UIEffect uiEffect_tenResult;

        private List<LuckyWheelBonusConfig> normalBonusList;
        private List<LuckyWheelBonusConfig> luxuryBonusList;

        /// <summary>
        /// Each assignment to CurrentRotaryType, even of the same value, also writes
        /// RotaryTableManager.currentRotaryType and redraws the wheel through
        /// RefreshRotaryTypeChangeUi.
        /// </summary>
        private int _currentType = 1;
        private int CurrentRotaryType
        {
            get
            {
                return _currentType;
            }
            set
            {
                _currentType = value;
                RotaryTableManager.Singleton.currentRotaryType = _currentType;
                RefreshRotaryTypeChangeUi();
            }
        }
        /// <summary>
        /// False makes the next wheel refresh immediate and sets it true, so later type changes
        /// play the flip tween; OnShow resets it so each show starts without a tween.
        /// </summary>
        private bool isWheelTurn = false;
        /// <summary>
        /// Lets only the first info reply after a show apply OnActivityStateChange; later replies,
        /// such as the one requested after each draw, skip it.
        /// </summary>
        private bool isOnShow;
        /// <summary>
        /// Binds widgets by child name, sets fixed texts and subscribes to notifications; OnDestroy
        /// undoes the same subscriptions.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = this.FindChildComponent<UILabel>("Label_RotaryTitle");
            goldLabel = this.FindChildComponent<UILabel>("Label_GoldValue");
            timerLabel = this.FindChildComponent<UILabel>("Label_TimerClock");
            talkLabel = this.FindChildComponent<UILabel>("Label_Talk");
            talkLabel.text = Lang.GetValue(MoudleName.rotaryTable, "rotaryTip");


            pointTitleLabel = this.FindChildComponent<UILabel>("Label_PointTitle");
            pointTitleLabel.text = Lang.GetValue(MoudleName.treasureHole, "currentPoint");
            pointValueLabel = this.FindChildComponent<UILabel>("Label_PointValue");

            rankTitleLabel = this.FindChildComponent<UILabel>("Label_RankTitle");
            rankTitleLabel.text = Lang.GetValue(MoudleName.treasureHole, "currentRank");
            rankValueLabel = this.FindChildComponent<UILabel>("Label_RankValue");


            totalGoldTitleLabel = this.FindChildComponent<UILabel>("Label_TotalGlodTitle");
            totalGoldTitleLabel.text = Lang.GetValue(MoudleName.rotaryTable, "totalGold");
            totalGoldValueLabel = this.FindChildComponent<UILabel>("Label_TotalGlodValue");
            rotaryTypeSprite = this.FindChildComponent<UISprite>("IconButton_RoundType");
            rotaryTypeButton = this.FindChildComponent<IconButton>("IconButton_RoundType");
            rotaryTable1 = this.FindChildComponent<UITexture>("RotaryTable_1");
            rotaryTable2 = this.FindChildComponent<UITexture>("RotaryTable_2");
            // Child names are 1-based, so i = 0 binds Pointer_1 and Reward_1; pointers start
            // hidden until a spin lights them.
            for (int i = 0; i < pointerArray.Length; i++)
            {
                pointerArray[i] = this.FindChildComponent<UISprite>("Pointer_" + (i + 1));
                pointerArray[i].gameObject.SetActive(false);

                RotaryRewardItem reward = new RotaryRewardItem(this.FindChild("Reward_" + (i + 1)).transform);
                rewardsList.Add(reward);
            }
            centerObj = FindChild("Center");
            btnOne = this.FindChildComponent<SimpleButton>("SimpleButton_One");
            btnOne.Label = Lang.GetValue(MoudleName.rotaryTable, "chooseBtnTitle", 1);
            btnTen = this.FindChildComponent<SimpleButton>("SimpleButton_Ten");
            btnTen.Label = Lang.GetValue(MoudleName.rotaryTable, "chooseBtnTitle", 10);

            // The second argument is the draw count each cost item describes, 1 or 10.
            oneCostItem = new RotaryCostItem(FindChild("OneTip"), 1);
            tenCostItem = new RotaryCostItem(FindChild("TenTip"), 10);


            activityObj = FindChild("ActivityObject");
            rewardObj = new UIGetHoleRewardItem(this.FindChildComponent<Transform>("RewardObject"));
            rewardObj.Hide();
            uiEffect_oneRunning = new UIEffect(FindChild("UIEffect_oneRunning").transform);
            uiEffect_tenRunning = new UIEffect(FindChild("UIEffect_tenRunning").transform);
            uiEffect_tenResult = new UIEffect(FindChild("UIEffect_tenResult").transform);

            UIView.AddMouseClickEvent(btnOne.gameObject, OnBtnOneClicked);
            UIView.AddMouseClickEvent(btnTen.gameObject, OnBtnTenClicked);
            AddChildMouseClickEvent("IconButton_RoundType", OnRotaryTypeChange);
            AddChildMouseClickEvent("IconButton_Rank", OnRank);
            AddChildMouseClickEvent("IconButton_Close", OnClose);

            // Both property-change topics lead to UpdateGold, which ignores the message and
            // rereads TotalGold.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + 410, UpdateGold);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + 409, UpdateGold);

            NotificationManager.Instance.Subscribe("GC_CONSUME_ACTIVITY_UPDATE_STATE", ConsumeActivityStateChanged);

            NotificationManager.Instance.Subscribe("GC_LUCKY_WHEEL_INFO", GC_LUCKY_WHEEL_INFO);
            NotificationManager.Instance.Subscribe("GC_LUCKY_WHEEL_DRAW", GC_LUCKY_WHEEL_DRAW);
            NotificationManager.Instance.Subscribe("GC_CONSUME_ACTIVITY_RANK_UPDATE", OnRefreshCurrentRank);
        }

        /// <summary>
        /// Bonus lists are fetched before CurrentRotaryType is set because the setter fills reward
        /// slots from them.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            UpdateGold();
            normalBonusList = RotaryTableManager.Singleton.GetNormalLuckyWheelBonusList();
            luxuryBonusList = RotaryTableManager.Singleton.GetLuxuryLuckyWheelBonusList();
            isWheelTurn = false;
            CurrentRotaryType = 1;
            isOnShow = true;
            // The reply arrives through GC_LUCKY_WHEEL_INFO, which fills costs and state for the
            // wheel drawn just above.
            LuckywheelCGMessage.CG_LUCKY_WHEEL_INFO();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            rewardsList.Clear();
            // The timer exists only once SetTimerClock has created one, so its handler is detached
            // only in that case.
            if(RotaryTableTimer != null)
            {
                RotaryTableTimer.OnUpdate -= OnRotaryTableTimerUpdate;
                Assets.Scripts.Core.Manager.TimerManager.Instance.Remove(RotaryTableTimer_ID);
            }

            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + 410, UpdateGold);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + 409, UpdateGold);
            NotificationManager.Instance.UnSubscribe("GC_CONSUME_ACTIVITY_UPDATE_STATE", ConsumeActivityStateChanged);

            NotificationManager.Instance.UnSubscribe("GC_LUCKY_WHEEL_INFO", GC_LUCKY_WHEEL_INFO);
            NotificationManager.Instance.UnSubscribe("GC_LUCKY_WHEEL_DRAW", GC_LUCKY_WHEEL_DRAW);
            NotificationManager.Instance.UnSubscribe("GC_CONSUME_ACTIVITY_RANK_UPDATE", OnRefreshCurrentRank);
        }
        /// <summary>
        /// Closing returns to the consumption activities window instead of only hiding this one.
        /// </summary>
        void OnClose(object sender, EventArgs e)
        {
            Hide();
            WindowManager.ShowWindow(Constant.WindowType.WINDOW_CONSUMEACTIVITIES);
        }

        #region 处理活动状态同步过来的时间
        /// <summary>
        /// Only state 1 shows a countdown; any other state hides the label and drops the timer.
        /// leftTime is in milliseconds, so 90000 gives a 90-second timer.
        /// </summary>
        private void SetTimerClock(long leftTime)
        {
            if(activityState != 1)
            {
                timerLabel.gameObject.SetActive(false);
                if(RotaryTableTimer != null)
                {
                    RotaryTableTimer.OnUpdate -= OnRotaryTableTimerUpdate;
                }
                Assets.Scripts.Core.Manager.TimerManager.Instance.Remove(RotaryTableTimer_ID);
                return;
            }
            // The old timer's handler is detached before Add makes a new one, so a timer kept
            // under the same ID does not fire OnRotaryTableTimerUpdate twice per tick.
            if (RotaryTableTimer != null)
            {
                RotaryTableTimer.OnUpdate -= OnRotaryTableTimerUpdate;
            }
            if (leftTime > 0)
            {
                RotaryTableTimer = Assets.Scripts.Core.Manager.TimerManager.Instance.Add(RotaryTableTimer_ID, leftTime / 1000.0f, -1, 1);
                timerLabel.text = activityState == 1 ?
                    Lang.GetValue(MoudleName.treasureHole, "activityTimer") + DataTypeHelper.formatDay(RotaryTableTimer.LeftTime) :
                    Lang.GetValue(MoudleName.treasureHole, "rewardTimer") + DataTypeHelper.formatDay(RotaryTableTimer.LeftTime);
                RotaryTableTimer.OnUpdate += OnRotaryTableTimerUpdate;
            }
            else
            {
                timerLabel.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Rewrites the countdown text on each tick, and removes the timer and its handler once
        /// LeftTime reaches zero.
        /// </summary>
        private void OnRotaryTableTimerUpdate(float t)
        {
            if (RotaryTableTimer.LeftTime <= 0)
            {
                RotaryTableTimer.OnUpdate -= OnRotaryTableTimerUpdate;
                Assets.Scripts.Core.Manager.TimerManager.Instance.Remove(RotaryTableTimer_ID);
            }
            else
            {
                timerLabel.text = activityState == 1 ?
                    Lang.GetValue(MoudleName.treasureHole, "activityTimer") + DataTypeHelper.formatDay(RotaryTableTimer.LeftTime) :
                    Lang.GetValue(MoudleName.treasureHole, "rewardTimer") + DataTypeHelper.formatDay(RotaryTableTimer.LeftTime);
            }
        }

        /// <summary>
        /// Takes the state of the first consume activity whose activityType is 3; if no entry
        /// matches, activityState keeps its previous value. The message value is the remaining time
        /// in milliseconds.
        /// </summary>
        private void ConsumeActivityStateChanged(MessageObject eb)
        {
            int leftTime = (int)eb.MsgValue;
            foreach (ConsumeActivityInfoData data in ActivityModelLocator.Instance.consumeActivityList)
            {
                if (data.activityType == 3)
                {
                    this.activityState = data.state;
                    break;
                }
            }
            SetTimerClock(leftTime);
            OnActivityStateChange();
        }
        #endregion


        /// <summary>
        /// The null default lets this run directly from OnShow as well as from notifications.
        /// </summary>
        void UpdateGold(MessageObject eb = null)
        {
            goldLabel.text = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.TotalGold);
        }
        /// <summary>
        /// Reads a fixed 12-slot array: score, rank, time left in milliseconds, state, then totals,
        /// free times, single costs and ten-draw costs, each as a common and deluxe pair. The score
        /// and rank labels are set from RotaryTableManager, not from these slots.
        /// </summary>
        void GC_LUCKY_WHEEL_INFO(MessageObject eb)
        {
            object[] array = (object[])eb.MsgValue;
            int currentScore = (int)array[0];
            int currentRank = (int)array[1];
            long leftTime = (long)array[2];
            activityState = (int)array[3];

            commonTotalGold = (int)array[4];
            deluxeTotalGold = (int)array[5];
            commonFreeTimes = (int)array[6];
            deluxeFreeTimes = (int)array[7];
            commonSingleCost = (int)array[8];
            deluxeSingleCost = (int)array[9];
            commonMultipleCost = (int)array[10];
            deluxeMultipleCost = (int)array[11];
            if (isOnShow)
            {
                OnActivityStateChange();
                isOnShow = false;
            }

            SetTimerClock(leftTime);
            // Runs after the fields are stored so the cost items show the new values for the
            // current wheel type.
            UpdateCostItem();
            UpdateScoreAndRank();

        }
        /// <summary>
        /// Reads an array of result byte, wheel type, list of bonus ids, gold and a count. A result
        /// other than 1 only unlocks the buttons; result 1 spins the wheel and reopens the buttons
        /// after the reward window shows.
        /// </summary>
        void GC_LUCKY_WHEEL_DRAW(MessageObject eb)
        {
            object[] array = (object[])eb.MsgValue;
            byte state = (byte)array[0];
            int luckyWheelType = (int)array[1];
            List<int> taBonusId = (List<int>)array[2];
            int gold = (int)array[3];
            int eatStoneNum = (int)array[4];
            List<LuckyWheelBonusConfig> currentBonusList;
            if (luckyWheelType == 1)
            {
                currentBonusList = normalBonusList;
            }
            else
            {
                currentBonusList = luxuryBonusList;
            }
            if (state == 1)
            {
                // For one bonus, the config whose BonusId matches sets the stop slot (BonusOrder)
                // and the prize. If no config matches, nothing spins and the buttons stay locked.
                if (taBonusId.Count == 1)
                {
                    foreach (LuckyWheelBonusConfig wheelBonus in currentBonusList)
                    {
                        if (wheelBonus.BonusId == taBonusId[0])
                        {
                            RotaryTableRun(1, wheelBonus.BonusOrder);
                            //prize
                            int tempRewardId = wheelBonus.RewardId;
                            // Five seconds is past the spin's end: with slot 8 the last pointer
                            // tick is at 3.7 s and the slot highlight at 4.0 s.
                            GameUtils.DelayExcute(5.0f, () =>
                            {
                                if (gold > 0)
                                {
                                    WindowManager.ToggleView(Constant.WindowType.WINDOW_POOLGETREWARD, gold);
                                }
                                else
                                {
                                    WindowPrizeTip.OpenPrizeTip(tempRewardId, string.Empty);
                                }
                                SetBtnsEnable(true);
                            }
                            );
                            break;
                        }
                    }
                }
                else
                {
                    // For more than one id, tempIds gathers the reward ids of matches with
                    // BonusType 1, in draw order; other types are left out. The wheel stops on the
                    // slot of the last id.
                    List<int> tempIds = new List<int>();
                    for (int i = 0; i < taBonusId.Count; i++)
                    {
                        foreach (LuckyWheelBonusConfig wheelBonus in currentBonusList)
                        {
                            if (taBonusId[i] == wheelBonus.BonusId && wheelBonus.BonusType == 1)
                            {
                                tempIds.Add(wheelBonus.RewardId);
                                break;
                            }
                        }
                    }
                    foreach (LuckyWheelBonusConfig wheelBonus in currentBonusList)
                    {
                        if (taBonusId[taBonusId.Count - 1] == wheelBonus.BonusId)
                        {
                            RotaryTableRun(10, wheelBonus.BonusOrder);
                            break;
                        }
                    }
                    //受保护石消灭数量 eatStoneNum
                    object[] datas = { gold, eatStoneNum, tempIds };
                    GameUtils.DelayExcute(5.0f, () =>
                    {
                        WindowManager.ToggleView(Constant.WindowType.WINDOW_BONUSRESULT, datas);
                        SetBtnsEnable(true);
                    }
                    );
                }

                // Asks for wheel info again after a draw so free times, costs, totals and score
                // refresh; isOnShow is already false, so activity state is not applied again.
                LuckywheelCGMessage.CG_LUCKY_WHEEL_INFO();
            }
            else
            {
                SetBtnsEnable(true);
            }
        }

        /// <summary>
        /// Slot i takes config i of the current type's list, so each list needs at least as many
        /// entries as rewardsList (eight).
        /// </summary>
        void UpdateBonusListShow()
        {
            if (CurrentRotaryType == 1)
            {
                for (int i = 0; i < rewardsList.Count; i++)
                {
                    RotaryRewardItem reward = rewardsList[i];
                    reward.SetData(normalBonusList[i]);
                }
            }
            else
            {
                for (int i = 0; i < rewardsList.Count; i++)
                {
                    RotaryRewardItem reward = rewardsList[i];
                    reward.SetData(luxuryBonusList[i]);
                }
            }
        }






        #region CG GC
        /// <summary>
        /// A rank of 0 or more uses the rankCount text; a negative rank uses the other rank text
        /// key.
        /// </summary>
        private void UpdateScoreAndRank()
        {

            pointValueLabel.text = RotaryTableManager.Singleton.currentScore.ToString();

            int tempRank = RotaryTableManager.Singleton.currentRank;

            rankValueLabel.text = tempRank >= 0 ? Lang.GetValue(MoudleName.rank, "rankCount", tempRank) : Lang.GetValue(MoudleName.rank, "weiShangbang");
        }
        #endregion


        #region 活动主界面的逻辑
        /// <summary>
        /// State 1 shows the draw area, 2 hides it and shows the reward object with a generic
        /// title, and any other state hides the window.
        /// </summary>
        private void OnActivityStateChange()
        {
            if (activityState == 1)
            {
                activityObj.SetActive(true);
                rewardObj.Hide();
            }
            else if (activityState == 2)
            {
                activityObj.SetActive(false);
                rewardObj.Show(rewardObj.ViewRoot.transform.parent, 3);
                titleLabel.text = Lang.GetValue(MoudleName.rotaryTable, "rotaryTitle");
            }
            else
            {
                Hide();
            }
        }
        #endregion


        #region 逻辑处理
        /// <summary>
        /// After the first refresh the swap is animated: the center is squashed to zero width in
        /// 0.3 s, the textures, costs and rewards are swapped while it is flat, then it is widened
        /// back in 0.3 s. The type button stays off until the second tween ends.
        /// </summary>
        private void RefreshRotaryTypeChangeUi()
        {
            if (isWheelTurn)
            {
                //这个时候，不让点击
                rotaryTypeButton.isEnable = false;
                tweenScale = TweenScale.Begin(centerObj, 0.3f, new Vector3(0f, 1f, 1f));
                // TweenScale.Begin can reuse the tween component already on centerObj, so old
                // finish handlers are cleared before the new one is added; the true argument adds
                // it as one-shot.
                tweenScale.onFinished.Clear();
                tweenScale.PlayForward();
                EventDelegate.Add(tweenScale.onFinished, () =>
                {
                    rotaryTable1.gameObject.SetActive(CurrentRotaryType == 1);
                    rotaryTable2.gameObject.SetActive(CurrentRotaryType == 2);
                    UpdateCostItem();
                    UpdateBonusListShow();
                    tweenScale = TweenScale.Begin(centerObj, 0.3f, new Vector3(1f, 1f, 1f));
                    tweenScale.onFinished.Clear();
                    EventDelegate.Add(tweenScale.onFinished, () =>
                    {
                        rotaryTypeButton.isEnable = true;
                    });
                    tweenScale.PlayForward();
                }, true);
            }
            else
            {
                isWheelTurn = true;
                rotaryTable1.gameObject.SetActive(CurrentRotaryType == 1);
                rotaryTable2.gameObject.SetActive(CurrentRotaryType == 2);
                UpdateCostItem();
                UpdateBonusListShow();
            }
            // Title, button sprite and slot reset run at once on both paths, so in the animated
            // case they change before the wheel image does. The sprite names the other wheel type,
            // the one a click switches to.
            titleLabel.text = CurrentRotaryType == 1 ? Lang.GetValue(MoudleName.rotaryTable, "rotaryTitleNormal") : Lang.GetValue(MoudleName.rotaryTable, "rotaryTitleDelux");
            rotaryTypeSprite.spriteName = CurrentRotaryType == 1 ? "btn_luxury" : "btn_common";

            // Hides all pointers and slot highlights so the last draw's result does not show on
            // the new wheel.
            for (int i = 0; i < pointerArray.Length; i++)
            {
                pointerArray[i].gameObject.SetActive(false);
                rewardsList[i].SetUieffectShow(false);
            }
        }
        /// <summary>
        /// Both cost items get the same free-times count; only the price differs between the single
        /// and ten-draw items.
        /// </summary>
        private void UpdateCostItem()
        {
            if (CurrentRotaryType == 1)
            {
                oneCostItem.UpdateCostInfo(commonFreeTimes, commonSingleCost);
                tenCostItem.UpdateCostInfo(commonFreeTimes, commonMultipleCost);
                totalGoldValueLabel.text = DataTypeHelper.formatRound(commonTotalGold);
            }
            else
            {
                oneCostItem.UpdateCostInfo(deluxeFreeTimes, deluxeSingleCost);
                tenCostItem.UpdateCostInfo(deluxeFreeTimes, deluxeMultipleCost);
                totalGoldValueLabel.text = DataTypeHelper.formatRound(deluxeTotalGold);
            }
        }

        #region 逻辑
        /// <summary>
        /// point is the 1-based stop slot, 1 to 8, used as rewardsList[point - 1]. type 1 plays the
        /// single-draw effect; any other value plays the ten-draw effects.
        /// </summary>
        private void RotaryTableRun(int type, int point, bool showRun = true)
        {
            foreach (RotaryRewardItem reward in rewardsList)
            {
                reward.SetUieffectShow(false);
            }
            if (type == 1)
            {
                uiEffect_oneRunning.Load("eff_624_UI_zhuanpan_zhuangshi_once", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                uiEffect_oneRunning.SetShaderRenderQueue(2900, false);
            }
            else
            {
                uiEffect_tenRunning.Load("eff_625_UI_zhuanpan_ten", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                uiEffect_tenRunning.SetShaderRenderQueue(2900, false);
            }

            if (showRun)
            {
                int index = 0;
                // Each call lights one pointer and advances index, wrapping after 8, so successive
                // scheduled calls step the light around the wheel.
                DelayManager.Callback callbackdd = () =>
                {
                    for (int i = 0; i < pointerArray.Length; i++)
                    {
                        if (index == i)
                        {
                            pointerArray[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            pointerArray[i].gameObject.SetActive(false);
                        }
                    }
                    index++;
                    if (index >= pointerArray.Length)
                    {
                        index = 0;
                    }
                };

                // Schedules 24 + point ticks: the first 20 + point are 0.1 s apart, and the last
                // four are 0.3 s apart so the spin slows. Since 24 is a multiple of 8, the final
                // tick lights index point - 1. For point 3 there are 27 ticks, ending at 3.2 s on
                // Pointer_3.
                for (int i = 0; i < (24 + point); i++)
                {
                    float second = i < (20 + point) ? 0.1f * i : (0.1f * (20 + point) + 0.3f * (i - 20 - point));
                    GameUtils.DelayExcute(second, callbackdd);
                }
            }
            // 0.3 s after the last tick (0.1 * (20 + point) + 0.9): for point 3, 3.5 s. The
            // running effect is cleared, the ten-draw burst plays for 0.5 s, and the stop slot is
            // highlighted if showRun is set.
            float prizeDelay = 0.1f * (20 + point) + 1.2f;
            GameUtils.DelayExcute(prizeDelay, () =>
            {
                if (type == 1)
                {
                    uiEffect_oneRunning.Clear();
                }
                else
                {
                    uiEffect_tenRunning.Clear();
                    uiEffect_tenResult.Load("eff_625_UI_zhuanpan_baozha_ten", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                    uiEffect_tenResult.CustomDestroy(0.5f);
                }
                rewardsList[point - 1].SetUieffectShow(showRun);
            }
            );
        }

        #endregion

        #endregion

        #region 点击事件
        /// <summary>
        /// Free when any free times remain, otherwise the single cost. Without enough gold a tip is
        /// shown and the buttons stay enabled; otherwise the buttons lock until the draw reply.
        /// </summary>
        void OnBtnOneClicked(object sender, EventArgs e)
        {
            int needGold = 0;
            if (CurrentRotaryType == 1)
            {
                needGold = commonFreeTimes > 0 ? 0 : commonSingleCost;
            }
            else
            {
                needGold = deluxeFreeTimes > 0 ? 0 : deluxeSingleCost;
            }
            if (PlayerModelLocator.Singleton.TotalGold < needGold)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "tipNoGold"), null, Styles.STYLE_GREEN_TIP_Label);
                return;
            }
            LuckywheelCGMessage.CG_LUCKY_WHEEL_DRAW(CurrentRotaryType, 1);
            SetBtnsEnable(false);
        }
        /// <summary>
        /// A ten-draw is free only with at least 10 free times; with 9, the full ten-draw cost is
        /// checked against gold.
        /// </summary>
        void OnBtnTenClicked(object sender, EventArgs e)
        {
            int needGold = 0;
            if (CurrentRotaryType == 1)
            {
                needGold = commonFreeTimes >= 10 ? 0 : commonMultipleCost;
            }
            else
            {
                needGold = deluxeFreeTimes >= 10 ? 0 : deluxeMultipleCost;
            }
            if (PlayerModelLocator.Singleton.TotalGold < needGold)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "tipNoGold"), null, Styles.STYLE_GREEN_TIP_Label);
                return;
            }
            LuckywheelCGMessage.CG_LUCKY_WHEEL_DRAW(CurrentRotaryType, 10);
            SetBtnsEnable(false);
        }

        /// <summary>
        /// Flips between types 1 and 2; the setter plays the animated refresh, since OnShow's first
        /// refresh has already set isWheelTurn.
        /// </summary>
        void OnRotaryTypeChange(object sender, EventArgs e)
        {
            if (CurrentRotaryType == 1)
            {
                CurrentRotaryType = 2;
            }
            else
            {
                CurrentRotaryType = 1;
            }
        }
        void OnRank(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_WISHINGTREERANK, 3);
        }
        /// <summary>
        /// Locks the type button as well, so the wheel cannot change between a draw request and its
        /// result.
        /// </summary>
        private void SetBtnsEnable(bool enable)
        {
            btnOne.isEnabled = enable;
            btnTen.isEnabled = enable;
            rotaryTypeButton.isEnable = enable;
        }
        /// <summary>
        /// Same rank text rule as UpdateScoreAndRank, run when a rank update notification arrives.
        /// </summary>
        void OnRefreshCurrentRank(MessageObject eb = null)
        {
            int tempRank = RotaryTableManager.Singleton.currentRank;
            rankValueLabel.text = tempRank >= 0 ? Lang.GetValue(MoudleName.rank, "rankCount", tempRank) : Lang.GetValue(MoudleName.rank, "weiShangbang");
        }
        #endregion
    }
}
