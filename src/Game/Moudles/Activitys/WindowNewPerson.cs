/*
 * Shows the newcomer gift: its rewards and either a claim button, a claimed marker or a button to
 * the ID entry window, chosen by a state byte from the server. OnShow disables the claim button,
 * hides the marker and requests both the gift state and the gift's reward id. GC_NEW_GIFT then
 * fills the reward display and GC_NEWGIFT_INFO sets the controls.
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
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.reward;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Activitys
{
	internal class WindowNewPerson : UIWindow 
	{
		private DropInfosDisplay rewardDisplay;
		private SimpleButton getBtn;
		private SimpleButton writeBtn;
		private GameObject stateObj;
		
		private int rewardId;
		
		/// <summary>
		/// This starts at byte.MaxValue so that the first state reply never counts as a change from
		/// 0 to 1.
		/// </summary>
		private byte lastState = byte.MaxValue;
		
		public WindowNewPerson() : base()
		{
			Load("Activitys/Window_NewPerson");
		}
		
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			rewardDisplay = new DropInfosDisplay(FindChild("RewardsDisplay"), false, true);
			
			getBtn = FindChildComponent<SimpleButton>("SimpleButton_Get");
			writeBtn = FindChildComponent<SimpleButton>("SimpleButton_Write");
			stateObj = FindChild("State");
			
			getBtn.Label = Lang.GetValue(MoudleName.activity, "receiveState");
			writeBtn.Label = Lang.GetValue(MoudleName.activity, "newPersonWrite");
			
			AddMouseClickEvent(getBtn.gameObject, OnClickGet);
			AddMouseClickEvent(writeBtn.gameObject, OnClickWrite);
			
			NotificationManager.Instance.Subscribe(NotificationType.GC_NEWGIFT_INFO, GC_NEWGIFT_INFO);
			NotificationManager.Instance.Subscribe(NotificationType.GC_NEW_GIFT, GC_NEW_GIFT);
		}
		
		protected override void OnShow()
		{
			base.OnShow();
			getBtn.IsActive = false;
			stateObj.SetActive(false);
			EngageCGMessage.CG_NEWGIFT_INFO();
			ActivityCGMessage.CG_SPECIAL_ACTIVITYINFO(ActivityType.newPerson);
		}
		
		private void GC_NEWGIFT_INFO(MessageObject eb)
		{
			byte state = (byte)eb.MsgValue;
			// State 2 enables the write button, state 0 the claim button, and state 1 shows the
			// marker. Any other value disables both buttons and hides the marker.
			writeBtn.IsActive =  state == 2;
			getBtn.IsActive = state == 0;
			stateObj.SetActive(state == 1);
			
			// A prize tip opens only when a claim finishes while the window is open, moving the
			// state from 0 to 1. It uses the reward id from the latest GC_NEW_GIFT, which stays 0
			// if none has arrived.
			if(lastState == 0 && state == 1)
			{
				WindowPrizeTip.OpenPrizeTip(rewardId);
			}
			lastState = state;
		}
		
		private void GC_NEW_GIFT(MessageObject eb)
		{
			rewardId = (int)eb.MsgValue;
			rewardDisplay.Data = rewardId;
		}
		
		private void OnClickWrite(object sender, EventArgs e)
		{
			WindowManager.ToggleView(WindowType.WINDOW_WRITE_ID);
		}
		
		private void OnClickGet(object sender, EventArgs e)
		{
			EngageCGMessage.CG_GET_NEWGIFT();
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_NEWGIFT_INFO, GC_NEWGIFT_INFO);
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_NEW_GIFT, GC_NEW_GIFT);
		}
	}
}
