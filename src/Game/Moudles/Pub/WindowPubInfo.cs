/*
 * Shows the lottery draw panel for the call type that PubManager reports on each show, filling in
 * balances, draw costs, free-draw tips, a free-draw countdown and the five-star counter. The one
 * and ten buttons set a press flag and send a draw request. The result comes back through
 * NotificationManager and is matched against CurrentlotteryId. A matching result clears one flag,
 * masks the panel and, after 1.2 seconds, opens WINDOW_PUB_CALLING with the drawn heroes.
 * Notification handlers live from init to destroy, while the countdown handler is attached in
 * OnShow and detached when the clock runs out or on hide.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Lottery;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using Timer = System.Timers.Timer;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Assets.Scripts.Game.Moudles.Pub
{
    internal class WindowPubInfo : UIWindow
    {
        SimpleLabel money1Label;
        SimpleLabel money2Label;
        UISprite extendSprite;
        SimpleButton checkBtn;
        UISprite maskSprite;
        IconButton oneBtn;
        SimpleLabel oneCostLabel;
        UILabel oneFreeTipLabel;
        IconButton tenBtn;
        SimpleLabel tenCostLabel;
        GameObject zhanjiangRoot;
        UILabel zhanDescLabel;

        GameObject shenjiangRoot;
        UILabel shenDescLabel;
        UILabel shenTipLabel;

        UILabel onTimeLabel;
        /// <summary>
        /// Clock for the call type shown last, shared by OnShow, the tick handler and OnHide so the
        /// same instance is detached that was attached.
        /// </summary>
        TimerClock timerClock;
        UIEffect uiEffect;

        /// <summary>
        /// Each flag is set by its button handler and cleared by the next matching draw result; if
        /// a result arrives with both flags false, no hero window is opened.
        /// </summary>
        bool oneCallPress = false;
        bool tenCallPress = false;

        /// <summary>
        /// Hero template ids of the most recent matching draw result, overwritten on each one.
        /// </summary>
        List<int> heroTempList;

        /// <summary>
        /// Captured in OnShow and used by both call buttons and by OnCheckHero, so draws always use
        /// the type the panel was last shown for.
        /// </summary>
        PubManager.CallType callType;
        public WindowPubInfo() { }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            money1Label = FindChildComponent<SimpleLabel>("SimpleLabel_Money1");
            money2Label = FindChildComponent<SimpleLabel>("SimpleLabel_Money2");
            extendSprite = FindChildComponent<UISprite>("Extend");
            checkBtn = FindChildComponent<SimpleButton>("SimpleButton_Check");
            oneBtn = FindChildComponent<IconButton>("IconButton_One");
            tenBtn = FindChildComponent<IconButton>("IconButton_Ten");
            oneCostLabel = FindChildComponent<SimpleLabel>("SimpleLabel_OneCost");
            tenCostLabel = FindChildComponent<SimpleLabel>("SimpleLabel_TenCost");
            oneFreeTipLabel = FindChildComponent<UILabel>("Label_OnFreeTip");
            maskSprite = FindChildComponent<UISprite>("mask");
            // The mask starts hidden and is shown only between a draw result and the hero window
            // opening.
            maskSprite.gameObject.SetActive(false);


            zhanjiangRoot = FindChild("Zhanjiang");
            zhanDescLabel = FindChildComponent<UILabel>("Label_ZhanDesc");

            shenjiangRoot = FindChild("Shenjiang");
            shenDescLabel = FindChildComponent<UILabel>("Label_ShenDesc");
            shenTipLabel = FindChildComponent<UILabel>("Label_ShenjiangTip");

            onTimeLabel = FindChildComponent<UILabel>("Label_OnTime");
            uiEffect = new UIEffect(FindChild("UIEffect").transform);

            oneCallPress = false;
            tenCallPress = false;

            zhanDescLabel.text = Lang.GetValue(MoudleName.pub, "infoLow");
            shenDescLabel.text = Lang.GetValue(MoudleName.pub, "infoHigh");

            AddChildMouseClickEvent(extendSprite.gameObject.name, OnCharge);
            AddMouseClickEvent(oneBtn.gameObject, OnOneCall);
            AddMouseClickEvent(tenBtn.gameObject, OnTenCall);

            AddChildMouseClickEvent("IconButton_Close", OnClose);
            checkBtn.Label = Lang.GetValue(MoudleName.pub, "btnCheck");
            AddMouseClickEvent(checkBtn.gameObject, OnCheckHero);

            // These handlers stay attached while the window is hidden and are removed only in
            // OnDestroy.
            NotificationManager.Instance.Subscribe(NotificationType.GC_LOTTERY_CHOOSE_RESULT, GC_LOTTERY_CHOOSE_RESULT);
            NotificationManager.Instance.Subscribe(NotificationType.GC_LOTTERY_UPDATE_5STAR_TIMES, GC_LOTTERY_UPDATE_5STAR_TIMES);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_LOTTERY_CHOOSE_RESULT, GC_LOTTERY_CHOOSE_RESULT);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_LOTTERY_UPDATE_5STAR_TIMES, GC_LOTTERY_UPDATE_5STAR_TIMES);
        }

        protected override void OnShow()
        {
            base.OnShow();

            callType = PubManager.Singleton.CurrenCallType;

            // True puts the one-call button alone at the centre and hides the ten-call button; see
            // the layout step after the switch.
            bool btnCenter = false;
            zhanjiangRoot.SetActive(false);
            shenjiangRoot.SetActive(false);
            oneFreeTipLabel.text = string.Empty;
            onTimeLabel.text = string.Empty;
            switch (callType)
            {
                case PubManager.CallType.zhanjiang:
                    // The owned count of the zhanjiang cost item; it fills the balance and decides
                    // whether a ten-draw fits.
                    int curLeftGold = ItemManager.Singleton.GetItemCountByTemplateId(PubManager.Singleton.zhanjiangTemplate.CostItemId, ItemManager.ItemType.NormalItem);
                    money1Label.IconName = MoneyType.GetMoneySpriteName(1003);
                    money1Label.Content = curLeftGold.formatRound();
                    money2Label.gameObject.SetActive(false);
                    extendSprite.gameObject.SetActive(false);
                    zhanjiangRoot.SetActive(true);

                    // A countdown is shown only while the clock exists and has time left; its tick
                    // handler keeps the label current.
                    timerClock = TimerManager.Instance.Get(PubManager.zhanjClockId);
                    if (timerClock != null && timerClock.LeftTime > 0)
                    {
                        onTimeLabel.text = timerClock.LeftTimeString + Lang.GetValue(MoudleName.pub, "timingFree");
                        timerClock.OnUpdate += OnUpdateTimerClock;
                    }
                    else
                    {
                        onTimeLabel.text = string.Empty;
                    }

                    if (!PubManager.Singleton.isZhanjiangFree)
                    {
                        int i = 1; ;
                        oneCostLabel.IconName = MoneyType.GetMoneySpriteName(1003);
                        oneCostLabel.Content = "x" + i;
                        tenCostLabel.IconName = MoneyType.GetMoneySpriteName(1003);
                        tenCostLabel.Content = "x" + (10 * i);
                        // With 9 items the ten-call button is hidden and the one-call button
                        // centred; with 10 or more both are shown.
                        btnCenter = curLeftGold < 10;
                    }
                    else
                    {
                       
                        // A free draw clears the one-call cost and shows the left and daily
                        // maximum free counts instead.
                        oneCostLabel.IconName = string.Empty;
                        oneCostLabel.Content = string.Empty;
                        oneFreeTipLabel.text = Lang.GetValue(MoudleName.pub, "freeTimesLeft", PubManager.Singleton.zhanjiangLeftTimes, PubManager.Singleton.zhanjiangTemplate.DailyMaxFreeTimes);
                        btnCenter = true;
                    }
                    break;
                case PubManager.CallType.shenjiang:
                    // The owned count of the shenjiang cost item, which picks among the three cost
                    // layouts below.
                    int curLeftTimesGold = ItemManager.Singleton.GetItemCountByTemplateId(PubManager.Singleton.shenjiangTemplate.CostItemId, ItemManager.ItemType.NormalItem);
                    money1Label.IconName = MoneyType.GetMoneySpriteName(2);
                    money1Label.Content = PlayerModelLocator.Singleton.TotalGold.formatRound();
                    extendSprite.gameObject.SetActive(true);
                    money2Label.gameObject.SetActive(true);
                    money2Label.IconName = MoneyType.GetMoneySpriteName(1004);
                    money2Label.Content = curLeftTimesGold.formatRound();

                    timerClock = TimerManager.Instance.Get(PubManager.shenClockId);
                    shenjiangRoot.SetActive(true);
                    if (timerClock != null && timerClock.LeftTime > 0)
                    {
                        onTimeLabel.text = timerClock.LeftTimeString + Lang.GetValue(MoudleName.pub, "timingFree");
                        timerClock.OnUpdate += OnUpdateTimerClock;
                    }
                    else
                    {
                        onTimeLabel.text = string.Empty;
                    }

                    if (!PubManager.Singleton.isShenjiangFree)
                    {
                        // Example: 12 items shows 1 and 10 items; 4 items shows 1 item for one
                        // draw but TenCostGold of currency 2 for ten; 0 items prices both draws in
                        // currency 2.
                        if (curLeftTimesGold >= 10)
                        {
                            oneCostLabel.IconName = MoneyType.GetMoneySpriteName(1004);
                            oneCostLabel.Content = "x" + 1;
                            tenCostLabel.IconName = MoneyType.GetMoneySpriteName(1004);
                            tenCostLabel.Content = "x" + 10;
                        }
                        else if (curLeftTimesGold > 0)
                        {
                            oneCostLabel.IconName = MoneyType.GetMoneySpriteName(1004);
                            oneCostLabel.Content = "x" + 1;
                            tenCostLabel.IconName = MoneyType.GetMoneySpriteName(2);
                            tenCostLabel.Content = "x" + PubManager.Singleton.shenjiangTemplate.TenCostGold;
                        }
                        else
                        {
                            oneCostLabel.IconName = MoneyType.GetMoneySpriteName(2);
                            oneCostLabel.Content = "x" + PubManager.Singleton.shenjiangTemplate.CostGold;
                            tenCostLabel.IconName = MoneyType.GetMoneySpriteName(2);
                            tenCostLabel.Content = "x" + PubManager.Singleton.shenjiangTemplate.TenCostGold;
                        }
                    }
                    else
                    {
                       
                        oneCostLabel.IconName = string.Empty;
                        oneCostLabel.Content = string.Empty;
                        oneFreeTipLabel.text = Lang.GetValue(MoudleName.pub, "currentFree");
                        btnCenter = true;
                    }
                    // Only the shenjiang panel shows the five-star counter.
                    UpdateStarTimes();
                    break;
                // Any other call type leaves both description roots hidden and both buttons in
                // place.
                default:
                    break;
            }
            tenBtn.gameObject.SetActive(!btnCenter);
            // Centred at x 0, or at x -214 beside the ten-call button; y stays 202 either way.
            oneBtn.transform.localPosition = btnCenter ? new Vector3(0, 202f) : new Vector3(-214f, 202f);
            // Registers the one-call button with OnOneCall under the name btn_callone on every
            // show.
            UIModelLocator.Singleton.AddUI("btn_callone", new UIPointObject(oneBtn.gameObject, OnOneCall));
        }

        /// <summary>
        /// Redraws the countdown on each tick and detaches itself once the time is used up, leaving
        /// the label empty.
        /// </summary>
        void OnUpdateTimerClock(float p)
        {
            if (timerClock.LeftTime > 0)
            {
                onTimeLabel.text = timerClock.LeftTimeString + Lang.GetValue(MoudleName.pub, "timingFree");
            }
            else
            {
                onTimeLabel.text = string.Empty;
                timerClock.OnUpdate -= OnUpdateTimerClock;
            }
        }

        /// <summary>
        /// Uses only the last digit of the rest count. Example: 13 gives timesAfterPurple with 3,
        /// 10 or 20 gives currentPurple, 7 gives timesAfterOrange with 7, and 0 gives
        /// currentOrange.
        /// </summary>
        void UpdateStarTimes()
        {
            int restTimes = PubManager.Singleton.get5StarHeroRestTimes;
            if (restTimes >= 10)
            {
                if (restTimes % 10 == 0)
                {
                    shenTipLabel.text = Lang.GetValue(MoudleName.pub, "currentPurple");
                }
                else
                {
                    shenTipLabel.text = Lang.GetValue(MoudleName.pub, "timesAfterPurple", restTimes%10);
                }
            }
            else
            {
                if (restTimes % 10 == 0)
                {
                    shenTipLabel.text = Lang.GetValue(MoudleName.pub, "currentOrange");
                }
                else
                {
                    shenTipLabel.text = Lang.GetValue(MoudleName.pub, "timesAfterOrange", restTimes % 10);
                }
            }
            
        }

        protected override void OnHide()
        {
            base.OnHide();
            // The shared UI 3D scene is cleared only when none of the four pub windows is still
            // active.
            if(WindowManager.IsActive(WindowType.WINDOW_PUB)==false && WindowManager.IsActive(WindowType.WINDOW_PUB_JIANGXING) == false && WindowManager.IsActive(WindowType.WINDOW_PUB_CALLING) == false && WindowManager.IsActive(WindowType.WINDOW_PUB_INFO) == false)
                SceneManager.Instance.CurUI3DScene.Clear();
            // Detaches the countdown handler while the clock is still running; a finished clock
            // has already detached it in OnUpdateTimerClock.
            if (timerClock != null && timerClock.IsRunning)
            {
                timerClock.OnUpdate -= OnUpdateTimerClock;
            }
            uiEffect.Clear();
        }
            

        void GC_LOTTERY_CHOOSE_RESULT(MessageObject eb)
        {
            // The payload is an object array of hero ids, resource ids and the lottery id, in that
            // order.
            object[] data = (object[])eb.MsgValue;
            heroTempList = (List<int>)data[0];
            List<int> resourceIds = (List<int>)data[1];
            int id = (int)data[2];
            // Results for any lottery other than the current one are ignored entirely.
            if (id != PubManager.Singleton.CurrentlotteryId) { return; }

            // Each result clears one flag and starts one coroutine, so a second pending draw is
            // served by its own result.
            if (oneCallPress)
            {
                oneCallPress = false;
                // The mask stays up until DoShowWindow's delay ends.
                maskSprite.gameObject.SetActive(true);
                StartCoroutine(DoShowWindow(1.2f, heroTempList));
            }
            else if (tenCallPress)
            {
                tenCallPress = false;
                maskSprite.gameObject.SetActive(true);
                StartCoroutine(DoShowWindow(1.2f, heroTempList));
            }
            // The effect plays whenever WINDOW_PUB_JIANGXING is current, whether or not a button
            // press is pending.
            if (WindowManager.CurrentWindow == WindowType.WINDOW_PUB_JIANGXING)
            {
                uiEffect.Load("eff_518_juneng", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            }
            
        }

        /// <summary>
        /// Only stores the count; the label is redrawn by the next UpdateStarTimes call from OnShow
        /// or DoShowWindow.
        /// </summary>
        void GC_LOTTERY_UPDATE_5STAR_TIMES(MessageObject eb)
        {
            int restTimes = (int)eb.MsgValue;
            PubManager.Singleton.get5StarHeroRestTimes = restTimes;
        }
        /// <summary>
        /// Locks the guide effect stage during the delay, then shows the heroes of the result that
        /// started it.
        /// </summary>
        IEnumerator DoShowWindow(float time, List<int> heroes)
        {
            GuideManager.Singleton.EffectStageLock(true);
            yield return new WaitForSeconds(time);
            GuideManager.Singleton.EffectStageLock(false);
            maskSprite.gameObject.SetActive(false);
            WindowManager.ShowWindow(WindowType.WINDOW_PUB_CALLING, heroes);
            UpdateStarTimes();
        }
        

        /// <summary>
        /// The flag is set before sending, so the result handler knows to open the hero window when
        /// the reply arrives.
        /// </summary>
        void OnOneCall(object sender, EventArgs e)
        {
            oneCallPress = true;
            PubManager.Singleton.SendCallMsg(callType, 1);
        }
        void OnTenCall(object sender, EventArgs e)
        {
            tenCallPress = true;
            PubManager.Singleton.SendCallMsg(callType, 10);
        }

        /// <summary>
        /// The zhenying call type also passes the current country to the hero list.
        /// </summary>
        void OnCheckHero(object sender, EventArgs e)
        {
            if (callType == PubManager.CallType.zhenying)
            {
                WindowManager.ToggleView(WindowType.WINDOW_PUB_HERO_LIST, PubManager.Singleton.zhenyingCountry);
            }
            else
            {
                WindowManager.ToggleView(WindowType.WINDOW_PUB_HERO_LIST);
            }
            
        }

        /// <summary>
        /// Closes by making WINDOW_PUB the current window rather than by calling Hide.
        /// </summary>
        void OnClose(object sender, EventArgs e)
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_PUB;
        }
        /// <summary>
        /// The 1 passed here is clamped by WindowRecharge.OnData to tab index 1, so the charge tab
        /// opens; the main 3D scene is disabled as well.
        /// </summary>
        void OnCharge(object sender,EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_RECHARGE, 1);
            SceneManager.Instance.CurMain3DScene.SetEnable(false);
        }
    }
}
