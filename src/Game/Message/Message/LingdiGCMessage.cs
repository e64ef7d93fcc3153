/*
 * Parses server replies for the Lingdi feature and passes each decoded reply to the matching
 * LingdiHandler method. RegisterActions binds eight MessageTypes to the parsers below. The central
 * record is LingdiInfoData, whose wire layout is decoded inline in three places: in the lists of
 * GC_LINGDI and GC_LINGDI_FRIEND, and as a single record in GC_LINGDI_PATROL. Each record holds
 * two nested short-counted lists, reward template ids and BaodongInfoData entries. A change to the
 * record layout therefore has to be made in all three parsers at once.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	public class LingdiGCMessage : GameMessage
	{
		public LingdiGCMessage() : base()
        {
        }
        /// <summary>
        /// Eight reply types are bound, each to the parser of the same name.
        /// </summary>
        public override void RegisterActions()
        {
            Register(MessageType.GC_LINGDI, GC_LINGDI);
            Register(MessageType.GC_LINGDI_OPEN, GC_LINGDI_OPEN);
            Register(MessageType.GC_LINGDI_PATROL, GC_LINGDI_PATROL);
            Register(MessageType.GC_LINGDI_FRIENDS, GC_LINGDI_FRIENDS);
            Register(MessageType.GC_LINGDI_FRIEND, GC_LINGDI_FRIEND);
            Register(MessageType.GC_LINGDI_ZHENYA_SUCC, GC_LINGDI_ZHENYA_SUCC);
            Register(MessageType.GC_LINGDI_RECIEVE_REWARD_SUCC, GC_LINGDI_RECIEVE_REWARD_SUCC);
            Register(MessageType.GC_LINGDI_REFRESH_ZHENYA_TIMES, GC_LINGDI_REFRESH_ZHENYA_TIMES);
        }
        public void GC_LINGDI(MsgBuffer data)
        {
            int i = 0;
            int count = 0;
            // restZhenyaTimes is the first int in the body, before the record count.
            int restZhenyaTimes = data.Body.ReadInt();
            List<LingdiInfoData> lingdiInfos = new List<LingdiInfoData>();
            // This is the outer count of records. Each record below is read completely, nested
            // lists included, before the next one starts.
            count = data.Body.ReadShort();
            for (i = 0; i < count; ++i)
            {
                lingdiInfos.Add(new LingdiInfoData());
                // j indexes the nested lists and is declared per record, so both inner loops can
                // reuse it without touching the outer i.
                int j = 0;
                lingdiInfos[i].tempateId = data.Body.ReadInt();
                lingdiInfos[i].heroTemplateId = data.Body.ReadInt();
                // status is a single byte between ints and the long patrolStartTime, so reading it
                // as an int would shift every later field.
                lingdiInfos[i].status = data.Body.ReadByte();
                lingdiInfos[i].patrolStartTime = data.Body.ReadLong();
                lingdiInfos[i].patrolRestTime = data.Body.ReadInt();
                lingdiInfos[i].patrolType = data.Body.ReadInt();
                lingdiInfos[i].patrolTimeType = data.Body.ReadInt();
                List<int> patrolRewardTemplateId = new List<int>();
                // Reward ids are plain ints after a short count. A count of 3 reads three ints,
                // and 0 leaves an empty list on the record.
                int patrolRewardTemplateIdCount = data.Body.ReadShort();
                for (j = 0; j < patrolRewardTemplateIdCount; ++j)
                {
                    patrolRewardTemplateId.Add(data.Body.ReadInt());
                }
                lingdiInfos[i].patrolRewardTemplateId = patrolRewardTemplateId;
                lingdiInfos[i].dropChipCount = data.Body.ReadInt();
                List<BaodongInfoData> baodongInfo = new List<BaodongInfoData>();
                int baodongInfoCount = data.Body.ReadShort();
                for (j = 0; j < baodongInfoCount; ++j)
                {
                    // Each BaodongInfoData is an int index, a long zhenyaTime and two UTF strings,
                    // with the player name first.
                    baodongInfo.Add(new BaodongInfoData());
                    baodongInfo[j].baodongIndex = data.Body.ReadInt();
                    baodongInfo[j].zhenyaTime = data.Body.ReadLong();
                    baodongInfo[j].zhenyaPlayerName = data.Body.ReadUTF();
                    baodongInfo[j].extraInfo = data.Body.ReadUTF();
                }
                lingdiInfos[i].baodongInfo = baodongInfo;
                // The record's own extraInfo closes it, after the baodong list.
                lingdiInfos[i].extraInfo = data.Body.ReadUTF();
            }
            // extraInfo is the last field of the reply and is read only after every record.
            string extraInfo = data.Body.ReadUTF();
            
            // The handler receives the count, the full list and the trailing extraInfo together
            // after parsing ends.
            LingdiHandler.GC_LINGDI(restZhenyaTimes, lingdiInfos, extraInfo);
        }
        public void GC_LINGDI_OPEN(MsgBuffer data)
        {
            // The opened entry is identified only by its tempateId; no LingdiInfoData is sent.
            int tempateId = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();
            
            LingdiHandler.GC_LINGDI_OPEN(tempateId, extraInfo);
        }
        public void GC_LINGDI_PATROL(MsgBuffer data)
        {
            // A single record with no count in front, followed by extraInfo.
            LingdiInfoData lingdiInfo = new LingdiInfoData();
            // Fields are read in the same order as in the GC_LINGDI loop.
            lingdiInfo.tempateId = data.Body.ReadInt();
            lingdiInfo.heroTemplateId = data.Body.ReadInt();
            lingdiInfo.status = data.Body.ReadByte();
            lingdiInfo.patrolStartTime = data.Body.ReadLong();
            lingdiInfo.patrolRestTime = data.Body.ReadInt();
            lingdiInfo.patrolType = data.Body.ReadInt();
            lingdiInfo.patrolTimeType = data.Body.ReadInt();
            int i = 0;
            List<int> patrolRewardTemplateId = new List<int>();
            int patrolRewardTemplateIdCount = data.Body.ReadShort();
            for (i = 0; i < patrolRewardTemplateIdCount; ++i)
            {
                patrolRewardTemplateId.Add(data.Body.ReadInt());
            }
            lingdiInfo.patrolRewardTemplateId = patrolRewardTemplateId;
            lingdiInfo.dropChipCount = data.Body.ReadInt();
            List<BaodongInfoData> baodongInfo = new List<BaodongInfoData>();
            int baodongInfoCount = data.Body.ReadShort();
            // i is reused for this second loop. The reward loop has already ended, and each loop
            // resets i to 0.
            for (i = 0; i < baodongInfoCount; ++i)
            {
                baodongInfo.Add(new BaodongInfoData());
                baodongInfo[i].baodongIndex = data.Body.ReadInt();
                baodongInfo[i].zhenyaTime = data.Body.ReadLong();
                baodongInfo[i].zhenyaPlayerName = data.Body.ReadUTF();
                baodongInfo[i].extraInfo = data.Body.ReadUTF();
            }
            lingdiInfo.baodongInfo = baodongInfo;
            // Two UTF strings end the body: first the record's extraInfo, then the reply's own.
            lingdiInfo.extraInfo = data.Body.ReadUTF();
            string extraInfo = data.Body.ReadUTF();
            
            // A single LingdiInfoData goes to the handler instead of a list.
            LingdiHandler.GC_LINGDI_PATROL(lingdiInfo, extraInfo);
        }
        public void GC_LINGDI_FRIENDS(MsgBuffer data)
        {
            int i = 0;
            int count = 0;
            List<LingdiFriendInfoData> lingdiFriendInfos = new List<LingdiFriendInfoData>();
            // Each friend record is flat: a long uuid, the UTF name, two ints, two long times,
            // four more ints and a UTF extraInfo.
            count = data.Body.ReadShort();
            for (i = 0; i < count; ++i)
            {
                lingdiFriendInfos.Add(new LingdiFriendInfoData());
                lingdiFriendInfos[i].uuid = data.Body.ReadLong();
                lingdiFriendInfos[i].name = data.Body.ReadUTF();
                lingdiFriendInfos[i].level = data.Body.ReadInt();
                lingdiFriendInfos[i].iconTemplateId = data.Body.ReadInt();
                // The login and logout times are longs, read in that order.
                lingdiFriendInfos[i].lastLoginTime = data.Body.ReadLong();
                lingdiFriendInfos[i].lastLogoutTime = data.Body.ReadLong();
                lingdiFriendInfos[i].openLingdiCount = data.Body.ReadInt();
                lingdiFriendInfos[i].patrolLingdiCount = data.Body.ReadInt();
                lingdiFriendInfos[i].baodongLingdiCount = data.Body.ReadInt();
                lingdiFriendInfos[i].leaderTempateId = data.Body.ReadInt();
                lingdiFriendInfos[i].extraInfo = data.Body.ReadUTF();
            }
            // The reply's extraInfo follows the last friend record.
            string extraInfo = data.Body.ReadUTF();
            
            LingdiHandler.GC_LINGDI_FRIENDS(lingdiFriendInfos, extraInfo);
        }
        public void GC_LINGDI_FRIEND(MsgBuffer data)
        {
            int i = 0;
            int count = 0;
            // friendUuid is read before the count and forwarded along with the list.
            long friendUuid = data.Body.ReadLong();
            List<LingdiInfoData> lingdiInfos = new List<LingdiInfoData>();
            count = data.Body.ReadShort();
            for (i = 0; i < count; ++i)
            {
                // The record layout matches GC_LINGDI exactly. Only the leading field differs: a
                // long uuid here, versus an int restZhenyaTimes there.
                lingdiInfos.Add(new LingdiInfoData());
                int j = 0;
                lingdiInfos[i].tempateId = data.Body.ReadInt();
                lingdiInfos[i].heroTemplateId = data.Body.ReadInt();
                lingdiInfos[i].status = data.Body.ReadByte();
                lingdiInfos[i].patrolStartTime = data.Body.ReadLong();
                lingdiInfos[i].patrolRestTime = data.Body.ReadInt();
                lingdiInfos[i].patrolType = data.Body.ReadInt();
                lingdiInfos[i].patrolTimeType = data.Body.ReadInt();
                List<int> patrolRewardTemplateId = new List<int>();
                int patrolRewardTemplateIdCount = data.Body.ReadShort();
                for (j = 0; j < patrolRewardTemplateIdCount; ++j)
                {
                    patrolRewardTemplateId.Add(data.Body.ReadInt());
                }
                lingdiInfos[i].patrolRewardTemplateId = patrolRewardTemplateId;
                lingdiInfos[i].dropChipCount = data.Body.ReadInt();
                List<BaodongInfoData> baodongInfo = new List<BaodongInfoData>();
                int baodongInfoCount = data.Body.ReadShort();
                for (j = 0; j < baodongInfoCount; ++j)
                {
                    baodongInfo.Add(new BaodongInfoData());
                    baodongInfo[j].baodongIndex = data.Body.ReadInt();
                    baodongInfo[j].zhenyaTime = data.Body.ReadLong();
                    baodongInfo[j].zhenyaPlayerName = data.Body.ReadUTF();
                    baodongInfo[j].extraInfo = data.Body.ReadUTF();
                }
                lingdiInfos[i].baodongInfo = baodongInfo;
                // Each record ends with its own extraInfo before the next record's tempateId.
                lingdiInfos[i].extraInfo = data.Body.ReadUTF();
            }
            string extraInfo = data.Body.ReadUTF();
            
            LingdiHandler.GC_LINGDI_FRIEND(friendUuid, lingdiInfos, extraInfo);
        }
        public void GC_LINGDI_ZHENYA_SUCC(MsgBuffer data)
        {
            // Two longs are read in order, charUuid first and then zhenyaTime.
            long charUuid = data.Body.ReadLong();
            long zhenyaTime = data.Body.ReadLong();
            string extraInfo = data.Body.ReadUTF();
            
            // Both longs go on to the handler in the order they were read.
            LingdiHandler.GC_LINGDI_ZHENYA_SUCC(charUuid, zhenyaTime, extraInfo);
        }
        public void GC_LINGDI_RECIEVE_REWARD_SUCC(MsgBuffer data)
        {
            // Only the template id and extraInfo come back, not an updated record.
            int templateId = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();
            
            LingdiHandler.GC_LINGDI_RECIEVE_REWARD_SUCC(templateId, extraInfo);
        }
        public void GC_LINGDI_REFRESH_ZHENYA_TIMES(MsgBuffer data)
        {
            // Carries only restZhenyaTimes and extraInfo, with the count in the same form
            // GC_LINGDI sends first.
            int restZhenyaTimes = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();
            
            LingdiHandler.GC_LINGDI_REFRESH_ZHENYA_TIMES(restZhenyaTimes, extraInfo);
        }
	}
}
