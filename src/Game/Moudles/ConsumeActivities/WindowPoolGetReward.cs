/*
 * Shows how much gold was taken from a bonus pool, formatted through the localized "goldNum" text.
 * The amount comes from the window's Data when it is shown. The close icon and the close button
 * share one handler that hides the window.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class WindowPoolGetReward : UIWindow
    {
        private UILabel titleLabel = null;

        private UILabel totalGoldLabel;

        private UILabel tipLabel = null;

        public WindowPoolGetReward()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.titleLabel = this.FindChildComponent<UILabel>("Label_Title");
            this.titleLabel.text = Lang.GetValue(MoudleName.rotaryTable, "bonusPoolGet");

            this.totalGoldLabel = this.FindChildComponent<UILabel>("Label_TotalGold"); ;

            this.tipLabel = this.FindChildComponent<UILabel>("Label_Tip"); ;
            this.tipLabel.text = Lang.GetValue(MoudleName.rotaryTable, "bonusPoolGetTip");

            // Both close controls are bound to the same OnClose.
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            UIView.AddMouseClickEvent(FindChild("SimpleButton_Close"), OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Without Data the gold label keeps its previous text.
            if (Data==null)
            {
                return;
            }

            // Data is unboxed as an int, e.g. 500 fills the goldNum text with 500.
            int goldNum= (int) Data;

            this.totalGoldLabel.text = Lang.GetValue(MoudleName.rotaryTable, "goldNum", goldNum);
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

    }
}
