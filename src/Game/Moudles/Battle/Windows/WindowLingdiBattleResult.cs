/*
 * Result screen for a battle whose stage comes from LingDiManager. It toggles the win and lose
 * content from BattleResult.Win. On a win only, it looks up the raid stage for
 * LingDiManager.battleStageId, then that stage's StageBox reward template, and shows that
 * template's rewards. On a loss the reward display is left as it was. Closing sets the current
 * window id before the base close.
 */
namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Template;
    using Assets.Scripts.Game.Template.Raid;
    using Assets.Scripts.Game.Template.reward;
    using System;
    using UnityEngine;

    internal class WindowLingdiBattleResult : BaseBattleWindow
    {
        private GameObject winObj;
        private GameObject loseObj;
        private DropInfosDisplay rewarDisplay;

        protected override void OnClose(object sender, EventArgs e)
        {
            WindowManager.CurrentWindow = 6201;
            base.OnClose(sender, e);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.winObj = base.FindChild("Content_Win", null);
            this.loseObj = base.FindChild("Content_Lose", null);
            UIPromoteMethodsItem item = new UIPromoteMethodsItem(base.FindChildComponent<Transform>("PromoteMethodsParent", null));
            this.rewarDisplay = new DropInfosDisplay(base.FindChild("RewardsDisplay", null), true, true, RewardStyle.Normal, 0x5c, true, false);
        }

        protected override void OnShow()
        {
            base.OnShow();
            bool win = BattleResult.Win;
            this.winObj.gameObject.SetActive(win);
            this.loseObj.gameObject.SetActive(!win);
            if (win)
            {
                this.PlayWinAni();
                // The chain is stage, then StageBox reward id, then reward template; each result
                // is used directly, so both lookups must resolve for a won stage.
                RaidStageTemplate raidStageTemplate = RaidManager.Instance.GetRaidStageTemplate(LingDiManager.Singleton.battleStageId);
                RewardTemplate rewardTemplateById = RewardManager.Instance.GetRewardTemplateById(raidStageTemplate.StageBox);
                this.rewarDisplay.ShowDrops(rewardTemplateById.Rewards);
            }
        }
    }
}
