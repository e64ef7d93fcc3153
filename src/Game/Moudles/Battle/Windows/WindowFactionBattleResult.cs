/*
 * Shows the result panel after a guild raid battle. On show, it takes the contribution values from
 * the template of the last fought stage and fills the drop list from the guild model. It then lays
 * out either the damage block alone or the damage and kill blocks side by side, depending on
 * whether the player made the kill. On close it opens map selection when the current raid differs
 * from the last fought raid, and mission selection otherwise. OnInitComponents must have run
 * before OnShow, since OnShow uses the labels and transforms it looks up.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Battle.Windows {
    public class WindowFactionBattleResult : BaseBattleWindow {
        private UILabel damageLbl;
        private UILabel killLbl;
        private DropInfosDisplay dropInfosDisplay;
        private RaidConstent.BattleResultNeedData battleResultData;
        private Transform damageTransform;
        private Transform killTransform;

        private UILabel DropTipLabel;
        private UILabel FightTipLabel;
        private UILabel FightTitle;
        private UILabel KillTitle;

        /// <summary>
        /// Position for the damage block when the kill block is hidden: x = -150 lies midway
        /// between the two tList slots at -300 and 0, so the single block is centred.
        /// </summary>
        private Vector3 onePos = new Vector3(-150, -74, 0f);
        /// <summary>
        /// Two-slot layout used when both blocks are visible: index 0 holds the damage block and
        /// index 1 holds the kill block.
        /// </summary>
        private List<Vector3> tList = new List<Vector3>(){
                                                      new Vector3(-300, -74, 0f),
                                                      new Vector3(0, -74, 0f),
                                                  };


        public WindowFactionBattleResult() {
        }

        protected override void OnInitComponents() {
            base.OnInitComponents();
            DropTipLabel = FindChildComponent<UILabel>("DropTipLabel");
            DropTipLabel.text = Lang.GetValue(MoudleName.factionraid, "DropTipLabel");
            FightTipLabel = FindChildComponent<UILabel>("FightTipLabel");
            FightTipLabel.text = Lang.GetValue(MoudleName.factionraid, "FightTipLabel");
            FightTitle = FindChildComponent<UILabel>("FightTitle");
            FightTitle.text = Lang.GetValue(MoudleName.factionraid, "FightTitle");
            KillTitle = FindChildComponent<UILabel>("KillTitle");
            KillTitle.text = Lang.GetValue(MoudleName.factionraid, "KillTitle");
            damageLbl = FindChildComponent<UILabel>("DamageValue");
            killLbl = FindChildComponent<UILabel>("KillValue");
            damageTransform = FindChildComponent<Transform>("Damage");
            killTransform = FindChildComponent<Transform>("Kill");
            dropInfosDisplay = new DropInfosDisplay(FindChild("Rewards").gameObject, style: RewardStyle.Normal);
        }

        protected override void OnShow() {
            base.OnShow();
            PlayWinAni();
            var from = GuildModelLocator.Singleton.FactionDropInfoDatas;
            // The numbers shown come from the stage template's fixed contribution values, looked
            // up by lastStageId, not from anything measured in the battle itself.
            var raidStageTemplate = RaidManager.Instance.GetRaidStageTemplate(GuildModelLocator.Singleton.lastStageId);
            damageLbl.text = raidStageTemplate.BattleAddGuildContribution.ToString();

            var list = from;
            // When the guild model has no drop data, the display is left with whatever Data it
            // held before.
            if (list != null)
                dropInfosDisplay.Data = list;

            // For a killer, both blocks are placed in the two slots and the kill contribution is
            // filled in; otherwise the kill block is hidden and the damage block moves to the
            // centre.
            if (GuildModelLocator.Singleton.isKiller) {
                killTransform.gameObject.SetActive(true);
                killTransform.transform.localPosition = tList[1];
                damageTransform.transform.localPosition = tList[0];
                killLbl.text = raidStageTemplate.KillAddGuildContribution.ToString();
            } else {
                killTransform.gameObject.SetActive(false);
                damageTransform.localPosition = onePos;
            }
        }

        protected override void OnClose(object sender, EventArgs e) {
            base.OnClose(sender, e);
            var cur = GuildModelLocator.Singleton.currentRaidId;
            var last = GuildModelLocator.Singleton.lastRaidId;
            // A changed raid id means the last raid is no longer current, so the player goes back
            // to map selection; if it is unchanged, they return to mission selection within the
            // same raid.
            if (cur != last) {
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTION_SELECT_MAP);
            }
            else {
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTION_SElECT_MISSION);
            }
        }
    }
}
