/*
 * Mirrors the server's prize list in PrizeModelLocator and notifies listeners after each change: a
 * full list replaces the stored one, a single prize is added, and a received prize is removed by
 * id.
 */
namespace Assets.Scripts.Game.Message.Handler
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.ModelLocator;
    using System;
    using System.Collections.Generic;

    public class PrizeHandler
    {
        public static void GC_ADD_PRIZE(PrizeMsgInfoData prize, string extraInfo)
        {
            PrizeModelLocator.Singleton.AddSinglePrizeMsgInfoData(prize);
            NotificationManager.Instance.Notify(NotificationType.GC_ADD_PRIZE, new object[] { prize });
        }

        public static void GC_PRIZES(List<PrizeMsgInfoData> prizes, string extraInfo)
        {
            // List.Reverse works in place, so [a, b, c] becomes [c, b, a] in the caller's list,
            // and that same list is stored and sent.
            prizes.Reverse();
            PrizeModelLocator.Singleton.PrizeMsgInfoDatas = prizes;
            NotificationManager.Instance.Notify(NotificationType.GC_PRIZES, new object[] { prizes });
        }

        public static void GC_RECIEVE_PRIZE_SUCC(long prizeId, string extraInfo)
        {
            PrizeModelLocator.Singleton.RemovePrizeMsgInfoData(prizeId);
            NotificationManager.Instance.Notify(NotificationType.GC_RECIEVE_PRIZE_SUCC, new object[] { prizeId });
        }
    }
}
