/*
 * Shows the faction raid help text in a scrollable table. At init it fills two child help items
 * from the factionMission help model and sets the title. On every show it waits 0.1 seconds, then
 * repositions the table and resets the scroll view.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.SevenDay;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionRaidHelp : UIWindow
    {
        private UILabel titleLabel;
        private ChildHelpItem helpItem1;
        private ChildHelpItem helpItem2;
        private ChildHelpItem helpItem3;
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

            // The help model must provide at least two child entries, because entries 0 and 1 are
            // read directly.
            var model = Help.Singleton.GetHelpModel(HelpType.factionMission);
            titleLabel.text = model.title;
            helpItem1.SetData(model.childs[0]);
            helpItem2.SetData(model.childs[1]);
            table.repositionNow = true;
        }

        protected override void OnShow()
        {
            base.OnShow();

            // After the delay the table is laid out again with its current content, and the scroll
            // view is returned to its start on each opening.
            GameUtils.DelayExcute(0.1f, () =>
            {
                table.repositionNow = true;
                scrollView.ResetPosition();
            });
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            this.Hide();
        }
    }
}
