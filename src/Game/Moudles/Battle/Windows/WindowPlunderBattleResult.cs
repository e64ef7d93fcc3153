/*
 * Plunder result screen with a card pick. OnShow fills the exp, silver, level and exp bar from the
 * models. On a win it reports whether a treasure chip was taken, adds that chip through
 * PlunderManager, and starts the card pick with the model's drop list; on a loss no cards are
 * shown. The chooseCarded flag gates closing: OnShow sets it false on a win, OnCardsFlipFinished
 * sets it true, and a loss sets it true at once. OnClose does nothing while the flag is false.
 * Closing runs the level up step, and its callback returns to the plunder screens.
 */
namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    using Assets.Scripts.Common.Widget;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.MainPlayer;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using UnityEngine;

    internal class WindowPlunderBattleResult : BaseBattleWindow
    {
        private GameObject winObj;
        private GameObject loseObj;
        private SimpleLabel expLabel;
        private SimpleLabel silverLabel;
        private UILabel levelLabel;
        private UINormalProgressBar expProgress;
        private UILabel resultLabel;
        private UILabel resultSuccessLabel;
        private UIChooseCard chooseCard;
        private UILabel chooseCardRewardLbl;
        private UILabel chooseCardTipLbl;
        /// <summary>
        /// False only between a winning OnShow and the end of the card flip; while it is false,
        /// OnClose returns without closing.
        /// </summary>
        private bool chooseCarded;

        public WindowPlunderBattleResult()
        {
        }

        protected override void OnClose(object sender, EventArgs e)
        {
            // Close requests are ignored until the card flip ends, so the window cannot close
            // before the pick is revealed.
            if (!this.chooseCarded)
            {
                return;
            }

            // The callback sets the plunder window as current. When chipId is 0, it also toggles
            // the plunder list.
            WindowMainPlayerLevelUp.ShowLevelUp(true, () => // 打开 玩家升级
            {
                WindowManager.CurrentWindow = Constant.WindowType.WINDOW_PLUNDER;
                
                if (PlunderModelLocator.Singleton.chipId == 0)
                {
                    WindowManager.ToggleView(Constant.WindowType.WINDOW_PLUNDER_LIST, null);
                }
            });

            // base.OnClose runs straight away, not inside the level up callback.
            base.OnClose(sender, e);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.winObj = base.FindChild("Content_Win", null);
            this.loseObj = base.FindChild("Content_Lose", null);
            this.expLabel = base.FindChildComponent<SimpleLabel>("SimpleLabel_Exp", null);
            this.silverLabel = base.FindChildComponent<SimpleLabel>("SimpleLabel_Silver", null);
            this.levelLabel = base.FindChildComponent<UILabel>("Label_Level", null);
            this.expProgress = base.FindChildComponent<UINormalProgressBar>("NormalProgressBar_Exp", null);
            this.resultLabel = base.FindChildComponent<UILabel>("Label_Result", null);
            this.resultSuccessLabel = base.FindChildComponent<UILabel>("Label_ResultSuccess", null);
            this.chooseCard = new UIChooseCard(base.FindChildComponent<UIGrid>("ChooseItems", null));
            // The handler is subscribed once here; the end of the flip is what releases the close
            // gate.
            this.chooseCard.CardsFlipFinished+= new Action(this.OnCardsFlipFinished);
            this.chooseCardRewardLbl = base.FindChildComponent<UILabel>("Label_ChooseReward", null);
            this.chooseCardTipLbl = base.FindChildComponent<UILabel>("Label_ChooseTip", null);
            this.expLabel.Title = Lang.GetValue(MoudleName.plunder, "getExp", new object[0]);
            this.silverLabel.Title = Lang.GetValue(MoudleName.plunder, "getSilver", new object[0]);
            UIPromoteMethodsItem item = new UIPromoteMethodsItem(base.FindChildComponent<Transform>("PromoteMethodsParent", null));
        }

        protected override void OnShow()
        {
            base.OnShow();
            bool win = BattleResult.Win;
            this.winObj.gameObject.SetActive(win);
            this.loseObj.gameObject.SetActive(!win);
            this.expLabel.Content = PlunderModelLocator.Singleton.rewardExp.ToString();
            this.silverLabel.Content = PlunderModelLocator.Singleton.rewardSilver.ToString();
            this.levelLabel.text = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_LEVEL).ToString();
            this.expProgress.CurrentValue = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_CURRENT_EXP);
            this.expProgress.MaxValue = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_EXP_MAX);
            // Both result lines start hidden, and at most one of them is turned on below.
            this.resultLabel.gameObject.SetActive(false);
            this.resultSuccessLabel.gameObject.SetActive(false);
            if (win)
            {
                this.PlayWinAni();

                // A chipId other than 0 means a chip was won. The debris template gives the target
                // treasure, whose Star sets the colour of the debris name in the battleSuccess
                // text. Otherwise battleFail is shown, even though the battle itself was won.
                if (PlunderModelLocator.Singleton.chipId != 0)
                {
                    TreasureDebrisTemplate treasureDebrisTemplate = ItemManager.Singleton.GetTreasureDebrisTemplate(PlunderModelLocator.Singleton.chipId);
                    
                    TreasureItemTemplate treasureTemplateById = ItemManager.Singleton.GetTreasureTemplateById(treasureDebrisTemplate.TargetTreasureId);
                    
                    this.resultSuccessLabel.text = Lang.GetValue(MoudleName.plunder, "battleSuccess", new object[]
                    {
                        ColorType.GetColorByStar(treasureTemplateById.Star, treasureDebrisTemplate.Name)
                    });
                    
                    // The chip count is increased by 1 here, during show.
                    PlunderManager.Singleton.AddChip(PlunderModelLocator.Singleton.chipId, 1);
                    this.resultSuccessLabel.gameObject.SetActive(true);
                }
                else
                {
                    this.resultLabel.text = Lang.GetValue(MoudleName.plunder, "battleFail", new object[0]);
                    this.resultLabel.gameObject.SetActive(true);
                }
                // The gate is reset on every winning show, so a reopened window blocks closing
                // again. The tip label stays visible until the flip swaps it for the reward label.
                this.chooseCarded = false;
                this.chooseCardTipLbl.enabled = true;
                this.chooseCardRewardLbl.enabled = false;
                // The cards are shown under the current parent of their root and then filled with
                // the drop list.
                this.chooseCard.Show(this.chooseCard.ViewRoot.transform.parent, null);
                this.chooseCard.Init(PlunderModelLocator.Singleton.dropInfo);
            }
            else
            {
                // A loss has no card pick, so closing is allowed at once.
                this.chooseCarded = true;
            }
            // Set on every show, whether the battle was won or lost.
            PlunderManager.Singleton.IsPlunderResult = true;
        }

        private void OnCardsFlipFinished()
        {
            // With no drop data the gate opens, but the labels stay in their tip state.
            if ((PlunderModelLocator.Singleton.dropInfo == null) || (PlunderModelLocator.Singleton.dropInfo.Count == 0))
            {
                this.chooseCarded = true;
            }
            else
            {
                // Only the first drop is named. For example, a 4-star reward has its name coloured
                // through GetColorByStar(4, name) before it is inserted into battleTip.
                DropInfoData data = PlunderModelLocator.Singleton.dropInfo[0];
                RewardData reward = new RewardData((RewardConstent.RewardType) data.dropType, data.dropTemplateId, 1);
                string colorByStar = ColorType.GetColorByStar(reward.Star, reward.Name);
                this.chooseCardRewardLbl.text = Lang.GetValue(MoudleName.plunder, "battleTip", new object[] { colorByStar });
                this.chooseCarded = true;
                this.chooseCardTipLbl.enabled = false;
                this.chooseCardRewardLbl.enabled = true;
            }
        }
    }
}
