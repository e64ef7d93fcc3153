/*
 * Shows world boss help: a title and three fixed sections from the HelpModel that Help.Singleton
 * returns. They are filled once at init, and the table is flagged for repositioning. Both close
 * buttons only hide the window. On each show, a call delayed by 0.1 seconds repositions the table
 * again and resets the scroll view.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.SevenDay;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Boss
{
    public class WindowBossHelp : UIWindow
    {
        private UILabel titleLabel;
        ChildHelpItem helpItem1;
        ChildHelpItem helpItem2;
        ChildHelpItem helpItem3;
        private UITable table;
        private UIScrollView scrollView;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddChildMouseClickEvent("SimpleButton_Close", OnClose);

            titleLabel = FindChildComponent<UILabel>("Label_Title");
            helpItem1 = new ChildHelpItem(FindChild("Help0"));
            helpItem2 = new ChildHelpItem(FindChild("Help1"));
            helpItem3 = new ChildHelpItem(FindChild("Help2"));
            table = FindChildComponent<UITable>("Table");
            scrollView = FindChildComponent<UIScrollView>("ScrollView");
            HelpModel help = Help.Singleton.GetHelpModel(HelpType.worldboss);
            titleLabel.text = help.title;
            // help.childs must hold at least three entries. Indexes 0–2 are read directly and a
            // shorter collection throws an index-out-of-range exception.
            helpItem1.SetData(help.childs[0]);
            helpItem2.SetData(help.childs[1]);
            helpItem3.SetData(help.childs[2]);
            table.repositionNow = true;
        }
        protected override void OnShow()
        {
            base.OnShow();

            // Runs 0.1 seconds after showing. The table is laid out again, then the scroll view
            // resets against the new content size.
            GameUtils.DelayExcute(0.1f,()=>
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
