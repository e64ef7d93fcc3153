/*
 * Relays famous-ranking server messages to the UI. Each handler packs its message fields into an
 * object array and posts the matching NotificationType event through NotificationManager. No state
 * is kept here, and extraInfo is never read.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using System;

public class FamousHandler
{
    public static void GC_FAMOUS(int restZanTimes, int rankType, System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FamousInfoData> famous, String extraInfo)
    {
        NotificationManager.Instance.Notify(NotificationType.GC_FAMOUS, new object[] { restZanTimes, rankType, famous });
    }
    public static void GC_FAMOUS_RANK(int rankType, System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FamousRankInfoData> rank, String extraInfo)
    {
        NotificationManager.Instance.Notify(NotificationType.GC_FAMOUS_RANK, new object[] { rankType, rank });
    }
    public static void GC_FAMOUS_ZAN_SUCC(long uuid, int updateZanRestTimes, int zanRewardSilver, String extraInfo)
    {
        NotificationManager.Instance.Notify(NotificationType.GC_FAMOUS_ZAN_SUCC, new object[] { uuid, updateZanRestTimes, zanRewardSilver });
    }

    public static void GC_FAMOUS_MODIFY_SIGN_SUCC(String extraInfo)
    {
        // The sign-change success carries no payload, so listeners only learn that it happened.
        NotificationManager.Instance.Notify(NotificationType.GC_FAMOUS_MODIFY_SIGN_SUCC);
    }
}
