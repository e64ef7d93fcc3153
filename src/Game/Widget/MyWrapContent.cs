/*
 * Extends NGUI's UIWrapContent so that items grow as they near the panel center and the centered
 * one becomes the selection. SetData fills a reusable pool of WarpItem views from a data list,
 * lays them out by itemSize along the scroll direction and resets the panel; OnMove then rescales
 * the children. A UICenterOnChild on the same object reports which child is centered, which sets
 * SelectIndex and fires OnSelect. Setting SelectIndex springs the panel by the index difference,
 * and recentering in SetData happens only after Start has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    public class MyWrapContent : UIWrapContent
    {
        public List<WarpItem> itemList = new List<WarpItem>();

        /// <summary>
        /// Scale of an item exactly at the panel center; it drops by 1 for each itemSize of
        /// distance and never goes below 1.
        /// </summary>
        public float MaxSizeRate = 1.5f;

        public Action OnSelect;

        private int _selectIndex = 0;

        private UICenterOnChild centerOnChild;
        private bool isFirstMove = true;

        private UIScrollView _scrollView;
        private UIScrollView scrollView
        {
            get
            {
                if (_scrollView == null)
                {
                    _scrollView = this.GetComponentInParent<UIScrollView>();
                }
                return _scrollView;
            }
        }

        private Vector2 mStartPanelPos = Vector2.zero;
        private Vector2 mStartClipOffset = Vector2.zero;

        protected override void Start()
        {
            centerOnChild = this.GetComponent<UICenterOnChild>();
            // Requires a UICenterOnChild on the same GameObject.
            centerOnChild.onCenter = new UICenterOnChild.OnCenterCallback(OnCenter);
        }

        /// <summary>
        /// 允许缩放
        /// </summary>
        protected override void OnMove(UIPanel panel)
        {
            base.OnMove(panel);
            // Converts the panel's world corners into this transform's local space so that child
            // positions can be compared with the panel center.
            Vector3[] corners = panel.worldCorners;

            for (int i = 0; i < 4; ++i)
            {
                Vector3 v = corners[i];
                v = transform.InverseTransformPoint(v);
                corners[i] = v;
            }

            Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
            for (int i = 0; i < this.transform.childCount; i++)
            {
                Transform item = this.transform.GetChild(i);
                float distance = Mathf.Abs(item.localPosition.x - center.x);
                // With MaxSizeRate 1.5 and itemSize 100, a child 20 units from the center gets 1.5
                // - 0.2 = 1.3, and one 50 or more away stays at 1.
                float scale = Mathf.Clamp(MaxSizeRate - distance / itemSize, 1f, MaxSizeRate);
                // The two-argument Vector3 leaves z scale at 0.
                item.localScale = new Vector3(scale, scale);
            }
        }

        private void OnCenter(GameObject centeredObject)
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                Transform item = this.transform.GetChild(i);
                // _selectIndex becomes the centered child's sibling index under this transform.
                if (centeredObject.transform == item)
                {
                    _selectIndex = i;
                    break;
                }
            }
            if (OnSelect != null)
            {
                OnSelect();
            }
        }

        public void SetData<T, T1>(List<T> datas) where T1 : WarpItem, new()
        {
            scrollView.panel.onClipMove = null;
            scrollView.ResetPosition();
            int index = 0;
            // count is the pool size before this call; items created in the loop are appended
            // after it.
            int count = itemList.Count;

            foreach (T data in datas)
            {
                WarpItem t;
                //如果当前数据比buffer多,需要创建多出来的部分
                if (count <= index)
                {
                    // New pool items are created only when the data outnumbers them, and each is
                    // named by its index.
                    t = (WarpItem)Activator.CreateInstance<T1>();
                    t.Show(transform);
                    itemList.Add(t);
                    t.ViewRoot.name = index.ToString();
                }
                else
                {
                    //重置显示状态
                    t = itemList[index];
                    t.IsActive = true;
                }
                t.Data = data;

                //根据布局改变位置
                if (scrollView.movement == UIScrollView.Movement.Horizontal)
                {
                    // With itemSize 100 the third item is placed at x 200 when horizontal, or at y
                    // -200 when vertical.
                    t.LocalPostion = new Vector3(index * itemSize, 0, 0);
                }
                else
                {
                    t.LocalPostion = new Vector3(0, -index * itemSize, 0);
                }
                index++;
            }

            //对当前index之后的buffer处于隐藏状态
            for (; index < count; index++)
            {
                itemList[index].IsActive = false;
            }

            //移动至第一个超出边界的地方,首个边界不采用此处运算,否则在单列中滑动时会有抖动
            if (isFirstMove)
            {
                isFirstMove = false;
                mStartClipOffset = scrollView.panel.clipOffset;
                mStartPanelPos = scrollView.panel.transform.localPosition;
            }
            else
            {
                scrollView.panel.transform.localPosition = mStartPanelPos;
                scrollView.panel.clipOffset = mStartClipOffset;
            }

            // Inherited UIWrapContent step that orders the children by their position along the
            // scroll axis before they are scaled.
            SortBasedOnScrollMovement();

            // Applies center scaling once right away, because the clip-move callback is still
            // detached at this point.
            OnMove(scrollView.panel);

            if (centerOnChild != null)
            {
                centerOnChild.Recenter();
            }

            //刷新内部数据时采用重置位置和更新数据,需要关闭动态移动事件,防止反复刷新数据造成混乱
            scrollView.panel.onClipMove = OnMove;
        }

        public int SelectIndex
        {
            set
            {
                if (scrollView != null)
                {
                    // Going from index 1 to 3 with itemSize 100 springs a horizontal panel 200 to
                    // the left or a vertical one 200 up, at strength 30. The setter does not write
                    // _selectIndex; it changes only when OnCenter reports the new center.
                    int offset = value - _selectIndex;
                    Vector3 baseVector = Vector3.zero;
                    if (scrollView.movement == UIScrollView.Movement.Horizontal)
                    {
                        baseVector = new Vector3(-offset * itemSize, 0, 0);
                    }
                    else
                    {
                        baseVector = new Vector3(0, offset * itemSize, 0);
                    }
                    SpringPanel sp = SpringPanel.Begin(scrollView.gameObject, scrollView.panel.transform.localPosition + baseVector, 30f);
                }
            }
            get { return _selectIndex; }
        }
    }
}
