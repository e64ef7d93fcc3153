/*
 * Walks a rendered hero model back and forth between two points without end: one tween runs from
 * start to end, and each finish flips the facing and replays it in the other direction. Disabling
 * the component removes the tween, so the next Move builds a fresh one.
 */
using Assets.Scripts.Core.World.RenderUI;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.LingDiGongTao
{
    class HeroPartolMove:MonoBehaviour
    {
        private TweenPosition tweenPosition;
        private UIRenderModel model;

        private bool isRight=true;

        public void Move(UIRenderModel model, Vector3 startPos, Vector3 endPos, float time)
        {
            this.model = model;
            if (tweenPosition==null)
            {
                tweenPosition = gameObject.AddComponent<TweenPosition>();
            }
            // Resetting before changing from and to makes a reused tween start over at its
            // beginning.
            tweenPosition.ResetToBeginning();
            tweenPosition.from = startPos;
            tweenPosition.to = endPos;
            tweenPosition.duration = time;
            tweenPosition.style = UITweener.Style.Once;
            tweenPosition.SetOnFinished(OnFinish);
            tweenPosition.Play(true);

            isRight = true;
            model.model.obj.transform.localEulerAngles = new Vector3(0, isRight ? 90 : -90, 0);

        }

        private void OnFinish()
        {
            if (model.model.obj!=null)
            {
                isRight = !isRight;
                model.model.obj.transform.localEulerAngles = new Vector3(0, isRight ? 90 : -90, 0);
                // Play(false) runs the tween from end back to start, so the walk alternates,
                // facing +90 going out and -90 coming back.
                tweenPosition.Play(isRight);
            }
        }

        void OnDisable()
        {
            if (tweenPosition != null)
            {
                UnityEngine.Object.Destroy(tweenPosition);
                tweenPosition = null;
            }
        }
    }
}
