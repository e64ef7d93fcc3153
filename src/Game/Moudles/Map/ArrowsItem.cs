/*
 * Controls a pair of previous and next arrows for a paged view, keeping a current index and a
 * total count. Clicks change the index by one, update which arrows are usable and then report the
 * direction through OnArrow. RefreshArrows sets the index from outside, optionally with a new
 * total. Gray mode enables or disables the arrows' BtnColorGrayControl, while Hide mode shows or
 * hides the arrow objects.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Map
{
    public class ArrowsItem : UIView
    {
        #region 变量
        public enum ArrowType
        {
            Gray = 0,
            Hide,
        }

        /// <summary>
        /// Fetched only in Gray mode; in Hide mode they stay null and are never used.
        /// </summary>
        private BtnColorGrayControl pre;
        private BtnColorGrayControl next;
        private GameObject preObj;
        private GameObject nextObj;
        private int curIndex;
        /// <summary>
        /// Starts at 0 until RefreshArrows(cur, total) sets it; with 0 the next arrow is always
        /// off.
        /// </summary>
        private int totalCount;

        private readonly ArrowType arrowType;
        public delegate void ArrowDel(bool isNext);
        /// <summary>
        /// Called after the arrow state is updated, with true for next and false for previous.
        /// </summary>
        public ArrowDel OnArrow;
        #endregion

        public ArrowsItem(GameObject go, ArrowType arrowType = ArrowType.Gray)
        {
            this.arrowType = arrowType;
            ViewRoot = go;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            preObj = FindChild("Pre");
            nextObj = FindChild("Next");
            AddMouseClickEvent(preObj, OnPre);
            AddMouseClickEvent(nextObj, OnNext);
            if (arrowType == ArrowType.Gray)
            {
                pre = preObj.GetComponent<BtnColorGrayControl>();
                next = nextObj.GetComponent<BtnColorGrayControl>();
            }
        }

        /// <summary>
        /// The index is increased before the state check and the callback, so OnArrow sees the
        /// arrows already updated.
        /// </summary>
        private void OnNext(object sender, EventArgs e)
        {
            curIndex++;
            CheckStates();
            if (OnArrow != null)
            {
                OnArrow(true);
            }
        }

        private void OnPre(object sender, EventArgs e)
        {
            curIndex--;
            CheckStates();
            if (OnArrow != null)
            {
                OnArrow(false);
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void RefreshArrows(int cur)
        {
            // Keeps the total from the last two-argument call.
            curIndex = cur;
            CheckStates();
        }

        public void RefreshArrows(int cur, int total)
        {
            totalCount = total;
            RefreshArrows(cur);
        }

        /// <summary>
        /// Previous is usable when curIndex is above 0, and next when curIndex is below totalCount
        /// - 1; with a total of 3, index 0 enables only next and index 2 enables only previous.
        /// </summary>
        private void CheckStates()
        {
            if (arrowType == ArrowType.Gray)
            {
                pre.IsEnabled = curIndex > 0;
                next.IsEnabled = curIndex < (totalCount - 1);
            }
            else if (arrowType == ArrowType.Hide)
            {
                preObj.SetActive(curIndex > 0);
                nextObj.SetActive(curIndex < (totalCount - 1));
            }
        }
    }
}
