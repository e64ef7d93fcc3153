/*
 * Shows the spread help text. On setup it fills the title and three sections from the spread
 * HelpModel, and on each show it lays the table out again after a short delay.
 */
namespace Assets.Scripts.Game.Moudles.Activitys
{
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Moudles.SevenDay;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using UnityEngine;

    internal class WindowSpreadHelp : UIWindow
    {
        private UILabel titleLabel;
        private ChildHelpItem rewardItem;
        private ChildHelpItem scoreItem;
        private ChildHelpItem relateItem;
        private UITable table;
        private UIScrollView scrollView;
        public WindowSpreadHelp()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            base.AddChildMouseClickEvent("IconButton_Close", new EventHandler<EventArgs>(this.OnHide));
            this.titleLabel = base.FindChildComponent<UILabel>("Label_Title");
            this.rewardItem = new ChildHelpItem(FindChild("Help0_Reward"));
            this.scoreItem = new ChildHelpItem(FindChild("Help1_Socre"));
            this.relateItem = new ChildHelpItem(FindChild("Help2_Relation"));
            this.table = base.FindChildComponent<UITable>("Table");
            this.scrollView = base.FindChildComponent<UIScrollView>("ScrollView");
            HelpModel helpModel = Help.Singleton.GetHelpModel(HelpType.spread);
            this.titleLabel.text = helpModel.title;
            // The model must hold at least three children, which map in order to the Help0, Help1
            // and Help2 sections.
            this.rewardItem.SetData(helpModel.childs[0]);
            this.scoreItem.SetData(helpModel.childs[1]);
            this.relateItem.SetData(helpModel.childs[2]);
            this.table.repositionNow = true;
        }

        private void OnHide(object sender, EventArgs e)
        {
            this.Hide();
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Repositioning the table 0.1 seconds after show and then resetting the scroll view
            // lays out the sections again and returns the view to its start each time the window
            // opens.
            GameUtils.DelayExcute(0.1f, delegate {
                this.table.repositionNow = true;
                this.scrollView.ResetPosition();
            });
        }
    }
}
