/*
 * Shows the reward granted by a guide step. Data holds a reward id and an is-guide flag; all of
 * the reward template's drops are listed, and the title and description come from the first drop.
 * Clicking the blocking background hides the window and ends the guide step.
 */
using System.Collections.Generic;

using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.reward;

using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Guide
{
    class TopGuideReward : UIWindow
    {
        private DropInfosDisplay rewardDisplay;

        private UILabel titleLabel;
        private UILabel descLabel;

        private bool isGuide;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            rewardDisplay = new DropInfosDisplay(FindChild("RewardsDisplay"), false, false, RewardStyle.Normal, 108, true, true);

            titleLabel = FindChildComponent<UILabel>("Label_Title");

            descLabel = FindChildComponent<UILabel>("Label_Desc");

            AddChildMouseClickEvent("Bg_Block", OnComtinue);
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (Data == null)
            {
                return;
            }
            // Data layout: [0] reward id, [1] is newbie guide.
            List<object> list = (List<object>)Data;
            int rewardId = (int)list[0];
            isGuide = (bool)list[1];

            RewardTemplate template = RewardManager.Instance.GetRewardTemplateById(rewardId);
            // Cleared first so drops from a previous show do not remain alongside the new ones.
            rewardDisplay.Clear();
            rewardDisplay.ShowDrops(template.Rewards);

            // Only the first reward entry feeds the title and description, so template.Rewards
            // needs at least one entry; the title is its name, an "x" and its count, for example a
            // name followed by x5 for a count of 5.
            var rewardInfo = template.Rewards[0];
            RewardData rewardData = new RewardData((RewardConstent.RewardType)rewardInfo.RewardType, rewardInfo.Id, rewardInfo.Count);
            titleLabel.text = string.Format("获得{0}x{1}", rewardData.Name, rewardData.Count);
            descLabel.text = rewardData.Desc;
        }

        private void OnComtinue(object sender, System.EventArgs e)
        {
            Hide();
            GuideManager.Singleton.End(isGuide);
        }
    }
}
