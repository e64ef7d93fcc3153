/*
 * Applies the GC_RICH_* messages to TreasureHoleManager.Singleton and posts notifications keyed by
 * plain strings rather than NotificationType values. GC_RICH_MAN sets the full state, while
 * leftTime, state, multi and totalDiceTimes are only forwarded and not stored. Later messages
 * update parts of that state. The cycle-reward handler appends to the list object that GC_RICH_MAN
 * installed, so that list has to be set first.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Message.Handler
{
    public class RichmanHandler
    {
        public static void GC_RICH_MAN(int currentPosition, int score, int rank, int totalCycle, List<Int32> hasRecieveCycleRewardIds, Boolean hasStore, int leftTime, int state, int multi, int totalDiceTimes, String extraInfo)
        {
            TreasureHoleManager.Singleton.CurrentHoleIndex = currentPosition;
            TreasureHoleManager.Singleton.currentScore = score;
            TreasureHoleManager.Singleton.currentRank = rank;
            TreasureHoleManager.Singleton.CurrentCycle = totalCycle;
            TreasureHoleManager.Singleton.HasRecieveCycleRewardIds = hasRecieveCycleRewardIds;
            TreasureHoleManager.Singleton.HasStore = hasStore;
            NotificationManager.Instance.Notify("GC_RICH_MAN", currentPosition, score, rank, totalCycle, hasRecieveCycleRewardIds, hasStore, leftTime, state, multi, totalDiceTimes);
        }

        public static void GC_RICH_UPDATE_TOTAL_CYCLE(int totalCycle, String extraInfo)
        {
            TreasureHoleManager.Singleton.CurrentCycle = totalCycle;
            NotificationManager.Instance.Notify("GC_RICH_UPDATE_TOTAL_CYCLE", totalCycle);
        }

        public static void GC_RICH_UPDATE_SCORE(int score, int rank, String extraInfo)
        {
            TreasureHoleManager.Singleton.currentScore = score;
            TreasureHoleManager.Singleton.currentRank = rank;
            NotificationManager.Instance.Notify("GC_RICH_UPDATE_SCORE", score, rank);
        }

        public static void GC_RICH_RECIEVE_CYCLE_REWARD_SUCC(Int32 id, String extraInfo)
        {
            // Appends in place to the list stored by GC_RICH_MAN.
            TreasureHoleManager.Singleton.HasRecieveCycleRewardIds.Add(id);
            NotificationManager.Instance.Notify("GC_RICH_RECIEVE_CYCLE_REWARD_SUCC", id);
        }

        public static void GC_RICH_DICE_RESULT(int rollType, List<int> point, int currentPoint, List<DropInfoData> rewardInfo, int storeCount, String extraInfo)
        {
            // Only whether the store count is positive is kept: 0 gives false and 2 gives true.
            // Dice points and rewards are forwarded without being stored.
            TreasureHoleManager.Singleton.HasStore = (storeCount > 0);
            NotificationManager.Instance.Notify("GC_RICH_DICE_RESULT", rollType, point, currentPoint, rewardInfo, storeCount);
        }

        public static void GC_RICH_UPDATE_MULTI(int multi, String extraInfo)
        {
            // The multiplier and the dice total are forwarded only; TreasureHoleManager is not
            // updated.
            NotificationManager.Instance.Notify("GC_RICH_UPDATE_MULTI", multi);
        }

        public static void GC_RICH_UPDATE_TOTAL_DICE_TIMES(int totalDiceTimes, String extraInfo)
        {
            NotificationManager.Instance.Notify("GC_RICH_UPDATE_TOTAL_DICE_TIMES", totalDiceTimes);
        }
    }
}
