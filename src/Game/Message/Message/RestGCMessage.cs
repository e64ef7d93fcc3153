/*
 * Decodes the two leisure-activity messages sent from server to client. RegisterActions ties each
 * message type to a reader method. Each reader pulls its fields from data.Body strictly in wire
 * order and then passes them to the matching RestHandler static method. The reads are positional,
 * so their order has to match what the server writes.
 */
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Message
{
	// 休闲活动服务器->客户端消息
	public class RestGCMessage : GameMessage
	{

		public RestGCMessage()
		{
		}
		
		public override void RegisterActions()
		{
			Register(MessageType.GC_REQ_REST_ACTIVITY_INFO, GC_REQ_REST_ACTIVITY_INFO); // 请求休闲活动信息
			Register(MessageType.GC_REST, GC_REST); // 同步休闲活动信息
		}
		
		
		// 请求休闲活动信息
		public void GC_REQ_REST_ACTIVITY_INFO(MsgBuffer data)
		{
			int iter1 = 0;
			int iter2 = 0;
			long param1;
			List<long> param2 = new List<long>();
			string param3;
			
			param1 = data.Body.ReadLong();
			// A short count comes before the list of longs. A count of zero leaves param2 empty,
			// and the string is still read after it.
			iter2 = data.Body.ReadShort();
			for (iter1 = 0; iter1 < iter2; ++iter1)
			{
				param2.Add(data.Body.ReadLong());
			}
			param3 = data.Body.ReadUTF();
			
			RestHandler.GC_REQ_REST_ACTIVITY_INFO(param1, param2, param3);
		}
		
		
		// 同步休闲活动信息
		public void GC_REST(MsgBuffer data)
		{
			long param1;
			bool param2;
			string param3;
			
			param1 = data.Body.ReadLong();
			param2 = data.Body.ReadBoolean();
			param3 = data.Body.ReadUTF();
			
			RestHandler.GC_REST(param1, param2, param3);
		}
		

	}
}
