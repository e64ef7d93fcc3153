/*
 * Builds the arena/plunder/score-war selection screen and keeps each entry's lock, reminder flag
 * and status text current. OnInitComponents wraps three child views in UIChallengeItem, fills
 * their texts, wires clicks and registers them by key. OnShow recomputes locks and flags each time
 * the window appears, then calls UpdateScoreWar; later "GC_CONSUME_ACTIVITY_UPDATE_STATE"
 * notifications call it again. UpdateScoreWar owns the scoreClock countdown and the isScoreWarEnd
 * flag, and OnScoreWar reads that flag. OnDetachEvent drops both the subscription and the timer.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Challenge
{
    public class WindowChallenge : UIWindow
    {
        private UIFuncOpenView funcOpenView;
        private UIChallengeItem arenaItem;
        private UIChallengeItem pluderItem;
        private UIChallengeItem scoreItem;
        private UISprite plunderFlag;
        private UISprite arenaFlag;
        /// <summary>
        /// Set by UpdateScoreWar and read only by OnScoreWar: when true, a click shows a bubble
        /// instead of opening the score-war window.
        /// </summary>
        private bool isScoreWarEnd = false;
        /// <summary>
        /// Countdown created in UpdateScoreWar's first case; its events rewrite scoreItem's time
        /// label every tick and when it finishes.
        /// </summary>
        private TimerClock scoreClock = null;
        /// <summary>
        /// Each item wraps an existing child object, so the children "Arena", "Plunder" and
        /// "ScoreWar" must exist in the window's hierarchy.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            arenaItem = new UIChallengeItem(FindChild("Arena"));
            pluderItem = new UIChallengeItem(FindChild("Plunder"));
            scoreItem = new UIChallengeItem(FindChild("ScoreWar"));
            arenaItem.SetInfo(Lang.GetValue(MoudleName.challenge, "arenaName1"), Lang.GetValue(MoudleName.challenge, "arenaDesc1"));
            pluderItem.SetInfo(Lang.GetValue(MoudleName.challenge, "arenaName2"), Lang.GetValue(MoudleName.challenge, "arenaDesc2"));
            scoreItem.SetInfo(Lang.GetValue(MoudleName.scoreWar, "warTitle"), Lang.GetValue(MoudleName.scoreWar, "funcDesc"));
            // The score-war entry is hidden outright when the service reports the function closed,
            // independent of the player's level.
            scoreItem.IsActive = !FuncOpenManager.Instance.IsCloseFuncByService(FuncType.CrossScoreWar);
            plunderFlag = FindChildComponent<UISprite>("PlunderFlag");
            arenaFlag = FindChildComponent<UISprite>("ArenaFlag");
            AddChildMouseClickEvent("Arena", OnArena);
            AddChildMouseClickEvent("Plunder", OnPlunder);
            AddChildMouseClickEvent("ScoreWar", OnScoreWar);
            IconButton btnClose = FindChildComponent<IconButton>("IconButton_Close");
            AddMouseClickEvent(btnClose.gameObject, OnClose);

            funcOpenView = new UIFuncOpenView(this);
            // Registers each view root together with the same handler its click uses, under a
            // string key, so other code can find the view and trigger the action.
            UIModelLocator.Singleton.AddUI("btn_arena", new UIPointObject(arenaItem.ViewRoot, OnArena));
            UIModelLocator.Singleton.AddUI("btn_plunder", new UIPointObject(pluderItem.ViewRoot, OnPlunder));
            UIModelLocator.Singleton.AddUI("btn_biwuclose", new UIPointObject(btnClose.gameObject, OnClose));
        }

        protected override void OnAttachEvent()
        {
            base.OnAttachEvent();
            // Paired with the UnSubscribe in OnDetachEvent so the handler is only live while
            // events are attached.
            NotificationManager.Instance.Subscribe("GC_CONSUME_ACTIVITY_UPDATE_STATE", UpdateScoreWar);
        }

        protected override void OnDetachEvent()
        {
            base.OnDetachEvent();
            NotificationManager.Instance.UnSubscribe("GC_CONSUME_ACTIVITY_UPDATE_STATE", UpdateScoreWar);
            // The timer is removed by the shared id from CrossScoreWarModelLocator, the same id
            // UpdateScoreWar uses when it adds the timer.
            if (scoreClock != null)
            {
                TimerManager.Instance.Remove(CrossScoreWarModelLocator.Instance.scoreWarClockId);
            }
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Starts watching the three function types each time the window is shown.
            funcOpenView.StartMoniterFuncOpen(new List<int>()
            {

                (int) FuncType.Arena,
                (int) FuncType.Plunder,
                (int) FuncType.CrossScoreWar,
            });

            int openLevel = LevelUpManager.Instance.GetFuncOpenLevel(FuncType.Arena);
            arenaItem.SetData(openLevel);
            openLevel = LevelUpManager.Instance.GetFuncOpenLevel(FuncType.Plunder);
            pluderItem.SetData(openLevel);

            // Reminder flags are recomputed on every show, so they reflect state at the moment the
            // window appears.
            if (RemindFlagManager.Singleton.CanPlunderFlagShow())
            {
                SetPlunderFlagState(true);
            }
            else
            {
                SetPlunderFlagState(false);
            }
            // Any positive property value turns the arena flag on; zero or a negative value hides
            // it.
            int val = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_ARENASHOPTICKET_FLAG);
            if (val > 0)
            {
                SetArenaFlagState(true);
            }
            else
            {
                SetArenaFlagState(false);
            }
            openLevel = LevelUpManager.Instance.GetFuncOpenLevel(FuncType.CrossScoreWar);
            scoreItem.SetData(openLevel);
            // Called directly with no message so the score-war text is correct on show, before any
            // notification arrives.
            UpdateScoreWar(null);
        }

        /// <summary>
        /// Maps the activity state onto the score entry: 1 runs a countdown, 2 shows the reward
        /// tip, 3 and a missing data object show the not-open tip. Any other state value changes
        /// nothing, leaving isScoreWarEnd and the label as they were.
        /// </summary>
        void UpdateScoreWar(MessageObject eb = null)
        {
            var data = CrossScoreWarModelLocator.Instance.consumeActivityInfoData;
            if (data != null)
            {
                switch (data.state)
                {
                    case 1:
                        // The end time minus the current server time; for example a difference of
                        // 90000 becomes 90f seconds after the 0.001f scaling below.
                        long leftTime = CrossScoreWarModelLocator.Instance.activityEndTime - TimeUtils.GetServerTimeStampNow;
                        if (scoreClock != null)
                        {
                            // An existing timer under the same id is removed first, so repeated
                            // notifications do not stack timers under one id.
                            TimerManager.Instance.Remove(CrossScoreWarModelLocator.Instance.scoreWarClockId);
                        }
                        // The handlers are attached to the new clock object each time, and
                        // UpdateClock is called at once so the label is filled before the first
                        // tick.
                        scoreClock =  TimerManager.Instance.Add(CrossScoreWarModelLocator.Instance.scoreWarClockId, leftTime * 0.001f, -1, 1, 1000);
                        scoreClock.OnUpdate += UpdateClock;
                        scoreClock.OnComplete += CompleteClock;
                        UpdateClock();
                        isScoreWarEnd = false;
                        break;

                    case 2:
                        scoreItem.SetBossData(Lang.GetValue(MoudleName.scoreWar, "getRewardTip"));
                        isScoreWarEnd = false;
                        break;

                    case 3:
                        // Shows the not-open text directly, since in this state no countdown is
                        // running.
                        CompleteClock();
                        isScoreWarEnd = true;
                        break;
                }
            }
            else
            {
                // No activity data counts as ended, so clicks on the entry only show the not-open
                // bubble.
                scoreItem.SetBossData(Lang.GetValue(MoudleName.scoreWar, "noOpenTip"));
                isScoreWarEnd = true;
            }
        }

        void CompleteClock()
        {
            scoreItem.SetBossData(Lang.GetValue(MoudleName.scoreWar,"noOpenTip"));
        }

        /// <summary>
        /// The float parameter lets the method match the timer's OnUpdate event and is otherwise
        /// ignored; scoreClock must already be set when it runs.
        /// </summary>
        void UpdateClock(float p = 0)
        {
            scoreItem.SetBossData(Lang.GetValue(MoudleName.scoreWar, "endTimeTitle2", scoreClock.LeftTimeString));
        }

        public void SetPlunderFlagState(bool state)
        {
            if(plunderFlag != null)
            {
                plunderFlag.gameObject.SetActive(state);
            }
        }

        public void SetArenaFlagState(bool state)
        {
            if (arenaFlag != null)
            {
                arenaFlag.gameObject.SetActive(state);
            }
        }

        private void OnArena(object sender, EventArgs e)
        {
            if (FuncOpenManager.Instance.CheckFun(FuncType.Arena))
            {
                WindowManager.ShowWindow(WindowType.WINDOW_ARENA, true);
            }
        }

        private void OnPlunder(object sender, EventArgs e)
        {
            if (FuncOpenManager.Instance.CheckFun(FuncType.Plunder))
            {
                WindowManager.CurrentWindow = WindowType.WINDOW_PLUNDER;
            }
        }

        private void OnScoreWar(object sender, EventArgs e)
        {
            if (FuncOpenManager.Instance.CheckFun(FuncType.CrossScoreWar))
            {
                // The function check runs first, then isScoreWarEnd decides between opening the
                // window and showing the not-open bubble.
                if (isScoreWarEnd == false)
                {
                    WindowManager.CurrentWindow = WindowType.WINDOW_SCOREWAR;
                }
                else
                {
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.scoreWar,"noOpenTip"));
                }
            }
            
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
            // Closing re-enables the main 3D scene and clears every window, not only this one.
            SceneManager.Instance.CurMain3DScene.SetEnable(true);
            WindowManager.ClearAllWindow();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
