/*
 * Window that lists consume-activity rankings and their reward tiers, opened with an int activity
 * type as Data. OnShow stores that type in WishTreeLocator and selects the first tab.
 * OnMenuChanged then either sends a rank request (tabs 0 and 1) or fills the tier list locally
 * from ActivitysManager (tabs 2 and 3). The server reply arrives through GC_CONSUME_ACTIVITY_RANK,
 * which fills the rank list and the player's own rank and points from a source chosen by activity
 * type. The locator's openActvityType and selectType are shared with UINormalRankItem, which reads
 * them to find each row's prize.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.activity;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.WishingTree
{
	public class WindowWishingTreeRank : UIWindow
	{
		private ToggleGroup menuGroup;
		private UIList rankList;
		private UIList rewardInfoList;
		private UILabel desLabel;
		private GameObject curRank;
		private SimpleLabel myRankLabel;
        private SimpleLabel MyPointLabel;

		public WindowWishingTreeRank()
		{
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			this.menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
			this.menuGroup.OnChange += OnMenuChanged;
			this.rankList = FindChildComponent<UIList>("RankList");
			this.rankList.Initialize<UINormalRankItem>(5);
			this.rewardInfoList = FindChildComponent<UIList>("RewardInfosList");
			this.rewardInfoList.Initialize<UIRewardInfoItem>(5);

			this.desLabel = FindChildComponent<UILabel>("Des");
			this.curRank = FindChild("CurRank");
			this.myRankLabel = FindChildComponent<SimpleLabel>("MyRankLabel");
			myRankLabel.Title = Lang.GetValue(MoudleName.arena, "arenaMyRank");
            this.MyPointLabel = FindChildComponent<SimpleLabel>("MyPointLabel");
            MyPointLabel.Title = Lang.GetValue(MoudleName.wishTree, "mypoint");

			this.AddChildMouseClickEvent("Sprite_Exit", OnClose);

			NotificationManager.Instance.Subscribe("GC_CONSUME_ACTIVITY_RANK", GC_CONSUME_ACTIVITY_RANK);
		}

		protected override void OnShow()
		{
			base.OnShow();
			// Without an activity type, the window keeps whatever the locator and the lists
			// already held.
			if (Data == null) return;
			WishTreeLocator.Instance.openActvityType = (int)Data;
			// Calls the handler directly when tab 0 is already selected, so the rank request is
			// still sent even if assigning an unchanged index raises no change event.
			if (menuGroup.SelectIndex == 0)
			{
				OnMenuChanged();
			}
			menuGroup.SelectIndex = 0;
		}

		private void GC_CONSUME_ACTIVITY_RANK(MessageObject eb)
		{
			object[] msgValue = (object[])eb.MsgValue;
			// The ranking list is the third element of the payload.
			List<ConsumeActivityRankInfoData> datas = (List<ConsumeActivityRankInfoData>)msgValue[2];
			this.rankList.SetDataProvider(datas);

			if(WishTreeLocator.Instance.openActvityType==1)
			{
				// Each activity type keeps the player's standing in a different place. A rank of 0
				// or less shows the no-rank text, and types other than 1 to 3 leave both labels as
				// they were.
				this.myRankLabel.Content = WishTreeLocator.Instance.wishTreePoint.rank > 0 ? WishTreeLocator.Instance.wishTreePoint.rank + string.Empty : Lang.GetValue(MoudleName.worldboss, "norank");
                this.MyPointLabel.Content = WishTreeLocator.Instance.wishTreePoint.point + string.Empty;
			}
			else if(WishTreeLocator.Instance.openActvityType==2)
			{
                this.myRankLabel.Content = TreasureHoleManager.Singleton.currentRank > 0 ? TreasureHoleManager.Singleton.currentRank + string.Empty : Lang.GetValue(MoudleName.worldboss, "norank");
                this.MyPointLabel.Content = TreasureHoleManager.Singleton.currentScore + string.Empty;
			}
			else if(WishTreeLocator.Instance.openActvityType==3)
			{
				this.myRankLabel.Content = RotaryTableManager.Singleton.currentRank > 0 ? RotaryTableManager.Singleton.currentRank.ToString(): Lang.GetValue(MoudleName.worldboss, "norank");
				this.MyPointLabel.Content = RotaryTableManager.Singleton.currentScore+string.Empty;
			}
		}

		private void OnClose(object sender, EventArgs e)
		{
			Hide();
		}

		private void OnMenuChanged()
		{
			if (menuGroup.SelectIndex == 0)
			{
				this.rewardInfoList.gameObject.SetActive(false);
				this.rankList.gameObject.SetActive(true);
				// selectType is set before the request is sent, so the rows built from the reply
				// look up bonus tiers for the same tab.
				WishTreeLocator.Instance.selectType = 1;
                desLabel.gameObject.SetActive(false);
                this.curRank.gameObject.SetActive(true);
				ActivityCGMessage.CG_CONSUME_ACTIVITY_RANK(WishTreeLocator.Instance.openActvityType, 1);
			}
			else if (menuGroup.SelectIndex == 1)
			{
				this.rewardInfoList.gameObject.SetActive(false);
				this.rankList.gameObject.SetActive(true);
				WishTreeLocator.Instance.selectType = 2;
                desLabel.gameObject.SetActive(false);
                this.curRank.gameObject.SetActive(true);
				ActivityCGMessage.CG_CONSUME_ACTIVITY_RANK(WishTreeLocator.Instance.openActvityType, 2);
			}
			else if (menuGroup.SelectIndex == 2)
			{
			 	// Tabs 2 and 3 show the tiers for types 1 and 2, matching tabs 0 and 1. They are
			 	// read locally without a server round trip, and the player's own rank panel is
			 	// hidden.
			 	rewardInfoList.gameObject.SetActive(true);
				this.rankList.gameObject.SetActive(false);
				List<ConsumeRankBonusTemplate> feasts = ActivitysManager.Singleton.GetConsumeRankBonusTemplateById(WishTreeLocator.Instance.openActvityType, 1);
				// Tiers are sorted in place by MinRank in ascending order, so 11, 1, 4 become 1,
				// 4, 11 and the list reads from the top rank down.
				feasts.Sort((x, y) => x.MinRank.CompareTo(y.MinRank));
				rewardInfoList.SetDataProvider(feasts);
                desLabel.gameObject.SetActive(true);
                this.curRank.gameObject.SetActive(false);
			}
			else if (menuGroup.SelectIndex == 3)
			{
				rewardInfoList.gameObject.SetActive(true);
				this.rankList.gameObject.SetActive(false);
				List<ConsumeRankBonusTemplate> consumes = ActivitysManager.Singleton.GetConsumeRankBonusTemplateById(WishTreeLocator.Instance.openActvityType, 2);
				consumes.Sort((x, y) => x.MinRank.CompareTo(y.MinRank));
				rewardInfoList.SetDataProvider(consumes);
                desLabel.gameObject.SetActive(true);
                this.curRank.gameObject.SetActive(false);
			}
		}

		protected override void OnDestroy()
		{
			NotificationManager.Instance.UnSubscribe("GC_CONSUME_ACTIVITY_RANK", GC_CONSUME_ACTIVITY_RANK);
			base.OnDestroy();
		}
	}
}
