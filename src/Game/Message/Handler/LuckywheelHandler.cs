/*
 * Stores lucky wheel score, rank and gold totals on the RotaryTableManager singleton, then
 * forwards wheel info and draw results to listeners through NotificationManager. Draw results are
 * only forwarded and never written to the manager.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Net;


namespace Assets.Scripts.Game.Message.Handler
{
    public class LuckywheelHandler
    {
        public static void GC_LUCKY_WHEEL_INFO(Int32 point, Int32 rank, Int64 leftTime, Int32 state, Int32 commonTotalGold, Int32 deluxeTotalGold, Int32 commonFreeTimes, Int32 deluxeFreeTimes, Int32 commonSingleCost, Int32 deluxeSingleCost, Int32 commonMultipleCost, Int32 deluxeMultipleCost, Int32 commonAddGold, Int32 deluxeAddGold, String extraInfo)
        {
            // The singleton is written before Notify, so listeners that read RotaryTableManager
            // see the new values.
            RotaryTableManager.Singleton.currentScore = point;
            RotaryTableManager.Singleton.currentRank = rank;
            RotaryTableManager.Singleton.commonTotalGold = commonTotalGold;
            RotaryTableManager.Singleton.deluxeTotalGold = deluxeTotalGold;
            RotaryTableManager.Singleton.commonAddGold = commonAddGold;
            RotaryTableManager.Singleton.deluxeAddGold = deluxeAddGold;
            // commonAddGold and deluxeAddGold are kept only on the manager and left out of this
            // twelve-element payload. The free times and costs go only into the payload.
            NotificationManager.Instance.Notify(NotificationType.GC_LUCKY_WHEEL_INFO, new Object[] { point, rank, leftTime, state, commonTotalGold, deluxeTotalGold, commonFreeTimes, deluxeFreeTimes, commonSingleCost, deluxeSingleCost, commonMultipleCost, deluxeMultipleCost });
        }

        public static void GC_LUCKY_WHEEL_DRAW(Byte result, Int32 wheepType, List<Int32> packageID, Int32 gold, Int32 ponitBonus, String extraInfo)
        {
            // The draw outcome is only forwarded, so anything it should change on
            // RotaryTableManager has to come from listeners.
            NotificationManager.Instance.Notify(NotificationType.GC_LUCKY_WHEEL_DRAW, new Object[] { result, wheepType, packageID, gold, ponitBonus });     
        }
    }
}
