/*
 * Faction war result screen. On show it toggles the win or lose content from BattleResult.Win and
 * plays the win animation only on a win. It fills the resource and honor labels from
 * GuildModelLocator whether the battle was won or lost. Closing sets the current window id and
 * toggles the faction war view before the base close runs.
 */
namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Message.ModelLocator;
    using System;
    using UnityEngine;

    public class WindowFactionWarBattleResult : BaseBattleWindow
    {
        private GameObject winObj;
        private GameObject loseObj;
        private UILabel resourcePrizeValue;
        private UILabel honorRewardValue;

        public WindowFactionWarBattleResult()
        {
        }

        protected override void OnClose(object sender, EventArgs e)
        {
            // The current window id is set first, so it is already in place when ToggleView runs.
            WindowManager.CurrentWindow = 6706;
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTIONWAR, null);
            base.OnClose(sender, e);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.winObj = base.FindChild("Content_Win", null);
            this.loseObj = base.FindChild("Content_Lose", null);
            this.resourcePrizeValue = base.FindChildComponent<UILabel>("ResorcePrizeValue", null);
            this.honorRewardValue = base.FindChildComponent<UILabel>("HonorRewardValue", null);
            UIPromoteMethodsItem item = new UIPromoteMethodsItem(base.FindChildComponent<Transform>("PromoteMethodsParent", null));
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
            }
            // Rewards are written on a loss as well, so the lose content shows whatever values the
            // model holds.
            this.SetRewardData();
        }

        private void SetRewardData()
        {
            this.resourcePrizeValue.text = GuildModelLocator.Singleton.FactionWarGetRes.ToString();
            this.honorRewardValue.text = GuildModelLocator.Singleton.FactionWarHonor.ToString();
        }
    }
}
