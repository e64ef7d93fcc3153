using System;
using UnityEngine;

namespace Assets.Scripts.Game.UI
{
    /// <summary>
    /// A check box. A click on its object (which holds the collider) flips IsSelect and then calls
    /// OnChange with 1 when ticked, 0 when not; setting IsSelect from code calls nothing. Mark is
    /// the tick, shown while selected.
    /// </summary>
    public class SelectBox : MonoBehaviour
    {
        public GameObject Mark;

        public Action<int> OnChange;

        private bool mIsSelect;

        public bool IsSelect
        {
            get { return mIsSelect; }
            set
            {
                mIsSelect = value;
                if (Mark != null)
                {
                    Mark.SetActive(value);
                }
            }
        }

        void OnClick()
        {
            IsSelect = !IsSelect;
            if (OnChange != null)
            {
                OnChange(IsSelect ? 1 : 0);
            }
        }
    }
}
