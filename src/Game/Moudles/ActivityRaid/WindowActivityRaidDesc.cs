/*
 * Shows the description text passed as window data, with a close button.
 */
using Assets.Scripts.Core.World.UI;
using System;

namespace Assets.Scripts.Game.Moudles.ActivityRaid
{
    public class WindowActivityRaidDesc : UIWindow
    {
        private UILabel descLbl;

        public WindowActivityRaidDesc()
            : base()
        { }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            descLbl = this.FindChildComponent<UILabel>("Desc");

            AddChildMouseClickEvent("Close", OnClose);
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void OnData()
        {
            base.OnData();
            if (Data != null)
            {
                // Non-string data gives null from the as cast, and that null is assigned to the
                // label.
                descLbl.text = Data as string;
            }
        }
    }
}
