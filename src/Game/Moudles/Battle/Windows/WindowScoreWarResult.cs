/*
 * Score war result screen. It toggles the win or lose content from BattleResult.Win, plays the win
 * animation only on a win, and always fills the score and medal labels from the last result in
 * CrossScoreWarModelLocator. Closing sets WINDOW_SCOREWAR as the current window before the base
 * close.
 */
namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Message.ModelLocator;
    using System;
    using UnityEngine;

    internal class WindowScoreWarResult : BaseBattleWindow
    {
        private GameObject winObj;
        private GameObject loseObj;
        private UILabel resourcePrizeValue;
        private UILabel honorRewardValue;

        public WindowScoreWarResult()
        {
        }

        protected override void OnClose(object sender, EventArgs e)
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_SCOREWAR;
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
            this.SetRewardData();
        }

        private void SetRewardData()
        {
            // Written on a loss as well: resourcePrizeValue shows resutScore, and honorRewardValue
            // shows resutMedal.
            this.resourcePrizeValue.text = CrossScoreWarModelLocator.Instance.resutScore.ToString();
            this.honorRewardValue.text = CrossScoreWarModelLocator.Instance.resutMedal.ToString();
        }
    }
}
