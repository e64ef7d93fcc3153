/*
 * Fills a help window for the faction module from the help model returned for HelpType.faction.
 * The title goes to the title label, and the child entries go in order to seven fixed
 * ChildHelpItem sections. The first four entries are read without a count check. The last three
 * sections are filled only when the model has seven or more entries, and are hidden otherwise. The
 * table is flagged for reposition at init, and again after a short delay on each show, when the
 * scroll view is also reset.
 */
using System;
using UnityEngine;
using Assets.Scripts.Core.World.UI;

using Assets.Scripts.Game.Moudles.SevenDay;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.Manager;



namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionHelp : UIWindow
    {
        UILabel titleLabel;
        ChildHelpItem hallItem;
        ChildHelpItem shopItem;
        ChildHelpItem guangongItem;
        ChildHelpItem taskItem;
        ChildHelpItem raidItem;
        ChildHelpItem skillItem;
        ChildHelpItem warItem;
        UITable table;
        UIScrollView scrollView;
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.AddChildMouseClickEvent("IconButton_Close", OnHide);
            titleLabel = this.FindChildComponent<UILabel>("Label_Title");
            hallItem = new ChildHelpItem(this.FindChild("Help0_Hall"));
            shopItem = new ChildHelpItem(this.FindChild("Help1_Shop"));
            guangongItem = new ChildHelpItem(this.FindChild("Help2_GuanGong"));
            taskItem = new ChildHelpItem(this.FindChild("Help3_Task"));
            raidItem = new ChildHelpItem(this.FindChild("Help4_Raid"));
            skillItem = new ChildHelpItem(this.FindChild("Help5_Skill"));
            warItem = new ChildHelpItem(this.FindChild("Help6_War"));
            table = this.FindChildComponent<UITable>("Table");
            scrollView = this.FindChildComponent<UIScrollView>("ScrollView");

            // The help text is read once here during component setup; nothing in this window
            // reloads it on later shows.
            HelpModel helpModel = Help.Singleton.GetHelpModel(HelpType.faction);

            titleLabel.text = helpModel.title;
            hallItem.SetData(helpModel.childs[0]);
            shopItem.SetData(helpModel.childs[1]);
            guangongItem.SetData(helpModel.childs[2]);
            taskItem.SetData(helpModel.childs[3]);
            // A count above 6 means indices 4 through 6 all exist; with 5 or 6 entries those extra
            // entries are simply not displayed.
            if (helpModel.childs.Count > 6)
            {
                raidItem.SetData(helpModel.childs[4]);
                skillItem.SetData(helpModel.childs[5]);
                warItem.SetData(helpModel.childs[6]);
            }
            else
            {
                raidItem.ViewRoot.SetActive(false);
                skillItem.ViewRoot.SetActive(false);
                warItem.ViewRoot.SetActive(false);
            }

            table.repositionNow = true;
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Repeats the reposition 0.1 after showing, then calls ResetPosition so the scroll
            // view snaps back to its start on every opening.
            GameUtils.DelayExcute(0.1f, () =>
                {
                    table.repositionNow = true;
                    scrollView.ResetPosition();
                });
        }

        void OnHide(object sender, EventArgs e)
        {
            this.Hide();
        }
    }
}
