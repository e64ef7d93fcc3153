/*
 * A UIWindow that plays its NGUI tweeners each time it is shown. The tweeners are collected once
 * at init, and each show snaps them to their start and plays them forward. TweenFinish waits the
 * length of the first tweener and then hides the window.
 */
using System.Collections;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Utils;
using UnityEngine;

namespace Assets.Scripts.Core.World.UI
{
    public class UITweenWindow : UIWindow
    {
        protected UITweener[] tweeners;
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // GetComponents searches only the root itself. If nothing is found there, the fallback
            // below uses a child named "Tweener", which FindChild looks for recursively.
            tweeners = ViewRoot.GetComponents<UITweener>();
            if (null == tweeners || tweeners.Length == 0)
            {
                GameObject tweenerControlerObject = FindChild("Tweener");
                if (null != tweenerControlerObject)
                {
                    tweeners = tweenerControlerObject.GetComponents<UITweener>();
                }
            }
        }
        protected override void OnShow()
        {
            base.OnShow();
            ResetTweens();
            PlayTweens(true);
        }
        /// <summary>
        /// The first tweener's duration is taken as the length of the whole set. base.Hide is
        /// UIWindow.Hide, so PostHide and the close callback still run.
        /// </summary>
        private IEnumerator TweenFinish()
        {
            if (null != tweeners && tweeners.Length > 0)
            {
                UITweener tw = tweeners[0];
                yield return new WaitForSeconds(tw.duration);
            }
            base.Hide();
        }
        private void PlayTweens(bool forward)
        {
            if (null != tweeners)
            {
                int cnt = tweeners.Length;
                for (int i = 0; i < cnt; i++)
                {
                    UITweener tw = tweeners[i];
                    tw.Play(forward);
                }
            }
        }
        private void ResetTweens()
        {
            if (null != tweeners)
            {
                int cnt = tweeners.Length;
                for (int i = 0; i < cnt; i++)
                {
                    UITweener tw = tweeners[i];
                    // Setting the factor to 0 and sampling at 0 puts the widgets into their
                    // from-state before Play. Without this, a reopened window would start from
                    // wherever the last tween stopped.
                    tw.tweenFactor = 0f;
                    tw.Sample(0f, true);
                }
            }
        }
    }
}
