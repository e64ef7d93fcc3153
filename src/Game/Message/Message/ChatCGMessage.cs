/*
 * Builds outgoing chat requests: each static method calls ResetBuffer, writes its arguments into
 * the shared MsgBuffer and sends it under a fixed id. Only CG_CHAT_MSG carries a variable-length
 * part.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
namespace Assets.Scripts.Game.Message.Message
{
	public class ChatCGMessage : GameMessage
	{
		public ChatCGMessage ()
		{
			
		}
		public static void CG_CHAT_MSG (bool block, string content, string destRoleName, long destRoleUUID, string fromRoleName, long fromRoleUUID, List<byte>voiceContent, long voiceUUID, int voiceSeconds, int scope)
		{
			ResetBuffer ();
			int i = 0;
			MsgBuffer.Body.WriteBoolean(block);
			MsgBuffer.Body.WriteUTF(content);
			MsgBuffer.Body.WriteUTF(destRoleName);
			MsgBuffer.Body.WriteLong(destRoleUUID);
			MsgBuffer.Body.WriteUTF(fromRoleName);
			MsgBuffer.Body.WriteLong(fromRoleUUID);
			// The voice byte count is written before the bytes so the reader knows how many
			// follow; an empty list sends a count of zero and no bytes, while a null list throws
			// here after the earlier fields were written.
			MsgBuffer.Body.WriteShort(voiceContent.Count);
			for (i=0; i<voiceContent.Count; i++) 
			{
				MsgBuffer.Body.WriteByte(voiceContent[i]);
			}
			// The voice id, length and scope come after the bytes, so a reader can only reach them
			// after using the count to skip the bytes.
			MsgBuffer.Body.WriteLong(voiceUUID);
			MsgBuffer.Body.WriteInt(voiceSeconds);
			MsgBuffer.Body.WriteInt(scope);
			SendPackage (2253, MsgBuffer);
		}
		public static void CG_REQ_ROLE_INFO_MSG (long fromRoleUUID)
		{
			ResetBuffer ();
			MsgBuffer.Body.WriteLong(fromRoleUUID);
			SendPackage (2257, MsgBuffer);
		}
		public static void CG_REQ_VOICE_MSG (long voiceUUID)
		{
			ResetBuffer ();
			MsgBuffer.Body.WriteLong(voiceUUID);
			SendPackage (2258, MsgBuffer);
		}
		public static void CG_REQUEST_CHAT_PLAYER_INFO (string playerName)
		{
			ResetBuffer ();
			MsgBuffer.Body.WriteUTF(playerName);
			SendPackage (2255, MsgBuffer);
		}
	}
}
