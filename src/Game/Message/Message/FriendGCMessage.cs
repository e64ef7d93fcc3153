using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Message
{
	/// <summary>
	/// Decodes friend replies in the exact order the server writes them; any mismatch in order or
	/// width corrupts every field read after it.
	/// </summary>
	public class FriendGCMessage : Assets.Scripts.Game.Net.GameMessage
	{
		public FriendGCMessage()
		{
			return;
		}

		/// <summary>
		/// Registration order does not matter; each code maps to one decoder.
		/// </summary>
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
			int index_1 = 0;
			int length_1 = 0;
			byte reqType_1 = data.Body.ReadByte();
			System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FriendInfoData> friendInfos_1 = new System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FriendInfoData>();
			// Friend count is a short, so at most 32767 entries; a zero or negative count leaves
			// the list empty.
			length_1 = data.Body.ReadShort();
			index_1 = 0;
			while (index_1 < length_1)
			{
				{
					friendInfos_1.Add(new Assets.Scripts.Game.Message.Data.FriendInfoData());
					friendInfos_1[index_1].roleUUID = data.Body.ReadLong();
					friendInfos_1[index_1].name = data.Body.ReadUTF();
					// Level is a short and vipLevel a byte here, unlike the int widths in the
					// famous-ranking entries.
					friendInfos_1[index_1].level = data.Body.ReadShort();
					friendInfos_1[index_1].icon = data.Body.ReadInt();
					friendInfos_1[index_1].canGet = data.Body.ReadBoolean();
					friendInfos_1[index_1].canGive = data.Body.ReadBoolean();
					friendInfos_1[index_1].isOnline = data.Body.ReadBoolean();
					friendInfos_1[index_1].power = data.Body.ReadInt();
					friendInfos_1[index_1].vipLevel = data.Body.ReadByte();
					friendInfos_1[index_1].armyName = data.Body.ReadUTF();
					friendInfos_1[index_1].lastLogoutTime = data.Body.ReadLong();
					friendInfos_1[index_1].leaderTempateId = data.Body.ReadInt();
					friendInfos_1[index_1].extraInfo = data.Body.ReadUTF();
				}
				index_1 = index_1 + 1;
			}
			// The block list uses the same entry layout as the friend list and is read straight
			// after it.
			System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FriendInfoData> blackInfos_1 = new System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FriendInfoData>();
			// length_1 is reused, so the friend count must be fully consumed before this second
			// count is read.
			length_1 = data.Body.ReadShort();
			index_1 = 0;
			while (index_1 < length_1)
			{
				{
					blackInfos_1.Add(new Assets.Scripts.Game.Message.Data.FriendInfoData());
					blackInfos_1[index_1].roleUUID = data.Body.ReadLong();
					blackInfos_1[index_1].name = data.Body.ReadUTF();
					blackInfos_1[index_1].level = data.Body.ReadShort();
					blackInfos_1[index_1].icon = data.Body.ReadInt();
					blackInfos_1[index_1].canGet = data.Body.ReadBoolean();
					blackInfos_1[index_1].canGive = data.Body.ReadBoolean();
					blackInfos_1[index_1].isOnline = data.Body.ReadBoolean();
					blackInfos_1[index_1].power = data.Body.ReadInt();
					blackInfos_1[index_1].vipLevel = data.Body.ReadByte();
					blackInfos_1[index_1].armyName = data.Body.ReadUTF();
					blackInfos_1[index_1].lastLogoutTime = data.Body.ReadLong();
					blackInfos_1[index_1].leaderTempateId = data.Body.ReadInt();
					blackInfos_1[index_1].extraInfo = data.Body.ReadUTF();
				}
				index_1 = index_1 + 1;
			}
			// friendAmount and friendMaxAmount follow both lists, so neither list can be skipped.
			int friendAmount_1 = data.Body.ReadInt();
			int friendMaxAmount_1 = data.Body.ReadInt();
			string extraInfo_1 = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_FRIEND_LIST_RESULT(reqType_1, friendInfos_1, blackInfos_1, friendAmount_1, friendMaxAmount_1, extraInfo_1);
			return;
		}

		public void GC_INVITE_FRIEND_RESULT(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			long roleUUID_1 = data.Body.ReadLong();
			string reqName_1 = data.Body.ReadUTF();
			string message_1 = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_INVITE_FRIEND_RESULT(roleUUID_1, reqName_1, message_1);
			return;
		}

		public void GC_DELETE_FRIEND_INFO(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			long roleUUID_1 = data.Body.ReadLong();
			string message_1 = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_DELETE_FRIEND_INFO(roleUUID_1, message_1);
			return;
		}

		public void GC_ADD_BLACK_LIST_RESULT(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			long roleUUID_1 = data.Body.ReadLong();
			byte operType_1 = data.Body.ReadByte();
			string message_1 = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_ADD_BLACK_LIST_RESULT(roleUUID_1, operType_1, message_1);
			return;
		}

		public void GC_GIVE_ENERGY_RESULT(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			long roleUUID_1 = data.Body.ReadLong();
			string message_1 = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_GIVE_ENERGY_RESULT(roleUUID_1, message_1);
			return;
		}

		public void GC_GET_ENERGY_RESULT(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			int index_1 = 0;
			int length_1 = 0;

			System.Collections.Generic.List<long> roleUUIDs_1 = new System.Collections.Generic.List<long>();
			// A list of role ids, one long each, for example 3 ids take 24 bytes after the 2-byte
			// count.
			length_1 = data.Body.ReadShort();
			index_1 = 0;
			while (index_1 < length_1)
			{
				{
					roleUUIDs_1.Add(data.Body.ReadLong());
				}
				index_1 = index_1 + 1;
			}
			int amount_1 = data.Body.ReadInt();
			string message_1 = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_GET_ENERGY_RESULT(roleUUIDs_1, amount_1, message_1);
			return;
		}

		public void GC_OTHER_CHARACTER_INFO(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			int index_1 = 0;
			int length_1 = 0;

			long roleUUID_1 = data.Body.ReadLong();
			string roleName_1 = data.Body.ReadUTF();
			System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.TeamHeroInfoData> heroInfos_1 = new System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.TeamHeroInfoData>();
			length_1 = data.Body.ReadShort();
			index_1 = 0;
			while (index_1 < length_1)
			{
				{
					heroInfos_1.Add(new Assets.Scripts.Game.Message.Data.TeamHeroInfoData());
					// index_2 and length_2 are declared per hero so each equip list starts its
					// count from zero.
					int index_2 = 0;
					int length_2 = 0;
					heroInfos_1[index_1].templateId = data.Body.ReadInt();
					heroInfos_1[index_1].level = data.Body.ReadInt();
					heroInfos_1[index_1].improveLevel = data.Body.ReadInt();
					heroInfos_1[index_1].fetters = data.Body.ReadInt();
					heroInfos_1[index_1].hp = data.Body.ReadInt();
					heroInfos_1[index_1].atk = data.Body.ReadInt();
					heroInfos_1[index_1].phyDef = data.Body.ReadInt();
					heroInfos_1[index_1].magicDef = data.Body.ReadInt();
					heroInfos_1[index_1].fateLevel = data.Body.ReadInt();
					// A fresh list per hero, so heroes never share equips; an equip count of zero
					// gives the hero an empty list.
					System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.TeamHeroEquipInfoData> equipInfos_1 = new System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.TeamHeroEquipInfoData>();
					length_2 = data.Body.ReadShort();
					index_2 = 0;
					while (index_2 < length_2)
					{
						{
							equipInfos_1.Add(new Assets.Scripts.Game.Message.Data.TeamHeroEquipInfoData());
							equipInfos_1[index_2].templateId = data.Body.ReadInt();
							equipInfos_1[index_2].level = data.Body.ReadInt();
							equipInfos_1[index_2].extraInfo = data.Body.ReadUTF();
						}
						index_2 = index_2 + 1;
					}
					heroInfos_1[index_1].equips = equipInfos_1;
					// The hero's extraInfo follows its equip list, so it is read only after every
					// equip of that hero.
					heroInfos_1[index_1].extraInfo = data.Body.ReadUTF();
				}
				index_1 = index_1 + 1;
			}
			// The trailing extraInfo follows all heroes and their equips.
			string extraInfo_1 = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_OTHER_CHARACTER_INFO(roleUUID_1, roleName_1, heroInfos_1, extraInfo_1);
			return;
		}

		public void GC_FRIEND_ALERT(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			string message_1 = data.Body.ReadUTF();
			Assets.Scripts.Game.Message.Handler.FriendHandler.GC_FRIEND_ALERT(message_1);
			return;
		}
	}
}
