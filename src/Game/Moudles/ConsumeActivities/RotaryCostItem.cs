/*
 * Shows the cost of one spin option of the rotary table. It switches between a free-spins panel
 * and a gold-cost panel by comparing the remaining free spins with the option's cost type.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class RotaryCostItem : UIView
    {
        private GameObject freeCostObj;
        private GameObject goldCostObj;

        private UILabel freeCostTitleLabel;
        private UILabel freeCostValueLabel;
        private UILabel goldCostValueLabel;

        /// <summary>
        /// Threshold set once in the constructor. Free spins at or above it select the free panel.
        /// </summary>
        private int itemCostType;
        public RotaryCostItem(GameObject root, int costType)
        {
            ViewRoot = root;
            itemCostType = costType;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            freeCostObj = FindChild("FreeCost");
            goldCostObj = FindChild("GoldCost");

            freeCostTitleLabel = FindChildComponent<UILabel>("Label_CostFreeTitle");
            freeCostTitleLabel.text = Lang.GetValue(MoudleName.rotaryTable, "freeTimesLeft");
            freeCostValueLabel = FindChildComponent<UILabel>("Label_CostFreeValue");
            goldCostValueLabel = FindChildComponent<UILabel>("Label_CostGlodValue"); 
        }

        public void UpdateCostInfo(int freeTimes, int goldCost)
        {
            // Example: with itemCostType 10, having 10 free spins shows the free panel with "10",
            // but having 9 shows the gold panel with goldCost. The free label shows the remaining
            // free count, not how many the spin uses.
            if (freeTimes >= itemCostType)
            {
                freeCostObj.SetActive(true);
                goldCostObj.SetActive(false);

                freeCostValueLabel.text = freeTimes.ToString();
            }
            else
            {
                freeCostObj.SetActive(false);
                goldCostObj.SetActive(true);
                goldCostValueLabel.text = goldCost.ToString();
            }
        }
    }
}
