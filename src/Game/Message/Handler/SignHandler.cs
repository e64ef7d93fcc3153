/*
 * Forwards sign-in messages to NotificationManager under NotificationType keys. The message fields
 * pass through unchanged and nothing is stored here, so listeners must keep any state they need.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Handler
{
    class SignHandler
    {

        internal static void GC_SIGN_INFO(bool luxuryOpen, List<SignInfoData> signInfos, long nextRefreshTime, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_SIGN_INFO, luxuryOpen, signInfos, nextRefreshTime);
        }

        internal static void GC_SIGN_RESULT(SignInfoData signInfo, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_SIGN_RESULT, signInfo);
        }

        internal static void GC_SIGN_CHARGE_SYNC(string extraInfo)
        {
            // The charge sync carries no payload at all.
            NotificationManager.Instance.Notify(NotificationType.GC_SIGN_CHARGE_SYNC);
        }

        internal static void GC_SIGN_LUXRXY_RANDOMS(bool todayHasSign, List<DropInfoData> randomItems, string extraInfo)
        {
            // todayHasSign and the random item list travel together in one notification.
            NotificationManager.Instance.Notify(NotificationType.GC_SIGN_LUXRXY_RANDOMS, todayHasSign, randomItems);
        }
    }
}
