using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    /// <summary>
    /// Base for widgets that look up their parts among their children. InitSkin runs once, on
    /// Awake or on the first CheckInit, whichever comes first, so setters work on an object that
    /// has not been active yet.
    /// </summary>
    public class SkinAbleBehaviour : MonoBehaviour
    {
        private bool mIsInit;
        private int mWidth;

        protected virtual void Awake()
        {
            CheckInit();
        }

        protected void CheckInit()
        {
            if (!mIsInit)
            {
                mIsInit = true;
                InitSkin();
            }
        }

        protected virtual void InitSkin()
        {
        }

        /// <summary>
        /// Only stored here; subclasses lay their parts out from it.
        /// </summary>
        public virtual int Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }
    }
}
