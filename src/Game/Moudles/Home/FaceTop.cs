/*
 * Drives the home screen's top bar: currency and restore readouts, the player head, and a row of
 * optional buttons whose visibility follows feature unlocks, activity state and player properties.
 * OnInitComponents looks up every child widget, hides most optional buttons and flags, wires click
 * handlers and then subscribes to server notifications. OnShow re-reads the models and sets each
 * button from current state, and the notification handlers later rerun the same checks. A change
 * to a button in the grid sets repositionNow so the grid lays out again, and energy, endurance and
 * meal-state changes also schedule device local notifications.
 */
namespace Assets.Scripts.Game.Moudles.Home
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.RenderUI;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Config.Device.Notification;
    using Assets.Scripts.Game.Config.Device.XingGe;
    using Assets.Scripts.Game.Config.Platform;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.MainPlayer;
    using Assets.Scripts.Game.Moudles.Shop;
    using Assets.Scripts.Game.Template.Level;
    using Assets.Scripts.Game.UI;
    using System;
    using UnityEngine;

    public class FaceTop : UIWindow
    {
        /// <summary>
        /// Shows silver, not a coin property: OnShow and OnSliverChanged both feed it
        /// CHARACTER_SILVER, and its add callback is OnAddCoin.
        /// </summary>
        private UIHomeCurrencyItem coinItem;
        /// <summary>
        /// Shows TotalGold, refreshed by both the gift-gold and charge-gold property messages; its
        /// add callback opens the recharge window.
        /// </summary>
        private UIHomeCurrencyItem goldenItem;
        private UIMainCharInfo mainCharInfo;
        private UISprite sevenDaySprite;
        private UISprite btnPrizesSprite;
        private UISprite btnFirstRecharge;
        /// <summary>
        /// Layout container for the optional buttons; each setter that shows or hides one of them
        /// sets repositionNow so the grid rearranges its children.
        /// </summary>
        private UIGrid grid;
        private UISprite flagSeven;
        private UISprite flagActive;
        private UISprite flagFirstRecharge;
        private UISprite flagOpenServer;
        private GameObject btnNotice;
        /// <summary>
        /// Glow effect over the prizes button, loaded while the prize list has entries and cleared
        /// when it is null or empty.
        /// </summary>
        private UIEffect uiPrizesCenterEffect;
        /// <summary>
        /// Hidden during init and shown again only through SetPanjunState.
        /// </summary>
        private GameObject btnPanjun;
        private UISprite btnWorldBoss;
        private UISprite btnLuckyMoney;
        private UISprite flagLuckyMoney;
        private UISprite btnFactionWar;
        /// <summary>
        /// Hidden during init; its visibility and position then follow
        /// ActivitysManager.CanShowConsumeBtn through ConsumeActivityBtnChanged.
        /// </summary>
        private UISprite btnConsume;

        /// <summary>
        /// Only stores the root object; no child lookups happen here, so every widget field stays
        /// null until OnInitComponents fills it.
        /// </summary>
        public FaceTop(GameObject obj)
        {
            this.ViewRoot = obj;
        }

        /// <summary>
        /// Handles both consume-activity messages and is also called from OnShow with null, which
        /// works because the message is never read. Showing the button also repositions it; hiding
        /// it leaves its last position.
        /// </summary>
        private void ConsumeActivityBtnChanged(MessageObject eb)
        {
            if (ActivitysManager.Singleton.CanShowConsumeBtn())
            {
                this.btnConsume.gameObject.SetActive(true);
                this.MoveBtnsPosition();
            }
            else
            {
                this.btnConsume.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Places the consume button at fixed coordinates by hand instead of through the grid. With
        /// the seven-day feature open, the seven-day button takes y = 131 and consume drops to y =
        /// 40; with it closed, consume moves up into the y = 131 slot.
        /// </summary>
        private void MoveBtnsPosition()
        {
            if (FuncOpenManager.Instance.IsFuncOpen(FuncType.SEVEN_DAY))
            {
                this.sevenDaySprite.transform.localPosition = new Vector3(-571f, 131f, 0f);
                this.btnConsume.transform.localPosition = new Vector3(-571f, 40f, 0f);
            }
            else
            {
                this.btnConsume.transform.localPosition = new Vector3(-571f, 131f, 0f);
            }
        }

        private void BossActityStateChange(MessageObject eb)
        {
            int level = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
            // This is the same condition used in OnInitComponents. The button needs an active boss
            // event and a level at or above the world-boss unlock level. It reruns on level
            // changes and on activity open-state messages.
            this.btnWorldBoss.gameObject.SetActive((WorldBossLocator.Instance.activityState > 0) && (LevelUpManager.Instance.GetFuncOpenLevel(FuncType.WorldBoss) <= level));
            // The world boss button sits in the grid, so a visibility change needs a relayout.
            this.grid.repositionNow = true;
        }

        /// <summary>
        /// Visibility already depends on the activity and level check, but the click is gated again
        /// by CheckFun before the boss window opens.
        /// </summary>
        private void OnWorldBoss(object sender, EventArgs e)
        {
            if (FuncOpenManager.Instance.CheckFun(FuncType.WorldBoss))
            {
                WindowManager.ShowWindow(WindowType.WINDOW_BOSS, null, null, 0);
            }
        }

        /// <summary>
        /// Subscribed for both gift and charge gold, so either change refreshes the combined
        /// TotalGold and rechecks whether the lucky money flag is affordable.
        /// </summary>
        private void OnGoldenChanged(MessageObject eb)
        {
            this.goldenItem.SetValue(PlayerModelLocator.Singleton.TotalGold);
            this.SetLuckyMoneyIconAndFlagShow();
        }

        private void OnSliverChanged(MessageObject eb)
        {
            this.coinItem.SetValue(PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_SILVER));
        }

        /// <summary>
        /// Schedules a device reminder for when energy refills. It acts only when energy is below
        /// max, the energy notice setting is on and a recover template exists; otherwise nothing is
        /// cleared or scheduled. Both branches get the delay from
        /// UIMainPlayerRestoreItem.GetTotalSeconds using current and max energy, seconds to the
        /// next tick and the per-point recover time.
        /// </summary>
        private void OnEnegryChanged(MessageObject eb)
        {
            int energy = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENERGY);
            int energyMax = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENERGY_MAX);
            RecoverBaseTemplate recoverBaseTemplate = LevelUpManager.Instance.GetRecoverBaseTemplate();
            int energyNextRestoreSeconds = RestoreManager.Instance.EnergyNextRestoreSeconds;
            if (((energy < energyMax) && SettingManager.Singleton.EnergyNotice) && (recoverBaseTemplate != null))
            {
                // The XingGeSdk path takes an absolute date plus hour and minute strings, so the
                // delay is added to DateTime.Now first; the other path passes the delay in seconds
                // directly.
                if ((PlatformConfig.SdkType == PlatformConfig.SDKs.qq) || (PlatformConfig.SdkType == PlatformConfig.SDKs.xiaomi))
                {
                    // TimeSpan(0, 0, 0, s) reads the delay as seconds, and the date fields come
                    // from the shifted time, so 23:50 plus 1200 seconds gives the next day's date
                    // and 00:10. Seconds are dropped, since only hour and minute are passed.
                    DateTime time = DateTime.Now + new TimeSpan(0, 0, 0, UIMainPlayerRestoreItem.GetTotalSeconds(energy, energyMax, energyNextRestoreSeconds, recoverBaseTemplate.EnergyRecoverTimeSecs));
                    string date = XingGeSdk.GetTimeStr(time.Year) + XingGeSdk.GetTimeStr(time.Month) + XingGeSdk.GetTimeStr(time.Day);
                    string hour = XingGeSdk.GetTimeStr(time.Hour);
                    string minutes = XingGeSdk.GetTimeStr(time.Minute);
                    // The clear runs before the add in every branch of the three reminder
                    // handlers; what each clear removes is decided by the notification helper.
                    XingGeSdk.ClearLocalNotification();
                    Debug.Log("-------------------体力满了");
                    XingGeSdk.AddLocalNotification(AppManager.Instance.AppSetting.GameName, Lang.GetValue(MoudleName.system, "enegry", new object[0]), date, hour, minutes);
                }
                else
                {
                    LocalNotificationUtil.ClearLocalNotification();
                    int delaySeconds = UIMainPlayerRestoreItem.GetTotalSeconds(energy, energyMax, energyNextRestoreSeconds, recoverBaseTemplate.EnergyRecoverTimeSecs);
                    LocalNotificationUtil.AddLocalNotification(AppManager.Instance.AppSetting.GameName, AppManager.Instance.AppSetting.GameName, Lang.GetValue(MoudleName.system, "enegry", new object[0]), delaySeconds, false, "UNITY_NOTIFICATOR_ENEGRY");
                }
            }
        }

        /// <summary>
        /// Mirrors OnEnegryChanged for endurance. It is gated by the stamina notice setting and
        /// uses the endurance recover time and its own notification id.
        /// </summary>
        private void OnEnduranceChanged(MessageObject eb)
        {
            int endurance = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENDURANCE);
            int enduranceMax = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENDUR_MAX);
            RecoverBaseTemplate recoverBaseTemplate = LevelUpManager.Instance.GetRecoverBaseTemplate();
            int staminaNextRestoreSeconds = RestoreManager.Instance.StaminaNextRestoreSeconds;
            if (((endurance < enduranceMax) && SettingManager.Singleton.StaminaNotice) && (recoverBaseTemplate != null))
            {
                if ((PlatformConfig.SdkType == PlatformConfig.SDKs.qq) || (PlatformConfig.SdkType == PlatformConfig.SDKs.xiaomi))
                {
                    DateTime time = DateTime.Now + new TimeSpan(0, 0, 0, UIMainPlayerRestoreItem.GetTotalSeconds(endurance, enduranceMax, staminaNextRestoreSeconds, recoverBaseTemplate.EnduranceRecoverTimeSecs));
                    string date = XingGeSdk.GetTimeStr(time.Year) + XingGeSdk.GetTimeStr(time.Month) + XingGeSdk.GetTimeStr(time.Day);
                    string hour = XingGeSdk.GetTimeStr(time.Hour);
                    string minutes = XingGeSdk.GetTimeStr(time.Minute);
                    XingGeSdk.ClearLocalNotification();
                    XingGeSdk.AddLocalNotification(AppManager.Instance.AppSetting.GameName, Lang.GetValue(MoudleName.system, "endurance", new object[0]), date, hour, minutes);
                }
                else
                {
                    LocalNotificationUtil.ClearLocalNotification();
                    int delaySeconds = UIMainPlayerRestoreItem.GetTotalSeconds(endurance, enduranceMax, staminaNextRestoreSeconds, recoverBaseTemplate.EnduranceRecoverTimeSecs);
                    LocalNotificationUtil.AddLocalNotification(AppManager.Instance.AppSetting.GameName, AppManager.Instance.AppSetting.GameName, Lang.GetValue(MoudleName.system, "endurance", new object[0]), delaySeconds, false, "UNITY_NOTIFICATOR_ENDURANCE");
                }
            }
        }

        /// <summary>
        /// Reminds about a meal prompt five minutes from now. State 0 does nothing, state 1 needs
        /// LunchNotice and state 2 needs DinnerNotice, otherwise the handler returns. Any other
        /// non-zero state passes both checks with empty text, so notifications are cleared but none
        /// is added.
        /// </summary>
        private void OnTongQueTaiChanged(MessageObject eb)
        {
            int mealState = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_REST_PROMPT);
            if (mealState != 0)
            {
                if ((mealState != 1) || SettingManager.Singleton.LunchNotice)
                {
                    if ((mealState != 2) || SettingManager.Singleton.DinnerNotice)
                    {
                        string str = string.Empty;
                        if (mealState == 1)
                        {
                            str = Lang.GetValue(MoudleName.system, "lunch", new object[0]);
                        }
                        else if (mealState == 2)
                        {
                            str = Lang.GetValue(MoudleName.system, "dinner", new object[0]);
                        }
                        if ((PlatformConfig.SdkType == PlatformConfig.SDKs.qq) || (PlatformConfig.SdkType == PlatformConfig.SDKs.xiaomi))
                        {
                            // Five minutes ahead matches the 300-second delay used in the other
                            // branch.
                            DateTime now = DateTime.Now.AddMinutes(5);
                            string date = XingGeSdk.GetTimeStr(now.Year) + XingGeSdk.GetTimeStr(now.Month) + XingGeSdk.GetTimeStr(now.Day);
                            string hour = XingGeSdk.GetTimeStr(now.Hour);
                            string minutes = XingGeSdk.GetTimeStr(now.Minute);
                            XingGeSdk.ClearLocalNotification();
                            if (!string.IsNullOrEmpty(str))
                            {
                                XingGeSdk.AddLocalNotification(AppManager.Instance.AppSetting.GameName, str, date, hour, minutes);
                            }
                        }
                        else
                        {
                            LocalNotificationUtil.ClearLocalNotification();
                            if (!string.IsNullOrEmpty(str))
                            {
                                LocalNotificationUtil.AddLocalNotification(AppManager.Instance.AppSetting.GameName, AppManager.Instance.AppSetting.GameName, str, 300, false, "UNITY_NOTIFICATOR_TONGQUETAI");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The payload must be a boxed bool; a null or another type makes the unboxing throw before
        /// the icon is touched.
        /// </summary>
        private void GC_GUILD_BATTLE_IS_SHOW_ICON(MessageObject msgObj)
        {
            bool data = (bool) msgObj.MsgValue;
            this.SetFactionWarIconShow(data);
        }

        /// <summary>
        /// Also called from OnShow with GuildModelLocator's FactionWarIconShow, so the icon is
        /// right even if the message arrived while the bar was not showing.
        /// </summary>
        private void SetFactionWarIconShow(bool isShowIcon)
        {
            if (this.btnFactionWar != null)
            {
                this.btnFactionWar.gameObject.SetActive(isShowIcon);
                this.grid.repositionNow = true;
            }
        }

        /// <summary>
        /// Called by OnGoldenChanged and OnShow. A positive PROMPT_LUCK_MONEY shows the button and
        /// refreshes its flag; zero or less hides the button and leaves the flag untouched.
        /// </summary>
        public void SetLuckyMoneyIconAndFlagShow()
        {
            if (this.btnLuckyMoney != null)
            {
                int luckyMoneyPrompt = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_LUCK_MONEY);
                if (luckyMoneyPrompt > 0)
                {
                    this.btnLuckyMoney.gameObject.SetActive(true);
                    this.SetLuckyMoneyFlagState();
                }
                else
                {
                    this.btnLuckyMoney.gameObject.SetActive(false);
                }
                this.grid.repositionNow = true;
            }
        }

        /// <summary>
        /// The flag shows when the player can pay, because only a cost strictly above gold hides
        /// it: cost 50 with 40 gold hides it, while cost 40 with 40 gold shows it.
        /// </summary>
        private void SetLuckyMoneyFlagState()
        {
            if (this.flagLuckyMoney != null)
            {
                int totalGold = PlayerModelLocator.Singleton.TotalGold;
                int luckyMoneyCost = ActivityModelLocator.Instance.luckyMoneyCost;
                if (luckyMoneyCost > totalGold)
                {
                    this.flagLuckyMoney.gameObject.SetActive(false);
                }
                else
                {
                    this.flagLuckyMoney.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Every field is assigned here before any subscription, because most handlers dereference
        /// fields with no null check; only the faction war and lucky money paths check. The grid is
        /// found early because the setters and handlers all set repositionNow on it.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.flagSeven = base.FindChildComponent<UISprite>("RemindFlag_seven");
            this.flagSeven.gameObject.SetActive(false);
            this.grid = base.FindChildComponent<UIGrid>("Grid");
            this.coinItem = new UIHomeCurrencyItem(base.FindChild("layer_coin", null), new System.Action(this.OnAddCoin));
            this.goldenItem = new UIHomeCurrencyItem(base.FindChild("layer_gold", null), new System.Action(this.OnAddGolden));
            // These restore labels are created and not kept; each binds a current and max property
            // pair.
            new UIRestoreItem(base.FindChildComponent<UILabel>("EnergyLabel"), RoleProperties.CHARACTER_ENERGY, RoleProperties.CHARACTER_ENERGY_MAX);
            new UIRestoreItem(base.FindChildComponent<UILabel>("StaminaLabel"), RoleProperties.CHARACTER_ENDURANCE, RoleProperties.CHARACTER_ENDUR_MAX);
            // Clicking the head switches to the main player info window.
            this.mainCharInfo = new UIMainCharInfo(base.FindChild("layer_Head", null), delegate {
                WindowManager.CurrentWindow = WindowType.WINDOW_MAIN_PLAYER_INFO;
            });
            this.btnPrizesSprite = base.FindChildComponent<UISprite>("BtnPrizes");
            this.sevenDaySprite = base.FindChildComponent<UISprite>("BtnSeven");
            this.btnConsume = base.FindChildComponent<UISprite>("BtnConsume");
            this.btnConsume.gameObject.SetActive(false);
            this.flagActive = base.FindChildComponent<UISprite>("RemindFlag_active");
            this.flagActive.gameObject.SetActive(false);
            this.btnFirstRecharge = base.FindChildComponent<UISprite>("BtnFirstRecharge");
            this.flagFirstRecharge = base.FindChildComponent<UISprite>("RemindFlag_recharge");
            this.flagFirstRecharge.gameObject.SetActive(false);
            this.flagOpenServer = base.FindChildComponent<UISprite>("RemindFlag_openserver");
            this.flagOpenServer.gameObject.SetActive(false);
            this.uiPrizesCenterEffect = new UIEffect(base.FindChild("UIEffect", null).transform);
            this.btnWorldBoss = base.FindChildComponent<UISprite>("BtnWorldBoss");
            int level = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
            // Same boss check as BossActityStateChange, applied once at init; later changes arrive
            // through the level and activity-state subscriptions below.
            this.btnWorldBoss.gameObject.SetActive((WorldBossLocator.Instance.activityState > 0) && (LevelUpManager.Instance.GetFuncOpenLevel(FuncType.WorldBoss) <= level));
            this.btnLuckyMoney = base.FindChildComponent<UISprite>("BtnLuckyMoney");
            this.btnLuckyMoney.gameObject.SetActive(false);
            this.flagLuckyMoney = base.FindChildComponent<UISprite>("RemindFlag_luckyMoney");
            this.flagLuckyMoney.gameObject.SetActive(false);
            this.btnFactionWar = base.FindChildComponent<UISprite>("BtnFactionWar");
            this.btnFactionWar.gameObject.SetActive(false);
            // World boss and Panjun attach their click handlers to the object directly. The rest
            // register by child name, and the first recharge button registers under its own
            // GameObject name.
            UIView.AddMouseClickEvent(this.btnWorldBoss.gameObject, new EventHandler<EventArgs>(this.OnWorldBoss));
            base.AddChildMouseClickEvent("RechargeButton", new EventHandler<EventArgs>(this.OnRecharge));
            base.AddChildMouseClickEvent("BtnNotice", new EventHandler<EventArgs>(this.OnNotice));
            base.AddChildMouseClickEvent("BtnSign", new EventHandler<EventArgs>(this.OnSign));
            base.AddChildMouseClickEvent("BtnSeven", new EventHandler<EventArgs>(this.OnSevenDay));
            base.AddChildMouseClickEvent("BtnPrizes", new EventHandler<EventArgs>(this.OnPrizes));
            base.AddChildMouseClickEvent("SilverExtend", new EventHandler<EventArgs>(this.OnAddSilver));
            base.AddChildMouseClickEvent("EnergyExtend", new EventHandler<EventArgs>(this.OnAddEnergy));
            base.AddChildMouseClickEvent("StaminaExtend", new EventHandler<EventArgs>(this.OnAddStamina));
            base.AddChildMouseClickEvent("BtnActive", new EventHandler<EventArgs>(this.OnActivity));
            base.AddChildMouseClickEvent("BtnOpenServer", new EventHandler<EventArgs>(this.OnOpenServer));
            base.AddChildMouseClickEvent("BtnLuckyMoney", new EventHandler<EventArgs>(this.OnLuckyMoney));
            base.AddChildMouseClickEvent("BtnFactionWar", new EventHandler<EventArgs>(this.OnFactionWar));
            base.AddChildMouseClickEvent("BtnConsume", new EventHandler<EventArgs>(this.OnConsume));
            base.AddChildMouseClickEvent(this.btnFirstRecharge.gameObject.name, new EventHandler<EventArgs>(this.OnFirstRecharge));
            this.btnPanjun = base.FindChild("BtnPanjun", null);
            this.btnPanjun.SetActive(false);
            UIView.AddMouseClickEvent(this.btnPanjun.gameObject, new EventHandler<EventArgs>(this.OnPanjun));
            this.btnNotice = base.FindChild("BtnNotice", null);
            // XingGe setup is called before the handlers that can call XingGeSdk are subscribed.
            PlatformManager.Instance.InitXg();
            // Property messages are keyed by GC_CHARACTER_PROPERTY_CHANGED plus the property id,
            // so each subscription follows one property.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_SILVER, new NotificationManager.MsgCallback(this.OnSliverChanged));
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFGIFT, new NotificationManager.MsgCallback(this.OnGoldenChanged));
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFCHARGE, new NotificationManager.MsgCallback(this.OnGoldenChanged));
            NotificationManager.Instance.Subscribe(NotificationType.GC_ADD_PRIZE, new NotificationManager.MsgCallback(this.GC_ADD_PRIZE));
            NotificationManager.Instance.Subscribe(NotificationType.GC_RECIEVE_PRIZE_SUCC, new NotificationManager.MsgCallback(this.GC_RECIEVE_PRIZE_SUCC));
            NotificationManager.Instance.Subscribe(NotificationType.GC_PRIZES, new NotificationManager.MsgCallback(this.GC_PRIZES));
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_ENERGY, new NotificationManager.MsgCallback(this.OnEnegryChanged));
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_ENDURANCE, new NotificationManager.MsgCallback(this.OnEnduranceChanged));
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.PROMPT_REST_PROMPT, new NotificationManager.MsgCallback(this.OnTongQueTaiChanged));
            // Level changes and activity open-state messages both rerun the world boss check.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_LEVEL, new NotificationManager.MsgCallback(this.BossActityStateChange));
            // Function-state changes refresh the seven-day, notice and first recharge buttons, the
            // same three that OnShow sets.
            NotificationManager.Instance.Subscribe("GC_CONDITION_CHAR_FUNC_STATES", new NotificationManager.MsgCallback(this.FuncStatsChangedHandler));
            NotificationManager.Instance.Subscribe(NotificationType.GC_FUNC_ACTIVITY_OPEN_STATE, new NotificationManager.MsgCallback(this.BossActityStateChange));
            NotificationManager.Instance.Subscribe("GC_GUILD_BATTLE_IS_SHOW_ICON", new NotificationManager.MsgCallback(this.GC_GUILD_BATTLE_IS_SHOW_ICON));
            // Both consume messages share one handler.
            NotificationManager.Instance.Subscribe("GC_CONSUME_ACTIVITY_UPDATE_STATE", new NotificationManager.MsgCallback(this.ConsumeActivityBtnChanged));
            NotificationManager.Instance.Subscribe("GC_CONSUME_ACTIVITY", new NotificationManager.MsgCallback(this.ConsumeActivityBtnChanged));
            Debug.Log("FaceTop");
        }

        /// <summary>
        /// Rebuilds the visible state from the models each time the window shows, so the bar
        /// reflects current values without needing a fresh message.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            int silver = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_SILVER);
            int totalGold = PlayerModelLocator.Singleton.TotalGold;
            this.coinItem.SetValue(silver);
            this.goldenItem.SetValue(totalGold);
            this.mainCharInfo.RefreshUi();
            this.SetSevenDayChangeShow(FuncOpenManager.Instance.IsFuncOpen(FuncType.SEVEN_DAY));
            this.SetNoticeChangeShow(FuncOpenManager.Instance.IsFuncOpen(FuncType.Notice));
            // The raw function id here must match the one in FuncStatsChangedHandler, or the
            // button would flip between show and state change.
            this.SetFirstRechargeShow(FuncOpenManager.Instance.IsFuncOpen(0x62));
            this.CheckPrizeActive();
            this.SetFactionWarIconShow(GuildModelLocator.Singleton.FactionWarIconShow);
            this.SetLuckyMoneyIconAndFlagShow();
            // Null is passed because the handler ignores its message.
            this.ConsumeActivityBtnChanged(null);
        }

        private void OnAddCoin()
        {
        }

        /// <summary>
        /// Unlike the button setters, these public flag setters do not request a grid relayout.
        /// </summary>
        public void SetSevenDayFlagState(bool state)
        {
            this.flagSeven.gameObject.SetActive(state);
        }

        private void SetSevenDayChangeShow(bool state)
        {
            this.sevenDaySprite.gameObject.SetActive(state);
        }

        public void SetActivityFlagState(bool state)
        {
            this.flagActive.gameObject.SetActive(state);
        }

        public void SetOpenServerFlagState(bool state)
        {
            this.flagOpenServer.gameObject.SetActive(state);
        }

        public void SetFirstRechargeState(bool state)
        {
            this.flagFirstRecharge.gameObject.SetActive(state);
        }

        /// <summary>
        /// The notice button is in the grid, so toggling it needs a relayout.
        /// </summary>
        private void SetNoticeChangeShow(bool state)
        {
            this.btnNotice.gameObject.SetActive(state);
            this.grid.repositionNow = true;
        }

        /// <summary>
        /// The button needs both the feature open and activity 8 not closed; SetFirstRechargeState
        /// drives only its flag.
        /// </summary>
        private void SetFirstRechargeShow(bool state)
        {
            this.btnFirstRecharge.gameObject.SetActive(state && !ActivitysManager.Singleton.IsCloseActivity(8));
            this.grid.repositionNow = true;
        }

        /// <summary>
        /// Null and empty lists both count as no prizes. With prizes it loads the glow effect and
        /// raises its shader render queue; with none it clears the effect.
        /// </summary>
        private void CheckPrizeActive()
        {
            bool hasPrizes = (PrizeModelLocator.Singleton.PrizeMsgInfoDatas != null) && (PrizeModelLocator.Singleton.PrizeMsgInfoDatas.Count > 0);
            this.btnPrizesSprite.gameObject.SetActive(hasPrizes);
            if (hasPrizes)
            {
                this.uiPrizesCenterEffect.Load("eff_526_bxfaguang_02", UIEffect.EffectLayerType.UI, false, 0.44f);
                this.uiPrizesCenterEffect.SetShaderRenderQueue(0xafa, true);
            }
            else
            {
                this.uiPrizesCenterEffect.Clear();
            }
            this.grid.repositionNow = true;
        }

        public void SetPanjunState(bool state)
        {
            this.btnPanjun.SetActive(state);
            this.grid.repositionNow = true;
        }

        /// <summary>
        /// Add, receive-success and full-list messages all rebuild the button from the prize list
        /// rather than from the message.
        /// </summary>
        private void GC_ADD_PRIZE(MessageObject eb)
        {
            this.CheckPrizeActive();
        }

        private void GC_RECIEVE_PRIZE_SUCC(MessageObject eb)
        {
            this.CheckPrizeActive();
        }

        private void GC_PRIZES(MessageObject eb)
        {
            this.CheckPrizeActive();
        }

        /// <summary>
        /// The gold add button and the recharge button open the same window with the same argument.
        /// </summary>
        private void OnAddGolden()
        {
            WindowManager.ToggleView(WindowType.WINDOW_RECHARGE, 1);
        }

        private void OnRecharge(object sender, EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_RECHARGE, 1);
        }

        /// <summary>
        /// Sends a request for the notice list instead of opening a window directly.
        /// </summary>
        private void OnNotice(object sender, EventArgs e)
        {
            NoticeCGMessage.CG_REQUEST_NOTICE_LIST();
        }

        /// <summary>
        /// OnSign, OnFirstRecharge, OnOpenServer and OnLuckyMoney open the activities window and
        /// differ only in the number passed; OnActivity switches to it with no number.
        /// </summary>
        private void OnSign(object sender, EventArgs e)
        {
            WindowManager.ShowWindow(WindowType.WINDOW_ACTIVITYS, 100, null, 0);
        }

        private void OnSevenDay(object sender, EventArgs e)
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_SEVEN_DAY;
        }

        private void OnPrizes(object sender, EventArgs e)
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_PRIZES;
        }

        /// <summary>
        /// The silver, stamina and energy extend buttons open the quick buy window with different
        /// item ids.
        /// </summary>
        private void OnAddSilver(object sender, EventArgs e)
        {
            WindowSimpleShop.OpenWindowBuyItem(6, null, null);
        }

        private void OnAddStamina(object sender, EventArgs e)
        {
            WindowSimpleShop.OpenWindowBuyItem(2, null, null);
        }

        private void OnAddEnergy(object sender, EventArgs e)
        {
            WindowSimpleShop.OpenWindowBuyItem(1, null, null);
        }

        private void OnActivity(object sender, EventArgs e)
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_ACTIVITYS;
        }

        private void OnFirstRecharge(object sender, EventArgs e)
        {
            WindowManager.ShowWindow(WindowType.WINDOW_ACTIVITYS, 8, null, 0);
        }

        private void OnPanjun(object sender, EventArgs e)
        {
            WindowManager.ShowWindow(WindowType.WINDOW_PANJUN, null, null, 0);
        }

        private void OnOpenServer(object sender, EventArgs e)
        {
            WindowManager.ShowWindow(WindowType.WINDOW_ACTIVITYS, 2, null, 0);
        }

        private void OnLuckyMoney(object sender, EventArgs e)
        {
            WindowManager.ShowWindow(WindowType.WINDOW_ACTIVITYS, 7, null, 0);
        }

        private void OnFactionWar(object sender, EventArgs e)
        {
            if (FuncOpenManager.Instance.CheckFun(FuncType.Faction))
            {
                // Guild member state 1 opens the faction scene and toggles the faction war window.
                // Any other value opens the faction list.
                int memberState = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_GUILD_MEMBER_STATE);
                if (memberState == 1)
                {
                    WindowManager.CurrentWindow = WindowType.WINDOW_FACTIONSCENE;
                    WindowManager.ToggleView(WindowType.WINDOW_FACTIONWAR, null);
                }
                else
                {
                    WindowManager.CurrentWindow = WindowType.WINDOW_FACTIONLIST;
                }
            }
        }

        private void OnConsume(object sender, EventArgs e)
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_CONSUMEACTIVITIES;
        }


        /// <summary>
        /// Reruns the three feature-gated toggles from OnShow when the server reports new function
        /// states; world boss and consume are refreshed by their own messages.
        /// </summary>
        private void FuncStatsChangedHandler(MessageObject eb)
        {
            this.SetSevenDayChangeShow(FuncOpenManager.Instance.IsFuncOpen(FuncType.SEVEN_DAY));
            this.SetNoticeChangeShow(FuncOpenManager.Instance.IsFuncOpen(FuncType.Notice));
            this.SetFirstRechargeShow(FuncOpenManager.Instance.IsFuncOpen(0x62));
        }
    }
}
