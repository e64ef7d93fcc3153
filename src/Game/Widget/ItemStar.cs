/*
 * Shows a star rating with the ToggleButton children of this skin. The buttons are sorted by
 * GroupIndex. The first Star of them are selected, the following ones up to MaxStar are shown
 * unselected, and the rest are hidden. Align chooses whether counting starts from the first or the
 * last sorted button. The Star, Align and MaxStar setters refresh only when the value changes, and
 * the Width setter lays the stars out in a row and scales them to fit.
 */
using UnityEngine;
using Assets.Scripts.Game.Widget;
using System;

namespace Assets.Scripts.Game.Widget
{
    public class ItemStar : SkinAbleBehaviour
    {
        public enum StarAlign
        {
            Left = 0,
            Right
        }

        [HideInInspector]
        [SerializeField]
        private StarAlign mAlign;
        [SerializeField, HideInInspector]
        private int mStar;
        [HideInInspector, SerializeField]
        private int mMaxStar;
        private ToggleButton[] mStarts;

        protected override void InitSkin()
        {
            mStarts = gameObject.GetComponentsInChildren<ToggleButton>(true);
            System.Array.Sort<ToggleButton>(mStarts, new Comparison<ToggleButton>(SortStar));
            for (int i = 0; i < mStarts.Length; i++)
            {
                mStarts[i].mIsNeedRefresh = false;
            }
            // The second argument is how many unselected stars to show. With Star 3 and MaxStar 5
            // it is 2, so five stars are visible; with MaxStar 0 or not above Star it is 0 and
            // only the selected stars show.
            RefreshStarList(mStar, MaxStar != 0 && MaxStar > mStar ? MaxStar - mStar : 0);
        }

        private int SortStar(ToggleButton left, ToggleButton right)
        {
            // Ordering by GroupIndex rather than hierarchy order fixes the sequence used by
            // RefreshStarList and by the x positions in Width.
            return left.GroupIndex.CompareTo(right.GroupIndex);
        }

        public int Star
        {
            get { return mStar; }
            set { if (mStar != value) { mStar = value; RefreshStarList(mStar, MaxStar != 0 && MaxStar > mStar ? MaxStar - mStar : 0); } }
        }

        public StarAlign Align
        {
            get { return mAlign; }
            set { if (mAlign != value) { mAlign = value; RefreshStarList(mStar, MaxStar != 0 && MaxStar > mStar ? MaxStar - mStar : 0); } }
        }

        public int MaxStar
        {
            get { return mMaxStar; }
            set { if (mMaxStar != value) { mMaxStar = value; RefreshStarList(mStar, mMaxStar != 0 && mMaxStar > mStar ? mMaxStar - mStar : 0); } }
        }

        public override int Width
        {
            set
            {
                base.Width = value;
                // Width is split into five slots and 30 is taken as the unscaled star size: a
                // value of 150 gives 30 per star and scale 1, and 300 gives 60 and scale 2.
                float eachWidth = value / 5;
                float scale = eachWidth / 30f;

                for (int i = 0; i < mStarts.Length; i++)
                {
                    ToggleButton star = mStarts[i];
                    star.transform.localPosition = new Vector3(i * eachWidth, 0, 0);
                    star.transform.localScale = new Vector3(scale, scale, scale);
                }
            }
        }
        /// <summary>
        /// Walks the sorted buttons from the front for Left or from the back for Right. The first
        /// enabledCount visited are active and selected, the next disabledCount are active and
        /// unselected, and any beyond are deactivated. With five buttons, Right, 2 and 1: the last
        /// two are selected, the middle one is shown unselected, and the first two are hidden.
        /// </summary>
        private void RefreshStarList(int enabledCount, int disabledCount)
        {
            var staryMaxCount = enabledCount + disabledCount;
            var starIndexCount = 0;
            if (Align == StarAlign.Left)
            {
                for (int i = 0; i < mStarts.Length; ++i)
                {
                    var starButton = mStarts[i];
                    starButton.gameObject.SetActive(starIndexCount < staryMaxCount);
                    starButton.IsSelected = starIndexCount < enabledCount;
                    ++starIndexCount;
                }
            }
            else
            {
                for (int i = mStarts.Length - 1; i >= 0; --i)
                {
                    var starButton = mStarts[i];
                    starButton.gameObject.SetActive(starIndexCount < staryMaxCount);
                    starButton.IsSelected = starIndexCount < enabledCount;
                    ++starIndexCount;
                }
            }
        }
    }
}
