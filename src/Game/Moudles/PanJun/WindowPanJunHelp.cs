/*
 * Help window for the panjun module. At init it fills the title and three help sections from the
 * panjun HelpModel, and both close buttons only hide the window.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.SevenDay;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class WindowPanJunHelp : UIWindow
    {
        private UILabel titleLabel;
        private ChildHelpItem helpItem1;
        private ChildHelpItem helpItem2;
        private ChildHelpItem helpItem3;
        private UITable table;
        private UIScrollView scrollView;

        public WindowPanJunHelp()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddChildMouseClickEvent("SimpleButton_Close", OnClose);
            titleLabel = this.FindChildComponent<UILabel>("Label_Title");
            helpItem1 = new ChildHelpItem(FindChild("Help0"));
            helpItem2 = new ChildHelpItem(FindChild("Help1"));
            helpItem3 = new ChildHelpItem(FindChild("Help2"));
            table = this.FindChildComponent<UITable>("Table");
            scrollView = this.FindChildComponent<UIScrollView>("ScrollView");
            // The model must have at least three children, since childs[0] to childs[2] are mapped
            // to Help0 to Help2.
            HelpModel helpModel = Help.Singleton.GetHelpModel(HelpType.panjun);
            titleLabel.text = helpModel.title;
            helpItem1.SetData(helpModel.childs[0]);
            helpItem2.SetData(helpModel.childs[1]);
            helpItem3.SetData(helpModel.childs[2]);
            // Asks the UITable to reposition its children after the section text has been filled.
            table.repositionNow = true;
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Each time the window is shown, the table is laid out again and the scroll view is
            // reset after a 0.1 second delay, in addition to the reposition requested at init.
            GameUtils.DelayExcute(0.1f, delegate
            {
                table.repositionNow = true;
                scrollView.ResetPosition();
            });
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
