/*
 * Sends the client's requests for the famous ranking features. Every method follows the same order
 * on the one static MsgBuffer: ResetBuffer, then the writes to Body, then SendPackage with its
 * MessageType. Each payload is a single value: an int rank type, a long uuid or a string sign.
 */
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Message
{
	public class FamousCGMessage : Assets.Scripts.Game.Net.GameMessage
	{
		public FamousCGMessage()
		{
			return;
		}

		public static void CG_FAMOUS(int rankType)
		{
			Assets.Scripts.Game.Net.GameMessage.ResetBuffer();
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteInt(rankType);
			Assets.Scripts.Game.Net.GameMessage.SendPackage(MessageType.CG_FAMOUS, Assets.Scripts.Game.Net.GameMessage.MsgBuffer);
			return;
		}

		public static void CG_FAMOUS_RANK(int rankType)
		{
			Assets.Scripts.Game.Net.GameMessage.ResetBuffer();
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteInt(rankType);
			Assets.Scripts.Game.Net.GameMessage.SendPackage(MessageType.CG_FAMOUS_RANK, Assets.Scripts.Game.Net.GameMessage.MsgBuffer);
			return;
		}

		public static void CG_FAMOUS_ZAN(long uuid)
		{
			Assets.Scripts.Game.Net.GameMessage.ResetBuffer();
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteLong(uuid);
			Assets.Scripts.Game.Net.GameMessage.SendPackage(MessageType.CG_FAMOUS_ZAN, Assets.Scripts.Game.Net.GameMessage.MsgBuffer);
			return;
		}

		public static void CG_FAMOUS_MODIFY_SIGN(string sign)
		{
			Assets.Scripts.Game.Net.GameMessage.ResetBuffer();
			// The sign is written with WriteUTF as given; nothing here checks it for null,
			// emptiness or length before sending.
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteUTF(sign);
			Assets.Scripts.Game.Net.GameMessage.SendPackage(MessageType.CG_FAMOUS_MODIFY_SIGN, Assets.Scripts.Game.Net.GameMessage.MsgBuffer);
			return;
		}
	}
}
