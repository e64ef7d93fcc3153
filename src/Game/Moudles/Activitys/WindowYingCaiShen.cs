// Description: 赢财神活动界面

using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.Template.engage;
using Assets.Scripts.Game.Template.reward;

namespace Assets.Scripts.Game.Moudles.Activitys
{
    /// <summary>
    /// Activity window for claiming silver from the mammon. On init it asks the server for its
    /// state and stays in a loading state until GC_MAMMON_INFO arrives. After that, every server
    /// reply (info, single claim, cumulative claim) funnels into RefreshUi, which rewrites the tip
    /// text and passes leftTimes and cdTime to CheckBtnState to set the button and countdown.
    /// MammonModelLocator is the shared source for counts and ReceiveState, and this window only
    /// reads it.
    /// </summary>
    public class WindowYingCaiShen : UIWindow
    {
        #region UI

        private UILabel greetTipLbl;  //招财神

        private UILabel todayGreetTimesLbl;

        private TimerClock nextTimeClock;

        private UILabel nextGreetTimeLbl;


        private GameObject speakGreet;  // 财神说话

        private UILabel speekGreetTipLbl;

        /// <summary>
        /// Set by the first GC_MAMMON_INFO reply. Until then OnShow does not rebuild the view from
        /// MammonModelLocator, so the first display comes from the reply itself.
        /// </summary>
        bool isInit;


        /// <summary>
        /// Read once in OnInitComponents; supplies Cooling, MaxCumulativeTime and MaxDayReceiveTime
        /// for the texts and the countdown.
        /// </summary>
        private MammonConfigTemplate mammonConfigTemplate;

        /// <summary>
        /// Fetched again for the current player level at the start of every RefreshUi, so
        /// GetCumulativeSilvers and the reward window use the level from the last refresh; it is
        /// null before the first refresh.
        /// </summary>
        private MammonTemplate mammonTemplate;

        #endregion

        private BtnColorGrayControl greetMoneyBtnGray;

        private Image goldImage;

        private UIEffect uiEffect;

        private TweenRotation tweenRotation;

       public WindowYingCaiShen()
            : base()
        {
			Load("Activitys/Window_YingCaiShen");
        }


        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            ClearLabelContent();
            //招财神
            greetTipLbl = FindChildComponent<UILabel>("GreetTipLbl");

            todayGreetTimesLbl = FindChildComponent<UILabel>("TodayGreetLbl");

            nextGreetTimeLbl = FindChildComponent<UILabel>("NextGreetTimeLbl");

            speakGreet = FindChild("SpeakGreetTip");

            speekGreetTipLbl = FindChildComponent<UILabel>("SpeakGreetTipLbl");

            greetMoneyBtnGray = FindChildComponent<BtnColorGrayControl>("SimpleButton_Greet");

            goldImage = FindChildComponent<Image>("Image_Gold");

            uiEffect = new UIEffect(FindChild("UIEffect").transform);

            // Rotation tween on the gold image. It stays disabled between claims and is enabled
            // only for the 1.5 s animation in OnGCReceiveMammonInfoHandler.
            tweenRotation = goldImage.GetComponent<TweenRotation>();

            SimpleButton simpleBtn = FindChildComponent<SimpleButton>("SimpleButton_Greet");
            simpleBtn.Label = Lang.GetValue(MoudleName.activity, "caishenBtn");

            AddMouseClickEvent(greetMoneyBtnGray.gameObject, OnGreetMoneyBtnClicked);  //招财神领取按钮

            // Clicking the bowl opens the cumulative reward window instead of claiming directly.
            AddChildMouseClickEvent("Sprite_MoneyBowl", OnMammonReceive);


            mammonConfigTemplate = ActivitysManager.Singleton.GetMammonConfigTemplate();

            // Each of these three subscriptions is removed in OnDestroy with the same handler;
            // keep the pairs in step when adding one.
            NotificationManager.Instance.Subscribe(NotificationType.GC_MAMMON_INFO, OnGCMammonInfoHandler);

            NotificationManager.Instance.Subscribe(NotificationType.GC_RECEIVE_MAMMON_SUCCESS,
                OnGCReceiveMammonInfoHandler);

            NotificationManager.Instance.Subscribe(NotificationType.GC_RECEIVE_CUMULATIVE_MAMMON_SUCCESS,
                GC_RECEIVE_CUMULATIVE_MAMMON_SUCCESS);

            // The request goes out before the loading state is shown; OnGCMammonInfoHandler clears
            // it with SetLoading(false, ...).
            MammonCGMessage.CG_MAMMON_INFO();

            SetLoading(true, 5, true, false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_MAMMON_INFO, OnGCMammonInfoHandler);

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RECEIVE_MAMMON_SUCCESS,
                OnGCReceiveMammonInfoHandler);

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RECEIVE_CUMULATIVE_MAMMON_SUCCESS,
                GC_RECEIVE_CUMULATIVE_MAMMON_SUCCESS);

            if (nextTimeClock != null)
            {
                nextTimeClock.Stop();
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (isInit)
            {
                int leftTime = MammonModelLocator.Instance.LeftTime;
                int totalTime = MammonModelLocator.Instance.TotalTime;
                // Remaining cooldown in whole seconds from the model's next-claim time. A next
                // time 90 s ahead gives 90; a time already past gives a negative value, which
                // CheckBtnState treats like no cooldown.
                int cdTime = (int)(MammonModelLocator.Instance.NextMammonTime - DateTime.Now).TotalSeconds;

                RefreshUi(totalTime, leftTime, cdTime);
            }
        }

        public override void Hide()
        {
            base.Hide();
            speakGreet.SetActive(false);
        }

        /// <summary>
        /// 领取赢财神金币
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGreetMoneyBtnClicked(object sender, EventArgs e)
        {
            // In state 2 the click only shows a tip bubble and sends nothing.
            if (MammonModelLocator.Instance.ReceiveState == 2)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.activity, "caishenTip7"));
                return;
            }
            MammonCGMessage.CG_RECEIVE_MAMMON();
        }

        /// <summary>
        /// 累积领取的银币奖励
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMammonReceive(object sender, EventArgs e)
        {
            int totalTimes = MammonModelLocator.Instance.TotalTime;
            // With no accumulated claims there is nothing to collect, so the reward window is not
            // opened.
            if (totalTimes == 0)
            {
                return;
            }

			// The reward window receives mammonTemplate as its Data, which
			// Window_CaiShenReward.OnData casts back to MammonTemplate.
			WindowManager.ToggleView(WindowType.WINDOW_CAISHEN_REWARD, mammonTemplate);

        }

        private void OnGCMammonInfoHandler(MessageObject eb)
        {
            isInit = true;
            SetLoading(false, 5, false, false);
            // The payload is an object array of boxed ints in the order left times, total times,
            // cooldown seconds; any other order or type would throw on the casts.
            object[] gvalue = (object[])eb.MsgValue;
            int leftTimes = (int)gvalue[0];
            int totalTimes = (int)gvalue[1];
            int cdTime = (int)gvalue[2];

            RefreshUi(totalTimes, leftTimes, cdTime);
        }

        private void OnGCReceiveMammonInfoHandler(MessageObject eb)
        {
            List<DropInfoData> dropInfos = eb.MsgValue as List<DropInfoData>;
            int leftTimes = MammonModelLocator.Instance.LeftTime;
            int totalTimes = MammonModelLocator.Instance.TotalTime;
            // A claim has just happened, so the countdown restarts from the full configured
            // Cooling rather than from a server-sent value.
            int cdTime = mammonConfigTemplate.Cooling;
            RefreshUi(totalTimes, leftTimes, cdTime);

            tweenRotation.enabled = true;
            tweenRotation.ResetToBeginning();
            tweenRotation.PlayForward();

            uiEffect.Load("eff_532_yinbiben", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            // The effect is destroyed after 1.5 s, the same delay after which the callback below
            // stops the spin, zeroes the rotation and opens the prize tip with the server's drops.
            uiEffect.CustomDestroy(1.5f);
            GameUtils.DelayExcute(1.5f, () =>
            {
                tweenRotation.enabled = false;

                goldImage.transform.localEulerAngles = Vector3.zero;

                WindowPrizeTip.OpenPrizeTip(dropInfos, string.Empty);
            });
        }

        private void GC_RECEIVE_CUMULATIVE_MAMMON_SUCCESS(MessageObject eb)
        {
            int leftTimes = MammonModelLocator.Instance.LeftTime;
            int totalTimes = MammonModelLocator.Instance.TotalTime;
            // A zero cooldown means CheckBtnState starts no clock and enables the button whenever
            // any daily claims are left.
            int cdTime = 0;
            RefreshUi(totalTimes, leftTimes, cdTime);
        }

        /// <summary>
        /// Sums the first totalTimes entries of the template's CumulativeSilvers, and returns 0 if
        /// the list is null or shorter than totalTimes. With entries 100, 200, 300: totalTimes 2
        /// gives 300, totalTimes 4 gives 0, and totalTimes 0 gives 0.
        /// </summary>
        private int GetCumulativeSilvers(int totalTimes)
        {
            int silvers = 0;
            List<int> cumulativeSilvers = mammonTemplate.CumulativeSilvers;
            if (cumulativeSilvers != null && cumulativeSilvers.Count >= totalTimes)
            {
                for (int i = 0; i < totalTimes; i++)
                {
                    silvers += mammonTemplate.CumulativeSilvers[i];
                }
            }

            return silvers;
        }

        private void RefreshUi(int totalTimes, int leftTimes, int cdTime)
        {
            int playerLv = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL);

            mammonTemplate = ActivitysManager.Singleton.GetMammonTemplate(playerLv);

            //0表示没有珍宝聚财次数或者当前领取珍宝聚财次数限制 1可以领取 2今天已经领取过珍宝聚财
            if (MammonModelLocator.Instance.ReceiveState == 1)
            {
                // The arguments are the silver accumulated so far and the claims still allowed
                // before the cap; for example, MaxCumulativeTime 7 and totalTimes 3 give 4.
                greetTipLbl.text = Lang.GetValue(MoudleName.activity, "caishenTip1", GetCumulativeSilvers(totalTimes), mammonConfigTemplate.MaxCumulativeTime - totalTimes);
                speekGreetTipLbl.text = greetTipLbl.text;
                greetTipLbl.gameObject.SetActive(true);
                speakGreet.SetActive(true);

                // Only in state 1 does the bubble hide itself after 2 s. The null check uses
                // Unity's object comparison, so a bubble destroyed along with the window is
                // skipped; in the other states the bubble stays up.
                GameUtils.DelayExcute(2f, () =>
                {
                    if (speakGreet != null)
                    {
                        speakGreet.SetActive(false);
                    }
                });
            }
            else if (MammonModelLocator.Instance.ReceiveState == 2)
            {
                // Unlike state 1, this text uses a fixed count of 6 rather than totalTimes.
                greetTipLbl.text = Lang.GetValue(MoudleName.activity, "caishenTip2", GetCumulativeSilvers(6));
                speekGreetTipLbl.text = greetTipLbl.text;
                greetTipLbl.gameObject.SetActive(true);
                speakGreet.SetActive(true);
            }
            else
            {
                // Any other state hides the greet tip but still shows the bubble, with
                // caishenTip3.
                greetTipLbl.gameObject.SetActive(false);
                speakGreet.SetActive(true);
                speekGreetTipLbl.text = Lang.GetValue(MoudleName.activity, "caishenTip3");
            }

            // Shows used and allowed daily claims; for example, MaxDayReceiveTime 5 with leftTimes
            // 2 gives 3 and 5.
            todayGreetTimesLbl.text = Lang.GetValue(MoudleName.activity, "caishenTip4", mammonConfigTemplate.MaxDayReceiveTime - leftTimes,
                mammonConfigTemplate.MaxDayReceiveTime);

            CheckBtnState(leftTimes, cdTime);
        }

        /// <summary>
        /// Sets the claim button and countdown. With claims left and cdTime above 0, it starts a
        /// clock and disables the button until OnCompleteHandler enables it. With claims left and
        /// no cooldown, it enables the button. With no claims left, it disables the button and
        /// clears the label.
        /// </summary>
        private void CheckBtnState(int leftTimes, int cdTime)
        {
           
            if (nextTimeClock != null)
            {
                // Detaching from the previous clock first keeps repeated refreshes from stacking
                // handlers, and keeps an old clock's updates from writing the label or enabling
                // the button.
                nextTimeClock.OnUpdate -= OnUpdateHandler;
                nextTimeClock.OnComplete -= OnCompleteHandler;
            }
            if (leftTimes > 0)
            {
                nextGreetTimeLbl.text = string.Empty;
                if (cdTime > 0)
                {
                    // The clock is registered under the key "yingcaishen_cd" for cdTime seconds,
                    // and its remaining time is shown at once, before the first update.
                    nextTimeClock = TimerManager.Instance.Add("yingcaishen_cd", cdTime);
                    nextTimeClock.OnUpdate += OnUpdateHandler;
                    nextTimeClock.OnComplete += OnCompleteHandler;
                    nextGreetTimeLbl.text = nextTimeClock.LeftTimeString;
                }

                greetMoneyBtnGray.IsEnabled = cdTime <= 0;
            }
            else
            {
                nextGreetTimeLbl.text = string.Empty;
                greetMoneyBtnGray.IsEnabled = false;
            }
        }

        private void OnUpdateHandler(float p)
        {
            nextGreetTimeLbl.text = nextTimeClock.LeftTimeString;
        }

        private void OnCompleteHandler()
        {
            greetMoneyBtnGray.IsEnabled = true;
            nextGreetTimeLbl.text = string.Empty;
        }
    }
}
