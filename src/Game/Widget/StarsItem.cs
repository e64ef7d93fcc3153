using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    /// <summary>
    /// A row of stars: the children of Parent, in child order. StarCount shows the first that
    /// many stars and hides the rest.
    /// </summary>
    public class StarsItem
    {
        protected Transform[] stars;
        protected int starTotal;
        private byte mStarCount;

        public Transform Parent { get; private set; }

        public StarsItem(Transform parent)
        {
            Parent = parent;
            starTotal = parent.childCount;
            stars = new Transform[starTotal];
            for (int i = 0; i < starTotal; i++)
            {
                stars[i] = parent.GetChild(i);
            }
        }

        public virtual byte StarCount
        {
            get { return mStarCount; }
            set
            {
                mStarCount = value;
                for (int i = 0; i < starTotal; i++)
                {
                    stars[i].gameObject.SetActive(i < value);
                }
            }
        }

        /// <summary>
        /// Shows or hides the whole row.
        /// </summary>
        public void Show(bool show = true)
        {
            Parent.gameObject.SetActive(show);
        }

        public void SetActive(bool active)
        {
            Show(active);
        }
    }
}
