/*
 * Decodes arena messages from the server. RegisterActions binds six message types to same-named
 * parsers. Each parser reads data.Body in wire order, fills ArenaFighterData, DropInfoData or
 * ArenaRankData objects, and passes the results to the matching static ArenaHandler method. Lists
 * are prefixed by a short count, and every list entry and every message ends with an extraInfo
 * string. Parsers keep no state between calls.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Message
{
    public class ArenaGCMessage: GameMessage
    {
        public ArenaGCMessage()
            : base()
        {
        }

        public override void RegisterActions()
        {
			Register(MessageType.GC_ARENA, GC_ARENA);
			Register(MessageType.GC_ARENA_CLEAR_RESULT, GC_ARENA_CLEAR_RESULT);
			Register(MessageType.GC_ARENA_RESULT, GC_ARENA_RESULT);
			Register(MessageType.GC_ARENA_FANPAI_RESULT, GC_ARENA_FANPAI_RESULT);
			Register(MessageType.GC_ARENA_UPDATE_RANK, GC_ARENA_UPDATE_RANK);
			Register(MessageType.GC_ARENA_RANK, GC_ARENA_RANK);
        }

        public void GC_ARENA(MsgBuffer data)
        {
            #region Body
			int loop0 = 0, numberOf0 = 0;
			int rank = data.Body.ReadInt();
			int rankRewardId = data.Body.ReadInt();
			List<ArenaFighterData> actorList = new List<ArenaFighterData>();
			// actorList and rankList share one entry layout: long uuid, int rank, name, int
			// templateId, int power, then extraInfo, which is 20 fixed bytes plus two strings per
			// entry.
			numberOf0 = data.Body.ReadShort();
			for(loop0 = 0; loop0 < numberOf0; ++loop0)
			{
				actorList.Add(new ArenaFighterData());
				actorList[loop0].uuid = data.Body.ReadLong();
				actorList[loop0].rank = data.Body.ReadInt();
				actorList[loop0].name = data.Body.ReadUTF();
				actorList[loop0].templateId = data.Body.ReadInt();
				actorList[loop0].power = data.Body.ReadInt();
				actorList[loop0].extraInfo = data.Body.ReadUTF();
				
			}
			// The second list reuses loop0 and numberOf0. numberOf0 is reloaded from the wire
			// before the loop, so the first list's count has no effect on it.
			List<ArenaFighterData> rankList = new List<ArenaFighterData>();
			numberOf0 = data.Body.ReadShort();
			for(loop0 = 0; loop0 < numberOf0; ++loop0)
			{
				rankList.Add(new ArenaFighterData());
				rankList[loop0].uuid = data.Body.ReadLong();
				rankList[loop0].rank = data.Body.ReadInt();
				rankList[loop0].name = data.Body.ReadUTF();
				rankList[loop0].templateId = data.Body.ReadInt();
				rankList[loop0].power = data.Body.ReadInt();
				rankList[loop0].extraInfo = data.Body.ReadUTF();
				
			}
			// The message-level extraInfo comes only after both lists have been fully read.
			string extraInfo = data.Body.ReadUTF();
			#endregion

            ArenaHandler.GC_ARENA(rank, rankRewardId, actorList, rankList, extraInfo);
       }
        public void GC_ARENA_CLEAR_RESULT(MsgBuffer data)
        {
            #region Body
			// win is a single byte here, while GC_ARENA_RESULT reads its star as a 4-byte
			// int.
			byte win = data.Body.ReadByte();
			int exp = data.Body.ReadInt();
			int silver = data.Body.ReadInt();
			int honor = data.Body.ReadInt();
			// dropInfo is a single inline drop, not a counted list: three ints and its own
			// extraInfo, followed by the message extraInfo.
			DropInfoData dropInfo = new DropInfoData();
			dropInfo.dropType = data.Body.ReadInt();
			dropInfo.dropTemplateId = data.Body.ReadInt();
			dropInfo.dropCount = data.Body.ReadInt();
			dropInfo.extraInfo = data.Body.ReadUTF();
			string extraInfo = data.Body.ReadUTF();
			#endregion

            ArenaHandler.GC_ARENA_CLEAR_RESULT(win, exp, silver, honor, dropInfo, extraInfo);
       }
        public void GC_ARENA_RESULT(MsgBuffer data)
        {
            #region Body
			// All four values are ints, giving 16 bytes before the string, and no drop data
			// follows, unlike GC_ARENA_CLEAR_RESULT.
			int star = data.Body.ReadInt();
			int exp = data.Body.ReadInt();
			int silver = data.Body.ReadInt();
			int honor = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			#endregion

            ArenaHandler.GC_ARENA_RESULT(star, exp, silver, honor, extraInfo);
       }
        public void GC_ARENA_FANPAI_RESULT(MsgBuffer data)
        {
            #region Body
			int loop0 = 0, numberOf0 = 0;
			List<DropInfoData> dropList = new List<DropInfoData>();
			// A short count prefixes the drops. Each drop uses the same four-field layout as the
			// single drop in GC_ARENA_CLEAR_RESULT, and a count of zero or below gives an empty
			// list.
			numberOf0 = data.Body.ReadShort();
			for(loop0 = 0; loop0 < numberOf0; ++loop0)
			{
				dropList.Add(new DropInfoData());
				dropList[loop0].dropType = data.Body.ReadInt();
				dropList[loop0].dropTemplateId = data.Body.ReadInt();
				dropList[loop0].dropCount = data.Body.ReadInt();
				dropList[loop0].extraInfo = data.Body.ReadUTF();
				
			}
			string extraInfo = data.Body.ReadUTF();
			#endregion

            ArenaHandler.GC_ARENA_FANPAI_RESULT(dropList, extraInfo);
       }
        public void GC_ARENA_UPDATE_RANK(MsgBuffer data)
        {
            #region Body
			// The old and new ranks arrive together, followed by newTopYuanbao, and all three are
			// 4-byte ints.
			int oldRank = data.Body.ReadInt();
			int newRank = data.Body.ReadInt();
			int newTopYuanbao = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			#endregion

            ArenaHandler.GC_ARENA_UPDATE_RANK(oldRank, newRank, newTopYuanbao, extraInfo);
       }
        public void GC_ARENA_RANK(MsgBuffer data)
        {
            #region Body
			int loop0 = 0, numberOf0 = 0;
			List<ArenaRankData> rankList = new List<ArenaRankData>();
			numberOf0 = data.Body.ReadShort();
			for(loop0 = 0; loop0 < numberOf0; ++loop0)
			{
				// ArenaRankData entries add icon, level, rewardId and leaderTemplateId after the
				// name, a wider layout than the fighter entries in GC_ARENA, so the two readers
				// cannot be swapped.
				rankList.Add(new ArenaRankData());
				rankList[loop0].uuid = data.Body.ReadLong();
				rankList[loop0].rank = data.Body.ReadInt();
				rankList[loop0].name = data.Body.ReadUTF();
				rankList[loop0].icon = data.Body.ReadInt();
				rankList[loop0].level = data.Body.ReadInt();
				rankList[loop0].rewardId = data.Body.ReadInt();
				rankList[loop0].leaderTemplateId = data.Body.ReadInt();
				rankList[loop0].extraInfo = data.Body.ReadUTF();
				
			}
			// nextRank and nextRankRewardId come after the list, so they cannot be read until every rank
			// entry has been parsed.
			int nextRank = data.Body.ReadInt();
			int nextRankRewardId = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			#endregion

            ArenaHandler.GC_ARENA_RANK(rankList, nextRank, nextRankRewardId, extraInfo);
       }
    }
}
