/*
 * Applies guild raid messages from the server to the shared GuildModelLocator.Singleton model,
 * then broadcasts each one through NotificationManager.Instance. Every handler writes the model
 * before it notifies, so listeners that read the model inside their callbacks already see the new
 * values. GC_GUILD_RAID is the full snapshot that clears and refills the box records and sets
 * every raid field. The other handlers each patch a narrower slice of those same fields, such as
 * monster HP, inspire, random event, box records, reset type or buy times. Lists from the messages
 * are stored by reference, so the model and the message share the same list objects.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Net;



namespace Assets.Scripts.Game.Message.Handler
{
    public class GuildraidHandler
    {
        /// <summary>
        /// Listeners are not sent the daily finished raid and stage lists, resetType or openStatus;
        /// those reach other code only through the model fields set below.
        /// </summary>
        public static void GC_GUILD_RAID(int currentRaidId, int currentStageId,
            List<MonsterMsgInfoData> currentStageMonsters, List<GuildBoxRecordsData> stageBoxRecieveRecords,
            int randomEventId, int randomEventRestTime, int maxClearRaidId, List<int> recievedFristClearRewards, int currentInspireId,
            List<KeyValuePairFloatData> inspirePropertiesAdd,
            List<KeyValuePairFloatData> inspirePropertiesPercent,
            int buyTimes, List<int> dailyFinishedRaidIds, List<int> dailyFinishStageIds, int resetType, bool openStatus, string extraInfo)
        {
            // Clearing first keeps a stage that is absent from this snapshot from keeping records
            // from an earlier one.
            GuildModelLocator.Singleton.dicFactionBoxInfo.Clear();
            foreach (GuildBoxRecordsData item in stageBoxRecieveRecords)
            {
                // If two records share a stageId, the first one wins and later ones are dropped,
                // because Dictionary.Add would throw on a repeated key.
                if (!GuildModelLocator.Singleton.dicFactionBoxInfo.ContainsKey(item.stageId))
                {
                    // The dictionary holds the record's own list, so a later GC_GUILD_BOX_UPDATE
                    // for this stage appends into that same list object.
                    GuildModelLocator.Singleton.dicFactionBoxInfo.Add(item.stageId, item.recieveRecords);
                }
            }

            // factionRaidInfo is built from the same three values that are also stored separately
            // below, and GC_GUILD_UPDATE_HP rewrites all four together, so they stay in step.
            GuildModelLocator.Singleton.factionRaidInfo = new FactionRaidInfo(currentRaidId, currentStageId, currentStageMonsters);
            GuildModelLocator.Singleton.currentRaidId = currentRaidId;
            GuildModelLocator.Singleton.currentStageId = currentStageId;
            GuildModelLocator.Singleton.recievedFristClearRewardIds = recievedFristClearRewards;
            GuildModelLocator.Singleton.currentStageMonsters = currentStageMonsters;
            GuildModelLocator.Singleton.eventId = randomEventId;
            GuildModelLocator.Singleton.currentInspireId = currentInspireId;
            GuildModelLocator.Singleton.inspirePropertiesAdd = inspirePropertiesAdd;
            GuildModelLocator.Singleton.inspirePropertiesPercent = inspirePropertiesPercent;
            GuildModelLocator.Singleton.buyTimes = buyTimes;
            GuildModelLocator.Singleton.eventResetTime = randomEventRestTime;
            GuildModelLocator.Singleton.dailyFinishedRaidIds = dailyFinishedRaidIds;
            GuildModelLocator.Singleton.dailyFinishStageIds = dailyFinishStageIds;
            GuildModelLocator.Singleton.resetType = resetType;
            GuildModelLocator.Singleton.openStatus = openStatus;
            GuildModelLocator.Singleton.maxClearRaidId = maxClearRaidId;

            NotificationManager.Instance.Notify(NotificationType.GC_GUILD_RAID, currentRaidId, currentStageId, currentStageMonsters,

            stageBoxRecieveRecords, randomEventId, randomEventRestTime, maxClearRaidId, recievedFristClearRewards, currentInspireId,
            inspirePropertiesAdd,
            inspirePropertiesPercent,
            buyTimes, extraInfo);
        }

        /// <summary>
        /// Only notifies; recievedFristClearRewardIds in the model is not changed here and is
        /// refreshed only by the next GC_GUILD_RAID snapshot.
        /// </summary>
        public static void GC_GUILD_RECIEVE_FIRST_REWARD_SUCC(int raidId, string extraInfo)        
        {
            NotificationManager.Instance.Notify(NotificationType.GC_GUILD_RECIEVE_FIRST_REWARD_SUCC, raidId, extraInfo);
        }

        public static void GC_GUILD_UPDATE_INSPIRE(int inspireId, string extraInfo)
        {
            GuildModelLocator.Singleton.currentInspireId = inspireId;
            NotificationManager.Instance.Notify(NotificationType.GC_GUILD_UPDATE_INSPIRE, inspireId, extraInfo);
        }

        /// <summary>
        /// Rebuilds factionRaidInfo and the separate raid, stage and monster fields from the same
        /// arguments, matching the way the full snapshot sets them.
        /// </summary>
        public static void GC_GUILD_UPDATE_HP(int currentRaidId, int currentStageId, List<MonsterMsgInfoData> currentStageMonsters, string extraInfo)
        {
            FactionRaidInfo factionRaidInfo = new FactionRaidInfo(currentRaidId, currentStageId, currentStageMonsters);
            GuildModelLocator.Singleton.currentStageMonsters = currentStageMonsters;
            GuildModelLocator.Singleton.factionRaidInfo = factionRaidInfo;
            GuildModelLocator.Singleton.currentRaidId = currentRaidId;
            GuildModelLocator.Singleton.currentStageId = currentStageId;
            NotificationManager.Instance.Notify(NotificationType.GC_GUILD_UPDATE_HP,currentRaidId,currentStageId,currentStageMonsters,extraInfo);
        }

        public static void GC_GUILD_UPDATE_INSPIRE_PROP(List<KeyValuePairFloatData> inspirePropertiesAdd, List<KeyValuePairFloatData> inspirePropertiesPercent, string extraInfo)
        {
            GuildModelLocator.Singleton.inspirePropertiesAdd = inspirePropertiesAdd;
            GuildModelLocator.Singleton.inspirePropertiesPercent = inspirePropertiesPercent;
            // This notification is keyed by a string literal rather than a NotificationType
            // member, so a listener must subscribe under exactly this string.
            NotificationManager.Instance.Notify("GC_GUILD_UPDATE_INSPIRE_PROP", inspirePropertiesAdd, inspirePropertiesPercent, extraInfo);
        }

        public static void GC_GUILD_UPDATE_RANDOM_EVENT(int randomEventId, int randomEventRestTime, string extraInfo)
        {
            GuildModelLocator.Singleton.eventId = randomEventId;
            GuildModelLocator.Singleton.eventResetTime = randomEventRestTime;
            NotificationManager.Instance.Notify(NotificationType.GC_GUILD_UPDATE_RANDOM_EVENT, randomEventId, randomEventRestTime, extraInfo);
        }

        /// <summary>
        /// The model's event state is cleared whatever eventId is passed, while listeners still
        /// receive the purchased id; for eventId 7 and buyType 1 the model holds eventId 0 and
        /// eventResetTime 0, and the notification carries 7 and 1.
        /// </summary>
        public static void GC_GUILD_BUY_RANDOM_EVENT_SUCC(int eventId, int buyType, string extraInfo)                              
        {
            GuildModelLocator.Singleton.eventId = 0;
            GuildModelLocator.Singleton.eventResetTime = 0;
            NotificationManager.Instance.Notify(NotificationType.GC_GUILD_BUY_RANDOM_EVENT_SUCC, eventId, buyType, extraInfo);
        }

        /// <summary>
        /// Appends the record to the stage's existing list, or starts a one-element list when
        /// GC_GUILD_RAID brought no records for that stage.
        /// </summary>
        public static void GC_GUILD_BOX_UPDATE(int stageId, GuildMemberRecieveBoxRecordData recieveRecords, string extraInfo)
        {
            if (GuildModelLocator.Singleton.dicFactionBoxInfo.ContainsKey(stageId))
            {
                GuildModelLocator.Singleton.dicFactionBoxInfo[stageId].Add(recieveRecords);
            }
            else
            {                
                List<GuildMemberRecieveBoxRecordData> guildList = new List<GuildMemberRecieveBoxRecordData>();
                guildList.Add(recieveRecords);
                GuildModelLocator.Singleton.dicFactionBoxInfo.Add(stageId, guildList);
            }
            NotificationManager.Instance.Notify(NotificationType.GC_GUILD_BOX_UPDATE, stageId, recieveRecords, extraInfo);
        }

        /// <summary>
        /// Only resetType changes here; the daily finished lists keep their old contents until the
        /// next snapshot.
        /// </summary>
        public static void GC_GUILD_RAID_RESET_SUCC(int resetType, string extraInfo)                                                 
        {
            GuildModelLocator.Singleton.resetType = resetType;
            NotificationManager.Instance.Notify(NotificationType.GC_GUILD_RAID_RESET_SUCC, resetType, extraInfo);
        }

        public static void GC_GUILD_UPDATE_BUY_TIMES(int buyTimes, string extraInfo)                                            
        {
            GuildModelLocator.Singleton.buyTimes = buyTimes;
            NotificationManager.Instance.Notify(NotificationType.GC_GUILD_UPDATE_BUY_TIMES, buyTimes, extraInfo);
        }

        public static void GC_GUILD_RAID_KILLER_IS_ME(string extraInfo)
        {
            // These handlers only ever set the flag to true, and none of them sets it back to
            // false.
            GuildModelLocator.Singleton.isKiller = true;
            NotificationManager.Instance.Notify(NotificationType.GC_GUILD_RAID_KILLER_IS_ME, extraInfo);
        }
    }
}
