/*
 * Base class for MyWrapContent pool entries: a UIView that stores its bound data and calls the
 * virtual OnData after each assignment, so subclasses can react to the new value.
 */
using Assets.Scripts.Core.World.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    public class WarpItem : UIView
    {
        private object mData;

        public int ItemIndex;

        public object Data
        {
            get { return this.mData; }
            set { this.mData = value; OnData(); }
        }

        protected virtual void OnData()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
        }
    }
}
