/*
 * Shows one regenerating resource as "current/max", the clock time at which it will be full, and a
 * countdown to the next point. SetData takes a snapshot and starts a TimeOutItem on the seconds
 * left until the next point. After that, each timeout adds one point locally and restarts the
 * countdown on the full interval until max is reached. While the view is open it does not read the
 * server again; the values change only through these local ticks or a new SetData call.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.MainPlayer
{
    public class UIMainPlayerRestoreItem : UIView
    {
        private UILabel curLbl;
        private UILabel fullTimeLbl;
        private UILabel nextTimeLbl;
        private TimeOutItem timeOutItem;

        /// <summary>
        /// Local copies of the resource values; timeouts advance these without asking the model
        /// again.
        /// </summary>
        private int curCached;
        private int maxCached;
        private int intervalTime;

        public UIMainPlayerRestoreItem(GameObject root)
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            curLbl = FindChildComponent<UILabel>("CurValueLbl");
            fullTimeLbl = FindChildComponent<UILabel>("FullTimeLbl");
            nextTimeLbl = FindChildComponent<UILabel>("NextTimeLbl");
            this.timeOutItem = new TimeOutItem(nextTimeLbl, false);
            this.timeOutItem.OnTimeout += OnTimeOutHandler;
        }

        /// <summary>
        /// Each timeout adds exactly one point, capped at maxCached. When the value reaches the
        /// cap, the countdown is fixed at zero and the full-time label switches to the localized
        /// "full" text. Otherwise the next countdown runs for the whole interval, not the partial
        /// first wait.
        /// </summary>
        private void OnTimeOutHandler()
        {
            if (curCached < maxCached)
            {
                curCached++;
                curLbl.text = curCached + "/" + maxCached;
            }
            if (curCached >= maxCached)
            {
                nextTimeLbl.text = "00:00:00";
                this.fullTimeLbl.text = Lang.GetValue(MoudleName.roleProperties, "yiman");
            }
            else
            {
                curLbl.text = curCached + "/" + maxCached;
                timeOutItem.StartTimeOut(new TimeSpan(0, 0, 0, intervalTime));
            }
        }

        /// <summary>
        /// nextTimes is the number of seconds until the next single point, and intervalTimes is the
        /// number of seconds per point after that. Both are in seconds, because they are passed as
        /// the seconds argument of TimeSpan.
        /// </summary>
        public void SetData(int cur, int max, int nextTimes, int intervalTimes)
        {
            this.intervalTime = intervalTimes;
            this.curCached = cur;
            this.maxCached = max;

            DateTime now = System.DateTime.Now + new TimeSpan(0, 0, 0, GetTotalSeconds(curCached, maxCached, nextTimes, intervalTime));
            // IsSameDay is false for any day other than today, and that picks the "tomorrow" text
            // even when the full time lies further ahead.
            bool isToday = GameUtils.IsSameDay(DateTime.Now, now);
            string sDay = isToday
                ? Lang.GetValue(MoudleName.atlas, "today")
                : Lang.GetValue(MoudleName.atlas, "tomorrow");
            fullTimeLbl.text = sDay + now.ToString("HH:mm");
            curLbl.text = curCached + "/" + maxCached;
            // A full resource replaces the computed time with the "full" text and starts no
            // countdown.
            if (curCached >= maxCached)
            {
                nextTimeLbl.text = "00:00:00";
                this.fullTimeLbl.text = Lang.GetValue(MoudleName.roleProperties, "yiman");
            }
            else
            {
                timeOutItem.StartTimeOut(new TimeSpan(0, 0, 0, nextTimes));
            }
        }

        /// <summary>
        /// Counts the seconds until full: the first missing point costs nextSeconds and each later
        /// one costs intervalSeconds. Example: cur 3, max 5, next 120, interval 600 gives 120 + 600
        /// = 720. If cur is already at or above max the result is 0.
        /// </summary>
        public static int GetTotalSeconds(int cur, int max, int nextSeconds, int intervalSeconds)
        {
            if (cur >= max)
            {
                return 0;
            }
            int time = 0;
            for (int i = cur; i < max; i++)
            {
                if (i == cur)
                {
                    time += nextSeconds;
                }
                else
                {
                    time += intervalSeconds;
                }
            }
            return time;
        }

        /// <summary>
        /// Hides the countdown item along with the view.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (this.timeOutItem != null)
            {
                this.timeOutItem.Hide();
            }
        }
    }
}
