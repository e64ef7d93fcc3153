/*
 * One row of the win-count achievement list, bound to an achievement template id. OnData reads the
 * template from CrossScoreWarManager, shows the target win count, progress and reward, and sets
 * the claim button from the current win count and the claimed state. Clicking the button sends the
 * claim request with the stored id; the reply is handled by WindowScoreReward, which refreshes the
 * whole list.
 */
using System;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.cross;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Message;

namespace Assets.Scripts.Game.Moudles.ScoreWar
{
    class UIScoreRewardItem : ListItem
    {
        private UILabel succCountLabel;
        private SimpleLabel progressLabel;
        private SimpleLabel rewardLabel;
        private SimpleButton getBtn;
        private UISprite finishSprite;
        private UIRewardItem rewardItem;
        /// <summary>
        /// Template id of the bound row, kept for OnGetReward.
        /// </summary>
        private int tempId;
        public UIScoreRewardItem()
        {
            Load("ScoreWar/UIScoreRewardItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            Load("ScoreWar/UIScoreRewardItem");
            succCountLabel = FindChildComponent<UILabel>("Label_SuccCount");
            progressLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Progress");
            rewardLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Reward");
            getBtn = FindChildComponent<SimpleButton>("SimpleButton_Get");
            finishSprite = FindChildComponent<UISprite>("Sprite_Finish");
            rewardItem = new UIRewardItem(FindChild("RewardParent").transform, false, true,RewardStyle.Normal, true);
            progressLabel.Title = Lang.GetValue(MoudleName.task, "progress");
            rewardLabel.Title = Lang.GetValue(MoudleName.task, "reward");
            getBtn.Label = Lang.GetValue(MoudleName.task, "btnReceive");
            AddMouseClickEvent(getBtn.gameObject, OnGetReward);
        }

        protected override void OnData()
        {
            base.OnData();
            // Data is a boxed int template id, as supplied by WindowScoreReward.UpdateList.
            tempId = (int)Data;
            var template = CrossScoreWarManager.Singleton.GetCrossScoreAchievementTemplate(tempId);
            // An unknown id leaves the row showing whatever it held before.
            if (template == null)
            {
                return;
            }
            var curWinCount = CrossScoreWarModelLocator.Instance.curWinCount;
            succCountLabel.text = Lang.GetValue(MoudleName.scoreWar, "succCount", template.AchievementVal);
            // Shows current wins over the target, e.g. 3 wins against a target of 5 reads "3/5".
            progressLabel.Content = string.Format("{0}/{1}", curWinCount, template.AchievementVal);
            var rewardInfo = template.Reward;
            // Built only to get the reward's display name for the text label.
            var rewardData = new Reward.RewardData((RewardConstent.RewardType)rewardInfo.RewardType, rewardInfo.Id, rewardInfo.Count);
            rewardLabel.Content = rewardData.Name + "x" + rewardData.Count;
            rewardItem.SetData((RewardConstent.RewardType)rewardInfo.RewardType, rewardInfo.Id, rewardInfo.Count);
            var isGetFinish = CrossScoreWarManager.Singleton.IsGetFinish(tempId);
            finishSprite.gameObject.SetActive(isGetFinish);
            // The button can be pressed only once the win count reaches the target, e.g. 5 wins
            // against 5.
            getBtn.isEnabled = curWinCount >= template.AchievementVal;
            // A claimed row hides the button and shows the finish sprite instead.
            getBtn.IsActive = !isGetFinish;
        }

        void OnGetReward(object sender, EventArgs args)
        {
            // The server's reply arrives as GC_CROSS_SCORE_GAIN_BONUS_SUCC.
            CrossCGMessage.CG_CROSS_SCORE_GAIN_BONUS(this.tempId);
        }
    }
}
