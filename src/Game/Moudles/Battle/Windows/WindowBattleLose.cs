/*
 * Defeat screen for raid battles. It shows the player's current level and experience with no gain,
 * zero coins and the promotion shortcuts. When the guide supplies a failure line for this stage,
 * it also shows an NPC speech bubble, which a tap on TalkBg hides. Closing routes back to the raid
 * map, the guild mission screen or mission selection, and then the base close leaves the battle.
 */
using System;
using UnityEngine;

using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Moudles.Mission;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Moudles.Guide;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    public class WindowBattleLose : BaseBattleWindow
    {
        UIExpItem expItem;
        UILabel coinLbl;
        UINPCTalk npcTalk;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            npcTalk = new UINPCTalk(FindChild("UINPCTalk"));
            expItem = new UIExpItem(this.FindChildComponent<Transform>("ExpItemParent"));
            coinLbl = this.FindChildComponent<UILabel>("CoinValue");
            new UIPromoteMethodsItem(this.FindChildComponent<Transform>("PromoteMethodsParent"));
            AddChildMouseClickEvent("TalkBg", OnCloseTalk);
            var clickContinueLbl = this.FindChildComponent<UILabel>("Label_ClickTip");

            // The localized prompt is wrapped in square brackets.
            clickContinueLbl.text = string.Format("[{0}]", Lang.GetValue(MoudleName.common, "clickContinue"));
        }

        protected override void OnShow()
        {
            base.OnShow();

            RaidConstent.BattleResultNeedData data = RaidModelLocator.Instance.BattleResultNeed;
            // Level and experience are read from the player model and fed to the bar with a gain
            // of 0, so the bar shows the current progress over 2 s.
            data.OldLevel = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL);
            data.OldExp = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_CURRENT_EXP);

            expItem.RefreshBar(0, 2f, data.OldLevel, data.OldExp);
            coinLbl.text = 0 + "";

            string npcTalkStr;
            // GuideMissionBattleFail decides from the stage id whether a line is shown, and
            // returns the line through npcTalkStr.
            if (GuideManager.Singleton.GuideMissionBattleFail(BattleResult.RaidStageTemplateId, out npcTalkStr))
            {
                npcTalk.IsActive = true;
                npcTalk.SetTalk(npcTalkStr);
            }
            else
            {
                npcTalk.IsActive = false;
            }
        }

        /// <summary>
        /// The route taken depends on the source: Minjiang and epic raids go to their map, guild missions
        /// return to the guild screen and clear the flag, and everything else goes back to the
        /// mission map with its previous data.
        /// </summary>
        protected override void OnClose(object sender, EventArgs e)
        {
            RaidTemplate raidTemplate = RaidManager.Instance.GetRaidTemplate(BattleResult.RaidTemplateId);
            // A missing raid template skips the raid-map branch and falls through to the other
            // routes.
            if (raidTemplate != null)
            {
                //明将伏影
                if (raidTemplate.RaidType == (int)RaidConstent.PveBattleType.FamousHero || raidTemplate.RaidType == (int)RaidConstent.PveBattleType.Epic)
                {
                    RaidManager.Instance.EnterMissionScene(RaidConstent.SelMapType.MingJiangRaid);
                    base.OnClose(sender, e);
                    return;
                }
            }

            // Captured before any window is shown, so mission selection reopens with the data it
            // last held.
            object windowData = WindowManager.GetWindow(WindowType.WINDOW_SELECT_MISSION).Data;

            bool isFromMission = GuildModelLocator.Singleton.isFromMission;
            if (isFromMission == true)
            {
                WindowManager.ShowWindow(WindowType.WINDOW_FACTIONMISSION);
                // Cleared after use, so the next close does not take this route unless the flag is
                // set again.
                GuildModelLocator.Singleton.isFromMission = false;
                base.OnClose(sender, e);
                return;
            }

            WindowManager.ShowWindow(WindowType.WINDOW_SELECT_MISSION, windowData);
            // Every branch ends in base.OnClose, which hides the window and so returns the game to
            // the home state.
            base.OnClose(sender, e);
        }

        private void OnCloseTalk(object sender, EventArgs e)
        {
            npcTalk.IsActive = false;
        }
    }
}
