/*
 * Decodes the rich-man server replies. RegisterActions maps seven message types to reader methods,
 * and each reader pulls its fields from data.Body in a fixed order and then forwards them to the
 * same-named RichmanHandler static method. Most replies end with a trailing UTF string. Lists are
 * sent as a short count followed by that many elements, so every read has to stay aligned with the
 * server's layout. One misplaced read shifts every field after it.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Message
{
	// 大富翁服务器->客户端消息
	public class RichmanGCMessage : GameMessage
	{

		public RichmanGCMessage()
		{
		}
		
		public override void RegisterActions()
		{
			Register(MessageType.GC_RICH_MAN, GC_RICH_MAN); // 摸一下大富翁的返回消息
			Register(MessageType.GC_RICH_UPDATE_TOTAL_DICE_TIMES, GC_RICH_UPDATE_TOTAL_DICE_TIMES); // 同步大富翁的总投色子次数
			Register(MessageType.GC_RICH_UPDATE_TOTAL_CYCLE, GC_RICH_UPDATE_TOTAL_CYCLE); // 同步大富翁的积分
			Register(MessageType.GC_RICH_UPDATE_SCORE, GC_RICH_UPDATE_SCORE); // 同步大富翁的积分
			Register(MessageType.GC_RICH_RECIEVE_CYCLE_REWARD_SUCC, GC_RICH_RECIEVE_CYCLE_REWARD_SUCC); // 领取大富翁积分奖励成功
			Register(MessageType.GC_RICH_UPDATE_MULTI, GC_RICH_UPDATE_MULTI); // 同步大富翁的倍数
			Register(MessageType.GC_RICH_DICE_RESULT, GC_RICH_DICE_RESULT); // 大富翁投色子结果
		}
		
		
		// 摸一下大富翁的返回消息
		public void GC_RICH_MAN(MsgBuffer data)
		{
			int iter1 = 0;
			int iter2 = 0;
			int param1;
			int param2;
			int param3;
			int param4;
			List<int> param5 = new List<int>();
			bool param6;
			int param7;
			int param8;
			int param9;
			int param10;
			string param11;
			
			// Four ints come first, then the counted list, then a boolean, then four more ints and
			// the closing string.
			param1 = data.Body.ReadInt();
			param2 = data.Body.ReadInt();
			param3 = data.Body.ReadInt();
			param4 = data.Body.ReadInt();
			// The short read here is the element count for param5. The loop then reads exactly
			// that many ints, and a count of zero reads none.
			iter2 = data.Body.ReadShort();
			for (iter1 = 0; iter1 < iter2; ++iter1)
			{
				param5.Add(data.Body.ReadInt());
			}
			param6 = data.Body.ReadBoolean();
			param7 = data.Body.ReadInt();
			param8 = data.Body.ReadInt();
			param9 = data.Body.ReadInt();
			param10 = data.Body.ReadInt();
			param11 = data.Body.ReadUTF();
			
			RichmanHandler.GC_RICH_MAN(param1, param2, param3, param4, param5, param6, param7, param8, param9, param10, param11);
		}
		
		
		// 同步大富翁的总投色子次数
		public void GC_RICH_UPDATE_TOTAL_DICE_TIMES(MsgBuffer data)
		{
			int param1;
			string param2;
			
			// This reader and the next few follow the same shape: one or two ints, then the
			// trailing string.
			param1 = data.Body.ReadInt();
			param2 = data.Body.ReadUTF();
			
			RichmanHandler.GC_RICH_UPDATE_TOTAL_DICE_TIMES(param1, param2);
		}
		
		
		// 同步大富翁的积分
		public void GC_RICH_UPDATE_TOTAL_CYCLE(MsgBuffer data)
		{
			int param1;
			string param2;
			
			param1 = data.Body.ReadInt();
			param2 = data.Body.ReadUTF();
			
			RichmanHandler.GC_RICH_UPDATE_TOTAL_CYCLE(param1, param2);
		}
		
		
		// 同步大富翁的积分
		public void GC_RICH_UPDATE_SCORE(MsgBuffer data)
		{
			int param1;
			int param2;
			string param3;
			
			param1 = data.Body.ReadInt();
			param2 = data.Body.ReadInt();
			param3 = data.Body.ReadUTF();
			
			RichmanHandler.GC_RICH_UPDATE_SCORE(param1, param2, param3);
		}
		
		
		// 领取大富翁积分奖励成功
		public void GC_RICH_RECIEVE_CYCLE_REWARD_SUCC(MsgBuffer data)
		{
			int param1;
			string param2;
			
			param1 = data.Body.ReadInt();
			param2 = data.Body.ReadUTF();
			
			RichmanHandler.GC_RICH_RECIEVE_CYCLE_REWARD_SUCC(param1, param2);
		}
		
		
		// 同步大富翁的倍数
		public void GC_RICH_UPDATE_MULTI(MsgBuffer data)
		{
			int param1;
			string param2;
			
			param1 = data.Body.ReadInt();
			param2 = data.Body.ReadUTF();
			
			RichmanHandler.GC_RICH_UPDATE_MULTI(param1, param2);
		}
		
		
		// 大富翁投色子结果
		public void GC_RICH_DICE_RESULT(MsgBuffer data)
		{
			int iter1 = 0;
			int iter2 = 0;
			int param1;
			List<int> param2 = new List<int>();
			int param3;
			List<DropInfoData> param4 = new List<DropInfoData>();
			int param5;
			string param6;
			
			param1 = data.Body.ReadInt();
			// This count sizes the list of ints in param2.
			iter2 = data.Body.ReadShort();
			for (iter1 = 0; iter1 < iter2; ++iter1)
			{
				param2.Add(data.Body.ReadInt());
			}
			param3 = data.Body.ReadInt();
			// iter2 is reused for the second list's count. The for loop resets iter1 to 0, so
			// indexing into param4 starts fresh.
			iter2 = data.Body.ReadShort();
			for (iter1 = 0; iter1 < iter2; ++iter1)
			{
				// The entry is added before its fields are filled, so param4[iter1] refers to the
				// element that was just appended. Each drop is read as three ints followed by a
				// string.
				param4.Add(new DropInfoData());
				param4[iter1].dropType = data.Body.ReadInt();
				param4[iter1].dropTemplateId = data.Body.ReadInt();
				param4[iter1].dropCount = data.Body.ReadInt();
				param4[iter1].extraInfo = data.Body.ReadUTF();
			}
			// These last two fields come after both lists, so both loops must consume their full
			// counts first.
			param5 = data.Body.ReadInt();
			param6 = data.Body.ReadUTF();
			
			RichmanHandler.GC_RICH_DICE_RESULT(param1, param2, param3, param4, param5, param6);
		}
		
		

	}
}
