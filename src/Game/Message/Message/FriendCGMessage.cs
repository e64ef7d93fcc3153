/*
 * Sends the client's requests for friend lists, invitations, deletion, the black list, giving and
 * claiming energy, and another character's info. Each static method resets the shared static
 * MsgBuffer, writes its arguments into Body in parameter order, and sends it with SendPackage
 * under its MessageType. The write order and widths (byte, int, long, UTF string) must match what
 * the server reads. For example, CG_ADD_BLACK_LIST writes operType as a byte, while
 * CG_HANDLE_INVITE_FRIEND writes its operType as an int.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Message
{
	public class FriendCGMessage : Assets.Scripts.Game.Net.GameMessage
	{
		public FriendCGMessage()
		{
			return;
		}

		public static void CG_FRIEND_LIST(byte reqType)
		{
			Assets.Scripts.Game.Net.GameMessage.ResetBuffer();
			// reqType is sent as a single byte; the list reply in FriendGCMessage reads its own
			// reqType back as a byte.
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteByte(reqType);
			Assets.Scripts.Game.Net.GameMessage.SendPackage(MessageType.CG_FRIEND_LIST, Assets.Scripts.Game.Net.GameMessage.MsgBuffer);
			return;
		}

		public static void CG_INVITE_FRIEND(long roleUUID, string roleName)
		{
			Assets.Scripts.Game.Net.GameMessage.ResetBuffer();
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteLong(roleUUID);
			// roleName is written after the UUID; nothing here checks that the two refer to the
			// same role.
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteUTF(roleName);
			Assets.Scripts.Game.Net.GameMessage.SendPackage(MessageType.CG_INVITE_FRIEND, Assets.Scripts.Game.Net.GameMessage.MsgBuffer);
			return;
		}

		public static void CG_HANDLE_INVITE_FRIEND(long roleUUID, int operType)
		{
			Assets.Scripts.Game.Net.GameMessage.ResetBuffer();
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteLong(roleUUID);
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteInt(operType);
			Assets.Scripts.Game.Net.GameMessage.SendPackage(MessageType.CG_HANDLE_INVITE_FRIEND, Assets.Scripts.Game.Net.GameMessage.MsgBuffer);
			return;
		}

		public static void CG_DELETE_FRIEND(long roleUUID)
		{
			Assets.Scripts.Game.Net.GameMessage.ResetBuffer();
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteLong(roleUUID);
			Assets.Scripts.Game.Net.GameMessage.SendPackage(MessageType.CG_DELETE_FRIEND, Assets.Scripts.Game.Net.GameMessage.MsgBuffer);
			return;
		}

		public static void CG_ADD_BLACK_LIST(long roleUUID, byte operType)
		{
			Assets.Scripts.Game.Net.GameMessage.ResetBuffer();
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteLong(roleUUID);
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteByte(operType);
			Assets.Scripts.Game.Net.GameMessage.SendPackage(MessageType.CG_ADD_BLACK_LIST, Assets.Scripts.Game.Net.GameMessage.MsgBuffer);
			return;
		}

		public static void CG_GIVE_ENERGY(long roleUUID)
		{
			Assets.Scripts.Game.Net.GameMessage.ResetBuffer();
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteLong(roleUUID);
			Assets.Scripts.Game.Net.GameMessage.SendPackage(MessageType.CG_GIVE_ENERGY, Assets.Scripts.Game.Net.GameMessage.MsgBuffer);
			return;
		}

		public static void CG_GET_ENERGY(long roleUUID, byte operType)
		{
			Assets.Scripts.Game.Net.GameMessage.ResetBuffer();
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteLong(roleUUID);
			// operType goes out as one byte after the UUID, the same layout as CG_ADD_BLACK_LIST.
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteByte(operType);
			Assets.Scripts.Game.Net.GameMessage.SendPackage(MessageType.CG_GET_ENERGY, Assets.Scripts.Game.Net.GameMessage.MsgBuffer);
			return;
		}

		public static void CG_OTHER_CHARACTER_INFO(long charId)
		{
			Assets.Scripts.Game.Net.GameMessage.ResetBuffer();
			// The argument is named charId, but it is written as a long, just like the roleUUID
			// values of the other requests.
			Assets.Scripts.Game.Net.GameMessage.MsgBuffer.Body.WriteLong(charId);
			Assets.Scripts.Game.Net.GameMessage.SendPackage(MessageType.CG_OTHER_CHARACTER_INFO, Assets.Scripts.Game.Net.GameMessage.MsgBuffer);
			return;
		}
	}
}
