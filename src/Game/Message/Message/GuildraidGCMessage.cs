using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Message
{
	/// <summary>
	/// Decodes guild raid replies. Each reader must consume fields in the exact order the server
	/// wrote them.
	/// </summary>
	public class GuildraidGCMessage : GameMessage
	{
		public override void RegisterActions()
		{
			// 15598 is registered before 15597; registration order does not affect dispatch by ID.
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
		/// Full raid snapshot. In order it reads monsters, box records (each with nested receive
		/// records), inspire settings, two property lists, event lists and trailing flags. len and
		/// startId are reused for every list and must be reset before each one.
		/// </summary>
		public void GC_GUILD_RAID(MsgBuffer data)
		{
			int startId = 0;
			int len = 0;
			int stageId = data.Body.ReadInt();
			int monsterIndex = data.Body.ReadInt();
			List<MonsterMsgInfoData> monsters = new List<MonsterMsgInfoData>();
			// Each monster is templateId, totalHp, currentHp and extraInfo, the same layout that
			// GC_GUILD_UPDATE_HP reads.
			len = (int)data.Body.ReadShort();
			startId = 0;
			while (startId < len)
			{
				MonsterMsgInfoData monsterMsgInfoDataItem = new MonsterMsgInfoData();
				monsters.Add(monsterMsgInfoDataItem);
				monsters[startId].templateId = data.Body.ReadInt();
				monsters[startId].totalHp = data.Body.ReadInt();
				monsters[startId].currentHp = data.Body.ReadInt();
				monsters[startId].extraInfo = data.Body.ReadUTF();
				startId++;
			}
			List<GuildBoxRecordsData> guildBoxs = new List<GuildBoxRecordsData>();
			len = (int)data.Body.ReadShort();
			startId = 0;
			while (startId < len)
			{
				GuildBoxRecordsData guildBoxRecordsDataItem = new GuildBoxRecordsData();
				guildBoxs.Add(guildBoxRecordsDataItem);
				int recieveRecordsLen = 0;
				guildBoxs[startId].stageId = data.Body.ReadInt();
				List<GuildMemberRecieveBoxRecordData> recieveRecords = new List<GuildMemberRecieveBoxRecordData>();
				// This nested count is separate from len, so the outer loop's count is not
				// overwritten while a box is being read.
				int recieveRecordsSize = (int)data.Body.ReadShort();
				recieveRecordsLen = 0;
				while (recieveRecordsLen < recieveRecordsSize)
				{
					GuildMemberRecieveBoxRecordData guildMemberRecieveBoxRecordDataItem = new GuildMemberRecieveBoxRecordData();
					recieveRecords.Add(guildMemberRecieveBoxRecordDataItem);
					recieveRecords[recieveRecordsLen].index = data.Body.ReadInt();
					recieveRecords[recieveRecordsLen].rewardId = data.Body.ReadInt();
					recieveRecords[recieveRecordsLen].reciever = data.Body.ReadUTF();
					recieveRecords[recieveRecordsLen].extraInfo = data.Body.ReadUTF();
					recieveRecordsLen++;
				}
				guildBoxs[startId].recieveRecords = recieveRecords;
				guildBoxs[startId].extraInfo = data.Body.ReadUTF();
				startId++;
			}
			int shopId = data.Body.ReadInt();
			int inspireGold = data.Body.ReadInt();
			int maxInspire = data.Body.ReadInt();
			// inspireTab is a plain list of ints: a short count, then that many ints with no
			// per-item extraInfo.
			List<int> inspireTab = new List<int>();
			len = (int)data.Body.ReadShort();
			startId = 0;
			while (startId < len)
			{
				inspireTab.Add(data.Body.ReadInt());
				startId++;
			}
			int buyTimes = data.Body.ReadInt();
			// properties and propertiesShow share one layout (int key, float value, extraInfo) but
			// arrive as two separate counted lists.
			List<KeyValuePairFloatData> properties = new List<KeyValuePairFloatData>();
			len = (int)data.Body.ReadShort();
			startId = 0;
			while (startId < len)
			{
				KeyValuePairFloatData keyValuePairFloatDataItem = new KeyValuePairFloatData();
				properties.Add(keyValuePairFloatDataItem);
				properties[startId].key = data.Body.ReadInt();
				properties[startId].value = data.Body.ReadFloat();
				properties[startId].extraInfo = data.Body.ReadUTF();
				startId++;
			}
			List<KeyValuePairFloatData> propertiesShow = new List<KeyValuePairFloatData>();
			len = (int)data.Body.ReadShort();
			startId = 0;
			while (startId < len)
			{
				KeyValuePairFloatData keyValuePairFloatDataItem2 = new KeyValuePairFloatData();
				propertiesShow.Add(keyValuePairFloatDataItem2);
				propertiesShow[startId].key = data.Body.ReadInt();
				propertiesShow[startId].value = data.Body.ReadFloat();
				propertiesShow[startId].extraInfo = data.Body.ReadUTF();
				startId++;
			}
			int eventId = data.Body.ReadInt();
			List<int> eventTab = new List<int>();
			len = (int)data.Body.ReadShort();
			startId = 0;
			while (startId < len)
			{
				eventTab.Add(data.Body.ReadInt());
				startId++;
			}
			// zeroEventTab follows eventTab directly and has its own short count.
			List<int> zeroEventTab = new List<int>();
			len = (int)data.Body.ReadShort();
			startId = 0;
			while (startId < len)
			{
				zeroEventTab.Add(data.Body.ReadInt());
				startId++;
			}
			// isToday arrives as an int, not a boolean.
			int isToday = data.Body.ReadInt();
			bool showBuy = data.Body.ReadBoolean();
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_RAID(stageId, monsterIndex, monsters, guildBoxs, shopId, inspireGold, maxInspire, inspireTab, buyTimes, properties, propertiesShow, eventId, eventTab, zeroEventTab, isToday, showBuy, extraInfo);
		}

		public void GC_GUILD_RAID_RESET_SUCC(MsgBuffer data)
		{
			int maxInspire = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_RAID_RESET_SUCC(maxInspire, extraInfo);
		}

		public void GC_GUILD_RECIEVE_FIRST_REWARD_SUCC(MsgBuffer data)
		{
			int raidId = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_RECIEVE_FIRST_REWARD_SUCC(raidId, extraInfo);
		}

		public void GC_GUILD_UPDATE_INSPIRE(MsgBuffer data)
		{
			int maxInspire = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_UPDATE_INSPIRE(maxInspire, extraInfo);
		}

		/// <summary>
		/// Reads the same stage, index and monster layout as the start of GC_GUILD_RAID, then only
		/// extraInfo.
		/// </summary>
		public void GC_GUILD_UPDATE_HP(MsgBuffer data)
		{
			int startId = 0;
			int len = 0;
			int stageId = data.Body.ReadInt();
			int monsterIndex = data.Body.ReadInt();
			List<MonsterMsgInfoData> monsters = new List<MonsterMsgInfoData>();
			len = (int)data.Body.ReadShort();
			startId = 0;
			while (startId < len)
			{
				MonsterMsgInfoData monsterMsgInfoDataItem = new MonsterMsgInfoData();
				monsters.Add(monsterMsgInfoDataItem);
				monsters[startId].templateId = data.Body.ReadInt();
				monsters[startId].totalHp = data.Body.ReadInt();
				monsters[startId].currentHp = data.Body.ReadInt();
				monsters[startId].extraInfo = data.Body.ReadUTF();
				startId++;
			}
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_UPDATE_HP(stageId, monsterIndex, monsters, extraInfo);
		}

		public void GC_GUILD_UPDATE_INSPIRE_PROP(MsgBuffer data)
		{
			int startId = 0;
			int len = 0;
			List<KeyValuePairFloatData> properties = new List<KeyValuePairFloatData>();
			len = (int)data.Body.ReadShort();
			startId = 0;
			while (startId < len)
			{
				KeyValuePairFloatData keyValuePairFloatDataItem = new KeyValuePairFloatData();
				properties.Add(keyValuePairFloatDataItem);
				properties[startId].key = data.Body.ReadInt();
				properties[startId].value = data.Body.ReadFloat();
				properties[startId].extraInfo = data.Body.ReadUTF();
				startId++;
			}
			List<KeyValuePairFloatData> propertiesShow = new List<KeyValuePairFloatData>();
			len = (int)data.Body.ReadShort();
			startId = 0;
			while (startId < len)
			{
				KeyValuePairFloatData keyValuePairFloatDataItem2 = new KeyValuePairFloatData();
				propertiesShow.Add(keyValuePairFloatDataItem2);
				propertiesShow[startId].key = data.Body.ReadInt();
				propertiesShow[startId].value = data.Body.ReadFloat();
				propertiesShow[startId].extraInfo = data.Body.ReadUTF();
				startId++;
			}
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_UPDATE_INSPIRE_PROP(properties, propertiesShow, extraInfo);
		}

		public void GC_GUILD_UPDATE_RANDOM_EVENT(MsgBuffer data)
		{
			int eventId = data.Body.ReadInt();
			int isToday = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_UPDATE_RANDOM_EVENT(eventId, isToday, extraInfo);
		}

		public void GC_GUILD_BUY_RANDOM_EVENT_SUCC(MsgBuffer data)
		{
			int eventId = data.Body.ReadInt();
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

		/// <summary>
		/// A single receive record with no count prefix. The record's own extraInfo is read before
		/// the message-level extraInfo.
		/// </summary>
		public void GC_GUILD_BOX_UPDATE(MsgBuffer data)
		{
			int stageId = data.Body.ReadInt();
			GuildMemberRecieveBoxRecordData boxData = new GuildMemberRecieveBoxRecordData();
			boxData.index = data.Body.ReadInt();
			boxData.rewardId = data.Body.ReadInt();
			boxData.reciever = data.Body.ReadUTF();
			boxData.extraInfo = data.Body.ReadUTF();
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_BOX_UPDATE(stageId, boxData, extraInfo);
		}

		public void GC_GUILD_RAID_KILLER_IS_ME(MsgBuffer data)
		{
			string extraInfo = data.Body.ReadUTF();
			GuildraidHandler.GC_GUILD_RAID_KILLER_IS_ME(extraInfo);
		}
	}
}
