using System;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    /// <summary>
    /// One choice among the child SelectBoxes (in child order): ticking a box unticks the others,
    /// and the ticked box cannot be unticked by a click.
    /// </summary>
    public class SelectMenu : MonoBehaviour
    {
        public event Action OnChange;

        private SelectBox[] mBoxes;
        private int mSelectIndex = -1;

        private SelectBox[] Boxes
        {
            get
            {
                if (mBoxes == null)
                {
                    mBoxes = GetComponentsInChildren<SelectBox>(true);
                    for (int i = 0; i < mBoxes.Length; i++)
                    {
                        int index = i;
                        mBoxes[i].OnChange = (state) => OnBoxChange(index);
                    }
                }
                return mBoxes;
            }
        }

        /// <summary>
        /// Every set ticks that box, unticks the rest and raises OnChange, even when the index is
        /// already selected.
        /// </summary>
        public int SelectIndex
        {
            get { return mSelectIndex; }
            set
            {
                SelectBox[] boxes = Boxes;
                mSelectIndex = value;
                for (int i = 0; i < boxes.Length; i++)
                {
                    boxes[i].IsSelect = i == value;
                }
                if (OnChange != null)
                {
                    OnChange();
                }
            }
        }

        private void OnBoxChange(int index)
        {
            if (index == mSelectIndex)
            {
                Boxes[index].IsSelect = true;
                return;
            }
            SelectIndex = index;
        }
    }
}
