/*
 * Has no content logic of its own: the exit sprite and cancel button both call OnClose, which
 * hides the window. OnShow and OnDestroy only call the base implementations.
 */
using System;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Bag
{
    public class WindowItemApply : Core.World.UI.UIWindow
    {
        public WindowItemApply()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            AddChildMouseClickEvent("Sprite_Exit", OnClose);
            AddChildMouseClickEvent("SimpleButton_Cancle", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
