/*
 * Shows the arena help window, whose exit sprite switches to another window.
 */
namespace Assets.Scripts.Game.Moudles.Arena
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using System;
    using System.Runtime.CompilerServices;

    public class WindowArenaHelp : UIWindow
    {
        public WindowArenaHelp()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            base.AddChildMouseClickEvent("Sprite_Exit", new EventHandler<EventArgs>(this.OnClose));
        }

        /// <summary>
        /// Closes by setting CurrentWindow to a fixed window id rather than hiding this window.
        /// </summary>
        private void OnClose(object sender, EventArgs e)
        {
            WindowManager.CurrentWindow = 0x1645;
        }
    }
}
