/*
 * Shows one rank-reward row, made of a rank label and either a reward display or a tip label.
 * SetData compares the given rank with RewardOfMinRank and picks one of three layouts.
 * WindowArenaRank drives two of these rows, one for the player's own rank and one for the target
 * rank.
 */
namespace Assets.Scripts.Game.Moudles.Arena
{
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.UI;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class UIRankRewardItem : UIView
    {
        private UILabel rankLbl;
        private DropInfosDisplay dropInfosDisplay;
        private UILabel rewardOfMinRankTipLbl;
        /// <summary>
        /// Rank threshold beyond which no reward is shown. It starts at 1000 (0x3e8) and is
        /// inserted into the rankRewardTip text.
        /// </summary>
        private int RewardOfMinRank = 0x3e8;

        public UIRankRewardItem(GameObject root)
        {
            base.ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.rankLbl = base.FindChildComponent<UILabel>("RankValue", null);
            this.dropInfosDisplay = new DropInfosDisplay(base.FindChild("Prizes", null), false, true, RewardStyle.Horizontal, 0x2d, true, true);
            this.rewardOfMinRankTipLbl = base.FindChildComponent<UILabel>("TipLbl", null);
        }

        /// <summary>
        /// Example with the threshold at 1000: rank 1200 or -1 hides the rewards and shows the tip.
        /// Rank 0 hides both and puts the rankRewardTip1 text in the rank label. Rank 5 shows the
        /// rewards of RewardTemplate. Negative ranks other than -1 fall through to the reward
        /// branch.
        /// </summary>
        public void SetData(RankRewardData rankRewardData)
        {
            if (rankRewardData == null)
            {
                this.RewardOfMinRank = rankRewardData.Rank;
            }
            int rank = rankRewardData.Rank;
            bool notInRank = rank == -1;
            // -1 marks a player outside the ranking, so the label gets localized text instead of a
            // number.
            this.rankLbl.text = notInRank ? Lang.GetValue(MoudleName.panjun, "notInRank2", new object[0]) : rank.ToString();
            if ((rank > this.RewardOfMinRank) || notInRank)
            {
                this.dropInfosDisplay.Hide();
                this.rewardOfMinRankTipLbl.enabled = true;
                this.rewardOfMinRankTipLbl.text = Lang.GetValue(MoudleName.panjun, "rankRewardTip", new object[] { this.RewardOfMinRank });
            }
            else if (rank == 0)
            {
                this.dropInfosDisplay.Hide();
                this.rewardOfMinRankTipLbl.enabled = false;
                this.rankLbl.text = Lang.GetValue(MoudleName.panjun, "rankRewardTip1", new object[0]);
            }
            else
            {
                // The reward root is reactivated here because an earlier SetData on the same row
                // may have hidden it.
                this.dropInfosDisplay.ViewRoot.SetActive(true);
                this.dropInfosDisplay.Data = rankRewardData.RewardTemplate;
                this.rewardOfMinRankTipLbl.enabled = false;
            }
        }
    }
}
