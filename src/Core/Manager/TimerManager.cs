using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.Base;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Named countdown clocks ticked from GameWorld.Update on real (unscaled) time. Adding under a
    /// name already in use restarts that same clock, so its handlers stay attached.
    /// </summary>
    public class TimerManager : BaseManager
    {
        public static TimerManager Instance
        {
            get { return SingletonProvider<TimerManager>.Instance; }
        }

        private readonly Dictionary<string, TimerClock> clocks = new Dictionary<string, TimerClock>();
        private float lastTime = -1;

        /// <summary>
        /// time is in seconds; the value moves by step every interval milliseconds.
        /// </summary>
        public TimerClock Add(string name, double time, double step = -1, int loop = 1, int interval = 1000)
        {
            TimerClock clock;
            if (!clocks.TryGetValue(name, out clock))
            {
                clock = new TimerClock(name);
                clocks.Add(name, clock);
            }
            clock.Interval = interval;
            clock.Start(time, step, loop);
            return clock;
        }

        /// <summary>Null when no clock has that name.</summary>
        public TimerClock Get(string name)
        {
            TimerClock clock;
            clocks.TryGetValue(name, out clock);
            return clock;
        }

        /// <summary>Stops the clock and drops it; OnComplete is not raised.</summary>
        public void Remove(string name)
        {
            TimerClock clock;
            if (clocks.TryGetValue(name, out clock))
            {
                clock.Stop();
                clocks.Remove(name);
            }
        }

        public override void Init()
        {
            lastTime = Time.realtimeSinceStartup;
        }

        public override void Update()
        {
            float now = Time.realtimeSinceStartup;
            float delta = lastTime < 0 ? 0 : now - lastTime;
            lastTime = now;
            // A handler may add or remove clocks, so the walk runs over a copy.
            foreach (TimerClock clock in new List<TimerClock>(clocks.Values))
            {
                clock.Update(delta);
            }
        }

        public override void Reset()
        {
            foreach (TimerClock clock in clocks.Values)
            {
                clock.Stop();
            }
            clocks.Clear();
        }

        public override void Destroy()
        {
            Reset();
        }
    }
}
