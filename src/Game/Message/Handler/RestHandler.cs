/*
 * Forwards rest messages to NotificationManager with their times and lucky flag, dropping
 * extraInfo and keeping no state of their own.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Handler
{
    class RestHandler
    {

        internal static void GC_REQ_REST_ACTIVITY_INFO(long lastRestTime, List<long> times, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_REQ_REST_ACTIVITY_INFO, lastRestTime, times);
        }

        internal static void GC_REST(long lastRestTime, bool isLucky, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_REST, lastRestTime, isLucky);
        }
    }
}
