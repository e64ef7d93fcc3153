/*
 * Shows a help window for faction skills, filled once at init from the factionTech help model. The
 * title and the first two child entries go into two fixed help items inside a table within a
 * scroll view.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Moudles.SevenDay;
using Assets.Scripts.Game.UI;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionSkillHelp : UIWindow
    {
        private UILabel titleLabel;
        private ChildHelpItem helpItem1;
        private ChildHelpItem helpItem2;

        private UITable table;
        private UIScrollView scrollView;

        public WindowFactionSkillHelp()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddChildMouseClickEvent("SimpleButton_Close", OnClose);

            titleLabel = FindChildComponent<UILabel>("Label_Title");

            helpItem1 = new ChildHelpItem(FindChild("Help0"));
            helpItem2 = new ChildHelpItem(FindChild("Help1"));

            table = FindChildComponent<UITable>("Table");
            scrollView = FindChildComponent<UIScrollView>("ScrollView");

            HelpModel factionSkill = Help.Singleton.GetHelpModel(HelpType.factionTech);
			titleLabel.text = factionSkill.title;
            // Exactly the first two child entries are shown, so the model needs at least two.
            helpItem1.SetData(factionSkill.childs[0]);
            helpItem2.SetData(factionSkill.childs[1]);

            table.repositionNow = true;
        }

        protected override void OnShow()
        {
            base.OnShow();
            // A tenth of a second after each show, the table is repositioned again and the scroll
            // view reset, so the list starts from its top.
            GameUtils.DelayExcute(0.1f, () =>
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
