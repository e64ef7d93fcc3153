/*
 * Runs the pub lottery window, with three call buttons named zhanjiang, shenjiang and zhenying.
 * OnInitComponents finds the widgets, wires the clicks and subscribes to notifications and to
 * PubManager events. OnShow loads a 3D backdrop if none is loaded, lays out the buttons and sends
 * CG_LOTTERY. The GC_LOTTERY reply writes counters into PubManager.Singleton, starts the countdown
 * clocks and fills the labels. Clock ticks then keep the time labels and PubManager's free flags
 * current, and the call buttons hand the chosen lottery to other windows through PubManager.
 * OnDestroy undoes the subscriptions and removes the timers.
 */
using System;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.Scene;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Lottery;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Pub
{
    /// <summary>
    /// The fields are bound once in OnInitComponents, so every later handler assumes that lookup
    /// found each named child.
    /// </summary>
    class WindowPub : UIWindow
    {
        UISprite bg;
        SimpleLabel goldLabel;
        SimpleLabel zhanjianglingLabel;
        SimpleLabel shenjianglingLabel;
        SimpleLabel zhanCostLabel;
        UILabel zhanTimeLabel;
        UISprite zhanjiangMark;
        UILabel zhanSilverLabel;
        SimpleLabel shenCostLabel;
        UILabel shenTimeLabel;
        UILabel shenjiangTipLabel;
        UISprite shenjiangMark;
        UILabel shenSilverLabel;
        UISprite zhenyingNameSprite;
        SimpleLabel zhenyingCostLabel;
        UILabel zhenyingTimeLabel;
        UILabel zhenSilverLabel;
        UILabel zhenTipLabel;

        int zhenyingCostMoney = 0;

        /// <summary>
        /// Created by UpdateClock under the fixed ids in PubManager, and stopped and removed in
        /// OnDestroy.
        /// </summary>
        Assets.Scripts.Core.Manager.TimerClock zhanjClock;
        Assets.Scripts.Core.Manager.TimerClock shenClock;
        Assets.Scripts.Core.Manager.TimerClock zhenClock;
        /// <summary>
        /// Pending delayed CG_LOTTERY request from OnUpdateZhenClock, destroyed in OnDestroy if
        /// still set.
        /// </summary>
        Timer zhenRequestTimer;
        private int gold;
        private int order;

        GameObject zhanjiangObj;
        GameObject shenjiangObj;
        GameObject zhenyingObj;

        UIEffect zhanjiangUIEffect;
        UIEffect shenjiangUIEffect;

        public WindowPub()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            goldLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Gold");
            zhanjianglingLabel = FindChildComponent<SimpleLabel>("SimpleLabel_ZhanJiangLing");
            shenjianglingLabel = FindChildComponent<SimpleLabel>("SimpleLabel_ShenJiangLing");
            
            zhanCostLabel = FindChildComponentByPath<SimpleLabel>("IconButtonObj/IconButton_Zhanjiang/SimpleLabel_Cost");
            zhanTimeLabel = FindChildComponentByPath<UILabel>("IconButtonObj/IconButton_Zhanjiang/Label_Time");
            zhanSilverLabel = FindChildComponentByPath<UILabel>("IconButtonObj/IconButton_Zhanjiang/Label_SilverCount");
            zhanjiangMark = FindChildComponentByPath<UISprite>("IconButtonObj/IconButton_Zhanjiang/Remind_point");
            // The remind points start hidden and are only shown by the PubManager mark-state
            // events.
            zhanjiangMark.gameObject.SetActive(false);

            shenCostLabel = FindChildComponentByPath<SimpleLabel>("IconButtonObj/IconButton_Shenjiang/SimpleLabel_Cost");
            shenTimeLabel = FindChildComponentByPath<UILabel>("IconButtonObj/IconButton_Shenjiang/Label_Time");
            shenjiangTipLabel = FindChildComponent<UILabel>("Label_ShenjiangTip");
            shenSilverLabel = FindChildComponentByPath<UILabel>("IconButtonObj/IconButton_Shenjiang/Label_SilverCount");
            shenjiangMark = FindChildComponentByPath<UISprite>("IconButtonObj/IconButton_Shenjiang/Remind_point");
            shenjiangMark.gameObject.SetActive(false);

            zhenyingNameSprite = FindChildComponentByPath<UISprite>("IconButtonObj/IconButton_Zhenying/Sprite_Name");
            zhenyingCostLabel = FindChildComponentByPath<SimpleLabel>("IconButtonObj/IconButton_Zhenying/SimpleLabel_Cost");
            zhenyingTimeLabel = FindChildComponentByPath<UILabel>("IconButtonObj/IconButton_Zhenying/Label_Time");
            zhenSilverLabel = FindChildComponentByPath<UILabel>("IconButtonObj/IconButton_Zhenying/Label_SilverCount");
            zhenTipLabel = FindChildComponentByPath<UILabel>("IconButtonObj/IconButton_Zhenying/Ten_desc/Label_TenDesc");

            // Particle effect holders for the two call buttons. UpdateOrder and the mark-state
            // handlers load or clear them, and OnHide clears them.
            zhanjiangUIEffect = new UIEffect(FindChild("ZhanjiangUIEffect").transform);
            shenjiangUIEffect = new UIEffect(FindChild("ShenjiangUIEffect").transform);

            zhanjiangObj = FindChild("IconButton_Zhanjiang");
            shenjiangObj = FindChild("IconButton_Shenjiang");
            zhenyingObj = FindChild("IconButton_Zhenying");

            IconButton close = FindChildComponent<IconButton>("IconButton_Close");
            AddMouseClickEvent(close.gameObject, OnClose);
            AddChildMouseClickEvent("IconButton_AddGold", OnAddGold);
            AddChildMouseClickEvent("IconButton_Zhanjiang", OnZhanjiangCall);
            AddChildMouseClickEvent("IconButton_Shenjiang", OnShenjiangCall);
            AddChildMouseClickEvent("IconButton_Zhenying", OnZhenyingCall);
            AddChildMouseClickEvent("IconButton_ZhenInfo", OnZhenyingInfo);
            AddChildMouseClickEvent("Extend", OnCharge);

            // These handlers stay attached for the window's lifetime and are detached in
            // OnDestroy.
            PubManager.Singleton.onZhanjiangMarkStateChange += OnZhanjiangMarkStateChange;
            PubManager.Singleton.onShenjiangMarkStateChange += OnShenjiangMarkStateChange;
            bg = FindChildComponent<UISprite>("Sprite_BlockBg");
            NotificationManager.Instance.Subscribe(NotificationType.GC_LOTTERY, GC_LOTTERY);
            NotificationManager.Instance.Subscribe(NotificationType.GC_LOTTERY_UPDATE_FREE_TIME, GC_LOTTERY_UPDATE_FREE_TIME);
            // The notification key is the prefix joined with the property constant. Both gold
            // properties route to UpdateGold, which ignores the message and re-reads the total.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFCHARGE, UpdateGold);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFGIFT, UpdateGold);
            // Sprite id 2 is also the icon GC_LOTTERY puts on the zhenying cost when no free draw
            // is left.
            goldLabel.IconName = MoneyType.GetMoneySpriteName(2);
            zhanjianglingLabel.IconName = MoneyType.GetMoneySpriteName(1003);
            shenjianglingLabel.IconName = MoneyType.GetMoneySpriteName(1004);
            // Cost labels come from the templates already held by PubManager, so they are filled
            // before any server reply.
            ShowTemplateData();
            
            // The loading state set here is turned off by the SetLoading(false, ...) call at the
            // top of GC_LOTTERY, so it lasts until the first lottery reply.
            SetLoading(true, 5, true, true);

            // Registers the shenjiang and close buttons in UIModelLocator under string keys, with
            // the same handlers as their click events.
            UIModelLocator.Singleton.AddUI("btn_shenjiang", new UIPointObject(shenjiangObj, OnShenjiangCall, 0.2f, false, null, false, false));
            UIModelLocator.Singleton.AddUI("btn_pubreturn", new UIPointObject(close.gameObject, OnClose, 0f, false, null, false, false));
        }

        /// <summary>
        /// The zhanjiang cost always reads "x1" whatever the template says. The shenjiang cost uses
        /// the template's CostGold, so a CostGold of 300 shows "x300".
        /// </summary>
        void ShowTemplateData()
        {
            LotteryTemplate lotteryTemp = PubManager.Singleton.zhanjiangTemplate;
            zhanCostLabel.Content = "x" + 1;
            lotteryTemp = PubManager.Singleton.shenjiangTemplate;
            shenCostLabel.Content = "x" + lotteryTemp.CostGold;
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The backdrop loads only when the current UI 3D scene is empty. bg covers the view
            // until InitScene hides it.
            if (SceneManager.Instance.CurUI3DScene.Scene == null)
            {
                bg.gameObject.SetActive(true);
                SceneManager.Instance.CurUI3DScene.LoadScene("map_jiuguan_01", InitScene, false);
            }
            // When CheckFunViewState returns true, the zhenying button is hidden and the other two
            // are centred at x = -260 and 260. Otherwise three buttons show, with these two at
            // -385 and 0 and zhenying left where the prefab placed it.
            if (FuncOpenManager.Instance.CheckFunViewState((int)Assets.Scripts.Game.Manager.FuncType.Notice))
            {
                zhenyingObj.SetActive(false);
                zhanjiangObj.transform.localPosition = new Vector3(-260, 0, 0);
                shenjiangObj.transform.localPosition = new Vector3(260, 0, 0);
            }
            else
            {
                zhenyingObj.SetActive(true);
                zhanjiangObj.transform.localPosition = new Vector3(-385, 0, 0);
                shenjiangObj.transform.localPosition = new Vector3(0, 0, 0);
            }

            // The reply arrives through the GC_LOTTERY subscription. UpdateOrder below runs first,
            // so it reads the free flags left by earlier clock updates.
            LotteryCGMessage.CG_LOTTERY();

            UpdateGold();
            UpdateOrder();      
        }

        /// <summary>
        /// Callback for LoadScene. If the window was hidden before loading finished, it returns
        /// without touching bg or the camera settings.
        /// </summary>
        public void InitScene(GameObject scene)
        {
            if (!IsActive)
                return;
            bg.gameObject.SetActive(false);

            // Camera, fog and ambient settings for the backdrop: an orthographic camera of size
            // 2.5 turned 180 degrees around Y, with a fully transparent background colour.
            SceneConfigData data = new SceneConfigData();
            data.orthographic = true;
            data.orthographicSize = 2.5f;
            data.nearClipPlane = 0.3f;
            data.farClipPlane = 18.0f;
            data.backgroundColor = new Color(0, 0, 0, 0);
            data.eulerAngles = new Vector3(0, -180, 0);
            data.position = new Vector3(0, 1.38f, 10.0f);
            data.fogStartDistance = 0;
            data.fogEndDistance = 300;
            data.fogDensity = 0.01f;
            data.fogMode = FogMode.ExponentialSquared;
            data.fogColor = new Color(0.5019608f, 0.5019608f, 0.5019608f);
            data.ambientLight = new Color(0.5568628f, 0.5568628f, 0.5568628f);
            SceneManager.Instance.CurUI3DScene.UpdateConfigData(data);

        }

        void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// The 3D scene and all windows are cleared only when none of the four pub windows is
        /// active, so a backdrop still in use by one of them is kept.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            
            if (!WindowManager.IsActive(WindowType.WINDOW_PUB_INFO)
                && !WindowManager.IsActive(WindowType.WINDOW_PUB_CALLING)
                && !WindowManager.IsActive(WindowType.WINDOW_PUB)
                && !WindowManager.IsActive(WindowType.WINDOW_PUB_JIANGXING))
            {
                SceneManager.Instance.CurUI3DScene.Clear();
                WindowManager.ClearAllWindow();
            }

            // Effects are cleared on every hide, and OnShow's UpdateOrder loads them again.
            zhanjiangUIEffect.Clear();
            shenjiangUIEffect.Clear();
        }

        /// <summary>
        /// Handles the lottery state reply, whose payload is an object array read by position. Each
        /// cast must match the boxed type, long at 0, 3 and 4 and int at 1 and 5 to 8, or an
        /// InvalidCastException is thrown. Index 2 is not read.
        /// </summary>
        void GC_LOTTERY(MessageObject eb)
        {
            SetLoading(false, 5, true, false);
            
            object[] msgVal = (object[])eb.MsgValue;

            long zhanjiangTime = (long)msgVal[0];
            int zhanjiangCountryLeftTimes = (int)msgVal[1];
            long shenjiangTime = (long)msgVal[3];
            long zhenyingTime = (long)msgVal[4];
            int zhenyingLeftTimes = (int)msgVal[5];
            int zhenyingCountry = (int)msgVal[6];
            int get5StarHeroRestTimes = (int)msgVal[7];
            int countryLotteryFreeTimes = (int)msgVal[8];



            // Stored before UpdateClock and ShenjiangTip run, because both read these PubManager
            // fields rather than the local values.
            PubManager.Singleton.zhanjiangLeftTimes = zhanjiangCountryLeftTimes;
            PubManager.Singleton.zhenyingLeftTimes = zhenyingLeftTimes;
            PubManager.Singleton.zhenyingCountry = zhenyingCountry;
            PubManager.Singleton.get5StarHeroRestTimes = get5StarHeroRestTimes;
            PubManager.Singleton.countryLotteryFreeTimes = countryLotteryFreeTimes;

            UpdateClock((int)PubManager.CallType.zhanjiang, zhanjiangTime);
            UpdateClock((int)PubManager.CallType.shenjiang, shenjiangTime);
            UpdateClock((int)PubManager.CallType.zhenying, zhenyingTime);
            ShenjiangTip();

            zhanSilverLabel.text = Lang.GetValue(MoudleName.pub, "buySilverCount", PubManager.Singleton.zhanjiangTemplate.GiveSilver);
            shenSilverLabel.text = Lang.GetValue(MoudleName.pub, "buySilverCount", PubManager.Singleton.shenjiangTemplate.GiveSilver);

            // The zhenying lottery is found in two steps: country template from zhenyingCountry,
            // then lottery template from its LotteryId. Its GiveSilver and CostGold fill the
            // labels.
            LotteryCountryTemplate lotteryCountryTemplate = PubManager.Singleton.GetLotteryCountryTemplate(PubManager.Singleton.zhenyingCountry);
            LotteryTemplate lotteryTemplate = PubManager.Singleton.GetLotteryTemplate(lotteryCountryTemplate.LotteryId);
            zhenSilverLabel.text = Lang.GetValue(MoudleName.pub, "buySilverCount", lotteryTemplate.GiveSilver);

            // While any free country draws remain, the cost shows the "currentFree" text with no
            // icon. Otherwise it shows the gold icon and "x" plus CostGold.
            if (PubManager.Singleton.countryLotteryFreeTimes > 0)
            {
                zhenyingCostLabel.IconName = string.Empty;
                zhenyingCostLabel.Content = Lang.GetValue(MoudleName.pub, "currentFree");
            }

            else
            {
                zhenyingCostLabel.IconName = MoneyType.GetMoneySpriteName(2);
                zhenyingCostLabel.Content = "x" + lotteryTemplate.CostGold;
            }

            zhenTipLabel.text = Lang.GetValue(MoudleName.pub, "jxCallTip", CountryType.GetCountryName(PubManager.Singleton.zhenyingCountry));
        }

        /// <summary>
        /// Updates one call type's countdown. The id is matched against the CallType values in
        /// UpdateClock, and an id matching none of them changes nothing.
        /// </summary>
        void GC_LOTTERY_UPDATE_FREE_TIME(MessageObject eb)
        {
            object[] msgVal = (object[])eb.MsgValue;
            int id = (int)msgVal[0];

            long freeTime = (long)msgVal[1];
            UpdateClock(id, freeTime);
        }

        /// <summary>
        /// Sets one button's time label and PubManager free flag from the time left until the next
        /// free call. A positive freeTime starts a clock with freeTime / 1000, which truncates, so
        /// 90500 becomes 90.
        /// </summary>
        void UpdateClock(int id, long freeTime)
        {
            if (id == (int)PubManager.CallType.zhanjiang)
            {
                // Running out of zhanjiang free times overrides any countdown. The label shows
                // none left, the flag clears, and a running clock is detached and removed before
                // returning.
                if (PubManager.Singleton.zhanjiangLeftTimes == 0)
                {
                    zhanTimeLabel.text = Lang.GetValue(MoudleName.pub, "freeTimesNone");
                    PubManager.Singleton.isZhanjiangFree = false;
                    if (zhanjClock != null && zhanjClock.IsRunning)
                    {
                        zhanjClock.OnUpdate -= OnUpdateZhanClock;
                        TimerManager.Instance.Remove(PubManager.zhanjClockId);
                    }
                    return;
                }

                // With freeTime at zero or below the call is free now. The inner else is reached
                // only for a negative left-times count, since zero already returned above.
                if (freeTime <= 0L)
                {
                    if (PubManager.Singleton.zhanjiangLeftTimes > 0)
                    {
                        zhanTimeLabel.text = Lang.GetValue(MoudleName.pub, "freeTimesLeft", PubManager.Singleton.zhanjiangLeftTimes, PubManager.Singleton.zhanjiangTemplate.DailyMaxFreeTimes);
                        PubManager.Singleton.isZhanjiangFree = true;
                    }
                    else
                    {
                        zhanTimeLabel.text = Lang.GetValue(MoudleName.pub, "freeTimesNone");
                        PubManager.Singleton.isZhanjiangFree = false;
                    }
                }
                else
                {
                    // The same id is reused on each call. Removing the handler before adding it
                    // keeps a returned clock from getting a second subscription.
                    zhanjClock = TimerManager.Instance.Add(PubManager.zhanjClockId, freeTime / 1000, -1, 1, 1000);
                    zhanTimeLabel.text = string.Empty;
                    zhanjClock.OnUpdate -= OnUpdateZhanClock;
                    zhanjClock.OnUpdate += OnUpdateZhanClock;
                    PubManager.Singleton.isZhanjiangFree = false;
                }
            }

            else if (id == (int)PubManager.CallType.shenjiang)
            {
                // Shenjiang has no left-times limit: it is free whenever no time remains.
                if (freeTime <= 0L)
                {
                    shenTimeLabel.text = Lang.GetValue(MoudleName.pub, "currentFree");
                    PubManager.Singleton.isShenjiangFree = true;
                }
                else
                {
                    shenClock = TimerManager.Instance.Add(PubManager.shenClockId, freeTime / 1000, -1, 1, 1000);
                    shenTimeLabel.text = string.Empty;
                    shenClock.OnUpdate -= OnUpdateShenClock;
                    shenClock.OnUpdate += OnUpdateShenClock;
                    PubManager.Singleton.isShenjiangFree = false;
                }
            }

            else if (id == (int)PubManager.CallType.zhenying)
            {
                // The zhenying branch only drives its label and never sets a PubManager free flag.
                if (freeTime <= 0L)
                {
                    zhenyingTimeLabel.text = string.Empty;
                }
                else
                {
                    zhenClock = TimerManager.Instance.Add(PubManager.zhenClockId, freeTime / 1000, -1, 1, 1000);
                    zhenyingTimeLabel.text = string.Empty;
                    zhenClock.OnUpdate -= OnUpdateZhenClock;
                    zhenClock.OnUpdate += OnUpdateZhenClock;
                }
            }
        }

        /// <summary>
        /// Per-tick handler. It shows the countdown followed by the "timingFree" text, and once
        /// time is up it applies the same left-times rule as UpdateClock.
        /// </summary>
        void OnUpdateZhanClock(float p)
        {
            if (zhanjClock.LeftTime > 0L)
            {
                zhanTimeLabel.text = zhanjClock.LeftTimeString + Lang.GetValue(MoudleName.pub, "timingFree");
            }     
            else
            {
                if (PubManager.Singleton.zhanjiangLeftTimes > 0)
                {
                    zhanTimeLabel.text = Lang.GetValue(MoudleName.pub, "freeTimesLeft", PubManager.Singleton.zhanjiangLeftTimes, PubManager.Singleton.zhanjiangTemplate.DailyMaxFreeTimes);
                    PubManager.Singleton.isZhanjiangFree = true;
                }
                else
                {
                    zhanTimeLabel.text = Lang.GetValue(MoudleName.pub, "freeTimesNone");
                    PubManager.Singleton.isZhanjiangFree = false;
                }
            }
                
        }

        /// <summary>
        /// Once the clock reaches zero the shenjiang call becomes free and the flag is set.
        /// </summary>
        void OnUpdateShenClock(float p)
        {
            if (shenClock.LeftTime > 0L)
                shenTimeLabel.text = shenClock.LeftTimeString + Lang.GetValue(MoudleName.pub, "timingFree");
            else
            {
                shenTimeLabel.text = Lang.GetValue(MoudleName.pub, "currentFree");
                PubManager.Singleton.isShenjiangFree = true;
            }
                
        }

        /// <summary>
        /// When the zhenying clock is out of time, the label is emptied. If server time is exactly
        /// 00:00:00 on that tick, CG_LOTTERY is sent again 10 seconds later, but only if the window
        /// is still active then.
        /// </summary>
        void OnUpdateZhenClock(float p)
        {
            if (zhenClock.LeftTime > 0L)
            {
                zhenyingTimeLabel.text = Lang.GetValue(MoudleName.pub, "leftTime") + zhenClock.LeftTimeString;
            }
            else
            {
                zhenyingTimeLabel.text = string.Empty;

                DateTime dt = TimeUtils.GET_DATETIME(TimeUtils.GetServerTimeStampNow);
                if (dt.Hour == 0 && dt.Minute == 0 && dt.Second == 0)
                {
                    zhenRequestTimer = GameUtils.DelayExcute(10f, delegate()
                    {
                        if (IsActive)
                            LotteryCGMessage.CG_LOTTERY();
                    });
                }
            }
        }

        /// <summary>
        /// The parameter defaults to null so this can be called directly from OnShow as well as
        /// serving as a notification handler.
        /// </summary>
        void UpdateGold(MessageObject eb = null)
        {
            gold = PlayerModelLocator.Singleton.TotalGold;
            goldLabel.Content = DataTypeHelper.formatRound(gold);
        }

        /// <summary>
        /// Shows each button's effect when the player holds at least one of that template's cost
        /// item or the matching free flag is set. For example, 0 items with isShenjiangFree true
        /// still loads the shenjiang effect.
        /// </summary>
        private void UpdateOrder(MessageObject eb = null)
        {
            int orderCount = ItemManager.Singleton.GetItemCountByTemplateId(PubManager.Singleton.zhanjiangTemplate.CostItemId, ItemManager.ItemType.NormalItem);
            int shenOrderCount = ItemManager.Singleton.GetItemCountByTemplateId(PubManager.Singleton.shenjiangTemplate.CostItemId, ItemManager.ItemType.NormalItem);
            zhanjianglingLabel.Content = DataTypeHelper.formatRound(orderCount);
            shenjianglingLabel.Content = DataTypeHelper.formatRound(shenOrderCount);

            if (orderCount >= 1 || PubManager.Singleton.isZhanjiangFree)
            {
                zhanjiangUIEffect.Load("eff_518_jglizi", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            }
            else
            {
                zhanjiangUIEffect.Clear();
            }

            if (shenOrderCount >= 1 || PubManager.Singleton.isShenjiangFree)
            {
                shenjiangUIEffect.Load("eff_518_jglizi", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            }
            else
            {
                shenjiangUIEffect.Clear();
            }

        }

        /// <summary>
        /// The remind point changes only while the remind option is on, but the effect follows the
        /// event state or a held cost item either way.
        /// </summary>
        void OnZhanjiangMarkStateChange(bool state)
        {
            bool open = PlayerModelLocator.Singleton.OpenRemindFlagFunc();
            if (open)
            {
                zhanjiangMark.gameObject.SetActive(state);
            }

            int orderCount = ItemManager.Singleton.GetItemCountByTemplateId(PubManager.Singleton.zhanjiangTemplate.CostItemId, ItemManager.ItemType.NormalItem);
            if (state || orderCount >= 1)
            {
                zhanjiangUIEffect.Load("eff_518_jglizi", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            }
            else
            {
                zhanjiangUIEffect.Clear();
            }
        }

        /// <summary>
        /// Same rule as the zhanjiang handler, applied to the shenjiang mark, cost item and effect.
        /// </summary>
        void OnShenjiangMarkStateChange(bool state)
        {
            bool open = PlayerModelLocator.Singleton.OpenRemindFlagFunc();

            if(open)
            {
                shenjiangMark.gameObject.SetActive(state);
            }

            int orderCount = ItemManager.Singleton.GetItemCountByTemplateId(PubManager.Singleton.shenjiangTemplate.CostItemId, ItemManager.ItemType.NormalItem);
            if (state || orderCount >= 1)
            {
                shenjiangUIEffect.Load("eff_518_jglizi", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            }
            else
            {
                shenjiangUIEffect.Clear();
            }
        }

        /// <summary>
        /// Picks the tip from get5StarHeroRestTimes. 20 gives "currentPurple", 23 gives
        /// "timesAfterPurple" with 3, 7 gives "timesAfterOrange" with 7, and 0 gives
        /// "currentOrange". A negative count keeps its sign under C#'s %, so -3 gives
        /// "timesAfterOrange" with -3.
        /// </summary>
        private void ShenjiangTip()
        {
            int leftTimes = PubManager.Singleton.get5StarHeroRestTimes;
            if (leftTimes >= 10)
            {
                if (leftTimes % 10 == 0)
                {
                    shenjiangTipLabel.text = Lang.GetValue(MoudleName.pub, "currentPurple");
                }
                else
                {
                    shenjiangTipLabel.text = Lang.GetValue(MoudleName.pub, "timesAfterPurple", leftTimes % 10);
                }
            }
            else
            {
                if (leftTimes % 10 == 0)
                {
                    shenjiangTipLabel.text = Lang.GetValue(MoudleName.pub, "currentOrange");
                }
                else
                {
                    shenjiangTipLabel.text = Lang.GetValue(MoudleName.pub, "timesAfterOrange", leftTimes % 10);
                }
            }
        }

        void OnAddGold(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Stores the call type and lottery id in PubManager, then switches the current window to
        /// WINDOW_PUB_INFO.
        /// </summary>
        void OnZhanjiangCall(object sender, EventArgs e)
        {
            PubManager.Singleton.CurrenCallType = PubManager.CallType.zhanjiang;
            PubManager.Singleton.CurrentlotteryId = PubManager.Singleton.zhanjiangTemplate.Id;
            WindowManager.CurrentWindow = WindowType.WINDOW_PUB_INFO;
        }

        void OnShenjiangCall(object sender, EventArgs e)
        {
            PubManager.Singleton.CurrenCallType = PubManager.CallType.shenjiang;
            PubManager.Singleton.CurrentlotteryId = PubManager.Singleton.shenjiangTemplate.Id;
            WindowManager.CurrentWindow = WindowType.WINDOW_PUB_INFO;
        }

        /// <summary>
        /// Does nothing unless CheckFun passes. The lottery id comes from the country template of
        /// the stored zhenyingCountry, and the window switched to is WINDOW_PUB_JIANGXING.
        /// </summary>
        void OnZhenyingCall(object sender, EventArgs e)
        {
            if (!FuncOpenManager.Instance.CheckFun((int)Assets.Scripts.Game.Manager.FuncType.Notice))
                return;
            LotteryCountryTemplate lotteryCountryTemplate = PubManager.Singleton.GetLotteryCountryTemplate(PubManager.Singleton.zhenyingCountry);
            PubManager.Singleton.CurrenCallType = PubManager.CallType.zhenying;
            PubManager.Singleton.CurrentlotteryId = lotteryCountryTemplate.LotteryId;
            WindowManager.CurrentWindow = WindowType.WINDOW_PUB_JIANGXING;
        }

        void OnZhenyingInfo(object sender, EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_PUB_ZHENYING_INFO);
        }

        /// <summary>
        /// Opens the recharge view with argument 1 and disables the main 3D scene.
        /// </summary>
        void OnCharge(object sender, EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_RECHARGE, 1);
            SceneManager.Instance.CurMain3DScene.SetEnable(false);
        }

        /// <summary>
        /// Undoes what OnInitComponents and the handlers set up: the four notification
        /// subscriptions, the clocks by their fixed ids, the PubManager event handlers and any
        /// pending delayed request. Timer ids are removed whether or not a clock was ever created.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_LOTTERY, GC_LOTTERY);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_LOTTERY_UPDATE_FREE_TIME, GC_LOTTERY_UPDATE_FREE_TIME);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFCHARGE, UpdateGold);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFGIFT, UpdateGold);

            if (zhanjClock != null) zhanjClock.Stop();
            if (shenClock != null) shenClock.Stop();
            if (zhenClock != null) zhenClock.Stop();

            TimerManager.Instance.Remove(PubManager.zhanjClockId);
            TimerManager.Instance.Remove(PubManager.shenClockId);
            TimerManager.Instance.Remove(PubManager.zhenClockId);
            if (PubManager.Singleton.onZhanjiangMarkStateChange != null)
                PubManager.Singleton.onZhanjiangMarkStateChange -= OnZhanjiangMarkStateChange;
            if (PubManager.Singleton.onShenjiangMarkStateChange != null)
                PubManager.Singleton.onShenjiangMarkStateChange -= OnShenjiangMarkStateChange;

            
            if (zhenRequestTimer != null)
            {
                DelayManager.Instance.Destroy(zhenRequestTimer);
                zhenRequestTimer = null;
            }
        }
    }
}
