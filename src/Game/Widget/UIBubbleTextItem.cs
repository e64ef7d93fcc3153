/*
 * Floating text bubble: the constructor loads a prefab under the given parent and places it at the
 * centre of the UI camera's view, and StartPop, optionally after a delay, moves it up 150 units
 * while scaling to 1.2 over 1.2 seconds. When the move finishes the label is hidden and
 * OnPopFinished receives the item; StartPop can run again because ShowPop first resets position
 * and scale.
 */
using System.Collections;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    public class UIBubbleTextItem : UIView
    {
        private const float ShowTime = 1.2f;

        private const float Scaler = 1.2f;

        private const float BubbleDistance = 150;

        private UILabel contentLbl;

        /// <summary>
        /// Shared by all bubbles and computed once, in the local space of the first bubble's
        /// parent; later bubbles reuse it whatever their parent.
        /// </summary>
        private static Vector3 cachedPos;

        private readonly Vector3 startScreenPos = new Vector3(0.5f, 0.5f);

        public delegate void PopFinished(UIBubbleTextItem item);

        public PopFinished OnPopFinished;

        static bool isCachedPos = false;

        public UIBubbleTextItem(Transform parent, string text)
        {
            Load("Common/UIBubbleItem", delegate(GameObject o)
            {
                GameUtils.MoveToParent(parent, o.transform);

                contentLbl = FindChildComponent<UILabel>("Text");

                if (!isCachedPos)
                {
                    Camera camera = LayerManager.Instance.UICamera;
                    Vector3 startPos = camera.ViewportToWorldPoint(startScreenPos);

                    cachedPos = parent.InverseTransformPoint(startPos);

                    isCachedPos = true;
                }

                ViewRoot.transform.localPosition = cachedPos;

                contentLbl.text = text;
            }
            );
        }

        public void StartPop(string text, float delay = 0)
        {
            contentLbl.overflowMethod = UILabel.Overflow.ResizeFreely;

            // Text with NGUI's [-] colour-end tag keeps its own markup colours over a white base;
            // other text gets the green tip style.
            if (text.Contains("[-]"))
            {
                contentLbl.color = Color.white;
            }
            else
            {
                StyleManager.Singleton.ResetLabelStyle(CSS.Styles.STYLE_GREEN_TIP_Label, contentLbl);
            }

            contentLbl.text = text;

            // A zero delay pops at once; otherwise the label stays hidden until DelayPop's wait
            // ends.
            if (Mathf.Approximately(delay, 0))
            {
                this.ShowPop();
            }
            else
            {
                StartCoroutine(DelayPop(delay));
            }
        }

        private IEnumerator DelayPop(float delay)
        {
            contentLbl.enabled = false;

            yield return new WaitForSeconds(delay);

            this.ShowPop();
        }

        private void ShowPop()
        {
            Reset();

            TweenPosition tp = TweenPosition.Begin(this.ViewRoot, ShowTime,
                cachedPos + Vector3.up * BubbleDistance);

            TweenScale.Begin(ViewRoot, ShowTime, Scaler * Vector3.one);

            // Added as a one-shot callback; OnFinish also clears the list so no earlier handler
            // survives into the next pop.
            EventDelegate.Add(tp.onFinished, OnFinish, true);
        }

        private void Reset()
        {
            this.ViewRoot.transform.localPosition = cachedPos;
            this.ViewRoot.transform.localScale = Vector3.one;

            contentLbl.enabled = true;
        }

        private void OnFinish()
        {
            contentLbl.enabled = false;

            TweenPosition tp = ViewRoot.GetComponent<TweenPosition>();
            tp.onFinished.Clear();

            if (OnPopFinished != null)
            {
                OnPopFinished(this);
            }
        }
    }
}
