/*
 * Shows the first-recharge reward and a button whose role follows the server's state: opening the
 * recharge window, claiming the prize, or disabled once the prize is claimed. OnInitComponents
 * loads the prize template, builds the reward display and draws the initial state. OnShow asks the
 * server for the current state, and the reply in RefreshState redraws the button and opens a prize
 * tip when a claim completes.
 */
using System;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.engage;
using Assets.Scripts.Game.Template.reward;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Activitys
{
	public class WindowFirstRecharge : UIWindow 
	{
		DropInfosDisplay dropInfos;
		SimpleButton statusButton;
		GameObject finishGameObject;
		FirstChargePrizeTemplate template;
		int state = 1; // 1未充值 2已充值，未领取 3已领取
		public WindowFirstRecharge() : base()
		{
			Load("Activitys/Window_FirstRecharge");
		}
		
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			template = ActivitysManager.Singleton.GetFirstChargePrizeTemplate();
			UILabel maxGold = FindChildComponent <UILabel>("Label_MaxGold");
			UILabel mustGold = FindChildComponent <UILabel>("Label_MustGold");
			// The two gold labels get fixed text chosen by the app language; only the first value
			// differs for the Korean locale.
			if (AppManager.Instance.AppSetting.Language == AppConstant.LocaleInfo.Language.ko_KR) {
				maxGold.text = "4000";
				mustGold.text = "1880";
			} else {
				maxGold.text = "6480";
				mustGold.text = "1880";
			}
			
			AddChildMouseClickEvent("SimpleButton_Recharge", OnRecharge);
			statusButton = FindChildComponent<SimpleButton>("SimpleButton_Recharge");
			
			dropInfos = new DropInfosDisplay(FindChild("Layer-Drops0"), true, true, RewardStyle.Normal,  108);
			finishGameObject = FindChild("Finish");
			UpdateRewardView();
			UpdateStateView();
			NotificationManager.Instance.Subscribe(NotificationType.GC_FIRST_CHARGE_PANEL, RefreshState);
		}
		
		protected override void OnShow()
		{
			base.OnShow();
			EngageCGMessage.CG_FIRST_CHARGE();
		}
		
		private void RefreshState(MessageObject eb)
		{
			int lastState = state;
			state = (int)eb.MsgValue;
			UpdateStateView();
			
			// Only the move from recharged-but-unclaimed to claimed opens the prize tip. Opening
			// the window on an account that has already claimed starts at state 1 and so shows no
			// tip.
			if(lastState == 2 && state == 3)
			{
				if (template != null) {
					WindowPrizeTip.OpenPrizeTip(template.RewardId);
				}
			}
		}
		
		private void UpdateRewardView()
		{
			if (template != null) {
				dropInfos.Data = template.RewardId;
			}
		}
			
		/// <summary>
		/// Values other than 1, 2 and 3 leave the view unchanged. State 3 keeps the last button
		/// label and only deactivates the button.
		/// </summary>
		private void UpdateStateView()
		{
			if (state == 1) { // 未充值
				statusButton.IsActive = true;
				finishGameObject.SetActive(false);
				statusButton.Label = Lang.GetValue(MoudleName.common, "btnRecharge");
			} else if(state == 2) {
				// 已充值，未领取
				statusButton.IsActive = true;
				finishGameObject.SetActive(false);
				statusButton.Label = Lang.GetValue(MoudleName.activity, "receiveState");
			} else if(state == 3) {
				// 已充值
				statusButton.IsActive = false;
				finishGameObject.SetActive(true);
			}
		}
		
		/// <summary>
		/// In state 3, or any other value, a click does nothing.
		/// </summary>
		private void OnRecharge(object sender, EventArgs e)
		{
			if (state == 1) { // 未充值
				WindowManager.ToggleView((int)WindowType.WINDOW_RECHARGE, (int)ChargePageId.RechargeCard);
			} else if (state == 2) {
				// 已充值，未领取  领取
				EngageCGMessage.CG_FIRST_CHARGE_PRIZE();
			}
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_FIRST_CHARGE_PANEL, RefreshState);
		}
	}
}
