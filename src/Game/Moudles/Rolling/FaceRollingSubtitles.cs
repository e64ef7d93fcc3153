/*
 * Shows system notices as a scrolling marquee over a background sprite. Each GC_SYSTEM_NOTICE
 * string joins a queue capped at five, and PlayRolling starts one delayed ShowMsg chain unless a
 * chain is already running, the queue is empty or the view is hidden. ShowMsg takes the head of
 * the queue, tweens the label from right to left over 10 seconds, then calls itself again 10
 * seconds later until the queue runs dry, when CloseBg hides the background and clears isPlaying.
 * The isPlaying flag and the timer field are shared by these methods, and Show resets both so
 * playback can start again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Rolling
{
    class FaceRollingSubtitles : UIWindow
    {
        private UISprite bgSprite;
        private UILabel contentLabel;

        /// <summary>
        /// Drives the label's slide; its from, to, style and duration are set again for each
        /// message in ShowMsg.
        /// </summary>
        private TweenPosition tweenPosition;
        //字幕滚动队列
        private List<string> marqueeInfoList;
        //字幕滚动
        private bool isPlaying = false;

        /// <summary>
        /// Holds the latest handle from GameUtils.DelayExcute; Show calls Destory on it before
        /// starting a new chain.
        /// </summary>
        private Timer timer;

        public FaceRollingSubtitles()
        {
            Load("Rolling/Face_RollingSubtitles");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            bgSprite = FindChildComponent<UISprite>("Sprite_Bg");
            contentLabel = FindChildComponent<UILabel>("Label_Content");
            // The tween is looked up on the label or its children and disabled so nothing moves
            // before ShowMsg sets a message.
            tweenPosition = contentLabel.GetComponentInChildren<TweenPosition>();
            tweenPosition.enabled = false;
            contentLabel.gameObject.SetActive(false);
            bgSprite.gameObject.SetActive(false);
            marqueeInfoList = new List<string>();
            // The subscription is made once at init, so notices that arrive while the view is
            // hidden still queue up and play later.
            NotificationManager.Instance.Subscribe(NotificationType.GC_SYSTEM_NOTICE, GC_SYSTEM_NOTICE);
        }

        public void Show()
        {
            // isPlaying is cleared first so the guard in PlayRolling does not block the restart;
            // label and background stay hidden until ShowMsg fills them.
            isPlaying = false;
            contentLabel.gameObject.SetActive(false);
            bgSprite.gameObject.SetActive(false);
            if (timer != null)
            {
                timer.Destory();
            }
            PlayRolling();
        }

        void GC_SYSTEM_NOTICE(MessageObject eb)
        {
            var content = (string)eb.MsgValue;
            // With five notices already waiting, a sixth drops the oldest, so no more than five
            // are ever queued.
            if (marqueeInfoList.Count >= 5)
            {
                marqueeInfoList.RemoveAt(0);
            }
            marqueeInfoList.Add(content);
            PlayRolling();
        }

        void PlayRolling()
        {
            // Only one chain runs at a time; if the queue is empty or the view is inactive the
            // notices stay queued until the next Show or notice.
            if (isPlaying || marqueeInfoList.Count <= 0 || !ViewRoot.activeInHierarchy)
            {
                return;
            }
            isPlaying = true;
            // The first message appears 3 seconds after playback starts.
            timer = GameUtils.DelayExcute(3, ShowMsg);
        }

        void CloseBg()
        {
            bgSprite.gameObject.SetActive(false);
            this.isPlaying = false;
        }

        void ShowMsg()
        {
            if (ViewRoot == null)
            {
                isPlaying = false;
                return;
            }

            // End of the chain: CloseBg hides the background and clears isPlaying so the next
            // notice can start a fresh chain.
            if (marqueeInfoList.Count <= 0 || !ViewRoot.activeInHierarchy)
            {
                CloseBg();
                return;
            }
            bgSprite.gameObject.SetActive(true);
            contentLabel.gameObject.SetActive(true);
            contentLabel.text = marqueeInfoList[0];
            // The shown message is removed, so each notice scrolls once.
            marqueeInfoList.RemoveAt(0);

            tweenPosition.ResetToBeginning();
            // The label starts at x 360 and ends its own width past x -360; with a width of 200 it
            // moves from 360 to -560, so all of the text leaves the view.
            tweenPosition.from = new Vector3(360, 0, 0);
            tweenPosition.to = new Vector3(-360 - contentLabel.width, 0, 0);
            tweenPosition.style = UITweener.Style.Once;
            tweenPosition.duration = 10;
            tweenPosition.PlayForward();

            // The next message is scheduled after 10 seconds, the same as the tween duration, so
            // one scroll ends before the next begins.
            timer = GameUtils.DelayExcute(10, () =>
            {
                if (ViewRoot)
                {
                    ShowMsg();
                }
            });
        }
    }
}
