/*
 * Shows one seven-day event task row from a CarnivalInfo: the description with progress, the
 * reward drops, and an action that depends on carnivalStatus. Status 0 shows a button whose label
 * comes from the task's condition type and which jumps to the related screen. Status 1 shows a
 * receive button that sends a claim request. Statuses 2 and 3 hide the button and show a finished
 * or not-finished state mark instead.
 */
using Assets.Scripts.Core.World.UI;
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.SevenDay
{
	internal class UISevenActivitesItem:ListItem
	{

		public UISevenActivitesItem()
		{
			Load("SevenDay/UISevenActivitiesItem", null);
		}

		private UILabel itemNameLabel;
		private DropInfosDisplay dropInfosDisplay;

		private SimpleButton getBtn;
		private UnityEngine.GameObject stateObj;
		private UILabel stateLabel;

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			itemNameLabel = FindChildComponent<UILabel>("Label_ItemName");
			dropInfosDisplay = new DropInfosDisplay(FindChild("RewardsDisplay"), false, true, RewardStyle.Normal, 92, true, true);
			getBtn = FindChildComponent<SimpleButton>("SimpleButton_Get");
			stateObj = FindChild("State");
			stateLabel = FindChildComponent<UILabel>("Label_State");
			// Reset here so OnData sets the drop panel's depth the first time data arrives.
			isInitDepth = false;

			UIView.AddMouseClickEvent(getBtn.gameObject, OnClickGet);
		}

		CarnivalInfo carnivalInfo;
		bool isInitDepth;
		protected override void OnData()
		{
			base.OnData();
			carnivalInfo = Data as CarnivalInfo;
			// Only the first destination entry is used for both the text and the click action.
			CarnivalDestInfo destInfo = carnivalInfo.destInfos[0];
			itemNameLabel.text = destInfo.destDesc;
			long destReqNum = destInfo.destReqNum;
			if (destReqNum != 0 && CarnivalManager.Singleton.CurrentSevenType!=CarnivalManager.SevenType.famousHero)
			{
				long destGotNum = destInfo.destGotNum;
				// Progress is capped at the requirement and shown as full once claimable or
				// finished. For example, req 10 and got 12 gives "(10/10)", while got 4 with
				// status 0 gives "(4/10)".
				destGotNum = destReqNum <= destGotNum || carnivalInfo.carnivalStatus == 1 || carnivalInfo.carnivalStatus == 2 ? destReqNum : destGotNum;
				itemNameLabel.text += "(" + destGotNum + "/" + destReqNum + ")";
			}
			if (!isInitDepth)
			{
				isInitDepth = true;
				UIPanel parentPanel = ViewRoot.GetComponentInParent<UIPanel>();
				UIPanel childPanel = dropInfosDisplay.ViewRoot.GetComponentInChildren<UIPanel>();
				// Done once per row, so the nested drop panel draws above the list panel that
				// contains it.
				childPanel.depth = parentPanel.depth + 1;
			}

			RewardTemplate rewardTemplate = RewardManager.Instance.GetRewardTemplateById(carnivalInfo.carnivalRewardId);

			if (rewardTemplate != null)
			{
				dropInfosDisplay.Clear();
				dropInfosDisplay.ShowDrops(rewardTemplate.Rewards);
				// The grid is repositioned a tenth of a second later, after the new drop items
				// exist.
				GameUtils.DelayExcute(0.1f, delegate
				{
					//此段代码用于刷新排列
					//重新排列ItemSprite
					dropInfosDisplay.Grid.repositionNow = true;

				});
			}
			// Re-enabled on every bind because rows are reused, and an earlier bind may have
			// disabled the button.
			getBtn.isEnabled = true;
			
			if (carnivalInfo.carnivalStatus == 0)
			{
				string conditionType = string.Empty, guideInfo = string.Empty;
				bool isRightSideValue = false;
				ActivitysManager.Singleton.GetConditionType(destInfo.destType, ref conditionType, ref guideInfo, ref isRightSideValue);
				getBtn.Label = conditionType;
				// When no condition text exists, the button shows the receive label but stays
				// disabled, so the task cannot be acted on.
				if (!string.IsNullOrEmpty(conditionType))
				{
					getBtn.Label = conditionType;
				}
				else
				{
					getBtn.Label = Lang.GetValue(MoudleName.activity, "receiveState");
					getBtn.isEnabled = false;
				}

			}

			else if (carnivalInfo.carnivalStatus == 1)
			{
				getBtn.Label = Lang.GetValue(MoudleName.activity, "receiveState");
			}

			else if (carnivalInfo.carnivalStatus == 2)
			{
				stateLabel.text = Lang.GetValue(MoudleName.activity, "finishState");
				StyleManager.Singleton.SetObjectGray(stateObj, true);
			}

			else if(carnivalInfo.carnivalStatus == 3)
			{
				stateLabel.text = Lang.GetValue(MoudleName.activity, "noFinishState");
				StyleManager.Singleton.SetObjectGray(stateObj, false);
			}

			// The button and the state mark are shown for complementary statuses, so a status
			// outside 0 to 3 hides both.
			getBtn.IsActive = carnivalInfo.carnivalStatus == 0 || carnivalInfo.carnivalStatus == 1;
			stateObj.SetActive(carnivalInfo.carnivalStatus == 2 || carnivalInfo.carnivalStatus == 3);
		}

		void OnClickGet(object sender, EventArgs e)
		{
			if (carnivalInfo.carnivalStatus == 0)
			{
				CarnivalDestInfo destInfo = carnivalInfo.destInfos[0];
				CarnivalManager.Singleton.JumpUI(destInfo.destType, destInfo.intParam);
			}
			else if (carnivalInfo.carnivalStatus == 1)
			{
				// Sends the claim with -1 as the second argument and sets a manager flag that
				// records the click.
				CarnivalCGMessage.CG_CARNIVAL_RECEIVE(carnivalInfo.carnivalId, -1);
				CarnivalManager.Singleton.ClickReceiveBtn = true;
			}
		}
	}
}
