/*
 * Receives activity-related server messages and handles most of them in two steps. First it writes
 * the payload, or part of it, into a shared model singleton: ActivityModelLocator,
 * WorldBossLocator, WishTreeLocator, CrossScoreWarModelLocator, or the treasure hole and rotary
 * table managers. Then it raises a NotificationManager event. Because storing comes before
 * notifying, a listener can read the model as well as the event arguments. Consume activity
 * entries of type 4 are kept apart from the rest of the consume list. A state update that matches
 * no entry sends a fresh request for the list.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using System.Collections.Generic;
using TreasureHoleMgr = Assets.Scripts.Game.Manager.TreasureHoleManager;
using RotaryTableMgr = Assets.Scripts.Game.Manager.RotaryTableManager;
namespace Assets.Scripts.Game.Message.Handler
{
	internal class ActivityHandler
	{
		internal static void GC_ALLACTIVITY_GROUPS(List<ActivityGroupInfoData> activityGroupInfos, string extraInfo)
		{
			// The group list is replaced, not merged, so groups missing from this message are gone
			// from the model.
			ActivityModelLocator.Instance.bigGroups = activityGroupInfos;
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_ALLACTIVITY_GROUPS, new object[0]);
		}
		
		internal static void GC_ACTIVITY_GROUPS(int activityId, List<ActivityDestMsgData> activityInfos, string extraInfo)
		{
			// The activity id is also the event argument, so listeners can tell which activity's
			// destinations were just added.
			ActivityModelLocator.Instance.AddActivityDict(activityId, activityInfos);
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_ACTIVITY_GROUPS, new object[]
			{
				activityId
			});
		}
		
		internal static void GC_ACTIVITYL_UPDATE(int activityId, int destId, int destFinishNum, short carnivalStatus, string extraInfo)
		{
			ActivityModelLocator.Instance.UpdateActivityDest(activityId, destId, destFinishNum, carnivalStatus);
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_ACTIVITYL_UPDATE, new object[]
			{
				activityId,
				destId,
				destFinishNum,
				carnivalStatus
			});
		}
		
		internal static void GC_FUND_INFO(int buyNumber, int fundState, int needYuanbao, int getYuanbao, int vipLvl, string extraInfo)
		{
			// Nothing is stored here, so fund values reach listeners only through the event
			// arguments and cannot be read back from a model later.
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_FUND_INFO, new object[]
			{
				buyNumber,
				fundState,
				needYuanbao,
				getYuanbao,
				vipLvl
			});
		}
		
		internal static void GC_ALLACTIVITY_LIMIT(List<LimitActivityInfoData> limitActivity, string extraInfo)
		{
			ActivityModelLocator.Instance.limitActivity = limitActivity;
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_ALLACTIVITY_LIMIT, new object[0]);
		}
		
		internal static void GC_EXPAND_INFO(int expandFriendSize, string expandId, string extraInfo)
		{
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_EXPAND_INFO, new object[]
			{
				expandFriendSize,
				expandId
			});
		}
		
		internal static void GC_NEW_GIFT(int rewardId, string extraInfo)
		{
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_NEW_GIFT, new object[]
			{
				rewardId
			});
		}
		
		internal static void GC_LUCKY_MONEY(int costMoney, int maxMoney, long leftTime, int leftBuyCount, string extraInfo)
		{
			// Only the cost is kept in the model; the maximum, time left and buy count exist only
			// in the notification.
			ActivityModelLocator.Instance.luckyMoneyCost = costMoney;
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_LUCKY_MONEY, new object[]
			{
				costMoney,
				maxMoney,
				leftTime,
				leftBuyCount
			});
		}
		
		public static void GC_FUNC_ACTIVITY_OPEN_STATE(int actType, int actState, string extraInfo)
		{
			// Only activity type 0 is handled: its state goes to the world boss model, and any
			// other type is dropped without a notification.
			if (actType == 0)
			{
				WorldBossLocator.Instance.activityState = actState;
				NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_FUNC_ACTIVITY_OPEN_STATE, new object[]
				{
					actType,
					actState,
					extraInfo
				});
			}
		}
		
		public static void GC_CONSUME_ACTIVITY_RANK(int activityType, int rankType, List<ConsumeActivityRankInfoData> rankInfo, string extraInfo)
		{
			// Rank lists are not stored; they reach listeners only as event arguments.
			NotificationManager.Instance.Notify("GC_CONSUME_ACTIVITY_RANK", new object[]
			{
				activityType,
				rankType,
				rankInfo,
				extraInfo
			});
		}
		
		internal static void GC_CONSUME_ACTIVITY_RANK_UPDATE(int activityType, int rank, string extraInfo)
		{
			// The activity type selects where the new rank is kept: 1 the wish tree point data, 2
			// the treasure hole manager, 3 the rotary table manager. Any other type updates
			// nothing but still raises the event; for example, type 5 with rank 7 only notifies
			// with (5, 7).
			if (activityType == 1)
			{
				WishTreeLocator.Instance.wishTreePoint.rank = rank;
			}
			else if (activityType == 2)
			{
				TreasureHoleMgr.Singleton.currentRank = rank;
			}
			else if (activityType == 3)
			{
				RotaryTableMgr.Singleton.currentRank = rank;
			}
			NotificationManager.Instance.Notify("GC_CONSUME_ACTIVITY_RANK_UPDATE", new object[]
			{
				activityType,
				rank
			});
		}
		
		public static void GC_CONSUME_ACTIVITY(List<ConsumeActivityInfoData> consumeActivity, string extraInfo)
		{
			// Moves the first type-4 entry out of the list into the cross score war model, so the
			// consume list kept by the activity model leaves it out. The break must come right
			// after Remove, because going on with a foreach after the list changes makes the
			// enumerator throw. Only one type-4 entry is moved; a second one would stay in the
			// list.
			foreach (ConsumeActivityInfoData current in consumeActivity)
			{
				if (current.activityType == 4)
				{
					CrossScoreWarModelLocator.Instance.consumeActivityInfoData = current;
					consumeActivity.Remove(current);
					break;
				}
			}
			// The same list instance, now without the type-4 entry, becomes the model's consume
			// list.
			ActivityModelLocator.Instance.consumeActivityList = consumeActivity;
			NotificationManager.Instance.Notify("GC_CONSUME_ACTIVITY", new object[0]);
		}
		
		public static void GC_CONSUME_ACTIVITY_UPDATE_STATE(int id, int state, int leftTime, string extraInfo)
		{
			// Id 4 goes to the cross score war entry only when one was received earlier.
			// Otherwise, and for every other id, the consume list is searched by activity type.
			if (CrossScoreWarModelLocator.Instance.consumeActivityInfoData != null && id == 4)
			{
				CrossScoreWarModelLocator.Instance.consumeActivityInfoData.state = state;
			}
			else
			{
				bool found = false;
				foreach (ConsumeActivityInfoData current in ActivityModelLocator.Instance.consumeActivityList)
				{
					if (current.activityType == id)
					{
						current.state = state;
						found = true;
						break;
					}
				}
				// When no entry matches, the new state is not stored anywhere; instead the full
				// consume activity list is requested again through ActivityCGMessage.
				if (!found)
				{
					Message.ActivityCGMessage.CG_CONSUME_ACTIVITY();
				}
			}
			// The event carries only leftTime, whichever branch ran; listeners read the new state
			// from the models.
			NotificationManager.Instance.Notify("GC_CONSUME_ACTIVITY_UPDATE_STATE", new object[]
			{
				leftTime
			});
		}
		
		public static void GC_CONSUME_ACTIVITY_REWARD_RANK(int activityType, List<ConsumeActivityRankInfoData> rankInfo, string extraInfo)
		{
			NotificationManager.Instance.Notify("GC_CONSUME_ACTIVITY_REWARD_RANK", new object[]
			{
				activityType,
				rankInfo
			});
		}
	}
}
