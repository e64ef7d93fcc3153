/*
 * Drives the world boss window, which shows the current boss, the player's challenge count,
 * rankings and the countdowns for the fight and reward phases. OnInitComponents binds the child
 * widgets and subscribes to the server messages that stay active for the window's whole life;
 * OnShow adds the HP, state and activity subscriptions and asks the server for boss data and the
 * reward list. Replies flow into the GC_ handlers, which store the boss snapshot in bossInfo and
 * redraw through ShowBossInfo. Each countdown is a TimerClock registered in TimerManager under a
 * string id; it is created on first use, restarted after that, and removed in OnDestroy. Clicking
 * the boss effect starts a battle and a local cooldown.
 */
namespace Assets.Scripts.Game.Moudles.Boss
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.RenderUI;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Battle;
    using Assets.Scripts.Game.Moudles.Boss.Panel;
    using Assets.Scripts.Game.Template.activity;
    using Assets.Scripts.Game.Template.vip;
    using Assets.Scripts.Game.Template.WorldBoss;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class WindowBoss : UIWindow
    {
        private readonly Color grayColor = new Color(0f, 1f, 1f);
        /// <summary>
        /// Timer ids used as keys in TimerManager; each must be distinct from the others and match
        /// the id passed to Remove in OnDestroy.
        /// </summary>
        private string activityBattleClockTimeId = "WORLDACTIVITYENDTIME1";
        private string activityGainClockTimeId = "WORLDGAINACTIVITYENDTIME1";
        private UILabel activeEndTimeLabel;
        private TimerClock activityBattleTimeClock;
        private TimerClock activityGainTimeClock;
        private UILabel activeTitleLabel;
        private SimpleButton awardButton;
        private UILabel bossEndTime;
        /// <summary>
        /// Latest boss snapshot from the server, taken as the first entry of the boss list; null
        /// until the first boss message arrives, which is why ShowBossInfo and
        /// GC_WORLD_BOSS_UPDATE_HP check it.
        /// </summary>
        private WorldBossMsgInfoData bossInfo;
        private TimerClock bossResumeTimeClock;
        private TextureModel body;
        private UISprite addButton;
        private UILabel cdLabel;
        /// <summary>
        /// Remaining battle cooldown in seconds, set after a battle request; while above zero
        /// OnBattleClicked refuses to start another battle, and OnCompleteCDHandler resets it to 0.
        /// </summary>
        private int cdTime;
        private TimerClock cdClock;
        private string cdresumeClockTime = "CDCLOCKTIME";
        private GameObject energyContainer;
        private UILabel lastTimesLabel;
        private SimpleButton lineUpButton;
        private BossPanelInfo panelInfo;
        private BossPanelRank panelRank;
        private TimerClock resumeChallageTimeClock;
        private string resumeBossClockTimeId = "RESUMEBOSSCLOCKTIMEID";
        private string resumeChallageClockTimeId = "RESUMECHALLAGECLOCKTIMEID";
        private SimpleLabel resumeTimeLabel;
        private UILabel roleLevelLabel;
        private UILabel roleNameLabel;
        private SimpleButton rankButton;

        private UIEffect uiEffect;

        private UISprite remindFlag;

        private UISlider progress;

        private UILabel progressLabel;

        /// <summary>
        /// Weekly schedule entry read once at init; its GainTime and StopTime are "HH:MM" strings
        /// used to compute the two activity countdowns.
        /// </summary>
        private WeeklyFunctionActivityTemplate weeklyfuncion;

        public WindowBoss()
        {
        }


        /// <summary>
        /// Binds widgets, hides the panels and flags until data arrives, and wires the click
        /// handlers. The subscriptions made here last until OnDestroy, unlike the ones made in
        /// OnShow.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            ClearLabelContent();
            RaidUIManager.Instance.Init();
            this.IsRenderUIByOnShow = true;
            this.IsDisableRenderUIByOnHide = false;
            this.activeTitleLabel = FindChildComponent<UILabel>("Label_ActiveTitle");
            this.activeTitleLabel.text = Lang.GetValue(MoudleName.worldboss,"name");
            this.activeEndTimeLabel = FindChildComponent<UILabel>("Label_ActiveEndTime");
            this.progress = FindChildComponent<UISlider>("ProgressBar");
            this.progressLabel = FindChildComponent<UILabel>("Label_Progress");
            this.roleNameLabel = FindChildComponent<UILabel>("Label_BossName");
            this.roleLevelLabel = FindChildComponent<UILabel>("Label_BossLevel");
            this.awardButton = FindChildComponent<SimpleButton>("SimpleButton_Meritorious");
            this.rankButton = FindChildComponent<SimpleButton>("SimpleButton_Rank");
            this.energyContainer = FindChild("MiddleButtom");
            this.lastTimesLabel = FindChildComponent<UILabel>("Label_LastTimes");
            this.resumeTimeLabel = FindChildComponent<SimpleLabel>("Label_ResumeTime");
            this.addButton = FindChildComponent<UISprite>("EnergyExtend");
            this.bossEndTime = FindChildComponent<UILabel>("Label_BossEndTime");
            this.cdLabel = FindChildComponent<UILabel>("BossCDTime");
            this.panelInfo = new BossPanelInfo(FindChild("InfoPanel"));
            this.panelRank = new BossPanelRank(FindChild("RankPanel"));
            this.body = new TextureModel(FindChildComponent<UITexture>("Body"));
            this.uiEffect = new UIEffect(FindChild("UIEffect").transform);
            this.remindFlag = FindChildComponent<UISprite>("RemindFlagMe");
            this.remindFlag.gameObject.SetActive(false);
            this.energyContainer.SetActive(false);
            this.panelInfo.IsActive = false;
            this.panelRank.IsActive = false;
            resumeTimeLabel.Title = Lang.GetValue(MoudleName.worldboss, "challageTimes");
            AddMouseClickEvent(this.awardButton.gameObject, this.OnAwardHandler);
            AddMouseClickEvent(this.rankButton.gameObject, this.OnRankHandler);
            AddMouseClickEvent(this.addButton.gameObject, this.OnAddEnergyHandler);
            AddChildMouseClickEvent("IconButton_Close", this.OnCloseHandler);
            AddChildMouseClickEvent("Button_Help", this.OnHelpHandler);
            AddChildMouseClickEvent("Button_Battlefield", this.OnBattleFieldHandler);
            // The boss effect object doubles as the battle button; it only reacts while the boss
            // is in status 1 (see OnBattleClicked).
            AddChildMouseClickEvent("UIEffect", this.OnBattleClicked);

            NotificationManager.Instance.Subscribe("GC_WORLD_BOSS",GC_WORLD_BOSS);
            NotificationManager.Instance.Subscribe("GC_WORLD_BOSS_FINISH",GC_WORLD_BOSS_FINISH);
            NotificationManager.Instance.Subscribe("GC_WORLD_BOSS_INSPIRE_INFO",GC_WORLD_BOSS_INSPIRE_INFO);
            NotificationManager.Instance.Subscribe("GC_WORLD_BOSS_BUY_HIT_RE",GC_WORLD_BOSS_BUY_HIT_RE);
            NotificationManager.Instance.Subscribe("GC_WORLD_BOSS_RECIEVE_LIST",GC_WORLD_BOSS_RECIEVE_LIST);
            NotificationManager.Instance.Subscribe("GC_WORLD_BOSS_GAIN_REWARD_SUCC",GC_WORLD_BOSS_RECIEVE_LIST);
            // Property-change notifications are keyed by the event name with the property constant
            // appended, so each property gets its own channel.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_WORLD_BOSS_HIT,OnBossHitChanged);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_WORLD_BOSS_HIT_RECOVER_SECS,OnBossTimeChanged);
            NotificationManager.Instance.Subscribe("GC_WORLD_BOSS_RANK_BONUS",GC_WORLD_BOSS_RANK_BONUS);
            // The schedule is fetched only here, so both countdowns use the schedule as it was
            // when the window was first built.
            weeklyfuncion = ActivitysManager.Singleton.getWeeklyFunctionActivityTime(0);

        }

        /// <summary>
        /// Reacts to the activity open-state broadcast: a stored state of 1 or less closes the
        /// window, state 3 re-requests boss data and the reward list, and any other value changes
        /// nothing.
        /// </summary>
        private void BossActityStateChange(MessageObject eb)
        {

            if (WorldBossLocator.Instance.activityState <= 1)
            {
                
                OnCloseHandler();
            }
            else if (WorldBossLocator.Instance.activityState == 3)
            {
                WorldbossCGMessage.CG_WORLD_BOSS();
                WorldbossCGMessage.CG_WORLD_BOSS_RECIEVE_LIST(0);
            }
        }

        /// <summary>
        /// Subscriptions added here are removed again in OnCloseHandler and OnBattleClicked, so
        /// each showing of the window re-adds them; the two requests then refresh the view through
        /// GC_WORLD_BOSS and GC_WORLD_BOSS_RECIEVE_LIST.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
			
		
			NotificationManager.Instance.Subscribe("GC_WORLD_BOSS_UPDATE_HP",GC_WORLD_BOSS_UPDATE_HP);
            NotificationManager.Instance.Subscribe("GC_WORLD_BOSS_UPDATE_STATE",GC_WORLD_BOSS_UPDATE_STATE);
            NotificationManager.Instance.Subscribe(NotificationType.GC_FUNC_ACTIVITY_OPEN_STATE, BossActityStateChange);
            WorldbossCGMessage.CG_WORLD_BOSS();
            WorldbossCGMessage.CG_WORLD_BOSS_RECIEVE_LIST(0);
            // A cooldown started by an earlier battle may still be running when the window is
            // shown again, so its label visibility follows cdTime.
            this.cdLabel.gameObject.SetActive(cdTime>0);
            this.resumeTimeLabel.Content = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_WORLD_BOSS_HIT) + "/" + PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_WORLD_BOSS_HIT_MAX);
            // Hidden until OnBossTimeChanged finds a running recovery countdown.
            this.lastTimesLabel.gameObject.SetActive(false);
        }

        private void OnCompleteResumeChallageHandler()
        {
            if (resumeChallageTimeClock != null)
            {
                resumeChallageTimeClock.Stop();
            }
        }

        private void OnUpdateResumeChallageHandler(float obj)
        {
            if (lastTimesLabel != null)
            {
                lastTimesLabel.text = Lang.GetValue(MoudleName.worldboss, "resumeChallageTime", resumeChallageTimeClock.LeftTimeString);
            }
        }

        /// <summary>
        /// Handles the live-fight snapshot. The payload is an object array: [0] rank list, [1] boss
        /// list (only the first entry is used, so it must not be empty), [2] inspire list, [3]
        /// total kills and [4] hit purchases made. It shows the info panel and starts the countdown
        /// to GainTime.
        /// </summary>
        private void GC_WORLD_BOSS(MessageObject eb)
        {
            var data = (object[]) eb.MsgValue;
            var list = (List<WorldBossMsgInfoData>) data[1];
            this.bossInfo = list[0];
            this.ShowBossInfo();
            var ranklist = (List<RankMsgInfoData>) data[0];
            var inspireArr = (List<InspireMsgInfoData>) data[2];
            this.panelInfo.IsActive = true;
            this.panelRank.IsActive = false;
            this.panelInfo.ShowData(ranklist, inspireArr);
            WorldBossLocator.Instance.totolKill = (int) data[3];
            WorldBossLocator.Instance.buyHitCount = (int) data[4];
            this.energyContainer.SetActive(true);

            string gaintime = weeklyfuncion.GainTime;
            // Milliseconds elapsed since today's server midnight.
            long elapsedToday = TimeUtils.GetServerTimeStampNow - TimeUtils.GetServerTodayTime("00:00");
            long now = 0;
            if (gaintime.IndexOf(":") != -1)
            {
                string[] TimesArrEnd = gaintime.Split(':');
                // Milliseconds from now until GainTime, plus 5 seconds. For example, with GainTime
                // "21:30" at 20:00: 77,400,000 - 72,000,000 + 5,000 = 5,405,000 ms, so the clock
                // starts at 5,405 seconds. Without a colon in GainTime the value stays 0.
                now = int.Parse(TimesArrEnd[0]) * 60 * 60 * 1000 + int.Parse(TimesArrEnd[1]) * 60 * 1000 - elapsedToday + 5*1000;
            }
            // The clock is reused on later messages so that only one timer exists per id; handlers
            // are attached only on creation.
            if (activityBattleTimeClock != null)
            {
                activityBattleTimeClock.Start(now * 0.001f, -1, 1);
            }
            else
            {
                activityBattleTimeClock = TimerManager.Instance.Add(activityBattleClockTimeId, now * 0.001f,-1,1, 1000);
                activityBattleTimeClock.OnUpdate += OnUpdateActivityHandler;
                activityBattleTimeClock.OnComplete += OnCompleteActivityHandler;
            }

            this.activeEndTimeLabel.gameObject.SetActive(true);
            this.activeEndTimeLabel.text = Lang.GetValue(MoudleName.worldboss, "activityEndTime", activityBattleTimeClock.LeftTimeString);
        }

        /// <summary>
        /// Handles the end of the fight. The payload is [0] total kills, [1] rank list, [2] boss
        /// list (first entry used), [3] a second rank list for the rank panel. It first requests
        /// the rank bonus state, whose reply arrives in GC_WORLD_BOSS_RANK_BONUS, then switches to
        /// the rank panel and counts down to StopTime.
        /// </summary>
        private void GC_WORLD_BOSS_FINISH(MessageObject eb)
        {
            var obj = (object[]) eb.MsgValue;
            WorldbossCGMessage.CG_WORLD_BOSS_SHOW_RANK_BONUS();
            WorldBossLocator.Instance.totolKill = (int) obj[0];
            var data = (List<WorldBossMsgInfoData>)obj[2];
            bossInfo = data[0];
            ShowBossInfo();
            this.panelInfo.IsActive = false;
            this.panelRank.IsActive = true;
            var ranklist = (List<RankMsgInfoData>)obj[1];
            var inflist = (List<RankMsgInfoData>)obj[3];
            this.panelRank.ShowData(ranklist, inflist);

            DateTime date = TimeUtils.GET_DATETIME(TimeUtils.GetServerTimeStampNow);
            string endTime = weeklyfuncion.StopTime;
            // DayOfWeek converts with Sunday as 0, so 3 is Wednesday and 5 is Friday.
            int whatWeek = Convert.ToInt32(date.DayOfWeek);
            long elapsedToday = TimeUtils.GetServerTimeStampNow - TimeUtils.GetServerTodayTime("00:00");
            if (whatWeek == 3 || whatWeek == 5)
            {
                // On those two days a full day is added to the elapsed time, so the computed
                // countdown is 24 hours shorter than at the same clock time on other days and can
                // become negative.
                elapsedToday = TimeUtils.GetServerTimeStampNow - TimeUtils.GetServerTodayTime("00:00") + (24 * 60 * 60 * 1000);
            }
            long now = 0;
            if (endTime.IndexOf(":") != -1)
            {
                string[] TimesArrEnd = endTime.Split(':');
                now = int.Parse(TimesArrEnd[0]) * 60 * 60 * 1000 + int.Parse(TimesArrEnd[1]) * 60 * 1000 - elapsedToday + 5 * 1000;
            }
            if (activityGainTimeClock != null)
            {
                activityGainTimeClock.Start(now * 0.001f, -1, 1);
            }
            else
            {
                activityGainTimeClock = TimerManager.Instance.Add(activityGainClockTimeId, now * 0.001f, -1, 1, 1000);
                activityGainTimeClock.OnUpdate += OnUpdateGaiRewardActivityHandler;
                activityGainTimeClock.OnComplete += OnCompleteGaiRewardActivityHandler;
            }
            this.activeEndTimeLabel.text = Lang.GetValue(MoudleName.worldboss, "activityGainTime", activityGainTimeClock.LeftTimeString);
            // Hit purchasing is hidden once the fight has finished; GC_WORLD_BOSS shows it again.
            this.energyContainer.SetActive(false);
           
        }

        /// <summary>
        /// Redraws the name, level and model from bossInfo, then sets the state-specific widgets by
        /// status. Status 0 hides the HP bar, the effect and the respawn text. Status 1 shows HP
        /// and the clickable battle effect. Status 2 shows a respawn countdown and grays the model.
        /// Every call reloads the body model, and status 1 also reloads the effect.
        /// </summary>
        private void ShowBossInfo()
        {
            if (bossInfo == null)
            {
                return;
            }
            WorldBossTemplate bossTemp = WorldBossManager.Singleton.getBossInfoByTempId(bossInfo.bossTmplId);
            this.roleLevelLabel.text = "Lv." + bossInfo.level;
            this.roleNameLabel.text = bossTemp.BossName;
            body.Load(bossTemp.BossModel, 0f, 1.8f, 0f, 1f, null, false);
            switch (bossInfo.status)
            {
                case 0:
                    uiEffect.IsActive = false;
                    this.progressLabel.gameObject.SetActive(false);
                    this.progress.gameObject.SetActive(false);
                    this.bossEndTime.gameObject.SetActive(false);
                    if (body!=null && body.Root != null)
                    {
                        StyleManager.Singleton.SetObjectGray(body.Root, false);
                    }
                    break;
                case 1: 
                    uiEffect.IsActive = true;
                    this.bossEndTime.gameObject.SetActive(false);
                    this.progressLabel.text = bossInfo.curHp + "/" + bossInfo.maxHp;
                    // Float division gives the bar fraction; for example 2,500 / 10,000 sets 0.25.
                    this.progress.value = ((float)bossInfo.curHp) / ((float)bossInfo.maxHp);
                    this.progressLabel.gameObject.SetActive(true);
                    this.progress.gameObject.SetActive(true);
                    // A respawn countdown left over from status 2 is stopped once the boss is
                    // fighting again.
                    if (bossResumeTimeClock != null)
                    {
                        bossResumeTimeClock.Stop();
                    }
                    uiEffect.IsActive = true;
                    uiEffect.Load("eff_523_sgwsguanka", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                    this.uiEffect.Transform.localPosition = new Vector3(-45f, -200f, 0f);
                    this.uiEffect.SetShaderRenderQueue(0xbb9, false);
                    if (body != null && body.Root != null)
                    {
                        StyleManager.Singleton.SetObjectGray(body.Root, false);
                    }
                    break;
                case 2:// boss终结
                    uiEffect.IsActive = false;
                    this.progressLabel.gameObject.SetActive(false);
                    this.progress.gameObject.SetActive(false);
                    this.bossEndTime.gameObject.SetActive(true);
                    if (bossResumeTimeClock != null)
                    {
                        // restTime is in milliseconds and the clock takes seconds, hence the 0.001
                        // factor.
                        bossResumeTimeClock.Start(bossInfo.restTime * 0.001f, -1, 1);
                    }
                    else
                    {
                        bossResumeTimeClock = TimerManager.Instance.Add(resumeBossClockTimeId, bossInfo.restTime * 0.001f, -1, 1,1000);
                        bossResumeTimeClock.OnUpdate += OnBossResumeTimeHandler;
                        bossResumeTimeClock.OnComplete += OnBossResumeCompleteHandler;
                    }
                    bossEndTime.text = Lang.GetValue(MoudleName.worldboss, "resumeBossTime", bossResumeTimeClock.LeftTimeString);

                    if (body != null && body.Root != null)
                    {
                        StyleManager.Singleton.SetObjectGray(body.Root, true);
                    }
                    break;
                default:
                    break;
            }
        }

        private void OnUpdateActivityHandler(float obj)
        {
            if (activeEndTimeLabel != null)
            {
                activeEndTimeLabel.text = Lang.GetValue(MoudleName.worldboss, "activityEndTime", activityBattleTimeClock.LeftTimeString);
            }
        }

        /// <summary>
        /// Stops the clock at zero; the label keeps its last text.
        /// </summary>
        private void OnCompleteActivityHandler()
        {
            if (activityBattleTimeClock != null)
            {
                activityBattleTimeClock.Stop();
            }
        }

        private void OnUpdateGaiRewardActivityHandler(float obj)
        {
            if (activeEndTimeLabel != null)
            {
                activeEndTimeLabel.text = Lang.GetValue(MoudleName.worldboss, "activityGainTime", activityGainTimeClock.LeftTimeString);
            }
        }

        private void OnCompleteGaiRewardActivityHandler()
        {
            if (activityGainTimeClock != null)
            {
                activityGainTimeClock.Stop();
            }
        }

        /// <summary>
        /// When the respawn wait ends, the respawn text is hidden; the boss view itself changes
        /// only when a new state message arrives.
        /// </summary>
        private void OnBossResumeCompleteHandler()
        {
            if (bossResumeTimeClock != null)
            {
                bossResumeTimeClock.Stop();
            }
            if (bossEndTime!=null)
            {
                bossEndTime.gameObject.SetActive(false);
            }
            
        }

        private void OnBossResumeTimeHandler(float obj)
        {
            if (bossEndTime != null)
            {
                bossEndTime.text = Lang.GetValue(MoudleName.worldboss, "resumeBossTime", bossResumeTimeClock.LeftTimeString);
            }
        }

        /// <summary>
        /// Payload is [0] total kills and [1] boss list; only the first boss is shown.
        /// </summary>
        private void GC_WORLD_BOSS_UPDATE_STATE(MessageObject eb)
        {
            var data = (object[]) eb.MsgValue;
            WorldBossLocator.Instance.totolKill = (int) data[0];
            var list = (List<WorldBossMsgInfoData>) data[1];
            this.bossInfo = list[0];
            this.ShowBossInfo();
        }

        /// <summary>
        /// Stores the bonus list on the locator and shows the rank panel flag when any entry is
        /// still unclaimed (gainState 0). For the kill-count ranking only ranks 3 and better count;
        /// for other rankings any entry whose rankIndex is not int.MaxValue counts.
        /// </summary>
        private void GC_WORLD_BOSS_RANK_BONUS(MessageObject eb)
        {
            var data = (object[])eb.MsgValue;
            WorldBossLocator.Instance.rankBonusInfo = (List<RankBonusMsgInfoData>)data[0];
            List<RankBonusMsgInfoData> list = WorldBossLocator.Instance.rankBonusInfo.FindAll(s => {
                if (s.rankType == WorldBossRankType.KILL_COUNT)
                {
                    return s.rankIndex <= 3 && s.gainState == 0;
                }
                else
                {
                    return s.rankIndex != int.MaxValue && s.gainState == 0;
                }
            });
            panelRank.ShowFlag(list != null && list.Count > 0);
        }

        /// <summary>
        /// HP pushes are ignored until a boss snapshot exists. data[2] is unboxed as long, so the
        /// sender must box a long and not an int.
        /// </summary>
        private void GC_WORLD_BOSS_UPDATE_HP(MessageObject eb)
        {
            var data = (object[]) eb.MsgValue;
            if (this.bossInfo == null)
            {
                return;
            }
            this.bossInfo.curHp = (long)data[2];
            this.ShowBossInfo();
        }

        /// <summary>
        /// Runs when the recovery seconds property changes. The countdown runs only while hits are
        /// below the maximum and recovery time remains. recoverSeconds is already in seconds,
        /// unlike the millisecond values used for the other clocks.
        /// </summary>
        private void OnBossTimeChanged(MessageObject eb)
        {
            int hitCount = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_WORLD_BOSS_HIT);
            int maxHitCount = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_WORLD_BOSS_HIT_MAX);
            int recoverSeconds = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_WORLD_BOSS_HIT_RECOVER_SECS);
            if ((recoverSeconds > 0) && (hitCount < maxHitCount))
            {
                if (resumeChallageTimeClock != null)
                {
                    resumeChallageTimeClock.Start(recoverSeconds, -1, 1);
                }
                else
                {
                    resumeChallageTimeClock = TimerManager.Instance.Add(resumeChallageClockTimeId, recoverSeconds, -1, 1, 1000);
                    resumeChallageTimeClock.OnUpdate += OnUpdateResumeChallageHandler;
                    resumeChallageTimeClock.OnComplete += OnCompleteResumeChallageHandler;
                }
                if (lastTimesLabel != null)
                {
                    lastTimesLabel.gameObject.SetActive(true);
                    lastTimesLabel.text = Lang.GetValue(MoudleName.worldboss, "resumeChallageTime", resumeChallageTimeClock.LeftTimeString);
                }
            }
            else if (lastTimesLabel != null)
            {
                lastTimesLabel.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Refreshes the "hits/max" text, for example "2/5". The recovery line is shown whenever
        /// the count is not exactly at the maximum.
        /// </summary>
        private void OnBossHitChanged(MessageObject eb)
        {
            int hitCount = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_WORLD_BOSS_HIT);
            int maxHitCount = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_WORLD_BOSS_HIT_MAX);
            if (resumeTimeLabel != null)
            {
                resumeTimeLabel.Content = hitCount + "/" + maxHitCount;
            }
            if (lastTimesLabel != null)
            {
                lastTimesLabel.gameObject.SetActive(hitCount != maxHitCount);
            }
        }

        /// <summary>
        /// data[0] is the success flag; on success data[1] becomes the new purchase count, which
        /// OnAddEnergyHandler uses to price the next purchase.
        /// </summary>
        private void GC_WORLD_BOSS_BUY_HIT_RE(MessageObject eb)
        {
            var data = (object[]) eb.MsgValue;
            bool flag = (bool) data[0];
            if (!flag)
            {
                return;
            }
            WorldBossLocator.Instance.buyHitCount = (int)data[1];
        }

        /// <summary>
        /// data[1] is the success flag and data[2] the updated inspire list; a failed reply changes
        /// nothing.
        /// </summary>
        private void GC_WORLD_BOSS_INSPIRE_INFO(MessageObject eb)
        {
            var data = (object[]) eb.MsgValue;
            bool flag = (bool) data[1];
            if (!flag)
            {
                return;
            }
            BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.worldboss, "InspireSuccess"));
            this.panelInfo.ShowInspireInfo((List<InspireMsgInfoData>) data[2]);
        }

        /// <summary>
        /// Also handles GAIN_REWARD_SUCC and ignores the payload. It scans the achievement
        /// templates of list 0 and skips ids already awarded. Type 1 compares the unrivaled points
        /// and type 2 compares total kills with AchievementVal. The scan stops at the first
        /// claimable entry and the result drives the reminder dot. It uses whatever totolKill is
        /// stored when it runs.
        /// </summary>
        private void GC_WORLD_BOSS_RECIEVE_LIST(MessageObject eb)
		{
			List<WorldBossAchievementTemplate> achievements = WorldBossManager.Singleton.getAchieveTempsList(0);
			bool hasClaimable = false;
			foreach (WorldBossAchievementTemplate achievement in achievements)
			{
				if (WorldBossLocator.Instance.hadAwardTemplateIds.Contains(achievement.Id))
				{
					continue;
				}
				if (achievement.AchievementType == 1)
				{
					if (WorldBossLocator.Instance.unrivaledPoint >= achievement.AchievementVal)
					{
						hasClaimable = true;
						break;
					}
				}
				else if (achievement.AchievementType == 2 && WorldBossLocator.Instance.totolKill >= achievement.AchievementVal)
				{
					hasClaimable = true;
					break;
				}
			}
			this.remindFlag.gameObject.SetActive(hasClaimable);
		}

		/// <summary>
		/// Buying a hit is refused while hits are full. Otherwise the price comes from the template
		/// for purchase number buyHitCount + 1. The VIP level caps the number of purchases. If
		/// purchases remain, a confirm dialog with the price sends the buy request; otherwise a
		/// recharge prompt names the next VIP level and its allowance.
		/// </summary>
		private void OnAddEnergyHandler(object sender, EventArgs e)
		{
		    if (PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_WORLD_BOSS_HIT) >=
		        PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_WORLD_BOSS_HIT_MAX))
		    {
		        BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.worldboss, "countLimit"));
                return;
		    }
            int num = WorldBossLocator.Instance.buyHitCount;
			int costYuanBao = WorldBossManager.Singleton.GetBuyCostTemplate(num + 1).CostYuanBao;
			int property = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL);
			int worldBossBuyHitCount = ActivitysManager.Singleton.GetVipLevelTemplate(property).WorldBossBuyHitCount;
			// Purchases still allowed; for example, a VIP template allowing 5 with 5 already
			// bought gives 0, which leads to the recharge prompt.
			int num2 = worldBossBuyHitCount - num;
			int id = ActivitysManager.Singleton.GetMaxVipTemplate(property).Id;
            VipLevelTemplate worldBossBuyHitCount2Temp = ActivitysManager.Singleton.GetVipLevelTemplate(property+1);
		    // Without a template for the next VIP level, the current allowance is shown instead.
		    int worldBossBuyHitCount2 = worldBossBuyHitCount2Temp != null
		        ? worldBossBuyHitCount2Temp.WorldBossBuyHitCount
		        : worldBossBuyHitCount;
			// Level named in the recharge prompt: the max template's id when the player's level
			// equals it, otherwise the next level.
			int num3 = ((property == id) ? id : (property + 1));
			if (num2 > 0)
			{
				TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.raid, "activityTip4", costYuanBao), true, delegate(bool isOk) {
					if (isOk)
					{
						WorldbossCGMessage.CG_WORLD_BOSS_BUY_HIT();
						return;
					}
				}, null, null, Lang.GetValue(MoudleName.raid, "activityTip5"), string.Empty, false, false);
				return;
			}
			TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.shop, "childTip12", num3, worldBossBuyHitCount2), ResourcePath.GetCharHalfBody("npc6"), true, delegate(bool isOk)
			{
				if (isOk)
				{
					WindowManager.ToggleView(WindowType.WINDOW_RECHARGE, 1);
					return;
				}
			}, null, null, string.Empty);
		}

		private void OnAwardHandler(object sender, EventArgs e)
		{
			WindowManager.ToggleView(WindowType.WINDOW_BOSS_ACHIEVE, null);
		}

		private void OnRankHandler(object sender, EventArgs e)
		{
			WindowManager.ToggleView(WindowType.WINDOW_BOSS_RANK, null);
		}

		private void OnBattleFieldHandler(object sender, EventArgs e)
		{
			WindowManager.ToggleView(WindowType.WINDOW_BOSS_FIGHTINGRESULT, null);
		}

		private void OnHelpHandler(object sender, EventArgs e)
		{
			WindowManager.ToggleView(WindowType.WINDOW_COMMON_HELP, HelpType.worldboss);
		}

		/// <summary>
		/// Starts a battle only when the player has hits left, the boss is in status 1 and no
		/// cooldown is running. The window's show-scoped subscriptions are removed before all
		/// windows are hidden, and OnShow restores them when the window is shown again.
		/// </summary>
		private void OnBattleClicked(object sender, EventArgs e)
		{
		    if (PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_WORLD_BOSS_HIT) <= 0)
		    {
		        BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.worldboss, "challageNotEnough"));
		        return;
		    }
			if (this.bossInfo.status != 1)
			{
				return;
			}
			if (this.cdTime > 0)
			{
				return;
			}
		    
		    NotificationManager.Instance.UnSubscribe(NotificationType.GC_FUNC_ACTIVITY_OPEN_STATE,
		        BossActityStateChange);
		     NotificationManager.Instance.UnSubscribe("GC_WORLD_BOSS_UPDATE_HP",GC_WORLD_BOSS_UPDATE_HP);
		    NotificationManager.Instance.UnSubscribe("GC_WORLD_BOSS_UPDATE_STATE",GC_WORLD_BOSS_UPDATE_STATE);
       
		    // The battle type is set before the request is sent.
		    BattleResult.SetBattleTypeViaPveType(RaidConstent.PveBattleType.WorldBoss);
            BattleResult.RequestWorldBossBattle();
       
            WindowManager.HideAllWindow(false, false);
            // Cooldown in seconds from the base raid template; a value of 0 leaves the cooldown
            // label hidden and allows the next click at once.
            this.cdTime = RaidManager.Instance.GetBaseRaidTemplate().WorldBossBattleCold;
            if (cdClock != null)
            {
                cdClock.Start(cdTime, -1, 1);
            }
            else
            {
                cdClock = TimerManager.Instance.Add(cdresumeClockTime, cdTime, -1, 1, 1000);
                cdClock.OnUpdate += OnUpdateCDHandler;
                cdClock.OnComplete += OnCompleteCDHandler;
            }
            this.cdLabel.gameObject.SetActive(cdTime > 0);
		}

	    /// <summary>
	    /// Clearing cdTime here is what unlocks OnBattleClicked again.
	    /// </summary>
	    private void OnCompleteCDHandler()
	    {
	        cdTime = 0;
	        if (cdClock != null)
	        {
	            cdClock.Stop();
	        }
	        if (cdLabel != null)
	        {
	            cdLabel.gameObject.SetActive(false);
	        }
	    }

	    private void OnUpdateCDHandler(float obj)
	    {
	        if (cdLabel!=null)
	        {
	            // Remove(0, 3) drops the first three characters of the clock text before
	            // formatting, and it throws if that text is shorter than three characters.
	            cdLabel.text = Lang.GetValue(MoudleName.worldboss, "coolingCD", cdClock.LeftTimeString.Remove(0,3));
	        }
	    }

	    /// <summary>
	    /// The default arguments let BossActityStateChange call this without click arguments. It
	    /// hides the window, removes the show-scoped subscriptions and stops the activity and
	    /// respawn clocks. The cooldown and challenge-recovery clocks keep running.
	    /// </summary>
	    private void OnCloseHandler(object sender = null, EventArgs e = null)
		{
		    this.Hide();
		    NotificationManager.Instance.UnSubscribe("GC_WORLD_BOSS_UPDATE_HP", GC_WORLD_BOSS_UPDATE_HP);
		    NotificationManager.Instance.UnSubscribe("GC_WORLD_BOSS_UPDATE_STATE", GC_WORLD_BOSS_UPDATE_STATE);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_FUNC_ACTIVITY_OPEN_STATE,
                BossActityStateChange);
            if (activityBattleTimeClock != null)
            {
                activityBattleTimeClock.Stop();
            }
            if (activityGainTimeClock != null)
            {
                activityGainTimeClock.Stop();
            }
            if (bossResumeTimeClock != null)
            {
                bossResumeTimeClock.Stop();
            }
            if (uiEffect != null)
            {
                uiEffect.Clear();
                uiEffect.IsActive = false;
            }
		}
		
		/// <summary>
		/// Undoes OnInitComponents: it removes the lifetime subscriptions and, for each clock that
		/// was created, detaches the handlers, removes the timer by id and clears the field so no
		/// callback reaches the destroyed window.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			NotificationManager.Instance.UnSubscribe("GC_WORLD_BOSS",GC_WORLD_BOSS);
            NotificationManager.Instance.UnSubscribe("GC_WORLD_BOSS_FINISH", GC_WORLD_BOSS_FINISH);
            NotificationManager.Instance.UnSubscribe("GC_WORLD_BOSS_UPDATE_STATE", GC_WORLD_BOSS_UPDATE_STATE);
            NotificationManager.Instance.UnSubscribe("GC_WORLD_BOSS_INSPIRE_INFO", GC_WORLD_BOSS_INSPIRE_INFO);
            NotificationManager.Instance.UnSubscribe("GC_WORLD_BOSS_RECIEVE_LIST", GC_WORLD_BOSS_RECIEVE_LIST);
            NotificationManager.Instance.UnSubscribe("GC_WORLD_BOSS_GAIN_REWARD_SUCC",GC_WORLD_BOSS_RECIEVE_LIST);
            NotificationManager.Instance.UnSubscribe("GC_WORLD_BOSS_RANK_BONUS", GC_WORLD_BOSS_RANK_BONUS);

            if (this.activityBattleTimeClock != null)
            {
                this.activityBattleTimeClock.OnUpdate -= OnUpdateActivityHandler;
                this.activityBattleTimeClock.OnComplete -= OnCompleteActivityHandler;
                TimerManager.Instance.Remove(activityBattleClockTimeId);
                this.activityBattleTimeClock = null;
            }


            if (this.bossResumeTimeClock != null)
            {
                this.bossResumeTimeClock.OnUpdate -= OnBossResumeTimeHandler;
                this.bossResumeTimeClock.OnComplete -= OnBossResumeCompleteHandler;
                TimerManager.Instance.Remove(resumeBossClockTimeId);
                this.bossResumeTimeClock = null;
            }

            if (this.resumeChallageTimeClock != null)
            {
                this.resumeChallageTimeClock.OnUpdate -= OnUpdateResumeChallageHandler;
                this.resumeChallageTimeClock.OnComplete -= OnCompleteResumeChallageHandler;
                TimerManager.Instance.Remove(resumeChallageClockTimeId);
                this.resumeChallageTimeClock = null;
            }

            if (this.activityGainTimeClock != null)
            {
                this.activityGainTimeClock.OnUpdate -= OnUpdateGaiRewardActivityHandler;
                this.activityGainTimeClock.OnComplete -= OnCompleteGaiRewardActivityHandler;
                TimerManager.Instance.Remove(activityGainClockTimeId);
                this.activityGainTimeClock = null;
            }
        }
    }
}
