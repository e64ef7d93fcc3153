/*
 * Sends the enter-game and enter-scene requests. Each one resets the shared buffer and sends only
 * its message type, with no body fields written.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	// 场景客户端->服务器消息 0x4c2 - 0x4cf
	public class SceneCGMessage : GameMessage
	{

		public SceneCGMessage()
		{
		}
		
		// CG_ENTER_GAME
		public static void CG_ENTER_GAME()
		{
			ResetBuffer();
			SendPackage(MessageType.CG_ENTER_GAME, MsgBuffer);
		}
		
		// CG_ENTER_SCENE
		public static void CG_ENTER_SCENE()
		{
			ResetBuffer();
			SendPackage(MessageType.CG_ENTER_SCENE, MsgBuffer);
		}
		
		

	}
}
