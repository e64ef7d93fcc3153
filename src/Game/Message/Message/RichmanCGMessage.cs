/*
 * Builds and sends the rich-man game requests from client to server. Each static method first
 * calls ResetBuffer on the shared MsgBuffer, then writes its int argument, if it has one, to the
 * body, and finally sends the package under its own message type.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	// 大富翁客户端->服务器消息
	public class RichmanCGMessage : GameMessage
	{

		public RichmanCGMessage()
		{
		}
		
		// 摸一下大富翁
		public static void CG_RICH_MAN()
		{
			ResetBuffer();
			// Nothing is written after the reset here, so this request carries only its message
			// type.
			SendPackage(MessageType.CG_RICH_MAN, MsgBuffer);
		}
		
		// 领取大富翁积分奖励
		public static void CG_RICH_RECIEVE_CYCLE_REWARD(int id)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(id);
			SendPackage(MessageType.CG_RICH_RECIEVE_CYCLE_REWARD, MsgBuffer);
		}
		
		// 大富翁-投骰子-选点数
		public static void CG_RICH_ROLL_LUKY_DICE(int choosePoint)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(choosePoint);
			SendPackage(MessageType.CG_RICH_ROLL_LUKY_DICE, MsgBuffer);
		}
		
		// 大富翁-投骰子
		public static void CG_RICH_ROLL_DICE(int rollType)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(rollType);
			SendPackage(MessageType.CG_RICH_ROLL_DICE, MsgBuffer);
		}
		
		

	}
}
