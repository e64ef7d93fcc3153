/*
 * Forwards lottery state and results to listeners through NotificationManager without storing
 * anything locally, and every handler drops extraInfo. The full-state GC_LOTTERY message sends
 * nine values in a fixed order. The UPDATE and TIMES messages each carry one or two values, and
 * where several lotteries share a message type the value is paired with an id.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Net;


namespace Assets.Scripts.Game.Message.Handler
{
    internal class LotteryHandler:Property
    {
        internal static void GC_LOTTERY(long zhanjiangFreeTime, int zhanjiangFreeLotteryTimes, long mingjiangFreeTime, long shenjiangFreeTime, long countryRestTime, int countryLotteryRestTimes, int country, Int32 get5StarHeroRestTimes, Int32 countryLotteryFreeTimes, String extraInfo)
        {
            // Payload positions 0 to 8 follow the parameter order, so zhanjiangFreeTime is at 0
            // and countryLotteryFreeTimes at 8. Inserting a value here shifts every later index
            // that listeners read.
            NotificationManager.Instance.Notify(NotificationType.GC_LOTTERY,
                                                new Object[] { zhanjiangFreeTime, zhanjiangFreeLotteryTimes, mingjiangFreeTime, shenjiangFreeTime, countryRestTime, countryLotteryRestTimes, country, get5StarHeroRestTimes, countryLotteryFreeTimes });
		}

        public static  void  GC_LOTTERY_UPDATE_FREE_TIME(int id, long freeTime, String extraInfo)
        {
            // The id selects which lottery's free time changed, and freeTime is forwarded as the
            // raw long.
            NotificationManager.Instance.Notify(NotificationType.GC_LOTTERY_UPDATE_FREE_TIME, new Object[] { id, freeTime });
        }

        public static void GC_LOTTERY_UPDATE_5STAR_TIMES(int get5StarHeroRestTimes, String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_LOTTERY_UPDATE_5STAR_TIMES, new Object[] { get5StarHeroRestTimes });
        }
        
        public static  void  GC_LOTTERY_CHOOSE_RESULT(List<int> heroTempId, List<int> count, int id, String extraInfo)
        {
            // heroTempId and count are forwarded as received, with no check that the two lists
            // have the same length.
            NotificationManager.Instance.Notify(NotificationType.GC_LOTTERY_CHOOSE_RESULT, new Object[] { heroTempId, count, id });
        }

        internal static void GC_LOTTERY_COUNTRY_TIMES(Int32 countryLotteryTimes, String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_LOTTERY_COUNTRY_TIMES, new Object[] { countryLotteryTimes });
        }

        internal static void GC_LOTTERY_FREE_TIMES(Int32 id, Int32 hasLotteryFreeTimes, String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_LOTTERY_FREE_TIMES, new Object[] { id, hasLotteryFreeTimes });
        }

        internal static void GC_LOTTERY_LUCKY_BUY_SUCC(Int32 id, Int32 index, String extraInfo)
        {
            // The payload holds id and index in that order, with nothing recorded locally.
            NotificationManager.Instance.Notify(NotificationType.GC_LOTTERY_LUCKY_BUY_SUCC, new Object[] { id, index });
        }

        internal static void GC_LOTTERY_UPDATE_LUCKY(Int32 lucky, String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_LOTTERY_UPDATE_LUCKY, new Object[] { lucky });
        }
    }
}
