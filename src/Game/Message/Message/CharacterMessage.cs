/*
 * Builds outgoing character requests and decodes incoming character, property, function-list and
 * buff messages. CharacterCGMessage's static senders each call ResetBuffer, write their arguments
 * into the shared static MsgBuffer in a fixed order, then pass it to SendPackage with a numeric
 * id. CharacterGCMessage registers read methods by id; each reads the body in sequence and hands
 * typed results to CharacterHandler. Lists are short-count prefixed and every incoming message
 * ends with an extraInfo string.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
namespace Assets.Scripts.Game.Message.Message
{
	public class CharacterCGMessage : GameMessage
	{
		public CharacterCGMessage ()
		{

		}
		/// <summary>
		/// All senders write into the same static MsgBuffer, so each one starts with ResetBuffer
		/// and ends with SendPackage, with its field writes in between.
		/// </summary>
		public static void CG_SET_ICON (int iconId)
		{
			ResetBuffer ();
			MsgBuffer.Body.WriteInt(iconId);
			SendPackage (1609, MsgBuffer);
		}
		public static void CG_GIFT_CODE (string code)
		{
			ResetBuffer ();
			MsgBuffer.Body.WriteUTF(code);
			SendPackage (1610, MsgBuffer);
		}
		/// <summary>
		/// Sends only the id: nothing is written between ResetBuffer and SendPackage.
		/// </summary>
		public static void CG_EXPANDPOINTS_INFO ()
		{
			ResetBuffer ();
			SendPackage (1611, MsgBuffer);
		}
		public static void CG_GET_EXPANDPOINTS ()
		{
			ResetBuffer ();
			SendPackage (1613, MsgBuffer);
		}
	}
	public class CharacterGCMessage : GameMessage
	{
		public CharacterGCMessage ()
		{
		}

		public override void RegisterActions ()
		{
			Register (1581, GC_CHARACTER_DETAIL_INFO);
			Register (1552, GC_PROPERTY_CHANGED_NUMBER);
			Register (1553, GC_PROPERTY_CHANGED_STRING);
			Register (1603, GC_OPEN_FUNC_LIST);
			Register (1604, GC_OPEN_NEW_FUNC_LIST);
			Register (1606, GC_CONDITION_CHAR_FUNC_STATES);
			Register (7225, GC_BUFF_ADD);
			Register (7226, GC_BUFF_REMOVE);
			Register (7227, GC_BUFF_LIST);
			Register (1612, GC_EXPANDPOINTS_INFO);
			Register (1614, GC_ZERO_TIME);
		}
		
		public void GC_CHARACTER_DETAIL_INFO (MsgBuffer data)
		{
			// The character record's own extraInfo is read before the message-level extraInfo, so
			// this body ends with two UTF strings in a row.
			CharacterData info = new CharacterData ();
			info.roleUUID = data.Body.ReadLong();
			info.name = data.Body.ReadUTF(); 
			info.templateId = data.Body.ReadInt();
			info.loginTime = data.Body.ReadLong();
			info.extraInfo = data.Body.ReadUTF(); 
			string extraInfo = data.Body.ReadUTF(); 
			CharacterHandler.GC_CHARACTER_DETAIL_INFO(info ,extraInfo); 
		}
		public void GC_PROPERTY_CHANGED_NUMBER (MsgBuffer data)
		{
			int i = 0;
			int nCnt = 0;
			// Property type and role id come before the pair list; each pair is an int key, an int
			// value and its extraInfo.
			short propertyType = data.Body.ReadShort();
			long ruuid = data.Body.ReadLong();
			 List<KeyValuePairIntData> pairInfos = new  List<KeyValuePairIntData>();
			nCnt = data.Body.ReadShort();
			for (i=0; i<nCnt; i++) 
			{
				pairInfos.Add(new KeyValuePairIntData());
				pairInfos[i].key = data.Body.ReadInt();
				pairInfos[i].value = data.Body.ReadInt();
				pairInfos[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF(); 
			CharacterHandler.GC_PROPERTY_CHANGED_NUMBER(propertyType ,ruuid ,pairInfos ,extraInfo); 
		}
		public void GC_PROPERTY_CHANGED_STRING (MsgBuffer data)
		{
			int i = 0;
			int nCnt = 0;
			// Same layout as the number variant except that the value is a UTF string, so a body
			// sent for one id cannot be read by the other reader.
			short propertyType = data.Body.ReadShort();
			long ruuid = data.Body.ReadLong();
			 List<KeyValuePairStringData> pairInfos = new  List<KeyValuePairStringData>();
			nCnt = data.Body.ReadShort();
			for (i=0; i<nCnt; i++) 
			{
				pairInfos.Add(new KeyValuePairStringData());
				pairInfos[i].key = data.Body.ReadInt();
				pairInfos[i].value = data.Body.ReadUTF();
				pairInfos[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF(); 
			CharacterHandler.GC_PROPERTY_CHANGED_STRING(propertyType ,ruuid ,pairInfos ,extraInfo); 
		}
		public void GC_OPEN_FUNC_LIST (MsgBuffer data)
		{
			int i = 0;
			int nCnt = 0;
			 // Function keys are bare shorts with no per-item extraInfo, unlike the record lists
			 // elsewhere in this file.
			 List<short>funckeys = new  List<short>();
			nCnt = data.Body.ReadShort();
			for (i=0; i<nCnt; i++) 
			{
				funckeys.Add(data.Body.ReadShort());
			}
			string extraInfo = data.Body.ReadUTF(); 
			CharacterHandler.GC_OPEN_FUNC_LIST(funckeys, extraInfo); 
		}
		/// <summary>
		/// Same layout as GC_OPEN_FUNC_LIST; only the id and the handler call differ.
		/// </summary>
		public void GC_OPEN_NEW_FUNC_LIST (MsgBuffer data)
		{
			int i = 0;
			int nCnt = 0;
			 List<short>funckeys = new  List<short>();
			nCnt = data.Body.ReadShort();
			for (i=0; i<nCnt; i++) 
			{
				funckeys.Add(data.Body.ReadShort());
			}
			string extraInfo = data.Body.ReadUTF(); 
			CharacterHandler.GC_OPEN_NEW_FUNC_LIST(funckeys ,extraInfo); 
		}
		public void GC_CONDITION_CHAR_FUNC_STATES (MsgBuffer data)
		{
			int i = 0;
			int nCnt = 0;
			 List<ConditionCharFuncInfoData> conditionStateInfos = new  List<ConditionCharFuncInfoData>();
			nCnt = data.Body.ReadShort();
			for (i=0; i<nCnt; i++) 
			{
				conditionStateInfos.Add(new ConditionCharFuncInfoData());
				conditionStateInfos[i].funcId = data.Body.ReadInt();
				conditionStateInfos[i].state = data.Body.ReadInt();
				conditionStateInfos[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF(); 
			CharacterHandler.GC_CONDITION_CHAR_FUNC_STATES(conditionStateInfos ,extraInfo); 
		}
		public void GC_BUFF_ADD (MsgBuffer data)
		{
			// A single buff is read in the same field order as each entry of GC_BUFF_LIST,
			// preceded by the owner's id.
			long charUUID = data.Body.ReadLong();
			BuffMsgData buff = new BuffMsgData ();
			buff.buffId = data.Body.ReadInt();
			buff.effectId = data.Body.ReadInt();
			buff.deadLine = data.Body.ReadLong();
			buff.extraInfo = data.Body.ReadUTF(); 
			string extraInfo = data.Body.ReadUTF(); 
			CharacterHandler.GC_BUFF_ADD(charUUID ,buff ,extraInfo); 
		}
		public void GC_BUFF_REMOVE (MsgBuffer data)
		{
			// Removal names the buff only by owner id and buffId.
			long charUUID = data.Body.ReadLong();
			int buffId = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF(); 
			CharacterHandler.GC_BUFF_REMOVE(charUUID ,buffId ,extraInfo); 
		}
		public void GC_BUFF_LIST (MsgBuffer data)
		{
			int i = 0;
			int nCnt = 0;
			 List<BuffMsgData> arrInfo = new  List<BuffMsgData>();
			nCnt = data.Body.ReadShort();
			for (i=0; i<nCnt; i++) 
			{
				arrInfo.Add(new BuffMsgData());
				arrInfo[i].buffId = data.Body.ReadInt();
				arrInfo[i].effectId = data.Body.ReadInt();
				arrInfo[i].deadLine = data.Body.ReadLong();
				arrInfo[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF(); 
			CharacterHandler.GC_BUFF_LIST(arrInfo ,extraInfo); 
		}
		public void GC_EXPANDPOINTS_INFO (MsgBuffer data)
		{
			int curPoints = data.Body.ReadInt();
			int maxPoints = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF(); 
			CharacterHandler.GC_EXPANDPOINTS_INFO(curPoints ,maxPoints ,extraInfo); 
		}
		/// <summary>
		/// The body holds only the extraInfo string.
		/// </summary>
		public void GC_ZERO_TIME (MsgBuffer data)
		{
			string extraInfo = data.Body.ReadUTF(); 
			CharacterHandler.GC_ZERO_TIME(extraInfo); 
		}
	}
}
