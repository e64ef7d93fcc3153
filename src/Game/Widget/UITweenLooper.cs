/*
 * Plays every UITweener on a root object in alternating directions on a repeating timer. Play
 * starts the tweens and schedules a callback after oneShowTime. That callback resets the tweens
 * and, while isLooping is true, calls Play in the opposite direction, so runs go forward, then
 * reverse, and so on. Stop clears the flag, cancels the pending timer, resets the tweens and hides
 * the view. OnInitComponents collects the tweens and sets oneShowTime to the first tween's
 * duration plus the interval.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.ModelLocator;
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    public class UITweenLooper : UIView
    {
        //是否循环
        private bool isLooping;
        private UITweener[] tweeners;
        //一次展开时间
        private float showTime = 0f;
        //每次展示时间
        private float intervalTime = 7f;
        //一次展开与停留时间统计
        private float oneShowTime = 0f;
        private Timer timer;
        private bool isForward;

        public UITweenLooper(GameObject root)
        {
            ViewRoot = root;
        }

        public void SetIntervalTime(float interval)
        {
            intervalTime = interval;
            // The cycle length is recomputed here at once; for example, a 0.5 s tween with an
            // interval of 3 gives a 3.5 s cycle.
            oneShowTime = showTime + interval;
        }

        public void Play(bool isForward = true)
        {

            // IsActive is set only on the first call, not on each replay that the timer schedules.
            if (!isLooping)
            {
                IsActive = true;
            }

            isLooping = true;
            this.isForward = isForward;
            PlayTweens(isForward);
            // The timer is replaced every cycle, so Stop cancels only the most recently scheduled
            // one.
            timer = GameUtils.DelayExcute(oneShowTime, () =>
            {
                ResetTweens();
                if (isLooping)
                {
                    Play(!isForward);
                }
            });
            
        }

        public void Stop()
        {
            isLooping = false;
            if (timer!=null)
            {
                DelayManager.Instance.Destroy(timer);
                timer.Stop();
            }
            ResetTweens();
            Hide();
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            tweeners = ViewRoot.GetComponents<UITweener>();
            if (tweeners.Length>0)
            {
                // Only the first tween's duration sets the cycle; with no tweens, showTime stays
                // 0.
                showTime = tweeners[0].duration;
            }
            oneShowTime = showTime + intervalTime;
        }

        //重置tweener
        private void ResetTweens()
        {
            if (tweeners!=null)
            {
                int count = tweeners.Length;
                for (int i = 0; i < count; i++)
                {
                    UITweener tween = tweeners[i];
                    if (tween)
                    {
                        tween.ResetToBeginning();
                    }
                }
            }
        }

        private void PlayTweens(bool forward)
        {
            if (tweeners!=null)
            {
                int count = tweeners.Length;
                for (int i = 0; i < count; i++)
                {
                    UITweener tween = tweeners[i];
                    if (tween)
                    {
                        tween.Play(forward);
                    }
                }
            }
        }
    }
}
