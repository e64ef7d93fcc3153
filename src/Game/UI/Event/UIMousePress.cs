/*
 * Passes each press or release on this object to any MouseEvent subscriber, wrapping the pressed
 * state in a PressEvent argument.
 */
using System;

namespace Assets.Scripts.Game.UI.Event
{
    public class UIMousePress : UIMouseEvent
    {
        void OnPress(bool isPress)
        {
            if (MouseEvent != null)
            {
                PressEvent para = new PressEvent();
                para.isPress = isPress;
                MouseEvent(this.gameObject, para);
            }
        }
    }
    public class PressEvent : EventArgs
    {
        public bool isPress;    // 按下还是抬起.
    }
}
