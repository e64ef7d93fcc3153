/*
 * Decodes the sign-in replies from the server. Each of the four registered readers reads data.Body
 * in fixed order and then calls the same-named SignHandler static method. Sign records are laid
 * out as three bytes, a boolean and a string, and this layout is shared by the list in
 * GC_SIGN_INFO and the single record in GC_SIGN_RESULT. Drop records use the same layout as in the
 * rich-man dice result.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Message
{
	// 活动签到服务器->客户端消息
	public class SignGCMessage : GameMessage
	{

		public SignGCMessage()
		{
		}
		
		public override void RegisterActions()
		{
			Register(MessageType.GC_SIGN_INFO, GC_SIGN_INFO); // 发送签到信息
			Register(MessageType.GC_SIGN_LUXRXY_RANDOMS, GC_SIGN_LUXRXY_RANDOMS); // 发送豪华签物品
			Register(MessageType.GC_SIGN_RESULT, GC_SIGN_RESULT); // 签到成功
			Register(MessageType.GC_SIGN_CHARGE_SYNC, GC_SIGN_CHARGE_SYNC); // 同步签到次数
		}
		
		
		// 发送签到信息
		public void GC_SIGN_INFO(MsgBuffer data)
		{
			int iter1 = 0;
			int iter2 = 0;
			bool param1;
			List<SignInfoData> param2 = new List<SignInfoData>();
			long param3;
			string param4;
			
			param1 = data.Body.ReadBoolean();
			// A short count sizes the list of sign records, and a count of zero leaves param2
			// empty.
			iter2 = data.Body.ReadShort();
			for (iter1 = 0; iter1 < iter2; ++iter1)
			{
				// Appending first lets param2[iter1] address the new record while its fields are
				// read.
				param2.Add(new SignInfoData());
				param2[iter1].pickedDayIndex = data.Body.ReadByte();
				param2[iter1].todayIndex = data.Body.ReadByte();
				param2[iter1].signType = data.Body.ReadByte();
				param2[iter1].todayChargeCanSign = data.Body.ReadBoolean();
				param2[iter1].extraInfo = data.Body.ReadUTF();
			}
			// The long and the closing string are read only after every record in the list has
			// been consumed.
			param3 = data.Body.ReadLong();
			param4 = data.Body.ReadUTF();
			
			SignHandler.GC_SIGN_INFO(param1, param2, param3, param4);
		}
		
		
		// 发送豪华签物品
		public void GC_SIGN_LUXRXY_RANDOMS(MsgBuffer data)
		{
			int iter1 = 0;
			int iter2 = 0;
			bool param1;
			List<DropInfoData> param2 = new List<DropInfoData>();
			string param3;
			
			param1 = data.Body.ReadBoolean();
			// This count controls how many drop records follow, each read as three ints and a
			// string.
			iter2 = data.Body.ReadShort();
			for (iter1 = 0; iter1 < iter2; ++iter1)
			{
				param2.Add(new DropInfoData());
				param2[iter1].dropType = data.Body.ReadInt();
				param2[iter1].dropTemplateId = data.Body.ReadInt();
				param2[iter1].dropCount = data.Body.ReadInt();
				param2[iter1].extraInfo = data.Body.ReadUTF();
			}
			param3 = data.Body.ReadUTF();
			
			SignHandler.GC_SIGN_LUXRXY_RANDOMS(param1, param2, param3);
		}
		
		
		// 签到成功
		public void GC_SIGN_RESULT(MsgBuffer data)
		{
			// A single sign record is read here without any count, using the same five-field order
			// as each list entry in GC_SIGN_INFO.
			SignInfoData param1 = new SignInfoData();
			string param2;
			
			param1.pickedDayIndex = data.Body.ReadByte();
			param1.todayIndex = data.Body.ReadByte();
			param1.signType = data.Body.ReadByte();
			param1.todayChargeCanSign = data.Body.ReadBoolean();
			param1.extraInfo = data.Body.ReadUTF();
			// The trailing string follows the record's own extraInfo, so two UTF strings are read
			// back to back.
			param2 = data.Body.ReadUTF();
			
			SignHandler.GC_SIGN_RESULT(param1, param2);
		}
		
		
		// 同步签到次数
		public void GC_SIGN_CHARGE_SYNC(MsgBuffer data)
		{
			string param1;
			
			param1 = data.Body.ReadUTF();
			
			SignHandler.GC_SIGN_CHARGE_SYNC(param1);
		}
		

	}
}
