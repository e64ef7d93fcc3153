/*
 * Drag-and-drop item for hero slots that reports drag start, drag end and drops through Action
 * callbacks. When cloneOnDrag is set, StartDragging drags a copy instead of the original. The
 * clone gets the original's transform, default button colour and start and end callbacks, becomes
 * the touch's dragged object, and raises the start callback itself. In clone mode,
 * OnDragDropRelease then ends the drag explicitly.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Formation
{
    public class DragHeroItem : UIDragDropItem
    {
        public int index;

        public Action OnDragStartCallBack;
        public Action OnDragEndCallBack;
        public Action<GameObject> OnDropCallBack;

        protected override void OnDragDropStart()
        {
            base.OnDragDropStart();

            if (OnDragStartCallBack != null)
            {
                OnDragStartCallBack();
            }
        }

        protected override void OnDragDropEnd()
        {
            base.OnDragDropEnd();

            if (OnDragEndCallBack != null)
            {
                OnDragEndCallBack();
            }
        }

        /// <summary>
        /// NGUI sends an OnDrop message by name when something is dropped on this object; this
        /// forwards the dropped object to OnDropCallBack.
        /// </summary>
        private void OnDrop(GameObject go)
        {
            if (OnDropCallBack != null)
            {
                OnDropCallBack(go);
            }
        }

        protected override void StartDragging()
        {
            if (!mDragging)
            {
                if (cloneOnDrag)
                {
                    GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
                    clone.transform.localPosition = transform.localPosition;
                    clone.transform.localRotation = transform.localRotation;
                    clone.transform.localScale = transform.localScale;

                    // Copies the original's default colour to the clone, so both start from the
                    // same button colour.
                    UIButtonColor buttonColor = clone.GetComponent<UIButtonColor>();
                    if (buttonColor != null)
                    {
                        buttonColor.defaultColor = GetComponent<UIButtonColor>().defaultColor;
                    }

                    // Pointing the current touch at the clone routes the following drag events to
                    // the clone instead of the original.
                    UICamera.currentTouch.dragged = clone;
                    DragHeroItem drag = clone.GetComponent<DragHeroItem>();
                    drag.mDragging = true;
                    drag.Start();
                    // Only the start and end callbacks are copied to the clone; OnDropCallBack
                    // stays on the original.
                    drag.OnDragStartCallBack = OnDragStartCallBack;
                    drag.OnDragEndCallBack = OnDragEndCallBack;
                    drag.OnDragDropStart();
                }
                else
                {
                    mDragging = true;
                    OnDragDropStart();
                }
            }
        }

        protected override void OnDragDropRelease(GameObject surface)
        {
            base.OnDragDropRelease(surface);

            // In clone mode, the drag-end callback is raised from here on release.
            if (cloneOnDrag)
            {
                OnDragDropEnd();
            }
        }
    }
}
