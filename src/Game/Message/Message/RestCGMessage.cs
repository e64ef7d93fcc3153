using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	/// <summary>
	/// Requests for the rest activity. Neither call writes any body data.
	/// </summary>
	public class RestCGMessage : GameMessage
	{
		public RestCGMessage()
		{
		}
		
		public static void CG_REQ_REST_ACTIVITY_INFO()
		{
			ResetBuffer();
			SendPackage(14829, MsgBuffer);
		}
		public static void CG_REST()
		{
			ResetBuffer();
			SendPackage(14831, MsgBuffer);
		}
	}
}
