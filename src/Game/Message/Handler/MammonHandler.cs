/*
 * Passes Mammon state and claim results into MammonModelLocator, then notifies listeners through
 * NotificationManager.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;


namespace Assets.Scripts.Game.Message.Handler
{
    public class MammonHandler
    {
        public static void GC_MAMMON_INFO(Int32 leftTime, Int32 totalTime, Int32 cd, Int32 mammonButton, String extraInfo)
        {
            // The four values are stored before the notification, so listeners reading the model
            // see them.
            MammonModelLocator.Instance.UpdateMammonInfo(leftTime, totalTime, cd, mammonButton);
            NotificationManager.Instance.Notify(NotificationType.GC_MAMMON_INFO, new Object[] { leftTime, totalTime, cd, mammonButton });
        }

        public static void GC_RECEIVE_MAMMON_SUCCESS(List<DropInfoData> dropInfo, String extraInfo)
        {
            // The model is updated without the drops, and dropInfo reaches only the notification
            // payload.
            MammonModelLocator.Instance.ReceiveMammonSuccessUpdate();
            NotificationManager.Instance.Notify(NotificationType.GC_RECEIVE_MAMMON_SUCCESS, new Object[] { dropInfo });
        }

        public static void GC_RECEIVE_CUMULATIVE_MAMMON_SUCCESS(String extraInfo)
        {
            MammonModelLocator.Instance.ReceiveCamulativeMammonSuccessUpdate();
            NotificationManager.Instance.Notify(NotificationType.GC_RECEIVE_CUMULATIVE_MAMMON_SUCCESS, new Object[] { });
        }
    }
}
