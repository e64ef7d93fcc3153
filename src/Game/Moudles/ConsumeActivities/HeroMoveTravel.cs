/*
 * Moves this game object hole by hole along the positions in TreasureHoleManager.HolePosList, with
 * one TweenPosition per hop, and turns the hero model to the angle stored for the hole it leaves.
 * Move stores the request and starts the first hop. Each finished tween calls OnFinish, which
 * advances the indices and either starts the next hop or, after the last one, runs the completion
 * callback. An index past the end of the board is moved back by HoleCount, so the path loops
 * around.
 */
using System;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.Load;
using Assets.Scripts.Game.Config;

namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class HeroMoveTravel : UnityEngine.MonoBehaviour
    {
        private TweenPosition tweenPosition;
        private UIRenderModel model;
        private int StepCount;
        private Action moveCompleteCallBack;
        private int StartPointIndex;
        private int NextPointIndex;
        private float DurationTime;

        public void Move(UIRenderModel model, int startIndex, int stepCount, float time, Action callBackAction)
        {
            this.model = model;
            moveCompleteCallBack = callBackAction;
            if (tweenPosition == null)
            {
                tweenPosition = gameObject.AddComponent<TweenPosition>();
            }
            // The sign of stepCount is dropped, so -3 and 3 both give three hops. A count of 0
            // still plays one hop: PlayMove runs before any check, and OnFinish drops the count to
            // -1 before it runs the callback.
            StepCount = stepCount > 0 ? stepCount : -stepCount;
            StartPointIndex = startIndex;
            NextPointIndex = startIndex + 1;
            DurationTime = time;
            PlayMove();
        }

        private void PlayMove()
        {
            // An index that is not a key is moved back by one lap only. For example, with
            // HoleCount 20, index 21 becomes 1.
            if (!TreasureHoleManager.Singleton.HolePosList.ContainsKey(StartPointIndex))
            {
                StartPointIndex -= TreasureHoleManager.Singleton.HoleCount;
            }
            UnityEngine.Vector3 vector = new UnityEngine.Vector3(0f, 0f, 0f);
            if (TreasureHoleManager.Singleton.HolePosList.ContainsKey(NextPointIndex))
            {
                vector = TreasureHoleManager.Singleton.HolePosList[NextPointIndex];
            }
            else
            {
                vector = TreasureHoleManager.Singleton.HolePosList[NextPointIndex - TreasureHoleManager.Singleton.HoleCount];
                NextPointIndex -= TreasureHoleManager.Singleton.HoleCount;
            }
            tweenPosition = TweenPosition.Begin(gameObject, DurationTime, vector);
            tweenPosition.style = UITweener.Style.Once;
            tweenPosition.SetOnFinished(new EventDelegate.Callback(OnFinish));
            tweenPosition.PlayForward();
            // The facing angle comes from the hole being left, not the one being entered.
            int zoom = TreasureHoleManager.Singleton.HeroPosAngles[StartPointIndex];
            model.model.obj.transform.localEulerAngles = new UnityEngine.Vector3(0f, (float)zoom, 0f);
        }

        private void OnFinish()
        {
            // If the model or its object is gone, the chain stops here and the completion callback
            // is never called.
            if (model != null && model.model != null && model.model.obj != null)
            {
                StepCount--;
                StartPointIndex++;
                NextPointIndex = StartPointIndex + 1;
                if (StepCount > 0)
                {
                    PlayMove();
                }
                else
                {
                    moveCompleteCallBack();
                }
            }
        }

        void OnDisable()
        {
            // The tween is destroyed when the object is disabled. Move adds a fresh one when the
            // field is null.
            if(tweenPosition != null)
            {
                UnityEngine.Object.Destroy(tweenPosition);
                tweenPosition = null;
            }
        }
    }
}
