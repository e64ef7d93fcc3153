/*
 * One row of the country lottery list. SetData shows a countdown, a coming-soon label or neither,
 * depending on the status, and greys the arrow for every row except the active one. The active row
 * attaches to the shared zhenClockId timer. Every SetData first detaches from the clock it held
 * before, and ClearClock does the same on hide.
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
using System.Timers;
using UnityEngine;
using Timer = System.Timers.Timer;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Assets.Scripts.Game.Moudles.Pub
{
    class ZhenyingItem : UIView
    {
        UILabel timeLabel;
        UILabel willOpenLabel;
        UISprite arrowSprite;

        TimerClock clock;

        /// <summary>
        /// Only the root is stored here; child lookups happen in OnInitComponents.
        /// </summary>
        public ZhenyingItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            timeLabel = FindChildComponent<UILabel>("Label_Time");
            willOpenLabel = FindChildComponent<UILabel>("Label_WillOpen");
            arrowSprite = FindChildComponent<UISprite>("Sprite_Arrow");

            willOpenLabel.text = Lang.GetValue(MoudleName.pub, "willOpen");
        }

        public void SetData(LotteryCountryTemplate lotteryCountryTemplates, int status)
        {
            //active:0 future:1 not active:3
            timeLabel.gameObject.SetActive(status == 0);
            willOpenLabel.gameObject.SetActive(status == 1);
            StyleManager.Singleton.SetObjectGray(arrowSprite.gameObject, (status != 0));

            // Detaching first means repeated SetData calls leave at most one pair of this row's
            // handlers on the clock.
            if (clock != null)
            {
                clock.OnUpdate -= UpdateClock;
                clock.OnComplete -= CompleteClock;
            }
            if (status == 0)
            {
                // The active row expects TimerManager to hold the zhenClockId clock, because its
                // handlers are attached without a null check.
                clock = TimerManager.Instance.Get(PubManager.zhenClockId);
                clock.OnUpdate += UpdateClock;
                clock.OnComplete += CompleteClock;
            }
        }

        void UpdateClock(float p)
        {
            timeLabel.text = Lang.GetValue(MoudleName.pub, "endTime", clock.LeftTimeString);
        }

        /// <summary>
        /// When the active country's time runs out, the whole pub window is hidden.
        /// </summary>
        void CompleteClock()
        {
            WindowManager.HideWindow(WindowType.WINDOW_PUB, false);
        }

        /// <summary>
        /// The clock reference is kept after detaching, so a later SetData or ClearClock simply
        /// removes handlers that are no longer there, which does nothing.
        /// </summary>
        public void ClearClock()
        {
            if (clock != null)
            {
                clock.OnUpdate -= UpdateClock;
                clock.OnComplete -= CompleteClock;
            }
        }
    }
}
