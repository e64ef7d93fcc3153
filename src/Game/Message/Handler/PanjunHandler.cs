/*
 * Relays Panjun server messages to NotificationManager under NotificationType keys, writing some
 * fields into PanjunModelLocator first. Where a handler updates the model, it does so before
 * notifying, so listeners that read the model during the callback already see the new values.
 * Payload arrays keep the parameter order, and only GC_PANJUN_UPDATE_HP also forwards extraInfo.
 */
namespace Assets.Scripts.Game.Message.Handler
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.ModelLocator;
    using System.Collections.Generic;

    public class PanjunHandler
    {
        public static void GC_PANJUN(int todayGongxun, int gongxunRank, int damange, int damangeRank, List<PanjunInfoData> panjunInfo, string extraInfo)
        {
            // Only the day's gongxun total is kept in the model; rank and damange values reach
            // listeners solely through the payload.
            PanjunModelLocator.Instance.TodayGongxun = todayGongxun;
            NotificationManager.Instance.Notify(NotificationType.GC_PANJUN, new object[] { todayGongxun, gongxunRank, damange, damangeRank, panjunInfo });
        }

        public static void GC_PANJUN_ALERT_SHARE(string extraInfo)
        {
            // An empty array is sent because this message carries nothing beyond extraInfo, which
            // is not forwarded.
            NotificationManager.Instance.Notify(NotificationType.GC_PANJUN_ALERT_SHARE, new object[0]);
        }

        public static void GC_PANJUN_BATTLE_RESULT(int damange, int gongxun, int feat, string extraInfo)
        {
            PanjunModelLocator.Instance.UpdateBattleResult(damange, gongxun, feat);
            NotificationManager.Instance.Notify(NotificationType.GC_PANJUN_BATTLE_RESULT, new object[] { damange, gongxun, feat });
        }

        public static void GC_PANJUN_DISCOVER(int level, string name, int difficulty, int icon, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_PANJUN_DISCOVER, new object[] { level, name, difficulty, icon });
        }

        public static void GC_PANJUN_RANK(byte rankType, List<PanjunRankInfoData> rank, int currRank, int currRankReward, int nextRank, int nextRankReward, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_PANJUN_RANK, new object[] { rankType, rank, currRank, currRankReward, nextRank, nextRankReward });
        }

        public static void GC_PANJUN_RECIEVE_LIST(int recieveLevel, List<int> templateId, string extraInfo)
        {
            // The incoming list is stored by reference and the same instance goes into the
            // payload, so a change made through either is seen by both.
            PanjunModelLocator.Instance.ReceiveRewardTempIds = templateId;
            NotificationManager.Instance.Notify(NotificationType.GC_PANJUN_RECIEVE_LIST, new object[] { recieveLevel, templateId });
        }

        public static void GC_PANJUN_RECIEVE_REWARD_SUCC(int templateId, string extraInfo)
        {
            PanjunModelLocator.Instance.UpdateRewardTempIds(templateId);
            NotificationManager.Instance.Notify(NotificationType.GC_PANJUN_RECIEVE_REWARD_SUCC, new object[] { templateId });
        }

        public static void GC_PANJUN_UPDATE_HP(long panjunUuid, string attacker, int changeHp, int restHp, string extraInfo)
        {
            // Payload order is uuid, name, change, remaining hp, extraInfo; listeners read the
            // array by those positions.
            NotificationManager.Instance.Notify(NotificationType.GC_PANJUN_UPDATE_HP, new object[] { panjunUuid, attacker, changeHp, restHp, extraInfo });
        }

        public static void GC_PANJUN_UPDATE_STATE(long panjunUuid, int status, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_PANJUN_UPDATE_STATE, new object[] { panjunUuid, status });
        }
    }
}
