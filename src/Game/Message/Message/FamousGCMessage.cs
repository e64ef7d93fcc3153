/*
 * Decodes the server's replies for the famous ranking features and passes the decoded values to
 * the static methods of FamousHandler. RegisterActions binds each GC message type to one parse
 * method. Each parse method reads data.Body strictly in the order the server wrote it, so adding,
 * removing or reordering a read shifts every later field. List sections start with a short count.
 * Every reply ends with an extraInfo string, except the sign-change reply, which carries only the
 * sign.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Message
{
	public class FamousGCMessage : Assets.Scripts.Game.Net.GameMessage
	{
		public FamousGCMessage()
		{
			return;
		}

		/// <summary>
		/// A parse method is invoked only for a type registered here; a message type left out gets
		/// no decoding from this class.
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
			int index = 0;
			int length = 0;
			int rankType = data.Body.ReadInt();
			int zanNum = data.Body.ReadInt();
			System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FamousInfoData> firstInfos = new System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FamousInfoData>();
			// The entry count is a short. A count of 0 or less skips the loop, which leaves the
			// list empty, and the trailing extraInfo is still read. Each entry is added and then
			// addressed by index, which works because index always equals the list's count before
			// each Add.
			length = data.Body.ReadShort();
			index = 0;
			while (index < length)
			{
				{
					firstInfos.Add(new Assets.Scripts.Game.Message.Data.FamousInfoData());
					firstInfos[index].uuid = data.Body.ReadLong();
					firstInfos[index].name = data.Body.ReadUTF();
					firstInfos[index].leaderTempateId = data.Body.ReadInt();
					firstInfos[index].vipLevel = data.Body.ReadInt();
					firstInfos[index].rankVal = data.Body.ReadInt();
					firstInfos[index].zan = data.Body.ReadInt();
					firstInfos[index].sign = data.Body.ReadUTF();
					firstInfos[index].extraInfo = data.Body.ReadUTF();
				}
				index = index + 1;
			}
			string extraInfo = data.Body.ReadUTF();
			FamousHandler.GC_FAMOUS(rankType, zanNum, firstInfos, extraInfo);
			return;
		}

		public void GC_FAMOUS_RANK(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			int index = 0;
			int length = 0;
			int rankType = data.Body.ReadInt();
			System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FamousRankInfoData> infos = new System.Collections.Generic.List<Assets.Scripts.Game.Message.Data.FamousRankInfoData>();
			// This uses the same layout rule as GC_FAMOUS. With a count of 2, two records of nine
			// fields each are read before the reply's final extraInfo string.
			length = data.Body.ReadShort();
			index = 0;
			while (index < length)
			{
				{
					infos.Add(new Assets.Scripts.Game.Message.Data.FamousRankInfoData());
					infos[index].uuid = data.Body.ReadLong();
					infos[index].name = data.Body.ReadUTF();
					infos[index].Icon = data.Body.ReadInt();
					infos[index].vipLevel = data.Body.ReadInt();
					infos[index].level = data.Body.ReadInt();
					infos[index].pwoer = data.Body.ReadInt();
					infos[index].armyName = data.Body.ReadUTF();
					infos[index].leaderTempateId = data.Body.ReadInt();
					infos[index].extraInfo = data.Body.ReadUTF();
				}
				index = index + 1;
			}
			string extraInfo = data.Body.ReadUTF();
			FamousHandler.GC_FAMOUS_RANK(rankType, infos, extraInfo);
			return;
		}

		public void GC_FAMOUS_ZAN_SUCC(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			long uuid = data.Body.ReadLong();
			int rankType = data.Body.ReadInt();
			int zanNum = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			FamousHandler.GC_FAMOUS_ZAN_SUCC(uuid, rankType, zanNum, extraInfo);
			return;
		}

		public void GC_FAMOUS_MODIFY_SIGN_SUCC(Assets.Scripts.Game.Net.MsgBuffer data)
		{
			string sign = data.Body.ReadUTF();
			FamousHandler.GC_FAMOUS_MODIFY_SIGN_SUCC(sign);
			return;
		}
	}
}
