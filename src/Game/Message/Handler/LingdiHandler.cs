/*
 * Static receivers for Lingdi messages that only forward chosen arguments to listeners through
 * NotificationManager. They keep no local state, and every handler drops extraInfo. Each payload
 * is a positional Object[], so GC_LINGDI puts restZhenyaTimes at index 0 and lingdiInfos at index
 * 1.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;


namespace Assets.Scripts.Game.Message.Handler
{
	internal class LingdiHandler
	{
        internal static void GC_LINGDI(Int32 restZhenyaTimes, List<LingdiInfoData> lingdiInfos, String extraInfo)
		{
            NotificationManager.Instance.Notify(NotificationType.GC_LINGDI, new Object[] { restZhenyaTimes, lingdiInfos });
		}

        internal static void GC_LINGDI_OPEN(Int32 tempateId, String extraInfo)
		{
			NotificationManager.Instance.Notify(NotificationType.GC_LINGDI_OPEN, new Object[] { tempateId });
		}

        internal static void GC_LINGDI_PATROL(LingdiInfoData lingdiInfo, String extraInfo)
		{
            NotificationManager.Instance.Notify(NotificationType.GC_LINGDI_PATROL, new Object[] { lingdiInfo });
		}

        internal static void GC_LINGDI_FRIENDS(List<LingdiFriendInfoData> lingdiFriendInfos, String extraInfo)
		{
            NotificationManager.Instance.Notify(NotificationType.GC_LINGDI_FRIENDS, new Object[] { lingdiFriendInfos });
		}

        /// <summary>
        /// friendUuid is sent with lingdiInfos so that lists received for different friends can be
        /// told apart.
        /// </summary>
        internal static void GC_LINGDI_FRIEND(Int64 friendUuid, List<LingdiInfoData> lingdiInfos, String extraInfo)
		{
            NotificationManager.Instance.Notify(NotificationType.GC_LINGDI_FRIEND, new Object[] { friendUuid, lingdiInfos });
		}

        /// <summary>
        /// Both Int64 values are forwarded unchanged, with no time conversion here.
        /// </summary>
        internal static void GC_LINGDI_ZHENYA_SUCC(Int64 charUuid, Int64 zhenyaTime, String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_LINGDI_ZHENYA_SUCC, new Object[] { charUuid, zhenyaTime });
        }

        internal static void GC_LINGDI_RECIEVE_REWARD_SUCC(Int32 templateId, String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_LINGDI_RECIEVE_REWARD_SUCC, new Object[] { templateId });
        }

        internal static void GC_LINGDI_REFRESH_ZHENYA_TIMES(Int32 restZhenyaTimes, String extraInfo)
        {
            // Only the count is sent, unlike GC_LINGDI, which sends it together with the full
            // list.
            NotificationManager.Instance.Notify(NotificationType.GC_LINGDI_REFRESH_ZHENYA_TIMES, new Object[] { restZhenyaTimes });
        }
	}
}
