/*
 * Builds the guild management window: six labelled buttons that each open another window through
 * WindowManager, plus a Close control that hides this one. OnShow relies on OnInitComponents
 * having filled Btns, since it enables or disables buttons 2, 4 and 5 according to GuildRank read
 * from GuildModelLocator. Those three actions are gated twice: they are disabled on show unless
 * the rank is 1, and their click handlers check the rank again and show a green tip bubble instead
 * of opening a window.
 */
using System;
using UnityEngine;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionManage : UIWindow
    {
        UILabel titleLabel;
        SimpleButton[] Btns;

        /// <summary>
        /// Label texts in button order: entry i goes to the child SimpleButton_i and to the i-th
        /// handler bound in OnInitComponents, so reordering here means reordering both. The Lang
        /// lookups run when the window object is constructed, because these are field initializers.
        /// </summary>
        private string[] btnNames = new string[6]{
                                                Lang.GetValue(MoudleName.faction, "manifesto"),
                                                Lang.GetValue(MoudleName.faction, "factionFlag"),
                                                Lang.GetValue(MoudleName.faction, "FactionPassworld"),
                                                Lang.GetValue(MoudleName.faction, "MembersVerify"),
                                                Lang.GetValue(MoudleName.faction, "FactionNameCorrect"),
                                                Lang.GetValue(MoudleName.faction, "dissolveTitle"),
                                            };

        public WindowFactionManage()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLabel = this.FindChildComponent<UILabel>("TitleLabel");
            titleLabel.text = Lang.GetValue(MoudleName.faction, "FactionManage");

            Btns = new SimpleButton[6];

            // Children are found by the names SimpleButton_0 to SimpleButton_5, and the count 6
            // has to match btnNames and the six bindings below, or the indexing goes out of range.
            for (int i = 0; i < 6; i++)
            {
                Btns[i] = this.FindChildComponent<SimpleButton>("SimpleButton_" + i);
                Btns[i].Label = btnNames[i];
            }

            // Fixed index-to-action mapping: 0 announce in manifesto mode, 1 flag, 2 password, 3
            // members, 4 name change, 5 dissolve.
            UIView.AddMouseClickEvent(Btns[0].gameObject, OnFactionButtonHandlerManifesto);
            UIView.AddMouseClickEvent(Btns[1].gameObject, OnFactionButtonHandlerFlag);
            UIView.AddMouseClickEvent(Btns[2].gameObject, OnFactionButtonHandlerPassword);
            UIView.AddMouseClickEvent(Btns[3].gameObject, OnFactionButtonHandlerMembers);
            UIView.AddMouseClickEvent(Btns[4].gameObject, OnFactionButtonHandlerNameCorrect);
            UIView.AddMouseClickEvent(Btns[5].gameObject, OnFactionButtonHandlerDissolve);

            AddChildMouseClickEvent("Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Checked on every show, so a rank change between openings is picked up. Buttons 0, 1
            // and 3 are not touched here. Any rank other than 1, for example 2, disables buttons
            // 2, 4 and 5.
            if (Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.GuildRank == 1)
            {
                Btns[2].isEnabled = true;
                Btns[4].isEnabled = true;
                Btns[5].isEnabled = true;
            }
            else
            {
                Btns[2].isEnabled = false;
                Btns[4].isEnabled = false;
                Btns[5].isEnabled = false;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

        }

        private void OnFactionButtonHandlerManifesto(object sender, EventArgs e)
        {
            // Opens the announce window type with FactionWindowType.manifesto passed as its window
            // argument.
            WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTION_ANNOUNCE, FactionWindowType.manifesto);
        }

        private void OnFactionButtonHandlerFlag(object sender, EventArgs e)
        {
            WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTION_FLAG);
        }

        private void OnFactionButtonHandlerPassword(object sender, EventArgs e)
        {
            // The rank is checked again at click time. For any rank other than 1, a green tip with
            // the leaderPassword text appears and no window opens.
            if (Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.GuildRank == 1)
            {
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTION_PASSWORD);
            }
            else
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "leaderPassword"), null, CSS.Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
            }
        }

        private void OnFactionButtonHandlerMembers(object sender, EventArgs e)
        {
            // Passes the integer 1 as the window argument.
            WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTION_MEMBERS, 1);

        }

        private void OnFactionButtonHandlerNameCorrect(object sender, EventArgs e)
        {
            // Same click-time gate as the password button, with the leaderCorrectName tip text.
            if (Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.GuildRank == 1)
            {
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTION_C0RRECTNAME);
            }
            else
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "leaderCorrectName"), null, CSS.Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
            }
        }

        private void OnFactionButtonHandlerDissolve(object sender, EventArgs e)
        {
            // Same click-time gate, with the leaderDissolve tip text.
            if (Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.GuildRank == 1)
            {
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTION_DISSOLVE);
            }
            else
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "leaderDissolve"), null, CSS.Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }

}
