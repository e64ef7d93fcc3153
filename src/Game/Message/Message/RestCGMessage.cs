/*
 * Sends two parameterless rest requests, each resetting the shared MsgBuffer and passing it to
 * SendPackage with its MessageType.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	public class RestCGMessage : GameMessage
	{
		public RestCGMessage()
		{
		}
		
		public static void CG_REQ_REST_ACTIVITY_INFO()
		{
			ResetBuffer();
			SendPackage(MessageType.CG_REQ_REST_ACTIVITY_INFO, MsgBuffer);
		}
		public static void CG_REST()
		{
			ResetBuffer();
			SendPackage(MessageType.CG_REST, MsgBuffer);
		}
	}
}
