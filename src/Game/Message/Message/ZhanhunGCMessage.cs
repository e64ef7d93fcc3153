/*
 * Decodes zhanhun packets from the server. RegisterActions binds seven message types to readers of
 * the same name, and each reader reads data.Body in wire order and forwards the values to the
 * matching static ZhanhunHandler method. Full listings and additions share one seven-field entry
 * layout. Id lists are bare longs or ints after a short count, and every reader ends with a
 * trailing extraInfo string.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Message.Message
{
    public class ZhanhunGCMessage : GameMessage {
	    public ZhanhunGCMessage () {
        }
		
        /// <summary>
        /// Each of the seven types is paired with the reader of the same name.
        /// </summary>
        public override void RegisterActions()
        {
			Register( MessageType.GC_ZHANHUN, GC_ZHANHUN );
			Register( MessageType.GC_ZHANHUN_UPDATE_CURRENT_INDEX, GC_ZHANHUN_UPDATE_CURRENT_INDEX );
			Register( MessageType.GC_ZHANHUN_ADD, GC_ZHANHUN_ADD );
			Register( MessageType.GC_ZHANHUN_DEL, GC_ZHANHUN_DEL );
			Register( MessageType.GC_ZHANHUN_LEVEL_UP, GC_ZHANHUN_LEVEL_UP );
			Register( MessageType.GC_ZHANHUN_UPDATE_TEAM_POSITION, GC_ZHANHUN_UPDATE_TEAM_POSITION );
			Register( MessageType.GC_ZHANHUN_LIEHUN_FIFTY, GC_ZHANHUN_LIEHUN_FIFTY );
		}

		/// <summary>
		/// The current index is read before the count. Each entry is a long id, then five ints
		/// (template, level, exp, team position, max level), then its string.
		/// </summary>
		public void GC_ZHANHUN(MsgBuffer data)
        {
			int i = 0, lenzhanhunList = 0;
			int currentZhanhunIndex = data.Body.ReadInt();
			List<ZhanhunData> zhanhunList = new List<ZhanhunData>();
			lenzhanhunList = data.Body.ReadShort();
			// Add then index works because the list starts empty, so element i is always the one
			// just appended. A zero or negative count reads no entries.
			for (i = 0; i < lenzhanhunList; i++)
			{
				zhanhunList.Add(new ZhanhunData());
				zhanhunList[i].zhanhunId = data.Body.ReadLong();
				zhanhunList[i].templateId = data.Body.ReadInt();
				zhanhunList[i].level = data.Body.ReadInt();
				zhanhunList[i].exp = data.Body.ReadInt();
				zhanhunList[i].teamPosition = data.Body.ReadInt();
				zhanhunList[i].maxLevel = data.Body.ReadInt();
				zhanhunList[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();
			ZhanhunHandler.GC_ZHANHUN(currentZhanhunIndex, zhanhunList, extraInfo);
        }

		public void GC_ZHANHUN_UPDATE_CURRENT_INDEX(MsgBuffer data)
        {
			int currentZhanhunIndex = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			ZhanhunHandler.GC_ZHANHUN_UPDATE_CURRENT_INDEX(currentZhanhunIndex, extraInfo);
        }

		/// <summary>
		/// Uses the same entry layout as GC_ZHANHUN but without the leading current index, so the
		/// two loops must change together.
		/// </summary>
		public void GC_ZHANHUN_ADD(MsgBuffer data)
        {
			int i = 0, lenzhanhunList = 0;
			List<ZhanhunData> zhanhunList = new List<ZhanhunData>();
			lenzhanhunList = data.Body.ReadShort();
			for (i = 0; i < lenzhanhunList; i++)
			{
				zhanhunList.Add(new ZhanhunData());
				zhanhunList[i].zhanhunId = data.Body.ReadLong();
				zhanhunList[i].templateId = data.Body.ReadInt();
				zhanhunList[i].level = data.Body.ReadInt();
				zhanhunList[i].exp = data.Body.ReadInt();
				zhanhunList[i].teamPosition = data.Body.ReadInt();
				zhanhunList[i].maxLevel = data.Body.ReadInt();
				zhanhunList[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();
			ZhanhunHandler.GC_ZHANHUN_ADD(zhanhunList, extraInfo);
        }

		/// <summary>
		/// Deleted ids are longs with no per-element string. An empty list still carries its zero
		/// count before the trailing string.
		/// </summary>
		public void GC_ZHANHUN_DEL(MsgBuffer data)
        {
			int i = 0, lendelZhanhunIdArr = 0;
			List<long> delZhanhunIdArr = new List<long>();
			lendelZhanhunIdArr = data.Body.ReadShort();
			for (i = 0; i < lendelZhanhunIdArr; i++)
			{
				delZhanhunIdArr.Add(data.Body.ReadLong());
			}
			string extraInfo = data.Body.ReadUTF();
			ZhanhunHandler.GC_ZHANHUN_DEL(delZhanhunIdArr, extraInfo);
        }

		/// <summary>
		/// Sends only the new level and exp for one id, not a full entry, so template, team
		/// position and max level are not included.
		/// </summary>
		public void GC_ZHANHUN_LEVEL_UP(MsgBuffer data)
        {
			long zhanhunId = data.Body.ReadLong();
			int level = data.Body.ReadInt();
			int exp = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			ZhanhunHandler.GC_ZHANHUN_LEVEL_UP(zhanhunId, level, exp, extraInfo);
        }

		/// <summary>
		/// One long id and its new team position, followed by the trailing string.
		/// </summary>
		public void GC_ZHANHUN_UPDATE_TEAM_POSITION(MsgBuffer data)
        {
			long zhanhunId = data.Body.ReadLong();
			int teamPosition = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			ZhanhunHandler.GC_ZHANHUN_UPDATE_TEAM_POSITION(zhanhunId, teamPosition, extraInfo);
        }

		public void GC_ZHANHUN_LIEHUN_FIFTY(MsgBuffer data)
        {
			// Here the template-id list is read before the total exp and money cost ints, unlike most
			// readers, which put header fields first.
			int i = 0, lengetzhanhunTmplIds = 0;
			List<int> getzhanhunTmplIds = new List<int>();
			lengetzhanhunTmplIds = data.Body.ReadShort();
			for (i = 0; i < lengetzhanhunTmplIds; i++)
			{
				getzhanhunTmplIds.Add(data.Body.ReadInt());
			}
			// Example: with three ids, the short 3 is followed by three ints, and only then come
			// totalExp, costMoney and the string.
			int totalExp = data.Body.ReadInt();
			int costMoney = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			ZhanhunHandler.GC_ZHANHUN_LIEHUN_FIFTY(getzhanhunTmplIds, totalExp, costMoney, extraInfo);
        }
    }
}
