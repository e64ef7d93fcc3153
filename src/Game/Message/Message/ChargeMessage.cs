/*
 * Sends charge and payment requests and decodes the replies. ChargeCGMessage's senders reset the
 * shared MsgBuffer, write their arguments in parameter order, and send under a fixed id;
 * CG_REQUEST_TW_MYCARD_CHARGE_INFO and CG_REFRESH_MYCARD_BALLANCE_INFO send no fields.
 * ChargeGCMessage binds seven ids to read methods that decode the body in sequence and pass the
 * values to ChargeHandler, each body ending with an extraInfo string.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
namespace Assets.Scripts.Game.Message.Message
{
	public class ChargeCGMessage : GameMessage
	{
		public ChargeCGMessage ()
		{

		}
		public static void CG_IOS_CHARGE_CHECK (string  orderId, string  chargeData)
		{
			ResetBuffer ();
			MsgBuffer.Body.WriteUTF(orderId);
			MsgBuffer.Body.WriteUTF(chargeData);
			SendPackage (7628, MsgBuffer);
		}
		public static void CG_REQUEST_PAY_URL (int urlType, int platformID)
		{
			ResetBuffer ();
			MsgBuffer.Body.WriteInt(urlType);
			MsgBuffer.Body.WriteInt(platformID);
			SendPackage (7635, MsgBuffer);
		}
		public static void CG_GET_ACCOUNT_BALANCE (int platformID)
		{
			ResetBuffer ();
			MsgBuffer.Body.WriteInt(platformID);
			SendPackage (7633, MsgBuffer);
		}
		public static void CG_NEW_REQUEST_CHARGE_LIST (int platformID)
		{
			ResetBuffer ();
			MsgBuffer.Body.WriteInt(platformID);
			SendPackage (7644, MsgBuffer);
		}
		public static void CG_REQUEST_CHARGE_LIST (int platformID)
		{
			ResetBuffer ();
			MsgBuffer.Body.WriteInt(platformID);
			SendPackage (7634, MsgBuffer);
		}
		public static void CG_CHARGE_EXCHANGE (int chargeID, int platformID)
		{
			ResetBuffer ();
			MsgBuffer.Body.WriteInt(chargeID);
			MsgBuffer.Body.WriteInt(platformID);
			SendPackage (7632, MsgBuffer);
		}
		/// <summary>
		/// Four strings follow the platform id in parameter order; since strings carry no tags,
		/// swapping two of these writes would swap the values on the receiving side without any
		/// error.
		/// </summary>
		public static void CG_REQUEST_ORDER_ID (int platformID, string platformUID, string token, string otherInfo, string chargeKindsID)
		{
			ResetBuffer ();
			MsgBuffer.Body.WriteInt(platformID);
			MsgBuffer.Body.WriteUTF(platformUID);
			MsgBuffer.Body.WriteUTF(token);
			MsgBuffer.Body.WriteUTF(otherInfo);
			MsgBuffer.Body.WriteUTF(chargeKindsID);
			SendPackage (7639, MsgBuffer);
		}
		public static void CG_PLATFORM_RECIEPT_VERIFY (int platformId, string data, string extraInfo)
		{
			ResetBuffer ();
			MsgBuffer.Body.WriteInt(platformId);
			MsgBuffer.Body.WriteUTF(data);
			MsgBuffer.Body.WriteUTF(extraInfo);
			SendPackage (451, MsgBuffer);
		}
		public static void CG_REQUEST_TW_MYCARD_CHARGE_INFO ()
		{
			ResetBuffer ();
			SendPackage (7641, MsgBuffer);
		}
		public static void CG_REFRESH_MYCARD_BALLANCE_INFO ()
		{
			ResetBuffer ();
			SendPackage (7643, MsgBuffer);
		}
	}
	public class ChargeGCMessage : GameMessage
	{
		public ChargeGCMessage ()
		{
		}

		public override void RegisterActions ()
		{
			Register (7630, GC_IOS_CHARGE_CHECK);
			Register (7638, GC_PAY_URL_RESPONSE);
			Register (7636, GC_ACCOUNT_BALANCE);
			Register (7645, GC_NEW_CHARGE_LIST);
			Register (7640, GC_ORDER_ID);
			Register (452, GC_PLATFORM_RECIEPT_VERIFY_RESULT);
			Register (7642, GC_TW_MYCARD_CHARGE_INFO);
		}
		
		/// <summary>
		/// The order id comes first, then the boolean result, then two strings; all are passed to
		/// the handler unchanged.
		/// </summary>
		public void GC_IOS_CHARGE_CHECK (MsgBuffer data)
		{
			string orderId = data.Body.ReadUTF();
			bool ret = data.Body.ReadBoolean();
			string verifyData = data.Body.ReadUTF();
			string chargeData = data.Body.ReadUTF();
			string extraInfo = data.Body.ReadUTF(); 
			ChargeHandler.GC_IOS_CHARGE_CHECK(orderId ,ret ,verifyData ,chargeData ,extraInfo); 
		}
		public void GC_PAY_URL_RESPONSE (MsgBuffer data)
		{
			string payUrl = data.Body.ReadUTF();
			string extraInfo = data.Body.ReadUTF(); 
			ChargeHandler.GC_PAY_URL_RESPONSE(payUrl, extraInfo); 
		}
		public void GC_ACCOUNT_BALANCE (MsgBuffer data)
		{
			int acctBalance = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF(); 
			ChargeHandler.GC_ACCOUNT_BALANCE(acctBalance, extraInfo); 
		}
		/// <summary>
		/// The platform id precedes the count; each entry reads eight fields, with state as a
		/// single byte between gold and content.
		/// </summary>
		public void GC_NEW_CHARGE_LIST (MsgBuffer data)
		{
			int i = 0;
			int nCnt = 0;
			int platformID = data.Body.ReadInt();
			 List<ChargeInfoData> chargeInfo = new  List<ChargeInfoData>();
			nCnt = data.Body.ReadShort();
			for (i=0; i<nCnt; i++) 
			{
				chargeInfo.Add(new ChargeInfoData());
				// productId is read as a string, while the other ids in this file travel as ints.
				chargeInfo[i].productId = data.Body.ReadUTF();
				chargeInfo[i].icon = data.Body.ReadInt();
				chargeInfo[i].platformMoney = data.Body.ReadInt();
				chargeInfo[i].gold = data.Body.ReadInt();
				chargeInfo[i].state = data.Body.ReadByte();
				chargeInfo[i].content = data.Body.ReadUTF();
				chargeInfo[i].title = data.Body.ReadUTF();
				chargeInfo[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF(); 
			ChargeHandler.GC_NEW_CHARGE_LIST(platformID ,chargeInfo ,extraInfo); 
		}
		public void GC_ORDER_ID (MsgBuffer data)
		{
			string orderId = data.Body.ReadUTF();
			string price = data.Body.ReadUTF();
			string extraInfo = data.Body.ReadUTF(); 
			ChargeHandler.GC_ORDER_ID(orderId ,price ,extraInfo); 
		}
		public void GC_PLATFORM_RECIEPT_VERIFY_RESULT (MsgBuffer data)
		{
			int platformId = data.Body.ReadInt();
			string description = data.Body.ReadUTF();
			// payState is read as a string, not a number.
			string payState = data.Body.ReadUTF();
			string extraInfo = data.Body.ReadUTF(); 
			ChargeHandler.GC_PLATFORM_RECIEPT_VERIFY_RESULT(platformId ,description ,payState ,extraInfo); 
		}
		public void GC_TW_MYCARD_CHARGE_INFO (MsgBuffer data)
		{
			// Both payload strings are passed through unparsed.
			string data1 = data.Body.ReadUTF();
			string data2 = data.Body.ReadUTF();
			string extraInfo = data.Body.ReadUTF(); 
			ChargeHandler.GC_TW_MYCARD_CHARGE_INFO(data1 ,data2 ,extraInfo); 
		}
	}
}
