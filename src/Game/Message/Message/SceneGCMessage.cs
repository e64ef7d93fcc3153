/*
 * Registers the single enter-game reply. Its reader takes one UTF string from the body and passes
 * it to SceneHandler.GC_ENTER_GAME.
 */
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	// 场景服务器->客户端消息 0x4c2 - 0x4cf
	public class SceneGCMessage : GameMessage
	{

		public SceneGCMessage()
		{
		}
		
		public override void RegisterActions()
		{
			Register(MessageType.GC_ENTER_GAME, GC_ENTER_GAME); // 告诉客户端目标场景为玩家的可用场景
		}
		
		
		// 告诉客户端目标场景为玩家的可用场景
		public void GC_ENTER_GAME(MsgBuffer data)
		{
			string param1;
			
			param1 = data.Body.ReadUTF();
			
			SceneHandler.GC_ENTER_GAME(param1);
		}
		

	}
}
