/*
 * Shows one faction raid mission and keeps it current: the mission name, the map image with its
 * decorative effects, the stage list, today's hit count, the courage (inspire) purchase button,
 * the bonus attribute list, a random-event countdown and a hit-recovery countdown. OnData takes a
 * RaidTemplate and calls InitUi, which fills every part in turn; server notifications then refresh
 * single parts or call InitUi again. Two clocks are kept in TimerManager under fixed string ids,
 * and each is torn down by id when it completes, when the event is bought or in OnDestroy.
 * Notification handlers subscribed in OnInitComponents stay subscribed until OnDestroy, while the
 * buy-times handler follows attach and detach.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    /// <summary>
    /// A window for a single raid of the faction raid; which raid it is comes from the RaidTemplate
    /// passed as window data or reloaded on an HP update.
    /// </summary>
    public class WindowFactionSelectMission : UIWindow
    {
        #region Private fields

        private UILabel courrageTitle;

        private UILabel missionNameLbl;
        private Image mapImage;
        private UILabel todayCountLbl;
        private UILabel resetTitleLbl;
        /// <summary>
        /// The raid currently shown; InitUi and InitMissionEffect read it, and OnData or
        /// GC_GUILD_UPDATE_HP replace it.
        /// </summary>
        private RaidTemplate raidTemplate;
        private UIFactionItemList raidItemList;
        /// <summary>
        /// Holds only the most recently created effect view; earlier ones stay alive as children of
        /// the map image until InitMissionEffect or OnHide destroys them.
        /// </summary>
        private UIEffectTool uiEffectTool;
        private UILabel noCourage;

        /// <summary>
        /// Event icon, visible only while a random event with a positive reset time exists.
        /// </summary>
        private UnityEngine.Transform iconButtonEvent;

        // Courage & Attr
        private UISprite costIcon;
        private SimpleButton simpleButtonCourage;
        private UIList couragesAttrList;

        // Event
        private TimerClock EventClock;
        /// <summary>
        /// TimerManager key for the event clock; Add and every Remove must use this same id so the
        /// right clock is removed.
        /// </summary>
        private string EventTimerId = "event_clock";

        // Reset Count
        private TimerClock ResetClock;
        /// <summary>
        /// TimerManager key for the hit-recovery clock, used by both ChallengeResetTimer and
        /// OnCompleteClock.
        /// </summary>
        private string ResetTimerId = "event_clock_mission";
        private UILabel labelLeftTime;

        /// <summary>
        /// Map id to local positions of the effect instances placed on the map image;
        /// InitMissionEffect reads it with the same keys as its switch cases.
        /// </summary>
        private Dictionary<int, Vector3[]> mapEffectDic = new Dictionary<int, Vector3[]>();

        #endregion
        #region Init MapEffect
        /// <summary>
        /// Fills mapEffectDic with the fixed effect positions for each map id that has effects.
        /// </summary>
        private void InitEffectPos()
        {
            // Dictionary.Add throws on a duplicate key, so a second call would fail without this
            // clear.
            if (mapEffectDic.Count > 0)
            {
                mapEffectDic.Clear();
            }
            mapEffectDic.Add(1, new[] { new Vector3(-185f, -127f, 0f), new Vector3(-38f, -68f, 0f) });
            mapEffectDic.Add(2, new[] { new Vector3(452.4f, 160.5f, 0f), new Vector3(481f, 230f, 0f) });
            mapEffectDic.Add(3, new[] { new Vector3(-360f,305f,0f), new Vector3(701f,295f,0f) });
            mapEffectDic.Add(5, new[] { new Vector3(-24, 258, 0), new Vector3(-71f, -155f, 0f) });
            mapEffectDic.Add(7, new[] { new Vector3(124,270,0), new Vector3(-458f, 257f, 0f) });
            // Map 10 has a single position, so it gets exactly one effect instance.
            mapEffectDic.Add(10, new[] { new Vector3(17, 31, 0) });
        }
        #endregion
        #region UIWindow Members

        /// <summary>
        /// Looks up the child widgets, sets localized static texts, wires the click handlers and
        /// subscribes the long-lived notification handlers.
        /// </summary>
        protected override void OnInitComponents()
        {
            courrageTitle = FindChildComponent<UILabel>("CourrageTitle");
            courrageTitle.text = Lang.GetValue(MoudleName.factionraid, "CourrageTitle");

            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = true;
            base.OnInitComponents();
            noCourage = FindChildComponent<UILabel>("NoCourrage");
            noCourage.text = Lang.GetValue(MoudleName.factionraid, "noCourage");
            resetTitleLbl = FindChildComponent<UILabel>("Label_ResetTime");
            missionNameLbl = FindChildComponent<UILabel>("MapNameLbl");
            mapImage = FindChildComponent<Image>("Texture");
            todayCountLbl = FindChildComponent<UILabel>("TodayCountValue");
            raidItemList = new UIFactionItemList(FindChild("MapItem"));

            labelLeftTime = FindChildComponent<UILabel>("Label_LeftTime");

            iconButtonEvent = FindChildComponent<Transform>("IconButton_Event");

            GameObject closeBtn = FindChild("Close");

            // Courage & Attr
            costIcon = FindChildComponent<UISprite>("CostIcon");
            simpleButtonCourage = FindChildComponent<SimpleButton>("SimpleButton_Courage");
            simpleButtonCourage.Label = Lang.GetValue(MoudleName.factionraid, "btnCourage");
            couragesAttrList = FindChildComponent<UIList>("CouragesAttrList");
            // The attribute list builds its rows as CourageAtrrItem views, each showing one bonus
            // entry.
            couragesAttrList.Initialize<CourageAtrrItem>(10);

            UIView.AddMouseClickEvent(closeBtn, OnClose);
            AddChildMouseClickEvent("SimpleButton_Courage", OnCourage);
            AddChildMouseClickEvent("ExtendBtn", OnExtendTimes);
            AddChildMouseClickEvent("IconButton_Event", OnEvent);
            AddChildMouseClickEvent("Help", OnHelp);
            InitEffectPos();

            // Each subscription here has a matching UnSubscribe in OnDestroy; a handler added
            // without its pair would keep running against a destroyed window.
            NotificationManager.Instance.Subscribe(NotificationType.GC_GUILD_UPDATE_RANDOM_EVENT, GC_GUILD_UPDATE_RANDOM_EVENT);
            NotificationManager.Instance.Subscribe(NotificationType.GC_GUILD_UPDATE_INSPIRE, GC_GUILD_UPDATE_INSPIRE);
            NotificationManager.Instance.Subscribe("GC_GUILD_UPDATE_INSPIRE_PROP", GC_GUILD_UPDATE_INSPIRE_PROP);
            NotificationManager.Instance.Subscribe(NotificationType.GC_GUILD_UPDATE_HP, GC_GUILD_UPDATE_HP);
            NotificationManager.Instance.Subscribe(NotificationType.GC_GUILD_BUY_RANDOM_EVENT_SUCC, GC_GUILD_BUY_RANDOM_EVENT_SUCC);
            // Property-change notifications are keyed by the property-changed prefix joined with
            // the property name, so both the subscribe and unsubscribe keys must be built the same
            // way.
            NotificationManager.Instance.Subscribe(Assets.Scripts.Game.Constant.NotificationType.GC_CHARACTER_PROPERTY_CHANGED + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_GUILD_RAID_HIT, CHARACTER_GUILD_RAID_HIT);
            NotificationManager.Instance.Subscribe(Assets.Scripts.Game.Constant.NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_GUILD_RAID_HIT_RECOVER_SECS, CHARACTER_GUILD_RAID_HIT_RECOVER_SECS);

        }

        /// <summary>
        /// The buy-times result is only handled between attach and detach, unlike the handlers
        /// subscribed at init.
        /// </summary>
        protected override void OnAttachEvent()
        {
            base.OnAttachEvent();
            NotificationManager.Instance.Subscribe(NotificationType.GC_GUILD_UPDATE_BUY_TIMES, GC_GUILD_UPDATE_BUY_TIMES);
        }

        protected override void OnDetachEvent()
        {
            base.OnDetachEvent();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GUILD_UPDATE_BUY_TIMES, GC_GUILD_UPDATE_BUY_TIMES);
        }

        /// <summary>
        /// An HP update reloads the template for the guild's current raid id and rebuilds the whole
        /// view through InitUi, so the shown raid follows the server rather than the original
        /// window data.
        /// </summary>
        private void GC_GUILD_UPDATE_HP(MessageObject eb)
        {
            raidTemplate = RaidManager.Instance.GetRaidTemplate(Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.factionRaidInfo.currentRaidId);
            InitUi();
        }

        private static void OnHelp(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTION_HELP, HelpType.factionMission);
        }

        /// <summary>
        /// Refreshes only the hit-count label from the player property, leaving the rest of the
        /// view untouched.
        /// </summary>
        private void CHARACTER_GUILD_RAID_HIT(MessageObject eb)
        {
            todayCountLbl.text = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_GUILD_RAID_HIT).ToString();

        }

        /// <summary>
        /// A change of the recovery-seconds property restarts the recovery countdown from the new
        /// value.
        /// </summary>
        private void CHARACTER_GUILD_RAID_HIT_RECOVER_SECS(MessageObject eb)
        {
            ChallengeResetTimer();
        }

        private static void OnExtendTimes(object sender, EventArgs e)
        {
            RaidManager.Instance.ExtendTimes();
        }

        /// <summary>
        /// Reads the current inspire id; with no template for it a localized limit bubble is shown,
        /// otherwise a confirm dialog lists cost, description and contribution, and the inspire
        /// request is sent only when the player confirms.
        /// </summary>
        private static void OnCourage(object sender, EventArgs e)
        {
            int inspireId = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.currentInspireId;
            GuildRaidInspireTemplate guildRaidInspireTemplate = RaidManager.Instance.GetGuildRaidInspireTemplate(inspireId);
            if (guildRaidInspireTemplate == null)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.factionraid, "limit"));
            }
            else
            {
                TipManager.Instance.Alert(-1, String.Format(Lang.GetValue(MoudleName.factionraid, "desc"), guildRaidInspireTemplate.CostMoneyCount, guildRaidInspireTemplate.Desc, guildRaidInspireTemplate.AddContribution), true, (isOk) =>
                {
                    if (isOk)
                    {
                        // Sends the inspire id read at click time, not a value reread when the
                        // dialog closes.
                        GuildraidCGMessage.CG_GUILD_INSPIRE(inspireId);
                    }
                },
                    Lang.GetValue(MoudleName.common, "confirm"),
                    Lang.GetValue(MoudleName.common, "cancel"), Lang.GetValue(MoudleName.factionraid, "titleCourage"), String.Empty, false, false);

            }
        }

        /// <summary>
        /// Clears the stage items, detaches and removes both clocks by id, and removes every
        /// subscription made in OnInitComponents.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (raidItemList != null)
            {
                raidItemList.CleanItems();
            }
            if (EventClock != null)
            {
                // Handlers are detached before Stop so no callback reaches this window after it is
                // destroyed.
                EventClock.OnUpdate -= OnUpdateEventClock;
                EventClock.OnComplete -= OnCompleteEventClock;
                EventClock.Stop();
                TimerManager.Instance.Remove(EventTimerId);
            }
            if (ResetClock != null)
            {
                ResetClock.OnUpdate -= OnUpdateClock;
                ResetClock.OnComplete -= OnCompleteClock;
                ResetClock.Stop();
                TimerManager.Instance.Remove(ResetTimerId);
            }

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GUILD_UPDATE_RANDOM_EVENT, GC_GUILD_UPDATE_RANDOM_EVENT);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GUILD_UPDATE_INSPIRE, GC_GUILD_UPDATE_INSPIRE);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_UPDATE_INSPIRE_PROP", GC_GUILD_UPDATE_INSPIRE_PROP);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GUILD_UPDATE_HP, GC_GUILD_UPDATE_HP);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GUILD_BUY_RANDOM_EVENT_SUCC, GC_GUILD_BUY_RANDOM_EVENT_SUCC);
            NotificationManager.Instance.UnSubscribe(Assets.Scripts.Game.Constant.NotificationType.GC_CHARACTER_PROPERTY_CHANGED + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_GUILD_RAID_HIT, CHARACTER_GUILD_RAID_HIT);
            NotificationManager.Instance.UnSubscribe(Assets.Scripts.Game.Constant.NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_GUILD_RAID_HIT_RECOVER_SECS, CHARACTER_GUILD_RAID_HIT_RECOVER_SECS);
        }

        private void GC_GUILD_UPDATE_BUY_TIMES(MessageObject eb)
        {
            BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.factionraid, "buyTimesSuccess"));
        }

        private void GC_GUILD_UPDATE_INSPIRE_PROP(MessageObject eb)
        {
            InitAttr();
        }

        /// <summary>
        /// The payload is cast to an object array; a null payload returns without touching the
        /// courage button.
        /// </summary>
        private void GC_GUILD_UPDATE_INSPIRE(MessageObject eb)
        {
            object[] obj = (object[])eb.MsgValue;
            if (obj == null)
            {
                return;
            }

            InitCourage();
        }

        /// <summary>
        /// Starts the event countdown only when both the reset time and the event id are positive;
        /// otherwise the clock and icon are left as they are, and InitUi sets the icon on its own.
        /// </summary>
        private void ChallengeEventResetTimer()
        {
            int resetTime = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.eventResetTime;
            int eventId = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.eventId;
            if (resetTime > 0 && eventId > 0)
            {
                iconButtonEvent.gameObject.SetActive(true);
                // Detaches this window's handlers from the earlier clock object before the field
                // is replaced, so only the new clock writes to the label.
                if (EventClock != null)
                {
                    EventClock.OnUpdate -= OnUpdateEventClock;
                    EventClock.OnComplete -= OnCompleteEventClock;
                }
                EventClock = TimerManager.Instance.Add(EventTimerId, resetTime, -1, 1, 1000);
                EventClock.OnUpdate += OnUpdateEventClock;
                EventClock.OnComplete += OnCompleteEventClock;
                // The label is cleared here and filled by OnUpdateEventClock on the clock's
                // updates.
                labelLeftTime.text = string.Empty;
            }
        }

        private void OnUpdateEventClock(float obj)
        {
            // Writes the text only while time remains; the final clear is left to
            // OnCompleteEventClock.
            if (EventClock.LeftTime > 0)
            {
                labelLeftTime.text = EventClock.LeftTimeString;
            }
        }

        /// <summary>
        /// At zero the label is cleared, the handlers are detached, the clock is stopped and
        /// removed by id, and the event icon is hidden.
        /// </summary>
        private void OnCompleteEventClock()
        {
            labelLeftTime.text = string.Empty;
            EventClock.OnUpdate -= OnUpdateEventClock;
            EventClock.OnComplete -= OnCompleteEventClock;
            EventClock.Stop();
            TimerManager.Instance.Remove(EventTimerId);
            iconButtonEvent.gameObject.SetActive(false);
        }

        private void GC_GUILD_UPDATE_RANDOM_EVENT(MessageObject eb)
        {
            ChallengeEventResetTimer();
        }

        /// <summary>
        /// Opens the event purchase window for the current event id; a zero id or a negative reset
        /// time opens nothing.
        /// </summary>
        private void OnEvent(object sender, EventArgs e)
        {
            int eventId = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.eventId;
            int resetTime = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.eventResetTime;

            if (resetTime >= 0 && eventId != 0)
            {
                WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTION_BUYEVENTITEM, eventId);
            }
        }

        /// <summary>
        /// After a successful event purchase the countdown ends early; Remove runs by id even when
        /// no clock object is held.
        /// </summary>
        private void GC_GUILD_BUY_RANDOM_EVENT_SUCC(MessageObject eb)
        {
            labelLeftTime.text = string.Empty;
            if (EventClock != null)
            {
                EventClock.OnUpdate -= OnUpdateEventClock;
                EventClock.OnComplete -= OnCompleteEventClock;
                EventClock.Stop();
            }
            TimerManager.Instance.Remove(EventTimerId);
            iconButtonEvent.gameObject.SetActive(false);
        }

        /// <summary>
        /// While the raid is not open the recovery label is hidden and no clock starts; otherwise
        /// the recovery seconds from the player property decide the outcome.
        /// </summary>
        private void ChallengeResetTimer()
        {
            bool currentRaidStatus = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.openStatus;
            if (!currentRaidStatus)
            {
                // 不开放.
                resetTitleLbl.gameObject.SetActive(false);
                return;
            }

            int resetTime = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_GUILD_RAID_HIT_RECOVER_SECS);
            // For example 90 seconds starts a clock from 90 and shows the label, while 0 or less
            // hides the label without starting a clock.
            if (resetTime > 0)
            {
                resetTitleLbl.gameObject.SetActive(true);
                if (ResetClock != null)
                {
                    ResetClock.OnUpdate -= OnUpdateClock;
                    ResetClock.OnComplete -= OnCompleteClock;
                }
                ResetClock = TimerManager.Instance.Add(ResetTimerId, resetTime, -1, 1, 1000);
                ResetClock.OnUpdate += OnUpdateClock;
                ResetClock.OnComplete += OnCompleteClock;
                resetTitleLbl.text = string.Empty;
            }
            else
            {
                resetTitleLbl.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Fills the localized recovery-time format with the clock's remaining-time string while
        /// time is left.
        /// </summary>
        private void OnUpdateClock(float obj)
        {
            if (ResetClock.LeftTime > 0)
            {
                // 恢复进攻次数(:时间)
                resetTitleLbl.text = String.Format(Lang.GetValue(MoudleName.factionraid, "recoverTime"), ResetClock.LeftTimeString);
            }
        }

        /// <summary>
        /// Mirrors OnCompleteEventClock for the recovery clock: clear and hide the label, detach,
        /// stop and remove by id.
        /// </summary>
        private void OnCompleteClock()
        {
            resetTitleLbl.text = string.Empty;
            resetTitleLbl.gameObject.SetActive(false);
            ResetClock.OnUpdate -= OnUpdateClock;
            ResetClock.OnComplete -= OnCompleteClock;
            ResetClock.Stop();
            TimerManager.Instance.Remove(ResetTimerId);
        }

        /// <summary>
        /// Each time the window is shown it sends a props refresh request and switches the
        /// background sound to the raid type.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            GuildraidCGMessage.CG_GUILD_RAID_REFRESH_PROPS();
            global::Assets.Scripts.Core.Audio.AudioManager.Instance.SetBackgroundSoundType(BackgroundAudioDefine.AudioBackgroundSoundType.OnRaid);
        }

        /// <summary>
        /// Closing returns to the map-select window instead of only hiding.
        /// </summary>
        private void OnClose(object sender, EventArgs e)
        {
            Hide();
            WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTION_SELECT_MAP);
        }

        /// <summary>
        /// A null Data returns before any UI work; Data of another type keeps the previously held
        /// template and still rebuilds the view.
        /// </summary>
        protected override void OnData()
        {
            base.OnData();
            if (Data == null)
            {
                return;
            }
            if (Data is RaidTemplate)
            {
                raidTemplate = Data as RaidTemplate;
            }

            InitUi();
        }

        /// <summary>
        /// Rebuilds every part from raidTemplate and the guild and player model state; the mission
        /// effects depend on raidTemplate.MapId and are made after the map image source is set.
        /// </summary>
        private void InitUi()
        {
            // Fills the chapter and the raid name, with two spaces before the name, into the
            // localized chapter format.
            missionNameLbl.text = Lang.GetValue(MoudleName.raid, "mainChapterCount",
                 raidTemplate.Chapter, "  " + raidTemplate.RaidName);

            todayCountLbl.text = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_GUILD_RAID_HIT).ToString();

            raidItemList.SetData(GetFactionStageInfoDatas(raidTemplate));
            // MapId 0 falls back to map "1"; for example MapId 7 loads map "7" and MapId 0 loads
            // map "1".
            string mapId = raidTemplate.MapId == 0 ? "1" : raidTemplate.MapId.ToString();
            mapImage.Source = ResourcePath.GetMap(mapId);
            InitMissionEffect();
            ChallengeEventResetTimer();
            InitCourage();
            InitAttr();

            // Sets the event icon with the same positive id and positive reset-time test as
            // ChallengeEventResetTimer, so the icon is hidden when no event is running.
            iconButtonEvent.gameObject.SetActive(Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.eventResetTime > 0 && Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.eventId > 0);

        }

        /// <summary>
        /// With no inspire template for the current id the button gets an empty cost, loses its
        /// cost icon and is disabled; otherwise it is enabled and shows the money type's sprite and
        /// the cost count.
        /// </summary>
        private void InitCourage()
        {
            int inspireId = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.currentInspireId;

            GuildRaidInspireTemplate guildRaidInspireTemplate = RaidManager.Instance.GetGuildRaidInspireTemplate(inspireId);
            if (guildRaidInspireTemplate == null)
            {
                simpleButtonCourage.Label = String.Format(Lang.GetValue(MoudleName.factionraid, "btnCourage"), string.Empty);
                costIcon.gameObject.SetActive(false);
                simpleButtonCourage.isEnabled = false;
            }
            else
            {
                simpleButtonCourage.isEnabled = true;
                costIcon.gameObject.SetActive(true);
                int moneyType = guildRaidInspireTemplate.CostMoneyType;
                costIcon.spriteName = MoneyType.GetMoneySpriteName(moneyType);
                int moneyNum = guildRaidInspireTemplate.CostMoneyCount;
                simpleButtonCourage.Label = String.Format(Lang.GetValue(MoudleName.factionraid, "btnCourage"), moneyNum);
            }
        }

        /// <summary>
        /// Lists the flat bonuses first and then the percentage bonuses in one data provider, and
        /// shows the no-courage label only when both are empty.
        /// </summary>
        private void InitAttr()
        {
            List<KeyValuePairFloatData> inspirePropertiesAdd = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.inspirePropertiesAdd;
            List<KeyValuePairFloatData> inspirePropertiesPercent = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.inspirePropertiesPercent;
            List<KeyValuePairFloatData> propertyDatas = new List<KeyValuePairFloatData>();
            foreach (KeyValuePairFloatData propertyItem in inspirePropertiesAdd)
            {
                propertyDatas.Add(propertyItem);
            }
            foreach (KeyValuePairFloatData propertyItem in inspirePropertiesPercent)
            {
                propertyDatas.Add(propertyItem);
            }
            couragesAttrList.SetDataProvider(propertyDatas);
            // For example two flat entries and one percent entry give three rows and hide the
            // no-courage label.
            if (propertyDatas.Count > 0)
            {
                noCourage.gameObject.SetActive(false);
            }
            else
            {
                noCourage.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Builds one FactionStageInfoData per stage id mapped to this raid for the faction battle
        /// type, in mapping order, marking each as cleared from RaidManager.
        /// </summary>
        private List<FactionStageInfoData> GetFactionStageInfoDatas(RaidTemplate raidTemp)
        {
            List<int> stageIds = RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Faction)[raidTemp.Id];
            List<FactionStageInfoData> retList = new List<FactionStageInfoData>();
            for (int i = 0, iMax = stageIds.Count; i < iMax; i++)
            {
                // Every entry gets the same currentStageMonsters value from the guild model, not a
                // per-stage list.
                FactionStageInfoData data = new FactionStageInfoData()
                {
                    StageId = stageIds[i],
                    IsClear = RaidManager.Instance.IsStageClear(stageIds[i]),
                    MonsterMsgInfoDatas = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.currentStageMonsters
                };
                retList.Add(data);
            }
            return retList;
        }

        /// <summary>
        /// Replaces the decorative effects on the map image; old ones are destroyed before any
        /// early return, so low-memory or low-device settings still leave the map without stale
        /// effects.
        /// </summary>
        private void InitMissionEffect()
        {
            // Effect views from an earlier call are removed before new ones are created.
            int oldCount = mapImage.transform.childCount;
            for (int c = 0; c < oldCount; c++)
            {
                UnityEngine.Object.Destroy(mapImage.transform.GetChild(c).gameObject);
            }
            // On these device settings no effects are created at all.
            if ((Int32)AppManager.Instance.MemMode < 5 || AppManager.Instance.IsPubLowDevice)
            {
                return;
            }
            if (raidTemplate == null)
            {
                return;
            }
            // i counts the positions of the current map so each index can pick its own effect.
            int i = 0;
            // Each case reads mapEffectDic with its own map id, so a case must have a matching
            // entry from InitEffectPos; map ids without a case get no effects.
            switch (raidTemplate.MapId)
            {
                // Position 0 loads "eff_602_pubu" with custom scale on, and position 1 loads
                // "eff_601_shuimian" with it off.
                case 1: //湖畔
                    foreach (Vector3 vector3 in mapEffectDic[1])
                    {
                        uiEffectTool = new UIEffectTool(mapImage.transform);
                        if (i == 1)
                        {
                            uiEffectTool.SetData(vector3, "eff_601_shuimian", false, 0.44F);
                        }
                        else
                        {
                            uiEffectTool.SetData(vector3, "eff_602_pubu", true, 0.44F);
                        }
                        i++;
                    }

                    break;
                case 2: //兵营
                    foreach (Vector3 vector3 in mapEffectDic[2])
                    {
                        uiEffectTool = new UIEffectTool(mapImage.transform);
                        if (i == 1)
                        {
                            uiEffectTool.SetData(vector3, "eff_603_wuqi", false, 0.44F);
                        }
                        else
                        {
                            uiEffectTool.SetData(vector3, "eff_605_kulou", false, 0.44F);
                        }
                        i++;
                    }
                    break;
                case 3: 
                    foreach (Vector3 vector3 in mapEffectDic[3])
                    {
                        uiEffectTool = new UIEffectTool(mapImage.transform);
                        if (i == 1)
                        {
                            uiEffectTool.SetData(vector3, "eff_606_yun01-2", false, 0.44F);
                        }
                        else
                        {
                            uiEffectTool.SetData(vector3, "eff_606_yun03", false, 0.44F);
                        }
                        i++;
                    }
                    break;
                case 5: 
                    foreach (Vector3 vector3 in mapEffectDic[5])
                    {
                        uiEffectTool = new UIEffectTool(mapImage.transform);
                        if (i == 1)
                        {
                            uiEffectTool.SetData(vector3, "eff_609_bing", false, 0.44F);
                        }
                        else
                        {
                            uiEffectTool.SetData(vector3, "eff_608_xue", false, 0.44F);
                        }
                        i++;
                    }
                    break;
                // i is not advanced here, so every position of this map gets the same effect.
                case 7: //荒野
                    foreach (Vector3 vector3 in mapEffectDic[7])
                    {
                        uiEffectTool = new UIEffectTool(mapImage.transform);
                        uiEffectTool.SetData(vector3, "eff_611_shachen", false, 0.44F);
                    }
                    break;
                case 10: //海域
                    foreach (Vector3 vector3 in mapEffectDic[10])
                    {
                        uiEffectTool = new UIEffectTool(mapImage.transform);
                        uiEffectTool.SetData(vector3, "eff_613_yudian", false, 0.44F);
                    }
                    break;
            }
        }

        /// <summary>
        /// Destroys the effect views under the map image when hidden; InitUi creates them again the
        /// next time it runs.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            int count = mapImage.transform.childCount;

            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    UnityEngine.Object.Destroy(mapImage.transform.GetChild(i).gameObject);
                }
            }
        }

        #endregion

    }


    /// <summary>
    /// A view loaded from the "Mission/UIEffectTool" asset and moved under the given parent, that
    /// places one UI effect at a local position.
    /// </summary>
    class UIEffectTool : UIView
    {
        private UIEffect uiEffect;

        public UIEffectTool(Transform parent)
        {
            // The load callback moves the loaded root under parent, so later local positions are
            // relative to that parent.
            Load("Mission/UIEffectTool", o =>
            {
                GameUtils.MoveToParent(parent, o.transform);
            });
        }

        protected override void OnInitComponents()
        {
            uiEffect = new UIEffect(FindChild("UIEffect").transform);
            base.OnInitComponents();
        }

        /// <summary>
        /// Sets the local position of the view root, loads the named effect on the UI layer with
        /// the given scale options and sets its shader render queue to 3100.
        /// </summary>
        public void SetData(Vector3 effectPos, string effectName, bool isCustomScale = false, float customScale = 0.44F)
        {
            ViewRoot.transform.localPosition = effectPos;
            uiEffect.Load(effectName, UIEffect.EffectLayerType.UI, isCustomScale, customScale);
            uiEffect.SetShaderRenderQueue(3100);
        }
    }
    /// <summary>
    /// One row of the courage attribute list, showing a single bonus entry as a label.
    /// </summary>
    class CourageAtrrItem : ListItem
    {
        private UILabel labelCourageAttr;
        public CourageAtrrItem()
        {
            Load("Faction/LabelCourageAttrItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // The label is the component on the row's root, not on a child.
            labelCourageAttr = ViewRoot.GetComponent<UILabel>();
        }

        /// <summary>
        /// Data that is null or not a KeyValuePairFloatData leaves the label unchanged; otherwise
        /// the key as a string and the value are turned into the label text by PropertiesType.
        /// </summary>
        protected override void OnData()
        {
            base.OnData();
            if (Data == null)
            {
                return;
            }

            KeyValuePairFloatData dt = Data as KeyValuePairFloatData;
            if (dt == null)
            {
                return;
            }
            string strContent = PropertiesType.GetContentByAmendKey(dt.key.ToString(), dt.value);

            labelCourageAttr.text = strContent;
        }
    }

}
