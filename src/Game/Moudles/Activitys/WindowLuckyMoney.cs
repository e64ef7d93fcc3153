/*
 * Shows the lucky money offer: its cost, the gain amount, a countdown to the activity end and a
 * buy button. OnShow requests the special activity info. The server's GC_LUCKY_MONEY reply stores
 * cost, maximum, end time and remaining buy count, then RefreshUI switches between the before-buy
 * and after-buy views and restarts the countdown clock, whose updates rewrite the time label on
 * each tick. Buying checks gold locally and either sends the buy request or offers the recharge
 * window.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Moudles.Activitys
{
	public class WindowLuckyMoney:UIWindow
	{
		private UILabel titleLabel;
		private UILabel labelTimeTitle;
		private UILabel labelActivityEndTime;
		private UILabel labelCost;
		private UILabel labelGet;
		private UILabel labelTip;
		
		private SimpleLabel simpleLabelCost;
		private SimpleLabel simpleLabelGet;
		private SimpleLabel currentCost;
		
		private SimpleButton btnBuy;
		
		private GameObject beforeBuyObj;
		private GameObject afterBuyObj;
		
		private TimerClock activityClock;
		/// <summary>
		/// This fixed id is built from the activity type, so every RefreshUI and OnDestroy
		/// addresses the same TimerManager entry.
		/// </summary>
		private string activityClockId = "LuckyMoneyActivity" + ActivityType.luckyMoney;
		
		private int costMoney;
		private int maxMoney;
		private long endTime;
		private int leftBuyCount;
		
		public  WindowLuckyMoney() : base()
		{
			Load("Activitys/Window_LuckyMoney");
		}
		
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			titleLabel = FindChildComponent<UILabel>("Label_Title");
			titleLabel.text = Lang.GetValue(MoudleName.activity, "luckyMoneyTitle");
			
			labelTimeTitle = FindChildComponent<UILabel>("Label_ActivityEndTitle");
			labelTimeTitle.text = Lang.GetValue(MoudleName.activity, "activityEndTime") + ":";
			
			labelActivityEndTime = FindChildComponent<UILabel>("Label_ActivityEndTime");
			labelCost = FindChildComponent<UILabel>("Label_Cost");
			labelGet = FindChildComponent<UILabel>("Label_Get");
			labelTip = FindChildComponent<UILabel>("Label_Tip");
			
			simpleLabelCost = FindChildComponent<SimpleLabel>("SimpleLabel_Cost");
			simpleLabelGet = FindChildComponent<SimpleLabel>("SimpleLabel_Get");
			currentCost = FindChildComponent<SimpleLabel>("SimpleLabel_CurrentCost");
			
			btnBuy = FindChildComponent<SimpleButton>("SimpleButton_Buy");
			btnBuy.Label = Lang.GetValue(MoudleName.activity, "buyRightNow");
			AddMouseClickEvent(btnBuy.gameObject, BuyHandler);
			
			beforeBuyObj = FindChild("BeforeBuyObject");
			afterBuyObj = FindChild("AfterBuyObject");
			

			NotificationManager.Instance.Subscribe(NotificationType.GC_LUCKY_MONEY, GC_LUCKY_MONEY);
		}

		private void GC_LUCKY_MONEY(MessageObject msgObj)
		{
			// The payload layout is cost, maximum, end time as a long, and remaining buy count.
			object[] datas = (object[])msgObj.MsgValue;
			costMoney = (int)datas[0];
			maxMoney = (int) datas[1];
			endTime = (long) datas[2];
			leftBuyCount = (int) datas[3];
			RefreshUI();
			// Having no purchases left clears this activity's remind flag.
			if(leftBuyCount <= 0)
			{
				RemindFlagManager.Singleton.ActivityFlagChange(ActivityType.luckyMoney, 0);
			}
		}
		
		protected override void OnShow()
		{
			base.OnShow();
			ActivityCGMessage.CG_SPECIAL_ACTIVITYINFO(ActivityType.luckyMoney);
			
			// The tip texts are set on every show; the numbers arrive later from the server reply.
			labelCost.text = Lang.GetValue(MoudleName.activity, "luckyMoneyTip1");
			labelGet.text = Lang.GetValue(MoudleName.activity, "luckyMoneyTip2");
			labelTip.text = Lang.GetValue(MoudleName.activity, "luckyMoneyTip3");
			
		}
		
		private void RefreshUI()
		{
			BuyState();
			// Detaching from the earlier clock keeps a repeated reply from adding a second update
			// handler to it.
			if(activityClock != null)
			{
				activityClock.OnUpdate -= OnActivityUpdate;
			}
			// For example, an end time 3600000 past the server's now becomes a 3600-second clock.
			// An end time that is past or equal hides the label instead.
			long activityLeftTime = endTime - TimeUtils.GetServerTimeStampNow;
			if (activityLeftTime > 0) {
				activityClock = TimerManager.Instance.Add(activityClockId, activityLeftTime * 0.001f, -1, 1, 1000);
				labelActivityEndTime.gameObject.SetActive(true);
				labelActivityEndTime.text = DataTypeHelper.formatDay(activityClock.LeftTime);
				activityClock.OnUpdate += OnActivityUpdate;
			}
			else
			{
				labelActivityEndTime.gameObject.SetActive(false);
			}
		}
		
		private void BuyState()
		{
			// A count of zero or less shows the after-buy object. The cost and gain labels are
			// written in both cases.
			bool canBuy = leftBuyCount > 0;
			beforeBuyObj.gameObject.SetActive(canBuy);
			afterBuyObj.gameObject.SetActive(!canBuy);
			
			simpleLabelCost.Title = costMoney.ToString();
			simpleLabelGet.Title = maxMoney.ToString();
			currentCost.Title = costMoney.ToString();
		}
		
		private void OnActivityUpdate(float obj)
		{
			labelActivityEndTime.text = DataTypeHelper.formatDay(activityClock.LeftTime);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if(activityClock != null)
			{
				activityClock.OnUpdate -= OnActivityUpdate;
				TimerManager.Instance.Remove(activityClockId);
			}
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_LUCKY_MONEY, GC_LUCKY_MONEY);
		}

		private void BuyHandler(object sender, EventArgs e)
		{
			// Only this comparison with TotalGold decides whether the buy request is sent.
			if(PlayerModelLocator.Singleton.TotalGold >= costMoney)
			{
				ActivityCGMessage.CG_BUY_LUCKY_MONEY();
			}
			else
			{
				// With too little gold, a confirm alert appears. Only confirming it opens the
				// recharge window on its recharge-card page.
				TipManager.Instance.GameAlert(-1,Lang.GetValue(MoudleName.shop, "smYuanbaoShort"), ResourcePath.GetCharHalfBody("npc6"), true, isOk =>
				{
					if(isOk) WindowManager.ToggleView((int)WindowType.WINDOW_RECHARGE, (int)ChargePageId.RechargeCard);
				});
			}
		}
	}
}
