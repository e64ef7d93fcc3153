/*
 * Two treasure-hole dice views, each bound to an existing GameObject rather than loading a prefab.
 * DiceCostItem shows what a roll needing itemCostType dice costs: the owned dice count when there
 * are enough, otherwise the gold to buy the shortfall, priced one purchase at a time through
 * TreasureHoleManager. DiceAnimationItem plays a sprite animation for two seconds, freezes it on
 * the rolled face and reports its own index through a callback.
 */
namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Manager;
    using System;
    using UnityEngine;
    using Assets.Scripts.Game;

    public class DiceCostItem : UIView
    {
        private UILabel diceCostTitleLabel;
        private UILabel diceCostValueLabel;
        private GameObject diceCostObj;
        private UILabel goldCostValueLabel;
        private GameObject goldCostObj;
        /// <summary>
        /// Number of dice this cost item needs; it is compared against the player's current dice
        /// count.
        /// </summary>
        private int itemCostType;

        public DiceCostItem(GameObject root, int costType)
        {
            base.ViewRoot = root;
            this.itemCostType = costType;
        }

        /// <summary>
        /// Adds up the price of each missing die and advances the purchase counter after each one,
        /// so every die is priced at its own step. Needing 3 with 1 owned and totalDiceTimes 5 adds
        /// the costs for 5 and 6. Returns 0 when nothing is missing.
        /// </summary>
        private int GetCostGold(int currentDiceCount, int totalDiceTimes)
        {
            int num = 0;
            int num2 = this.itemCostType - currentDiceCount;
            for (int i = 0; i < num2; i++)
            {
                num += TreasureHoleManager.Singleton.GetRichmanBuyDiceCost(totalDiceTimes);
                totalDiceTimes++;
            }
            return num;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.diceCostObj = base.FindChild("DiceCost", null);
            this.goldCostObj = base.FindChild("GoldCost", null);
            this.diceCostTitleLabel = this.FindChildComponent<UILabel>("Label_CostDiceTitle", null);
            this.diceCostTitleLabel.text = Assets.Scripts.Game.UI.Lang.GetValue(Assets.Scripts.Game.UI.MoudleName.treasureHole, "normalDice", new object[0]);
            this.diceCostValueLabel = this.FindChildComponent<UILabel>("Label_CostDiceValue", null);
            this.goldCostValueLabel = this.FindChildComponent<UILabel>("Label_CostGlodValue", null);
        }

        /// <summary>
        /// Returns 0 when owned dice cover the cost; otherwise it returns the summed gold that is
        /// also written to the label.
        /// </summary>
        public int UpdateCostInfo(int currentDiceCount, int totalDiceTimes)
        {
            int costGold = 0;
            if (currentDiceCount >= this.itemCostType)
            {
                this.diceCostObj.SetActive(true);
                this.goldCostObj.SetActive(false);
                this.diceCostValueLabel.text = string.Format("{0}/{1}", currentDiceCount, this.itemCostType);
            }
            else
            {
                this.diceCostObj.SetActive(false);
                this.goldCostObj.SetActive(true);
                costGold = this.GetCostGold(currentDiceCount, totalDiceTimes);
                this.goldCostValueLabel.text = costGold.ToString();
            }
            return costGold;
        }
    }

    public class DiceAnimationItem : UIView
    {
        private int itemIndex;
        private UISpriteAnimation diceSpriteAnimation;
        private Action<int> playFinishCallBackIndex;
        public DiceAnimationItem(GameObject root, int indx, Action<int> callBackIndexAction)
        {
            base.ViewRoot = root;
            itemIndex = indx;
            playFinishCallBackIndex = callBackIndexAction;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            diceSpriteAnimation = this.FindChildComponent<UISpriteAnimation>("DiceAnimation", null);
            diceSpriteAnimation.Pause();
        }

        public void OnDiceAnimationItemPlay(int point)
        {
			diceSpriteAnimation.Play();
			// After two seconds the animation stops on the frame for the point, e.g. point 4 gives
			// "DiceAniUI_04". Only then does the callback receive this item's index.
			GameUtils.DelayExcute(2f, () => {
				diceSpriteAnimation.Pause();
				UISprite diceSprite = diceSpriteAnimation.GetComponent<UISprite>();
			    diceSprite.spriteName = "DiceAniUI_0" + point;
			    playFinishCallBackIndex(itemIndex);
            });
        }
    }
}
