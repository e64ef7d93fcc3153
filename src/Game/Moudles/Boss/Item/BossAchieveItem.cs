/*
 * Shows one world boss achievement template as a list row. OnData uses the template's bonus triple
 * to fill the reward icon and the name, which is colored by the reward's star. It then picks a
 * progress source by AchievementType: the player's unrivaledPoint for type 1, the server-wide
 * totolKill for type 2. That value is compared with AchievementVal. A template whose Id is in
 * hadAwardTemplateIds shows the finished background; one that has reached its target shows the
 * claim button at the end of the frame; any other shows neither. The claim button sends a
 * gain-reward request carrying the template Id and does not change the row itself.
 */
using System;
using System.Collections;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.WorldBoss;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Component = UnityEngine.Component;


namespace Assets.Scripts.Game.Moudles.Boss.Item
{
    public class BossAchieveItem : ListItem
    {

        private UILabel nameLabel;
        private UILabel desLabel;
        private SimpleLabel progressLabel;
        private UILabel proLabel;
        private SimpleButton getBtn;
        private GameObject finishObj;
        private UISprite finishBg;
        /// <summary>
        /// A UIPlus on the same "Label_ItemName" object as nameLabel: nameLabel takes the text and
        /// this component takes the star color.
        /// </summary>
        private UIPlus nameLbl;

        private UIRewardItem rewardItem;
		/// <summary>
		/// Template bound by the last non-null OnData; the click handler reads its Id, so it is
		/// null until a template is bound.
		/// </summary>
		private WorldBossAchievementTemplate achievementInfo;


        public BossAchieveItem()
        {
            Load("Boss/BossAchieveItem");
        }

        protected override void OnInitComponents()
        {
			base.OnInitComponents();
            rewardItem = new UIRewardItem(FindChild("Reward").transform, false, true, RewardStyle.Normal, true);
            rewardItem.SetSize(95);

            nameLabel = FindChildComponent<UILabel>("Label_ItemName");
            nameLbl = FindChildComponent<UIPlus>("Label_ItemName");
            desLabel = FindChildComponent<UILabel>("LabelDes");
            progressLabel = FindChildComponent<SimpleLabel>("ProgressLabel");
            getBtn = FindChildComponent<SimpleButton>("SimpleButton_Get");
            finishBg = FindChildComponent<UISprite>("Sprite_FinishBg");

            progressLabel.Title = Lang.GetValue(MoudleName.worldboss, "achiveProgress");
            getBtn.Label = Lang.GetValue(MoudleName.task, "btnReceive");

            UIView.AddMouseClickEvent(getBtn.gameObject, OnGetAwardHandler);
        }

        protected override void OnData()
        {
            base.OnData();
            // A null bind returns here and leaves the previous row content on screen.
            if (Data == null)
            {
                return;
            }

			achievementInfo = (WorldBossAchievementTemplate)Data;

            rewardItem.SetData((RewardConstent.RewardType)achievementInfo.BonusType, achievementInfo.BonusId, achievementInfo.BonusValue);
            // Built from the same type, id and value as the icon, only to get the reward's display
            // name and star.
            RewardData rewardData = new RewardData((RewardConstent.RewardType)achievementInfo.BonusType, achievementInfo.BonusId, achievementInfo.BonusValue);
            nameLabel.text = rewardData.Name;
            nameLbl.Color = ColorType.GetColorByStar(rewardData.Star);

			// AchievementType values other than 1 or 2 leave the description, progress and button
			// state from the previous bind.
			if (achievementInfo.AchievementType == 1)
			{
				desLabel.text = Lang.GetValue(MoudleName.worldboss, "achiveAward", achievementInfo.AchievementVal);
				// Progress reads as current over target, e.g. 7 points toward 10 shows "7/10".
				progressLabel.Content = WorldBossLocator.Instance.unrivaledPoint + "/" + achievementInfo.AchievementVal;
                // The claimed check runs before the threshold check, so a claimed achievement
                // shows as finished even when its points still meet the target.
                if (WorldBossLocator.Instance.hadAwardTemplateIds.Contains(achievementInfo.Id))
                {
                    getBtn.gameObject.SetActive(false);
                    finishBg.gameObject.SetActive(true);
                }
                else if (WorldBossLocator.Instance.unrivaledPoint >= achievementInfo.AchievementVal)
                {
                    StartCoroutine(ShowButton());
                }
                else
                {
                    getBtn.gameObject.SetActive(false);
                    finishBg.gameObject.SetActive(false);
                }
			}
			else if (achievementInfo.AchievementType == 2)
			{
				desLabel.text = Lang.GetValue(MoudleName.worldboss, "serverAward", achievementInfo.AchievementVal);
				// Same layout as type 1, but progress counts server-wide kills instead of the
				// player's points.
				progressLabel.Content = WorldBossLocator.Instance.totolKill + "/" + achievementInfo.AchievementVal;
                if (WorldBossLocator.Instance.hadAwardTemplateIds.Contains(achievementInfo.Id))
                {
                    getBtn.gameObject.SetActive(false);
                    finishBg.gameObject.SetActive(true);
                }
                else if (WorldBossLocator.Instance.totolKill >= achievementInfo.AchievementVal)
                {
                    StartCoroutine(ShowButton());
                }
                else
                {
                    getBtn.gameObject.SetActive(false);
                    finishBg.gameObject.SetActive(false);
                }
			}
        }

        

        private void OnGetAwardHandler(object sender, EventArgs e)
        {
            WorldbossCGMessage.CG_WORLD_BOSS_GAIN_REWARD(achievementInfo.Id);
        }

        /// <summary>
        /// Waits until the end of the current frame, then shows the claim button and hides the
        /// finished background; until then both keep whatever state they had.
        /// </summary>
        private IEnumerator ShowButton()
        {
            yield return new WaitForEndOfFrame();
            getBtn.gameObject.SetActive(true);
            finishBg.gameObject.SetActive(false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
        }
    }
}
