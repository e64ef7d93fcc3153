/*
 * Decodes the server's friend-system replies and passes each decoded message to the matching
 * static method on FriendHandler. RegisterActions binds eight GC message types to the parse
 * methods in this class. Each parse method reads data.Body in a fixed order that must mirror the
 * server's writes exactly. A list is sent as a short count followed by that many records.
 * GC_FRIEND_LIST_RESULT carries two such lists with the same record layout, and
 * GC_OTHER_CHARACTER_INFO nests an equipment list inside each hero record. A misread width, such
 * as reading level as an int instead of a short, misaligns every later field.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Message
{
	public class FriendGCMessage : Assets.Scripts.Game.Net.GameMessage
	{
		public FriendGCMessage()
		{
			return;
		}

		public override void RegisterActions()
		{
			this.Register(MessageType.GC_FRIEND_LIST_RESULT, new Action<Assets.Scripts.Game.Net.MsgBuffer>(this.GC_FRIEND_LIST_RESULT));
			this.Register(MessageType.GC_INVITE_FRIEND_RESULT, new Action<Assets.Scripts.Game.Net.MsgBuffer>(this.GC_INVITE_FRIEND_RESULT));
			this.Register(MessageType.GC_DELETE_FRIEND_INFO, new Action<Assets.Scripts.Game.Net.MsgBuffer>(this.GC_DELETE_FRIEND_INFO));
			this.Register(MessageType.GC_ADD_BLACK_LIST_RESULT, new Action<Assets.Scripts.Game.Net.MsgBuffer>(this.GC_ADD_BLACK_LIST_RESULT));
			this.Register(MessageType.GC_GIVE_ENERGY_RESULT, new Action<Assets.Scripts.Game.Net.MsgBuffer>(this.GC_GIVE_ENERGY_RESULT));
			this.Register(MessageType.GC_GET_ENERGY_RESULT, new Action<Assets.Scripts.Game.Net.MsgBuffer>(this.GC_GET_ENERGY_RESULT));
			this.Register(MessageType.GC_OTHER_CHARACTER_INFO, new Action<Assets.Scripts.Game.Net.MsgBuffer>(this.GC_OTHER_CHARACTER_INFO));
			this.Register(MessageType.GC_FRIEND_ALERT, new Action<Assets.Scripts.Game.Net.MsgBuffer>(this.GC_FRIEND_ALERT));
			return;
		}

		public void GC_FRIEND_LIST_RESULT(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			int index = 0;
			int length = 0;
			byte reqType = data.Body.ReadByte();
			System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FriendInfoData> friendInfos = new System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FriendInfoData>();
			// Each friend record has thirteen fields. Level is a two-byte short, vipLevel is a
			// single byte and the three flags are booleans, so these widths must not change unless
			// the server's layout changes too.
			length = data.Body.ReadShort();
			index = 0;
			while (index < length)
			{
				{
					// Adding and then indexing works because index equals the list count before
					// each Add. A count of 0 or less leaves the list empty, and reading moves
					// straight on to the next field.
					friendInfos.Add(new Assets.Scripts.Game.Message.Data.FriendInfoData());
					friendInfos[index].roleUUID = data.Body.ReadLong();
					friendInfos[index].name = data.Body.ReadUTF();
					friendInfos[index].level = data.Body.ReadShort();
					friendInfos[index].icon = data.Body.ReadInt();
					friendInfos[index].canGet = data.Body.ReadBoolean();
					friendInfos[index].canGive = data.Body.ReadBoolean();
					friendInfos[index].isOnline = data.Body.ReadBoolean();
					friendInfos[index].power = data.Body.ReadInt();
					friendInfos[index].vipLevel = data.Body.ReadByte();
					friendInfos[index].armyName = data.Body.ReadUTF();
					friendInfos[index].lastLogoutTime = data.Body.ReadLong();
					friendInfos[index].leaderTempateId = data.Body.ReadInt();
					friendInfos[index].extraInfo = data.Body.ReadUTF();
				}
				index = index + 1;
			}
			System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FriendInfoData> blackInfos = new System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FriendInfoData>();
			// length is reused, so the friend count must be fully consumed before this second
			// count is read.
			length = data.Body.ReadShort();
			index = 0;
			while (index < length)
			{
				{
					// Black-list entries reuse FriendInfoData and are read field for field like
					// friend entries, so both loops must change together.
					blackInfos.Add(new Assets.Scripts.Game.Message.Data.FriendInfoData());
					blackInfos[index].roleUUID = data.Body.ReadLong();
					blackInfos[index].name = data.Body.ReadUTF();
					blackInfos[index].level = data.Body.ReadShort();
					blackInfos[index].icon = data.Body.ReadInt();
					blackInfos[index].canGet = data.Body.ReadBoolean();
					blackInfos[index].canGive = data.Body.ReadBoolean();
					blackInfos[index].isOnline = data.Body.ReadBoolean();
					blackInfos[index].power = data.Body.ReadInt();
					blackInfos[index].vipLevel = data.Body.ReadByte();
					blackInfos[index].armyName = data.Body.ReadUTF();
					blackInfos[index].lastLogoutTime = data.Body.ReadLong();
					blackInfos[index].leaderTempateId = data.Body.ReadInt();
					blackInfos[index].extraInfo = data.Body.ReadUTF();
				}
				index = index + 1;
			}
			// Two ints and a string follow both lists. For example, a reply with 3 friends and 1
			// black-list entry reads 4 records before friendAmount and friendMaxAmount.
			int friendAmount = data.Body.ReadInt();
			int friendMaxAmount = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_FRIEND_LIST_RESULT(reqType, friendInfos, blackInfos, friendAmount, friendMaxAmount, extraInfo);
			return;
		}

		public void GC_INVITE_FRIEND_RESULT(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			// The invite result carries a UUID and then two strings, with reqName before message;
			// swapping the reads would pass each text to the wrong handler argument.
			long roleUUID = data.Body.ReadLong();
			string reqName = data.Body.ReadUTF();
			string message = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_INVITE_FRIEND_RESULT(roleUUID, reqName, message);
			return;
		}

		public void GC_DELETE_FRIEND_INFO(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			long roleUUID = data.Body.ReadLong();
			string message = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_DELETE_FRIEND_INFO(roleUUID, message);
			return;
		}

		public void GC_ADD_BLACK_LIST_RESULT(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			long roleUUID = data.Body.ReadLong();
			// operType is read back as one byte, matching the byte the client sends in
			// CG_ADD_BLACK_LIST.
			byte operType = data.Body.ReadByte();
			string message = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_ADD_BLACK_LIST_RESULT(roleUUID, operType, message);
			return;
		}

		public void GC_GIVE_ENERGY_RESULT(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			long roleUUID = data.Body.ReadLong();
			string message = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_GIVE_ENERGY_RESULT(roleUUID, message);
			return;
		}

		public void GC_GET_ENERGY_RESULT(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			int index = 0;
			int length = 0;

			System.Collections.Generic.List<long> roleUUIDs = new System.Collections.Generic.List<long>();
			// The UUID list holds bare longs with no per-entry extraInfo; amount and message
			// follow the last UUID.
			length = data.Body.ReadShort();
			index = 0;
			while (index < length)
			{
				{
					roleUUIDs.Add(data.Body.ReadLong());
				}
				index = index + 1;
			}
			int amount = data.Body.ReadInt();
			string message = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_GET_ENERGY_RESULT(roleUUIDs, amount, message);
			return;
		}

		public void GC_OTHER_CHARACTER_INFO(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			int index = 0;
			int length = 0;

			// The role's UUID and name come before the hero list, and the whole reply closes with
			// one extraInfo after every hero.
			long roleUUID = data.Body.ReadLong();
			string roleName = data.Body.ReadUTF();
			System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.TeamHeroInfoData> heroInfos = new System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.TeamHeroInfoData>();
			length = data.Body.ReadShort();
			index = 0;
			while (index < length)
			{
				{
					heroInfos.Add(new Assets.Scripts.Game.Message.Data.TeamHeroInfoData());
					// innerIndex and innerLength are declared per hero so each equip list starts its
					// count from zero.
					int innerIndex = 0;
					int innerLength = 0;
					// Each hero record starts with nine int stats, followed by the equip count,
					// the equips, and finally the hero's own extraInfo.
					heroInfos[index].templateId = data.Body.ReadInt();
					heroInfos[index].level = data.Body.ReadInt();
					heroInfos[index].improveLevel = data.Body.ReadInt();
					heroInfos[index].fetters = data.Body.ReadInt();
					heroInfos[index].hp = data.Body.ReadInt();
					heroInfos[index].atk = data.Body.ReadInt();
					heroInfos[index].phyDef = data.Body.ReadInt();
					heroInfos[index].magicDef = data.Body.ReadInt();
					heroInfos[index].fateLevel = data.Body.ReadInt();
					System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.TeamHeroEquipInfoData> equipInfos = new System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.TeamHeroEquipInfoData>();
					// Trace for one hero with 2 equips: nine ints, a short 2, then two (int, int,
					// string) triples, then the hero extraInfo, then the next hero or the final
					// string.
					innerLength = data.Body.ReadShort();
					innerIndex = 0;
					while (innerIndex < innerLength)
					{
						{
							equipInfos.Add(new Assets.Scripts.Game.Message.Data.TeamHeroEquipInfoData());
							equipInfos[innerIndex].templateId = data.Body.ReadInt();
							equipInfos[innerIndex].level = data.Body.ReadInt();
							equipInfos[innerIndex].extraInfo = data.Body.ReadUTF();
						}
						innerIndex = innerIndex + 1;
					}
					// The equip list is attached only after all its entries are read, so the
					// hero's extraInfo read next lies after the last equip in the stream.
					heroInfos[index].equips = equipInfos;
					heroInfos[index].extraInfo = data.Body.ReadUTF();
				}
				index = index + 1;
			}
			string extraInfo = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_OTHER_CHARACTER_INFO(roleUUID, roleName, heroInfos, extraInfo);
			return;
		}

		public void GC_FRIEND_ALERT(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			// An alert is one string passed on unchanged.
			string message = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_FRIEND_ALERT(message);
			return;
		}
	}
}
