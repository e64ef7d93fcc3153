/*
 * Decodes server-to-client guild raid messages and forwards each one to the same-named static
 * GuildraidHandler method. RegisterActions binds each message type to a reader below. Each reader
 * pulls fields from data.Body in fixed wire order, turns each short-prefixed list into a List and
 * ends with an extraInfo string. GC_GUILD_RAID carries the full state, and smaller messages repeat
 * parts of its layout: GC_GUILD_UPDATE_HP repeats its monster list and
 * GC_GUILD_UPDATE_INSPIRE_PROP repeats its two inspire property lists. Those copies are read by
 * separate code, so a layout change must be made in each place that reads it.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Message
{
	public class GuildraidGCMessage : GameMessage
	{
		/// <summary>
		/// Eleven message types are registered, each to the method of the same name below.
		/// </summary>
		public override void RegisterActions()
		{
			base.Register(MessageType.GC_GUILD_RAID, new Action<MsgBuffer>(this.GC_GUILD_RAID));
			base.Register(MessageType.GC_GUILD_RAID_RESET_SUCC, new Action<MsgBuffer>(this.GC_GUILD_RAID_RESET_SUCC));
			base.Register(MessageType.GC_GUILD_RECIEVE_FIRST_REWARD_SUCC, new Action<MsgBuffer>(this.GC_GUILD_RECIEVE_FIRST_REWARD_SUCC));
			base.Register(MessageType.GC_GUILD_UPDATE_INSPIRE, new Action<MsgBuffer>(this.GC_GUILD_UPDATE_INSPIRE));
			base.Register(MessageType.GC_GUILD_UPDATE_HP, new Action<MsgBuffer>(this.GC_GUILD_UPDATE_HP));
			base.Register(MessageType.GC_GUILD_UPDATE_INSPIRE_PROP, new Action<MsgBuffer>(this.GC_GUILD_UPDATE_INSPIRE_PROP));
			base.Register(MessageType.GC_GUILD_UPDATE_RANDOM_EVENT, new Action<MsgBuffer>(this.GC_GUILD_UPDATE_RANDOM_EVENT));
			base.Register(MessageType.GC_GUILD_BUY_RANDOM_EVENT_SUCC, new Action<MsgBuffer>(this.GC_GUILD_BUY_RANDOM_EVENT_SUCC));
			base.Register(MessageType.GC_GUILD_UPDATE_BUY_TIMES, new Action<MsgBuffer>(this.GC_GUILD_UPDATE_BUY_TIMES));
			base.Register(MessageType.GC_GUILD_BOX_UPDATE, new Action<MsgBuffer>(this.GC_GUILD_BOX_UPDATE));
			base.Register(MessageType.GC_GUILD_RAID_KILLER_IS_ME, new Action<MsgBuffer>(this.GC_GUILD_RAID_KILLER_IS_ME));
		}

		/// <summary>
		/// Full raid snapshot. In order it reads raid and stage ids, monsters, box records (each with
		/// nested receive records), event and progress ids, two inspire property lists, daily finish
		/// lists and trailing flags. len and index are reused and must be reset before each list.
		/// </summary>
		public void GC_GUILD_RAID(MsgBuffer data)
		{
			int index = 0;
			int len = 0;
			// Raid and stage ids come first, before any list, in both messages here that carry
			// monsters.
			int currentRaidId = data.Body.ReadInt();
			int currentStageId = data.Body.ReadInt();
			List<MonsterMsgInfoData> monsters = new List<MonsterMsgInfoData>();
			// Each monster is three ints, templateId, totalHp and currentHp, then its extraInfo; a
			// count of 0 or less gives an empty list.
			len = (int)data.Body.ReadShort();
			index = 0;
			while (index < len)
			{
				MonsterMsgInfoData monsterMsgInfoDataItem = new MonsterMsgInfoData();
				monsters.Add(monsterMsgInfoDataItem);
				monsters[index].templateId = data.Body.ReadInt();
				monsters[index].totalHp = data.Body.ReadInt();
				monsters[index].currentHp = data.Body.ReadInt();
				monsters[index].extraInfo = data.Body.ReadUTF();
				index++;
			}
			List<GuildBoxRecordsData> guildBoxs = new List<GuildBoxRecordsData>();
			len = (int)data.Body.ReadShort();
			index = 0;
			while (index < len)
			{
				GuildBoxRecordsData guildBoxRecordsDataItem = new GuildBoxRecordsData();
				guildBoxs.Add(guildBoxRecordsDataItem);
				// recieveRecordIndex is kept separate from index because this inner loop runs
				// inside the box loop; reusing index would break the outer iteration.
				int recieveRecordIndex = 0;
				guildBoxs[index].stageId = data.Body.ReadInt();
				List<GuildMemberRecieveBoxRecordData> recieveRecords = new List<GuildMemberRecieveBoxRecordData>();
				// Each box has its own record count, read after stageId. For example, two boxes
				// with 1 and 0 records read stageId, count 1, one record of two ints and two
				// strings, the box extraInfo, then stageId, count 0 and the second box's
				// extraInfo.
				int recieveRecordsSize = (int)data.Body.ReadShort();
				recieveRecordIndex = 0;
				while (recieveRecordIndex < recieveRecordsSize)
				{
					GuildMemberRecieveBoxRecordData guildMemberRecieveBoxRecordDataItem = new GuildMemberRecieveBoxRecordData();
					recieveRecords.Add(guildMemberRecieveBoxRecordDataItem);
					recieveRecords[recieveRecordIndex].index = data.Body.ReadInt();
					recieveRecords[recieveRecordIndex].rewardId = data.Body.ReadInt();
					recieveRecords[recieveRecordIndex].reciever = data.Body.ReadUTF();
					recieveRecords[recieveRecordIndex].extraInfo = data.Body.ReadUTF();
					recieveRecordIndex++;
				}
				guildBoxs[index].recieveRecords = recieveRecords;
				// The box extraInfo follows its record list, so it can only be read after the
				// inner loop finishes.
				guildBoxs[index].extraInfo = data.Body.ReadUTF();
				index++;
			}
			// Three ints sit between the box list and the first-clear rewards list: randomEventId,
			// randomEventRestTime and maxClearRaidId.
			int randomEventId = data.Body.ReadInt();
			int randomEventRestTime = data.Body.ReadInt();
			int maxClearRaidId = data.Body.ReadInt();
			// recievedFristClearRewards is a plain list of ints: a short count, then that many ints
			// with no per-item extraInfo.
			List<int> recievedFristClearRewards = new List<int>();
			len = (int)data.Body.ReadShort();
			index = 0;
			while (index < len)
			{
				recievedFristClearRewards.Add(data.Body.ReadInt());
				index++;
			}
			// currentInspireId sits between the first-clear list and the inspire lists.
			int currentInspireId = data.Body.ReadInt();
			// inspirePropertiesAdd and inspirePropertiesPercent share one layout (int key, float value,
			// extraInfo) but arrive as two separate counted lists.
			List<KeyValuePairFloatData> inspirePropertiesAdd = new List<KeyValuePairFloatData>();
			len = (int)data.Body.ReadShort();
			index = 0;
			while (index < len)
			{
				// A fresh item object is added for each entry, so no two entries share an
				// instance.
				KeyValuePairFloatData keyValuePairFloatDataItem = new KeyValuePairFloatData();
				inspirePropertiesAdd.Add(keyValuePairFloatDataItem);
				inspirePropertiesAdd[index].key = data.Body.ReadInt();
				inspirePropertiesAdd[index].value = data.Body.ReadFloat();
				inspirePropertiesAdd[index].extraInfo = data.Body.ReadUTF();
				index++;
			}
			List<KeyValuePairFloatData> inspirePropertiesPercent = new List<KeyValuePairFloatData>();
			len = (int)data.Body.ReadShort();
			index = 0;
			while (index < len)
			{
				KeyValuePairFloatData keyValuePairFloatDataItem2 = new KeyValuePairFloatData();
				inspirePropertiesPercent.Add(keyValuePairFloatDataItem2);
				inspirePropertiesPercent[index].key = data.Body.ReadInt();
				inspirePropertiesPercent[index].value = data.Body.ReadFloat();
				inspirePropertiesPercent[index].extraInfo = data.Body.ReadUTF();
				index++;
			}
			// buyTimes separates the inspire lists from the daily finish lists.
			int buyTimes = data.Body.ReadInt();
			// Like the first-clear list, dailyFinishedRaidIds holds bare ints with no per-item
			// extraInfo.
			List<int> dailyFinishedRaidIds = new List<int>();
			len = (int)data.Body.ReadShort();
			index = 0;
			while (index < len)
			{
				dailyFinishedRaidIds.Add(data.Body.ReadInt());
				index++;
			}
			// dailyFinishStageIds follows dailyFinishedRaidIds directly and has its own short count.
			List<int> dailyFinishStageIds = new List<int>();
			len = (int)data.Body.ReadShort();
			index = 0;
			while (index < len)
			{
				dailyFinishStageIds.Add(data.Body.ReadInt());
				index++;
			}
			// resetType arrives as an int, not a boolean.
			int resetType = data.Body.ReadInt();
			// openStatus is the last field before the message's extraInfo.
			bool openStatus = data.Body.ReadBoolean();
			string extraInfo = data.Body.ReadUTF();
			// All seventeen decoded values go to the handler in read order.
			GuildraidHandler.GC_GUILD_RAID(currentRaidId, currentStageId, monsters, guildBoxs, randomEventId, randomEventRestTime, maxClearRaidId, recievedFristClearRewards, currentInspireId, inspirePropertiesAdd, inspirePropertiesPercent, buyTimes, dailyFinishedRaidIds, dailyFinishStageIds, resetType, openStatus, extraInfo);
		}

		public void GC_GUILD_RAID_RESET_SUCC(MsgBuffer data)
		{
			// Reads an int resetType, the same type as the value CG_GUILD_RAID_RESET writes.
			int resetType = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_RAID_RESET_SUCC(resetType, extraInfo);
		}

		public void GC_GUILD_RECIEVE_FIRST_REWARD_SUCC(MsgBuffer data)
		{
			int raidId = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_RECIEVE_FIRST_REWARD_SUCC(raidId, extraInfo);
		}

		public void GC_GUILD_UPDATE_INSPIRE(MsgBuffer data)
		{
			int inspireId = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_UPDATE_INSPIRE(inspireId, extraInfo);
		}

		/// <summary>
		/// Reads the same raid, stage and monster layout as the start of GC_GUILD_RAID, then only
		/// extraInfo.
		/// </summary>
		public void GC_GUILD_UPDATE_HP(MsgBuffer data)
		{
			int index = 0;
			int len = 0;
			int currentRaidId = data.Body.ReadInt();
			int currentStageId = data.Body.ReadInt();
			List<MonsterMsgInfoData> monsters = new List<MonsterMsgInfoData>();
			len = (int)data.Body.ReadShort();
			index = 0;
			while (index < len)
			{
				MonsterMsgInfoData monsterMsgInfoDataItem = new MonsterMsgInfoData();
				monsters.Add(monsterMsgInfoDataItem);
				monsters[index].templateId = data.Body.ReadInt();
				monsters[index].totalHp = data.Body.ReadInt();
				monsters[index].currentHp = data.Body.ReadInt();
				monsters[index].extraInfo = data.Body.ReadUTF();
				index++;
			}
			// Unlike GC_GUILD_RAID, the message extraInfo follows the monster list directly.
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_UPDATE_HP(currentRaidId, currentStageId, monsters, extraInfo);
		}

		public void GC_GUILD_UPDATE_INSPIRE_PROP(MsgBuffer data)
		{
			int index = 0;
			int len = 0;
			List<KeyValuePairFloatData> inspirePropertiesAdd = new List<KeyValuePairFloatData>();
			// Each property is an int key and a float value read with ReadFloat, then extraInfo;
			// the Add list is always read before the Percent list.
			len = (int)data.Body.ReadShort();
			index = 0;
			while (index < len)
			{
				KeyValuePairFloatData keyValuePairFloatDataItem = new KeyValuePairFloatData();
				inspirePropertiesAdd.Add(keyValuePairFloatDataItem);
				inspirePropertiesAdd[index].key = data.Body.ReadInt();
				inspirePropertiesAdd[index].value = data.Body.ReadFloat();
				inspirePropertiesAdd[index].extraInfo = data.Body.ReadUTF();
				index++;
			}
			List<KeyValuePairFloatData> inspirePropertiesPercent = new List<KeyValuePairFloatData>();
			len = (int)data.Body.ReadShort();
			index = 0;
			while (index < len)
			{
				KeyValuePairFloatData keyValuePairFloatDataItem2 = new KeyValuePairFloatData();
				inspirePropertiesPercent.Add(keyValuePairFloatDataItem2);
				inspirePropertiesPercent[index].key = data.Body.ReadInt();
				inspirePropertiesPercent[index].value = data.Body.ReadFloat();
				inspirePropertiesPercent[index].extraInfo = data.Body.ReadUTF();
				index++;
			}
			// With two empty lists, the body is just two zero counts and this string.
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_UPDATE_INSPIRE_PROP(inspirePropertiesAdd, inspirePropertiesPercent, extraInfo);
		}

		public void GC_GUILD_UPDATE_RANDOM_EVENT(MsgBuffer data)
		{
			// These are the same two ints GC_GUILD_RAID reads for the random event, but here
			// without the ids and lists around them.
			int eventId = data.Body.ReadInt();
			int randomEventRestTime = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_UPDATE_RANDOM_EVENT(eventId, randomEventRestTime, extraInfo);
		}

		public void GC_GUILD_BUY_RANDOM_EVENT_SUCC(MsgBuffer data)
		{
			int eventId = data.Body.ReadInt();
			// type is read as an int and passed on as is.
			int type = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_BUY_RANDOM_EVENT_SUCC(eventId, type, extraInfo);
		}

		public void GC_GUILD_UPDATE_BUY_TIMES(MsgBuffer data)
		{
			int buyTimes = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_UPDATE_BUY_TIMES(buyTimes, extraInfo);
		}

		public void GC_GUILD_BOX_UPDATE(MsgBuffer data)
		{
			int stageId = data.Body.ReadInt();
			// A single record is read with the same four fields as one entry of a box's
			// recieveRecords, without a count prefix.
			GuildMemberRecieveBoxRecordData boxData = new GuildMemberRecieveBoxRecordData();
			boxData.index = data.Body.ReadInt();
			boxData.rewardId = data.Body.ReadInt();
			boxData.reciever = data.Body.ReadUTF();
			boxData.extraInfo = data.Body.ReadUTF();
			// Two extraInfo strings are read: the record's own first, then the message's.
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_BOX_UPDATE(stageId, boxData, extraInfo);
		}

		public void GC_GUILD_RAID_KILLER_IS_ME(MsgBuffer data)
		{
			// The body is only extraInfo; no ids are read.
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_RAID_KILLER_IS_ME(extraInfo);
		}
	}
}
