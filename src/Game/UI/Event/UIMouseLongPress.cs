using UnityEngine;

namespace Assets.Scripts.Game.UI.Event
{
    /// <summary>
    /// Raises MouseEvent once the object has been held down for Delay seconds, then again every
    /// Interval seconds until it is released. A new component (UIView re-adds it) starts clean.
    /// </summary>
    public class UIMouseLongPress : UIMouseEvent
    {
        public enum Trigger
        {
            OnLongPress,
        }

        public Trigger trigger = Trigger.OnLongPress;
        public float Delay = 0.5f;
        public float Interval = 0.2f;

        private bool mIsPressed;
        private float mNextTime;

        void OnPress(bool isPressed)
        {
            mIsPressed = isPressed;
            mNextTime = Time.realtimeSinceStartup + Delay;
        }

        void Update()
        {
            if (mIsPressed && trigger == Trigger.OnLongPress && Time.realtimeSinceStartup >= mNextTime)
            {
                mNextTime = Time.realtimeSinceStartup + Interval;
                if (MouseEvent != null)
                {
                    MouseEvent(gameObject, null);
                }
            }
        }
    }
}
