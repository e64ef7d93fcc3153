using Assets.Scripts.Core.Manager;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Moudles.Battle.BattleAction
{
    /// <summary>
    /// Delayed calls of the battle scene, kept together so leaving or skipping a battle can drop
    /// every one still pending.
    /// </summary>
    public static class BattleUtils
    {
        private static readonly List<KeyValuePair<Timer, DelayManager.Callback>> timers = new List<KeyValuePair<Timer, DelayManager.Callback>>();

        public static Timer CreateDelayTimer(float delay, DelayManager.Callback callback)
        {
            Timer timer = null;
            timer = DelayManager.Instance.Create(() =>
            {
                timers.RemoveAll(pair => pair.Key == timer);
                callback();
            }, true);
            timers.Add(new KeyValuePair<Timer, DelayManager.Callback>(timer, callback));
            timer.Start(delay < 0f ? 0f : delay);
            return timer;
        }

        /// <summary>
        /// Cancels every pending battle timer; runNow (used when skipping) first runs their
        /// callbacks, so effects and animations still finish.
        /// </summary>
        public static void ClearAllTimer(bool runNow)
        {
            var pending = new List<KeyValuePair<Timer, DelayManager.Callback>>(timers);
            timers.Clear();
            foreach (var pair in pending)
            {
                DelayManager.Instance.Destroy(pair.Key);
            }
            if (runNow)
            {
                foreach (var pair in pending)
                {
                    pair.Value();
                }
            }
        }
    }
}
