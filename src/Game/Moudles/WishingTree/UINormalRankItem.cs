/*
 * Renders one row of a consume-activity ranking list from a ConsumeActivityRankInfoData: rank
 * badge, player name, level, points, head icon and an optional circle value. The leader hero
 * template sets the name colour and frame by star. The prize area shows the reward of the bonus
 * tier that matches the row's rank. That tier is looked up with the activity type and tab type
 * stored in WishTreeLocator, which WindowWishingTreeRank sets before it requests the list, so each
 * row relies on that window having set them first.
 */
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.activity;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.WishingTree
{
	public class UINormalRankItem : ListItem
	{
		private UIRankTextItem rankTextItem;
        private Image iconImage;
		private UISprite frameSprite;
		private UIPlus nameLbl;
		private UILabel lvlLbl;
        private SimpleLabel circleLabel;
        private SimpleLabel pointLabel;
        private UILabel prizeTitleLabel;
		private ConsumeActivityRankInfoData wishTreeRankData;
		private DropInfosDisplay prize;

		public UINormalRankItem()
		{
			Load("ConsumeActivities/TreasureHole/UINormalRankItem");
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			this.rankTextItem = new UIRankTextItem(FindChild("RankTextItem"), "text_");
			this.iconImage = FindChildComponent<Image>("ItemImage");
			this.frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
			this.nameLbl = FindChildComponent<UIPlus>("Label_Name");
			this.lvlLbl = FindChildComponent<UILabel>("Label_Lv");
            this.circleLabel = FindChildComponent<SimpleLabel>("CirleLabel");
            circleLabel.Title = Lang.GetValue(MoudleName.wishTree, "circle");
            this.pointLabel = FindChildComponent<SimpleLabel>("PointLabel");
            pointLabel.Title = Lang.GetValue(MoudleName.wishTree, "pointContent");
            this.prizeTitleLabel = FindChildComponent<UILabel>("PrizeTitle");
            prizeTitleLabel.text = Lang.GetValue(MoudleName.task, "reward")+":";

            // The prize area is built once here, and OnData only refills or hides it.
            prize = new DropInfosDisplay(FindChild("Prizes"), false, true, RewardStyle.Horizontal, 108, true,false);
		}

		protected override void OnData()
		{
			base.OnData();

			wishTreeRankData = (ConsumeActivityRankInfoData)Data;

			rankTextItem.SetRank(wishTreeRankData.rank, false);

			nameLbl.Text = wishTreeRankData.name;
			lvlLbl.text = wishTreeRankData.level + string.Empty;
			
            pointLabel.Content = wishTreeRankData.point + string.Empty;
		    iconImage.Source =ResourcePath.GetCharHead(wishTreeRankData.Icon + string.Empty);
		   
			HeroTemplate hero = HeroManager.Singleton.GetHeroTemplate(wishTreeRankData.leaderTempateId);
			// When no hero template matches, the name colour and frame keep whatever the previous
			// data set.
			if (hero != null)
			{
				nameLbl.Color = ColorType.GetColorByStar(hero.Star);
				frameSprite.spriteName = ColorType.GetFrameByStar(hero.Star);
			}
            ConsumeRankBonusTemplate bonusTemplate = ActivitysManager.Singleton.GetConsumeRankBonusById(WishTreeLocator.Instance.openActvityType,WishTreeLocator.Instance.selectType, wishTreeRankData.rank);
            // The circle value is the first element of otherVal. A null or empty list hides the
            // circle label.
            if (wishTreeRankData.otherVal!=null&&wishTreeRankData.otherVal.Count>0)
            {
                this.circleLabel.gameObject.SetActive(true);
                this.circleLabel.Content = wishTreeRankData.otherVal[0] + string.Empty;
            }
            else
            {
                this.circleLabel.gameObject.SetActive(false);
            }
			// Ranks outside every bonus tier get no prizes, so the prize area is hidden.
			if (bonusTemplate == null)
			{
				this.prize.IsActive = false;
				return;
			}
			if (wishTreeRankData != null)
			{
				Template.reward.RewardTemplate reward = RewardManager.Instance.GetRewardTemplateById(bonusTemplate.RewardId);
				// A tier whose reward id has no template also hides the prize area, so drops from
				// earlier data are not left showing.
				this.prize.IsActive = reward != null;
				if (reward != null)
				{
					this.prize.ShowDrops(reward.Rewards);
				}
			}
		}
	}
}
