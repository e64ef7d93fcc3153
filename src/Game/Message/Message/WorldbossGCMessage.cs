/*
 * Decodes world-boss packets sent from server to client. RegisterActions pairs each GC_WORLD_BOSS
 * message type with the reader method of the same name. Each reader pulls fields from data.Body in
 * strict wire order, fills plain data objects and lists, and passes the result to the matching
 * static WorldbossHandler method. A list is prefixed by a short count read just before its
 * elements, and nested lists (inspiration props, battle-record bonuses) carry their own count
 * inside each element. Every reader consumes a trailing extraInfo string last, so one field added,
 * dropped or reordered on either side shifts every later read.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Message.Message
{
    public class WorldbossGCMessage : GameMessage {
	    /// <summary>
	    /// The constructor body is empty, so any setup at construction comes from the GameMessage
	    /// base constructor, which runs first.
	    /// </summary>
	    public WorldbossGCMessage () {
        }
		
        /// <summary>
        /// Thirteen message types are paired here, each with the reader of the same name, so a new
        /// reader also needs its own Register line.
        /// </summary>
        public override void RegisterActions()
        {
			Register( MessageType.GC_WORLD_BOSS, GC_WORLD_BOSS );
			Register( MessageType.GC_WORLD_BOSS_FINISH, GC_WORLD_BOSS_FINISH );
			Register( MessageType.GC_WORLD_BOSS_UPDATE_HP, GC_WORLD_BOSS_UPDATE_HP );
			Register( MessageType.GC_WORLD_BOSS_UPDATE_STATE, GC_WORLD_BOSS_UPDATE_STATE );
			Register( MessageType.GC_WORLD_BOSS_RANK, GC_WORLD_BOSS_RANK );
			Register( MessageType.GC_WORLD_BOSS_BUY_HIT_RE, GC_WORLD_BOSS_BUY_HIT_RE );
			Register( MessageType.GC_WORLD_BOSS_BATTLE_RESULT, GC_WORLD_BOSS_BATTLE_RESULT );
			Register( MessageType.GC_WORLD_BOSS_RANK_BONUS, GC_WORLD_BOSS_RANK_BONUS );
			Register( MessageType.GC_WORLD_BOSS_GAIN_RANK_SUCC, GC_WORLD_BOSS_GAIN_RANK_SUCC );
			Register( MessageType.GC_WORLD_BOSS_GAIN_REWARD_SUCC, GC_WORLD_BOSS_GAIN_REWARD_SUCC );
			Register( MessageType.GC_WORLD_BOSS_RECIEVE_LIST, GC_WORLD_BOSS_RECIEVE_LIST );
			Register( MessageType.GC_WORLD_BOSS_BATTLE_RECORD, GC_WORLD_BOSS_BATTLE_RECORD );
			Register( MessageType.GC_WORLD_BOSS_INSPIRE_INFO, GC_WORLD_BOSS_INSPIRE_INFO );
		}

		/// <summary>
		/// Full world-boss snapshot: total kills, bought hits, ranking list, boss list, inspiration
		/// list, then a trailing extra string.
		/// </summary>
		public void GC_WORLD_BOSS(MsgBuffer data)
        {
			// One counter is reused for all three list lengths. It is re-read from the stream just
			// before each loop, so the earlier value never carries into the next list.
			int i = 0, lenrankMsgList = 0;
			int totalKill = data.Body.ReadInt();
			int buyHitCount = data.Body.ReadInt();
			List<RankMsgInfoData> rankMsgList = new List<RankMsgInfoData>();
			lenrankMsgList = data.Body.ReadShort();
			// Each pass appends a fresh object and then fills it through index i. This works
			// because Add on a list that started empty always lands at position i. A count of
			// zero, or a negative short, gives an empty list and consumes no element bytes.
			for (i = 0; i < lenrankMsgList; i++)
			{
				rankMsgList.Add(new RankMsgInfoData());
				// A rank entry is int index, int type, long value, long owner id, then two UTF
				// strings. GC_WORLD_BOSS_FINISH and GC_WORLD_BOSS_RANK repeat this layout, so a
				// change must be mirrored in all of them.
				rankMsgList[i].rankIndex = data.Body.ReadInt();
				rankMsgList[i].rankType = data.Body.ReadInt();
				rankMsgList[i].detailVal = data.Body.ReadLong();
				rankMsgList[i].ownerId = data.Body.ReadLong();
				rankMsgList[i].ownerName = data.Body.ReadUTF();
				rankMsgList[i].extraInfo = data.Body.ReadUTF();
			}
			List<WorldBossMsgInfoData> worldBossMsgList = new List<WorldBossMsgInfoData>();
			lenrankMsgList = data.Body.ReadShort();
			for (i = 0; i < lenrankMsgList; i++)
			{
				worldBossMsgList.Add(new WorldBossMsgInfoData());
				worldBossMsgList[i].bossTmplId = data.Body.ReadInt();
				worldBossMsgList[i].level = data.Body.ReadInt();
				// status is a single byte between int fields, so reading it with another width
				// would misalign restTime and every field after it.
				worldBossMsgList[i].status = data.Body.ReadByte();
				worldBossMsgList[i].restTime = data.Body.ReadInt();
				worldBossMsgList[i].curHp = data.Body.ReadLong();
				worldBossMsgList[i].maxHp = data.Body.ReadLong();
				worldBossMsgList[i].extraInfo = data.Body.ReadUTF();
			}
			List<InspireMsgInfoData> inspireArr = new List<InspireMsgInfoData>();
			lenrankMsgList = data.Body.ReadShort();
			for (i = 0; i < lenrankMsgList; i++)
			{
				inspireArr.Add(new InspireMsgInfoData());
				// j and propArr are declared inside the outer loop, so every inspiration entry
				// restarts its property loop at zero and gets its own list.
				int j = 0;
				inspireArr[i].inspireType = data.Body.ReadByte();
				inspireArr[i].inspireCount = data.Body.ReadInt();
				List<InspireProp> propArr = new List<InspireProp>();
				int lenpropArr = data.Body.ReadShort();
				for (j = 0; j < lenpropArr; j++)
				{
					propArr.Add(new InspireProp());
					propArr[j].key = data.Body.ReadUTF();
					propArr[j].value = data.Body.ReadFloat();
					propArr[j].extraInfo = data.Body.ReadUTF();
				}
				inspireArr[i].propArr = propArr;
				// The entry's own extraInfo comes after its property list, so it can only be read
				// once all lenpropArr properties have been consumed.
				inspireArr[i].extraInfo = data.Body.ReadUTF();
			}
			// Example: with two ranks, one boss and no inspirations, the stream holds two ints,
			// then short 2 and two rank entries, then short 1 and one boss entry, then short 0,
			// and only then this final string.
			string extraInfo = data.Body.ReadUTF();
			WorldbossHandler.GC_WORLD_BOSS(totalKill, buyHitCount, rankMsgList, worldBossMsgList, inspireArr, extraInfo);
        }

		/// <summary>
		/// Uses the same leading layout as GC_WORLD_BOSS without the bought-hit count or the
		/// inspiration list. It then reads a second ranking list with the identical entry layout
		/// into extraRankMsgArr.
		/// </summary>
		public void GC_WORLD_BOSS_FINISH(MsgBuffer data)
        {
			int i = 0, lenrankMsgList = 0;
			int totalKill = data.Body.ReadInt();
			List<RankMsgInfoData> rankMsgList = new List<RankMsgInfoData>();
			lenrankMsgList = data.Body.ReadShort();
			for (i = 0; i < lenrankMsgList; i++)
			{
				rankMsgList.Add(new RankMsgInfoData());
				rankMsgList[i].rankIndex = data.Body.ReadInt();
				rankMsgList[i].rankType = data.Body.ReadInt();
				rankMsgList[i].detailVal = data.Body.ReadLong();
				rankMsgList[i].ownerId = data.Body.ReadLong();
				rankMsgList[i].ownerName = data.Body.ReadUTF();
				rankMsgList[i].extraInfo = data.Body.ReadUTF();
			}
			List<WorldBossMsgInfoData> worldBossMsgList = new List<WorldBossMsgInfoData>();
			lenrankMsgList = data.Body.ReadShort();
			for (i = 0; i < lenrankMsgList; i++)
			{
				worldBossMsgList.Add(new WorldBossMsgInfoData());
				worldBossMsgList[i].bossTmplId = data.Body.ReadInt();
				worldBossMsgList[i].level = data.Body.ReadInt();
				worldBossMsgList[i].status = data.Body.ReadByte();
				worldBossMsgList[i].restTime = data.Body.ReadInt();
				worldBossMsgList[i].curHp = data.Body.ReadLong();
				worldBossMsgList[i].maxHp = data.Body.ReadLong();
				worldBossMsgList[i].extraInfo = data.Body.ReadUTF();
			}
			// This third count is read only after the whole boss list has been consumed, so a
			// boss-entry layout change also shifts where this list starts.
			List<RankMsgInfoData> extraRankMsgArr = new List<RankMsgInfoData>();
			lenrankMsgList = data.Body.ReadShort();
			for (i = 0; i < lenrankMsgList; i++)
			{
				extraRankMsgArr.Add(new RankMsgInfoData());
				extraRankMsgArr[i].rankIndex = data.Body.ReadInt();
				extraRankMsgArr[i].rankType = data.Body.ReadInt();
				extraRankMsgArr[i].detailVal = data.Body.ReadLong();
				extraRankMsgArr[i].ownerId = data.Body.ReadLong();
				extraRankMsgArr[i].ownerName = data.Body.ReadUTF();
				extraRankMsgArr[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();
			WorldbossHandler.GC_WORLD_BOSS_FINISH(totalKill, rankMsgList, worldBossMsgList, extraRankMsgArr, extraInfo);
        }

		/// <summary>
		/// The change is an int while the remaining HP is a long, matching the long curHp and maxHp
		/// of boss entries. The leading string is passed unchanged as the handler's first argument.
		/// </summary>
		public void GC_WORLD_BOSS_UPDATE_HP(MsgBuffer data)
        {
			string attacker = data.Body.ReadUTF();
			int changeHp = data.Body.ReadInt();
			long restHp = data.Body.ReadLong();
			string extraInfo = data.Body.ReadUTF();
			WorldbossHandler.GC_WORLD_BOSS_UPDATE_HP(attacker, changeHp, restHp, extraInfo);
        }

		/// <summary>
		/// The total kill count comes first, then boss entries in the same seven-field layout as in
		/// GC_WORLD_BOSS.
		/// </summary>
		public void GC_WORLD_BOSS_UPDATE_STATE(MsgBuffer data)
        {
			int i = 0, lenbossMsgList = 0;
			int totalKill = data.Body.ReadInt();
			List<WorldBossMsgInfoData> bossMsgList = new List<WorldBossMsgInfoData>();
			lenbossMsgList = data.Body.ReadShort();
			for (i = 0; i < lenbossMsgList; i++)
			{
				bossMsgList.Add(new WorldBossMsgInfoData());
				bossMsgList[i].bossTmplId = data.Body.ReadInt();
				bossMsgList[i].level = data.Body.ReadInt();
				bossMsgList[i].status = data.Body.ReadByte();
				bossMsgList[i].restTime = data.Body.ReadInt();
				bossMsgList[i].curHp = data.Body.ReadLong();
				bossMsgList[i].maxHp = data.Body.ReadLong();
				bossMsgList[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();
			WorldbossHandler.GC_WORLD_BOSS_UPDATE_STATE(totalKill, bossMsgList, extraInfo);
        }

		public void GC_WORLD_BOSS_RANK(MsgBuffer data)
        {
			int i = 0, lenrankMsgList = 0;
			// This header rankType is a byte, whereas each list entry's rankType is read as an
			// int, so the two widths must stay distinct.
			byte rankType = data.Body.ReadByte();
			int currRank = data.Body.ReadInt();
			long currValue = data.Body.ReadLong();
			List<RankMsgInfoData> rankMsgList = new List<RankMsgInfoData>();
			lenrankMsgList = data.Body.ReadShort();
			for (i = 0; i < lenrankMsgList; i++)
			{
				rankMsgList.Add(new RankMsgInfoData());
				rankMsgList[i].rankIndex = data.Body.ReadInt();
				rankMsgList[i].rankType = data.Body.ReadInt();
				rankMsgList[i].detailVal = data.Body.ReadLong();
				rankMsgList[i].ownerId = data.Body.ReadLong();
				rankMsgList[i].ownerName = data.Body.ReadUTF();
				rankMsgList[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();
			WorldbossHandler.GC_WORLD_BOSS_RANK(rankType, currRank, currValue, rankMsgList, extraInfo);
        }

		/// <summary>
		/// The flag is read before the count, and the handler receives curCount whether succ is
		/// true or false.
		/// </summary>
		public void GC_WORLD_BOSS_BUY_HIT_RE(MsgBuffer data)
        {
			bool succ = data.Body.ReadBoolean();
			int curCount = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			WorldbossHandler.GC_WORLD_BOSS_BUY_HIT_RE(succ, curCount, extraInfo);
        }

		/// <summary>
		/// Five header values (two bools and three ints) come before two drop lists. Both lists use
		/// the DropInfoData layout of three ints and a string, each with its own count, so an empty
		/// first list still leaves its zero count in the stream before the second.
		/// </summary>
		public void GC_WORLD_BOSS_BATTLE_RESULT(MsgBuffer data)
        {
			int i = 0, lendropInfoArr = 0, lenbonusInfoArr = 0;
			bool lucky = data.Body.ReadBoolean();
			bool kill = data.Body.ReadBoolean();
			int damange = data.Body.ReadInt();
			int gongxun = data.Body.ReadInt();
			int coin = data.Body.ReadInt();
			List<DropInfoData> dropInfoArr = new List<DropInfoData>();
			lendropInfoArr = data.Body.ReadShort();
			for (i = 0; i < lendropInfoArr; i++)
			{
				dropInfoArr.Add(new DropInfoData());
				dropInfoArr[i].dropType = data.Body.ReadInt();
				dropInfoArr[i].dropTemplateId = data.Body.ReadInt();
				dropInfoArr[i].dropCount = data.Body.ReadInt();
				dropInfoArr[i].extraInfo = data.Body.ReadUTF();
			}
			List<DropInfoData> bonusInfoArr = new List<DropInfoData>();
			lenbonusInfoArr = data.Body.ReadShort();
			for (i = 0; i < lenbonusInfoArr; i++)
			{
				bonusInfoArr.Add(new DropInfoData());
				bonusInfoArr[i].dropType = data.Body.ReadInt();
				bonusInfoArr[i].dropTemplateId = data.Body.ReadInt();
				bonusInfoArr[i].dropCount = data.Body.ReadInt();
				bonusInfoArr[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();
			WorldbossHandler.GC_WORLD_BOSS_BATTLE_RESULT(lucky, kill, damange, gongxun, coin, dropInfoArr, bonusInfoArr, extraInfo);
        }

		/// <summary>
		/// Bonus entries use their own field order: byte type, int index, byte gain state, int
		/// time, then a string. It differs from rank entries, where type and index are both ints in
		/// the opposite order.
		/// </summary>
		public void GC_WORLD_BOSS_RANK_BONUS(MsgBuffer data)
        {
			int i = 0, lenrankBonusList = 0;
			List<RankBonusMsgInfoData> rankBonusList = new List<RankBonusMsgInfoData>();
			lenrankBonusList = data.Body.ReadShort();
			for (i = 0; i < lenrankBonusList; i++)
			{
				rankBonusList.Add(new RankBonusMsgInfoData());
				rankBonusList[i].rankType = data.Body.ReadByte();
				rankBonusList[i].rankIndex = data.Body.ReadInt();
				rankBonusList[i].gainState = data.Body.ReadByte();
				rankBonusList[i].leftTime = data.Body.ReadInt();
				rankBonusList[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();
			WorldbossHandler.GC_WORLD_BOSS_RANK_BONUS(rankBonusList, extraInfo);
        }

		/// <summary>
		/// Here rankType is read as an int, unlike the byte header in GC_WORLD_BOSS_RANK.
		/// </summary>
		public void GC_WORLD_BOSS_GAIN_RANK_SUCC(MsgBuffer data)
        {
			int rankType = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			WorldbossHandler.GC_WORLD_BOSS_GAIN_RANK_SUCC(rankType, extraInfo);
        }

		/// <summary>
		/// A single int followed by the trailing string.
		/// </summary>
		public void GC_WORLD_BOSS_GAIN_REWARD_SUCC(MsgBuffer data)
        {
			int templateId = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			WorldbossHandler.GC_WORLD_BOSS_GAIN_REWARD_SUCC(templateId, extraInfo);
        }

		/// <summary>
		/// Two totals precede the list, and the list holds bare ints with no per-element string,
		/// unlike the object lists elsewhere.
		/// </summary>
		public void GC_WORLD_BOSS_RECIEVE_LIST(MsgBuffer data)
        {
			int i = 0, lenrecieveList = 0;
			int totalKill = data.Body.ReadInt();
			int totalDamage = data.Body.ReadInt();
			List<int> recieveList = new List<int>();
			lenrecieveList = data.Body.ReadShort();
			for (i = 0; i < lenrecieveList; i++)
			{
				recieveList.Add(data.Body.ReadInt());
			}
			string extraInfo = data.Body.ReadUTF();
			WorldbossHandler.GC_WORLD_BOSS_RECIEVE_LIST(totalKill, totalDamage, recieveList, extraInfo);
        }

		/// <summary>
		/// Each record nests its own bonus list between the type int and the record's extraInfo. As
		/// in the inspiration loop, j and bonusList are fresh for every record.
		/// </summary>
		public void GC_WORLD_BOSS_BATTLE_RECORD(MsgBuffer data)
        {
			int i = 0, lenbattleRecordList = 0;
			List<WorldBossBattleRecordData> battleRecordList = new List<WorldBossBattleRecordData>();
			lenbattleRecordList = data.Body.ReadShort();
			for (i = 0; i < lenbattleRecordList; i++)
			{
				battleRecordList.Add(new WorldBossBattleRecordData());
				int j = 0;
				battleRecordList[i].name = data.Body.ReadUTF();
				battleRecordList[i].level = data.Body.ReadInt();
				battleRecordList[i].bossName = data.Body.ReadUTF();
				battleRecordList[i].type = data.Body.ReadInt();
				List<DropInfoData> bonusList = new List<DropInfoData>();
				int lenbonusList = data.Body.ReadShort();
				for (j = 0; j < lenbonusList; j++)
				{
					bonusList.Add(new DropInfoData());
					bonusList[j].dropType = data.Body.ReadInt();
					bonusList[j].dropTemplateId = data.Body.ReadInt();
					bonusList[j].dropCount = data.Body.ReadInt();
					bonusList[j].extraInfo = data.Body.ReadUTF();
				}
				battleRecordList[i].bonusList = bonusList;
				battleRecordList[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();
			WorldbossHandler.GC_WORLD_BOSS_BATTLE_RECORD(battleRecordList, extraInfo);
        }

		/// <summary>
		/// The header inspireType is an int while each entry's inspireType is a byte. success is
		/// read before the list and forwarded with it whatever its value.
		/// </summary>
		public void GC_WORLD_BOSS_INSPIRE_INFO(MsgBuffer data)
        {
			int i = 0, leninspireArr = 0;
			int inspireType = data.Body.ReadInt();
			bool success = data.Body.ReadBoolean();
			List<InspireMsgInfoData> inspireArr = new List<InspireMsgInfoData>();
			leninspireArr = data.Body.ReadShort();
			for (i = 0; i < leninspireArr; i++)
			{
				inspireArr.Add(new InspireMsgInfoData());
				int j = 0;
				inspireArr[i].inspireType = data.Body.ReadByte();
				inspireArr[i].inspireCount = data.Body.ReadInt();
				List<InspireProp> propArr = new List<InspireProp>();
				int lenpropArr = data.Body.ReadShort();
				for (j = 0; j < lenpropArr; j++)
				{
					propArr.Add(new InspireProp());
					propArr[j].key = data.Body.ReadUTF();
					propArr[j].value = data.Body.ReadFloat();
					propArr[j].extraInfo = data.Body.ReadUTF();
				}
				inspireArr[i].propArr = propArr;
				inspireArr[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();
			WorldbossHandler.GC_WORLD_BOSS_INSPIRE_INFO(inspireType, success, inspireArr, extraInfo);
        }
    }
}
