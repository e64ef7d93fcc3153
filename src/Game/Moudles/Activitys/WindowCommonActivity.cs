/*
 * Shows one activity group: its title, summary, the activity and reward deadlines, and a sorted
 * list of the group's task entries. OnData takes the group from the window data and starts a
 * countdown clock for each deadline that is still ahead. It then fills the list from
 * ActivitysManager's cache, or asks the server and shows a loading state until GC_ACTIVITY_GROUPS
 * arrives. Per-task pushes arrive through GC_ACTIVITYL_UPDATE, which patches the matching row in
 * place, may open a prize tip and updates the remind flag. OnInitComponents must run before
 * OnData, because it resolves the labels and list used there, and OnDestroy removes its
 * subscriptions and clocks.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Moudles.SevenDay;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.engage;
using Assets.Scripts.Game.Template.reward;

namespace Assets.Scripts.Game.Moudles.Activitys
{
	internal class WindowCommonActivity : UIWindow
	{
		private UILabel titleLabel;
		private UILabel descLabel;
		private UILabel activityEndTimeLabel;
		private UILabel rewardEndTimeLabel;
		private UIList taskList;
		private ActivityGroupInfoData activityGroupInfo;
		private List<ActivityDestMsgData> activityInfoList;

		private TimerClock activityClock;
		private TimerClock rewardClock;
		private string activityClockId;
		private string rewardClockId;
		
		/// <summary>
		/// Index of the reward the player picked in an only-select-one reward, read when that
		/// reward's prize tip opens. It is not written in this class, and being static it is shared
		/// by every instance.
		/// </summary>
		public static int SelectRewardIndex = 0;
		
		public WindowCommonActivity() : base()
		{
			Load("Activitys/Window_CommonActivity");
		}
		
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			titleLabel = FindChildComponent<UILabel>("Label_Title");
			descLabel = FindChildComponent<UILabel>("Label_Desc");
			activityEndTimeLabel = FindChildComponent<UILabel>("Label_ActivityEndTime");
			rewardEndTimeLabel = FindChildComponent<UILabel>("Label_RewardEndTime");
			
			UILabel activityEndTitleLabel = FindChildComponent<UILabel>("Label_ActivityEndTitle");
			UILabel rewardEndTitleLabel = FindChildComponent<UILabel>("Label_RewardEndTitle");
			activityEndTitleLabel.text = Lang.GetValue(MoudleName.activity, "activityEndTime") + ":";
			rewardEndTitleLabel.text = Lang.GetValue(MoudleName.activity, "rewardEndTime") + ":";
			
			taskList = FindChildComponent <UIList>("TaskList");
			taskList.Initialize<UIActivityActivitesItem>(10);
			
			// These subscriptions last for the window's lifetime and are removed in OnDestroy.
			// Both handlers compare the activity id, since replies can belong to other groups.
			NotificationManager.Instance.Subscribe(NotificationType.GC_ACTIVITY_GROUPS, GC_ACTIVITY_GROUPS);
			NotificationManager.Instance.Subscribe(NotificationType.GC_ACTIVITYL_UPDATE, GC_ACTIVITYL_UPDATE);
		}
		
		protected override void OnData()
		{
			base.OnData();
			if (Data != null)
			{
				// Data is cast to an object array. If its first element is not an
				// ActivityGroupInfoData, the method returns and the earlier group stays on screen.
				ActivityGroupInfoData sactivityGroupInfo = ((object[])Data)[0] as ActivityGroupInfoData;
				if (sactivityGroupInfo == null)
				{
					return;
				}
				activityGroupInfo = sactivityGroupInfo;
			}
			else
			{
				return;
			}
			
			titleLabel.text = activityGroupInfo.title;
			descLabel.text = activityGroupInfo.brief;
			// A deadline of zero or less hides its label, but the label text is still formatted.
			activityEndTimeLabel.gameObject.SetActive(activityGroupInfo.endTimeLong > 0);
			activityEndTimeLabel.text = TimeUtils.GET_Y_M_D_H_NEW(activityGroupInfo.endTimeLong);
			rewardEndTimeLabel.gameObject.SetActive(activityGroupInfo.prizeEndTimeLong > 0);
			rewardEndTimeLabel.text = TimeUtils.GET_Y_M_D_H_NEW(activityGroupInfo.prizeEndTimeLong);
			
			// The clock ids include the activity id, so each group gets its own TimerManager
			// entries, and OnDestroy removes these same ids.
			activityClockId = "CommonActivity" + activityGroupInfo.activityId;
			rewardClockId = "CommonReward" + activityGroupInfo.activityId;
			
			// On a repeated OnData the completion handler is first detached from the earlier
			// clock, so that clock finishing no longer reaches this window.
			if (activityClock != null)
			{
				activityClock.OnComplete -= OnActivityComplete;
			}
			// Left time is the deadline minus the current server time. Scaled by 0.001, a
			// difference of 90000 gives a 90-second clock, and a past deadline starts no clock.
			long activityLeftTime = activityGroupInfo.endTimeLong - TimeUtils.GetServerTimeStampNow;
			if (activityLeftTime > 0)
			{
				activityClock = TimerManager.Instance.Add(activityClockId, activityLeftTime * 0.001f, -1, 1, 1000);
				activityClock.OnComplete += OnActivityComplete;
			}
			
			if (rewardClock != null)
			{
				rewardClock.OnComplete -= OnRewardComplete;
			}
			long rewardLeftTime = activityGroupInfo.prizeEndTimeLong - TimeUtils.GetServerTimeStampNow;
			// A reward window that has already closed fires the completion at once, which moves
			// the player back to the left-side window. A zero end time means no reward deadline.
			if (activityGroupInfo.prizeEndTimeLong > 0 && rewardLeftTime <= 0)
			{
				OnRewardComplete();
			}
			else if (rewardLeftTime > 0)
			{
				rewardClock = TimerManager.Instance.Add(rewardClockId, rewardLeftTime * 0.001f, -1, 1, 1000);
				rewardClock.OnComplete += OnRewardComplete;
			}
			activityInfoList = ActivitysManager.Singleton.GetActivityInfoDict(activityGroupInfo.activityId);
			
			// A null list means the manager has nothing cached for this group. The reply to this
			// request arrives in GC_ACTIVITY_GROUPS, which clears the loading state and fills the
			// list.
			if (activityInfoList == null)
			{
				ActivityCGMessage.CG_ACTIVITY_GROUPS(activityGroupInfo.activityId);
				SetLoading(true, 5);
			}
			else
			{
				UpdateList();
			}
		}
		
		private void OnActivityComplete()
		{
			activityEndTimeLabel.gameObject.SetActive(false);
			// When the activity clock runs out, the group is requested again so that the list can
			// be rebuilt from the reply.
			ActivityCGMessage.CG_ACTIVITY_GROUPS(activityGroupInfo.activityId);
		}
		
		private void OnRewardComplete()
		{
			rewardEndTimeLabel.gameObject.SetActive(false);
			TipManager.Instance.Bubble(Lang.GetValue(MoudleName.activity, "activityEndTip"));
			WindowManager.CurrentWindow = WindowType.WINDOW_ACTIVITYS; 
		}
		
		private void GC_ACTIVITY_GROUPS(MessageObject eb)
		{
			// Loading is cleared before the id check, so a reply for any group ends it.
			SetLoading(false, 5);
			int activityId = (int)eb.MsgValue;
			if(activityId != activityGroupInfo.activityId)
				return;
			UpdateList();
		}

		private void GC_ACTIVITYL_UPDATE(MessageObject eb)
		{
			SetLoading(false, 5);
			// The payload is an object array of activity id, destination id, current progress
			// value and a short status.
			object[] param = (object[])eb.MsgValue;
			int activityId = (int)param[0];
			if(activityId != activityGroupInfo.activityId)
				return;
			
			int destId = (int)param[1];
			int currentValue = (int)param[2];
			short status = (short) param[3];
			int index = 0;
			// index counts rows in DataProvider order, so UpdateItemData refreshes the same row
			// that matched.
			foreach(ActivityDestMsgData data in taskList.DataProvider)
			{
				if(data.activityId == activityId && data.destId == destId)
				{
					// Only the first destination entry's progress is changed. The row's data
					// object is modified in place and then pushed back to its row.
					data.destInfos[0].destGotNum = currentValue;
					data.status = status;
					taskList.UpdateItemData(index, data);
					
					string behaviorType = string.Empty;
					string targetType = string.Empty;
					bool needRecvBtn = false;
					// GetConditionType fills the behavior and target types and whether the task
					// needs a receive button. Its return value decides which statuses open a prize
					// tip.
					bool hasTarget = ActivitysManager.Singleton.GetConditionType(data.destInfos[0].destType, ref behaviorType, ref targetType, ref needRecvBtn);
					if (hasTarget)
					{
						// Tasks with a target show the prize for both the received and the
						// unreceived status. An only-select-one reward shows just the entry at
						// SelectRewardIndex, so an index of 2 shows the third reward.
						if (status == (short) DestinationStatus.RecvedPrize || status == (short) DestinationStatus.UnRecvPrize)
						{
							RewardTemplate rewardTemplate = RewardManager.Instance.GetRewardTemplateById(data.rewardId);
							if(rewardTemplate != null)
							{
								if(rewardTemplate.OnlySelectOne)
								{
									WindowPrizeTip.OpenPrizeTip(new List<RewardInfo>(){rewardTemplate.Rewards[SelectRewardIndex]});
								}
								else
								{
									WindowPrizeTip.OpenPrizeTip(rewardTemplate.Rewards);
								}
							}
						}
					}
					else
					{
						// Tasks without a target show the tip only for the received status, looked
						// up by reward id.
						if(status == (short) DestinationStatus.RecvedPrize)
						{
							WindowPrizeTip.OpenPrizeTip(data.rewardId);
						}
					}
					
					// The receive-button flag is consumed only when the status matches, so each
					// press lowers receiveCount once, and at zero or below the group's remind flag
					// is set to 0. Tasks that need a button also accept the unreceived status.
					if (needRecvBtn && RemindFlagManager.Singleton.ActivityTaskRecvBtnDown)
					{
						if (status == (short) DestinationStatus.RecvedPrize || status == (short) DestinationStatus.UnRecvPrize)
						{
							RemindFlagManager.Singleton.ActivityTaskRecvBtnDown = false;
							activityGroupInfo.receiveCount --;
							if(activityGroupInfo.receiveCount <= 0)
							{
								RemindFlagManager.Singleton.ActivityFlagChange(activityId, 0);
							}
						}
					}
					else if(!needRecvBtn && RemindFlagManager.Singleton.ActivityTaskRecvBtnDown)
					{
						if(status == (short) DestinationStatus.RecvedPrize)
						{
							RemindFlagManager.Singleton.ActivityTaskRecvBtnDown = false;
							activityGroupInfo.receiveCount --;
							if(activityGroupInfo.receiveCount <= 0)
							{
								RemindFlagManager.Singleton.ActivityFlagChange(activityId, 0);
							}
						}
					}
					
					// Only the first matching row is handled; the scan stops there.
					break;
				}
				
				index ++;
			}
		}
		
		private void UpdateList()
		{
			activityInfoList = ActivitysManager.Singleton.GetActivityInfoDict(activityGroupInfo.activityId);
			// The list is sorted in place with ActivitysManager.Sort before it is handed to the
			// list widget.
			activityInfoList.Sort(ActivitysManager.Sort);
			taskList.SetDataProvider(activityInfoList);
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();			
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_ACTIVITY_GROUPS, GC_ACTIVITY_GROUPS);
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_ACTIVITYL_UPDATE, GC_ACTIVITYL_UPDATE);
			
			// Each clock is detached and removed by its id, so TimerManager stops ticking it once
			// the window is gone.
			if (activityClock != null)
			{
				activityClock.OnComplete -= OnActivityComplete;
				TimerManager.Instance.Remove(activityClockId);
			}
			
			if (rewardClock != null)
			{
				rewardClock.OnComplete -= OnRewardComplete;
				TimerManager.Instance.Remove(rewardClockId);
			}
		}
	}
}
