/*
 * Applies arena server messages. Most are forwarded unchanged as NotificationManager events, while
 * rank and battle result values are also passed to ArenaModelLocator. The result message only
 * stores its values and raises no event. The rank update raises its event before calling
 * UpdateResultNeedData, so listeners run before that update.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using System;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Handler
{
	public class ArenaHandler
	{
		public static void GC_ARENA(int rank, int rankRewardId, List<ArenaFighterData> fighter, List<ArenaFighterData> top10, string extraInfo)
		{
			// The rank is stored before the event, so listeners reading ArenaModelLocator.Rank see
			// the new value.
			ArenaModelLocator.Instance.Rank = rank;
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_ARENA, new object[]
			{
				rank,
				rankRewardId,
				fighter,
				top10,
				extraInfo
			});
		}

		public static void GC_ARENA_CLEAR_RESULT(byte win, int exp, int silver, int honor, DropInfoData dropInfo, string extraInfo)
		{
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_ARENA_CLEAR_RESULT, new object[]
			{
				win,
				exp,
				silver,
				honor,
				dropInfo,
				extraInfo
			});
		}

		public static void GC_ARENA_FANPAI_RESULT(List<DropInfoData> dropInfo, String extraInfo)
		{
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_ARENA_FANPAI_RESULT, new object[]
			{
                dropInfo,
                extraInfo
			});
		}

		public static void GC_ARENA_RANK(List<ArenaRankData> rank, int nextRank, int nextRankRewardId, String extraInfo)
		{
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_ARENA_RANK, new object[]
			{
				rank,
				nextRank,
				nextRankRewardId,
				extraInfo
			});
		}

		public static void GC_ARENA_RESULT(int star, int exp, int silver, int honor, string extraInfo)
		{
			// Values are stored only and no event is raised here, so screens have to read them
			// from the model.
			ArenaModelLocator.Instance.UpdateResultNeedData(star, exp, silver, honor);
		}

		public static void GC_ARENA_UPDATE_RANK(int oldRank, int newRank, int newTopYuanbao, string extraInfo)
		{
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_ARENA_UPDATE_RANK, new object[]
			{
				oldRank,
				newRank,
				newTopYuanbao,
				extraInfo
			});
			// This runs after the notification, so the two-rank overload of UpdateResultNeedData
			// has not yet run while listeners handle the event.
			ArenaModelLocator.Instance.UpdateResultNeedData(oldRank, newRank);
		}
	}
}
