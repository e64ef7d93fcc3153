/*
 * Passes press, drag and scroll events from this object on to a UIScrollView, while clamping drags
 * to a vertical range set with SetRange. The target is either assigned in the Inspector or found
 * among the parents. mAutoFind records that it came from the parents, so it can be looked up again
 * after a press ends. Start marks the component as started so later OnEnable calls redo the
 * lookup.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    public class MyDragScrollView : MonoBehaviour
    {
        public UIScrollView scrollView;

        [SerializeField, HideInInspector]
        private UIScrollView draggablePanel;

        Transform mTrans;
        UIScrollView mScroll;
        bool mAutoFind;
        bool mStarted;
        float minRange;
        float maxRange;

        void OnEnable()
        {
            mTrans = transform;
            // Moves a value from the older serialized field into scrollView once, then clears the
            // old field.
            if (scrollView == null && draggablePanel != null) { scrollView = draggablePanel; draggablePanel = null; }            

            if (mStarted)
            {
                if (mAutoFind || mScroll == null) FindScrollView();
            }
        }
        public void SetRange(int min, int max)
        {
            minRange = min;
            maxRange = max;
        }
        void Start() { mStarted = true; FindScrollView(); }

        void FindScrollView()
        {
            UIScrollView sv = NGUITools.FindInParents<UIScrollView>(mTrans);

            // An unassigned target, or an automatically found one that no longer matches the
            // nearest parent, is replaced by the parent scroll view.
            if (scrollView == null || (mAutoFind && sv != scrollView))
            {
                scrollView = sv;
                mAutoFind = true;
            }
            else if (scrollView == sv)
            {
                mAutoFind = true;
            }

            mScroll = scrollView;
        }
        void OnPress(bool pressed)
        {
            if (mAutoFind && mScroll != scrollView)
            {
                mScroll = scrollView;
                mAutoFind = false;
            }
            if (scrollView && enabled && NGUITools.GetActive(gameObject))
            {
                scrollView.Press(pressed);

                // After release, an automatically found target is looked up again so that a
                // reparented item follows its new scroll view.
                if (!pressed && mAutoFind)
                {
                    scrollView = NGUITools.FindInParents<UIScrollView>(mTrans);
                    mScroll = scrollView;
                }
            }
        }

        /// <summary>
        /// If the scroll view's y plus this delta would pass maxRange or minRange, the view is
        /// pinned at that bound and the drag is not passed on; with range 0 to 500, y 480 and delta
        /// 30, y is set to 500. Until SetRange is called both bounds are 0, so from y 0 any nonzero
        /// delta pins the view at 0.
        /// </summary>
        void OnDrag(Vector2 delta)
        {
            var startPos= scrollView.transform.localPosition;
            if (scrollView.transform.localPosition.y + delta.y > maxRange)
            {
                scrollView.transform.localPosition = new Vector3(startPos.x, maxRange, startPos.z);
                return;
            }
            if (scrollView.transform.localPosition.y + delta.y < minRange)
            {
                scrollView.transform.localPosition = new Vector3(startPos.x, minRange, startPos.z);
                return;
            }
            if (scrollView && NGUITools.GetActive(this)) scrollView.Drag();
        }

        void OnScroll(float delta)
        {
            if (scrollView && NGUITools.GetActive(this)) scrollView.Scroll(delta);
        }
    }
}
