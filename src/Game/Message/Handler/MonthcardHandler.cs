/*
 * Forwards month-card messages to listeners through NotificationManager without storing anything
 * locally, and every handler drops extraInfo.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;


namespace Assets.Scripts.Game.Message.Handler
{
	internal class MonthcardHandler
	{
        internal static void GC_REQ_MONTHCARD_INFO(List<MonthCardInfoData> cardInfos, Int32 nextRefreshTimeSecs, String extraInfo)
		{
            // nextRefreshTimeSecs is sent at index 1, after the card list.
            NotificationManager.Instance.Notify(NotificationType.GC_REQ_MONTHCARD_INFO, new Object[] { cardInfos, nextRefreshTimeSecs });
		}
					
		internal static void GC_MONTHCARD_INFO(MonthCardInfoData cardInfo, String extraInfo)
		{
            NotificationManager.Instance.Notify(NotificationType.GC_MONTHCARD_INFO, new Object[] { cardInfo });
		}
		
		internal static void GC_PICK_MONTHCARD_REWARD(Byte cardType, String extraInfo)
		{
            // Only cardType is sent, so listeners must look up the card themselves.
            NotificationManager.Instance.Notify(NotificationType.GC_PICK_MONTHCARD_REWARD, new Object[] { cardType });
		}

        internal static void GC_BUY_MONTHCARD_CHECK(byte cardType, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_BUY_MONTHCARD_CHECK, new Object[] { cardType });
        }
	}
}
