using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Message
{
	/// <summary>
	/// Decodes famous-ranking replies field by field; reads must follow the exact order the server
	/// writes them, since a skipped or reordered read shifts every later field.
	/// </summary>
	public class FamousGCMessage : Assets.Scripts.Game.Net.GameMessage
	{
		public FamousGCMessage()
		{
			return;
		}

		/// <summary>
		/// Each code is the matching request code plus one, for example 12729 sent and 12730
		/// received.
		/// </summary>
		public override void RegisterActions()
		{
			this.Register(MessageType.GC_FAMOUS, new Action<Assets.Scripts.Game.Net.MsgBuffer>(this.GC_FAMOUS));
			this.Register(MessageType.GC_FAMOUS_RANK, new Action<Assets.Scripts.Game.Net.MsgBuffer>(this.GC_FAMOUS_RANK));
			this.Register(MessageType.GC_FAMOUS_ZAN_SUCC, new Action<Assets.Scripts.Game.Net.MsgBuffer>(this.GC_FAMOUS_ZAN_SUCC));
			this.Register(MessageType.GC_FAMOUS_MODIFY_SIGN_SUCC, new Action<Assets.Scripts.Game.Net.MsgBuffer>(this.GC_FAMOUS_MODIFY_SIGN_SUCC));
			return;
		}

		public void GC_FAMOUS(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			int index_1 = 0;
			int length_1 = 0;
			int rankType_1 = data.Body.ReadInt();
			int zanNum_1 = data.Body.ReadInt();
			System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FamousInfoData> firstInfos_1 = new System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FamousInfoData>();
			// The count is a short, so a list holds at most 32767 entries; a negative count yields
			// an empty list and leaves the loop unread.
			length_1 = data.Body.ReadShort();
			index_1 = 0;
			while (index_1 < length_1)
			{
				{
					// The entry is appended first and then filled through its index, which only
					// works because the list started empty and grows by one per pass.
					firstInfos_1.Add(new Assets.Scripts.Game.Message.Data.FamousInfoData());
					firstInfos_1[index_1].uuid = data.Body.ReadLong();
					firstInfos_1[index_1].name = data.Body.ReadUTF();
					firstInfos_1[index_1].leaderTempateId = data.Body.ReadInt();
					firstInfos_1[index_1].vipLevel = data.Body.ReadInt();
					firstInfos_1[index_1].rankVal = data.Body.ReadInt();
					firstInfos_1[index_1].zan = data.Body.ReadInt();
					firstInfos_1[index_1].sign = data.Body.ReadUTF();
					firstInfos_1[index_1].extraInfo = data.Body.ReadUTF();
				}
				index_1 = index_1 + 1;
			}
			// The trailing extraInfo follows the whole list, so it is read only after every entry
			// has been consumed.
			string extraInfo_1 = data.Body.ReadUTF();
			FamousHandler.GC_FAMOUS(rankType_1, zanNum_1, firstInfos_1, extraInfo_1);
			return;
		}

		public void GC_FAMOUS_RANK(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			int index_1 = 0;
			int length_1 = 0;
			int rankType_1 = data.Body.ReadInt();
			System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FamousRankInfoData> infos_1 = new System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FamousRankInfoData>();
			// Same short-count rule as GC_FAMOUS: zero entries still leave the trailing extraInfo
			// to read.
			length_1 = data.Body.ReadShort();
			index_1 = 0;
			while (index_1 < length_1)
			{
				{
					infos_1.Add(new Assets.Scripts.Game.Message.Data.FamousRankInfoData());
					infos_1[index_1].uuid = data.Body.ReadLong();
					infos_1[index_1].name = data.Body.ReadUTF();
					// Field order here differs from FamousInfoData, with Icon and level between
					// name and leaderTempateId.
					infos_1[index_1].Icon = data.Body.ReadInt();
					infos_1[index_1].vipLevel = data.Body.ReadInt();
					infos_1[index_1].level = data.Body.ReadInt();
					infos_1[index_1].pwoer = data.Body.ReadInt();
					infos_1[index_1].armyName = data.Body.ReadUTF();
					infos_1[index_1].leaderTempateId = data.Body.ReadInt();
					infos_1[index_1].extraInfo = data.Body.ReadUTF();
				}
				index_1 = index_1 + 1;
			}
			string extraInfo_1 = data.Body.ReadUTF();
			FamousHandler.GC_FAMOUS_RANK(rankType_1, infos_1, extraInfo_1);
			return;
		}

		public void GC_FAMOUS_ZAN_SUCC(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			long uuid_1 = data.Body.ReadLong();
			int rankType_1 = data.Body.ReadInt();
			int zanNum_1 = data.Body.ReadInt();
			string extraInfo_1 = data.Body.ReadUTF();
			FamousHandler.GC_FAMOUS_ZAN_SUCC(uuid_1, rankType_1, zanNum_1, extraInfo_1);
			return;
		}

		public void GC_FAMOUS_MODIFY_SIGN_SUCC(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			string sign_1 = data.Body.ReadUTF();
			FamousHandler.GC_FAMOUS_MODIFY_SIGN_SUCC(sign_1);
			return;
		}
	}
}
