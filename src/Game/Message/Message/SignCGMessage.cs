/*
 * Sends the sign-in requests. The info request writes nothing after the reset, while the sign
 * request writes its sign type as a single byte.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	// 活动签到客户端->服务器消息
	public class SignCGMessage : GameMessage
	{

		public SignCGMessage()
		{
		}
		
		// 拉取签到信息
		public static void CG_REQUEST_SIGN_INFO()
		{
			ResetBuffer();
			SendPackage(MessageType.CG_REQUEST_SIGN_INFO, MsgBuffer);
		}
		
		// 签到
		public static void CG_SIGN(byte signType)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteByte(signType);
			SendPackage(MessageType.CG_SIGN, MsgBuffer);
		}
		
		

	}
}
