/*
 * Builds and sends client requests for the CG_LINGDI message types. Each sender calls ResetBuffer,
 * writes its arguments into the shared MsgBuffer in parameter order, then calls SendPackage.
 * CG_LINGDI and CG_LINGDI_FRIENDS send an empty body.
 */
using UnityEngine;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	public class LingdiCGMessage : GameMessage
	{
		public LingdiCGMessage() : base()
        {
        }

        static public void CG_LINGDI()
        {
            ResetBuffer();

            SendPackage(MessageType.CG_LINGDI, MsgBuffer);
        }
        /// <summary>
        /// Four ints go out in this order. Swapping heroTemplateId and tempateId would still
        /// produce a valid-looking body, so the order must match the server's read order.
        /// </summary>
        static public void CG_LINGDI_PATROL(int heroTemplateId, int tempateId, int patrolType, int patrolTimeType)
        {
            ResetBuffer();

            MsgBuffer.Body.WriteInt(heroTemplateId);
            MsgBuffer.Body.WriteInt(tempateId);
            MsgBuffer.Body.WriteInt(patrolType);
            MsgBuffer.Body.WriteInt(patrolTimeType);
            SendPackage(MessageType.CG_LINGDI_PATROL, MsgBuffer);
        }
        static public void CG_LINGDI_FRIENDS()
        {
            ResetBuffer();

            SendPackage(MessageType.CG_LINGDI_FRIENDS, MsgBuffer);
        }
        static public void CG_LINGDI_FRIEND(long charUuid)
        {
            ResetBuffer();

            MsgBuffer.Body.WriteLong(charUuid);
            SendPackage(MessageType.CG_LINGDI_FRIEND, MsgBuffer);
        }
        /// <summary>
        /// templateId is written as an int before the long charUuid.
        /// </summary>
        static public void CG_LINGDI_ZHENYA(int templateId, long charUuid)
        {
            ResetBuffer();

            MsgBuffer.Body.WriteInt(templateId);
            MsgBuffer.Body.WriteLong(charUuid);
            SendPackage(MessageType.CG_LINGDI_ZHENYA, MsgBuffer);
        }
        static public void CG_LINGDI_RECIEVE_REWARD(int templateId)
        {
            ResetBuffer();

            MsgBuffer.Body.WriteInt(templateId);
            SendPackage(MessageType.CG_LINGDI_RECIEVE_REWARD, MsgBuffer);
        }
	}
}
