/*
 * A window that shows the result of a prize-pool draw. It shows a tip with the player's rank, the
 * rewards of several reward templates merged into one display, and, when gold was won, an extra
 * pool-gold entry. OnShow unpacks Data, looks up each reward id in RewardManager and merges the
 * rewards of every template it finds, in id order. It adds a RotaryRewardItem to the grid when the
 * gold is positive, then asks the grid to lay out again.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Template.Richman;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class WindowBonusResult : UIWindow
    {
        private UILabel titleLabel;
        private UILabel tipLabel;
        private DropInfosDisplay rewardDisplay;
        private UIGrid grid;
        private SimpleButton closeButton;

        public WindowBonusResult() 
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.rotaryTable, "wheelReward");
            tipLabel = FindChildComponent<UILabel>("Label_Tip");
            closeButton = FindChildComponent<SimpleButton>("SimpleButton_Close");
            closeButton.Label = Lang.GetValue(MoudleName.common, "btnClose");
            rewardDisplay = new DropInfosDisplay(FindChild("RewardsDisplay"), true, true, RewardStyle.Normal, 92, true, true);
            grid = FindChildComponent<UIGrid>("Grid");
            UIView.AddMouseClickEvent(closeButton.gameObject, OnClose);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (Data == null)
            {
                return;
            }
            // Data is an object array: [0] the added gold (int), [1] the rank (int), [2] a
            // List<int> of reward ids. Wrong types throw.
            object[] datas = (object[])Data;
            int AddGolg = (int)datas[0];
            int Rank = (int)datas[1];
            List<int> idList = (List<int>)datas[2];
            tipLabel.text = Lang.GetValue(MoudleName.rotaryTable, "bonusResultTip", Rank);
            List<Template.reward.RewardInfo> rewardInfos = new List<Template.reward.RewardInfo>();
            // Ids with no template are skipped. A repeated id adds its rewards twice, and an empty
            // list shows an empty display.
            foreach (int id in idList)
            {
                Template.reward.RewardTemplate template = RewardManager.Instance.GetRewardTemplateById(id);
                if (template != null)
                {
                    List<Template.reward.RewardInfo> rewardList = template.Rewards;
                    rewardInfos.AddRange(rewardList);
                }
            }
            rewardDisplay.ShowDrops(rewardInfos);
            // Zero or negative gold adds no entry. For example, 0 shows only the template rewards.
            if (AddGolg > 0)
            {
                RotaryRewardItem RewardItem = new RotaryRewardItem(grid.transform);
                RewardItem.SetPoolGoldData(AddGolg);
            }
            // Set on every show so the grid lays out any child just added.
            grid.repositionNow = true;
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
