/*
 * Builds the faction war help window from the HelpModel for HelpType.factionWar. The title and the
 * first three child entries fill three fixed ChildHelpItem blocks, and the table is laid out again
 * each time the window is shown.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Moudles.SevenDay;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.UI;

namespace  Assets.Scripts.Game.Moudles.Faction.FactionWar
{
    public class WindowFactionWarHelp : UIWindow
    {
        UILabel titleLabel;
        ChildHelpItem helpItem1;
        ChildHelpItem helpItem2;
        ChildHelpItem helpItem3;
        UITable table;
        UIScrollView scrollView;

        public WindowFactionWarHelp()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.AddChildMouseClickEvent("IconButton_Close", this.OnClose);
            this.AddChildMouseClickEvent("SimpleButton_Close", this.OnClose);

            this.titleLabel = this.FindChildComponent<UILabel>("Label_Title");

            this.helpItem1 = new ChildHelpItem(this.FindChild("Help0"));
            this.helpItem2 = new ChildHelpItem(this.FindChild("Help1"));
            this.helpItem3 = new ChildHelpItem(this.FindChild("Help2"));
            this.table = this.FindChildComponent<UITable>("Table");
            this.scrollView = this.FindChildComponent<UIScrollView>("ScrollView");

            HelpModel data = Help.Singleton.GetHelpModel(HelpType.factionWar);

            this.titleLabel.text = data.title;
            // Indexes 0 to 2 are read directly, so the help model must have at least three
            // children; any further children are not shown.
            this.helpItem1.SetData(data.childs[0]);
            this.helpItem2.SetData(data.childs[1]);
            this.helpItem3.SetData(data.childs[2]);
            this.table.repositionNow = true;
        }

        protected override void OnShow()
        {
            base.OnShow();

            // 0.1 seconds after showing, the table is repositioned again and the scroll view
            // reset, so each opening begins at the scroll start with an updated layout.
            GameUtils.DelayExcute(0.1f, delegate
            {
                this.table.repositionNow = true;
                this.scrollView.ResetPosition();
            });
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }
    }
}
