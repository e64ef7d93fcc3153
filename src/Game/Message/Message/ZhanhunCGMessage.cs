/*
 * Builds and sends zhanhun packets from client to server through static helpers. Each helper
 * resets the shared GameMessage.MsgBuffer, writes its arguments into the body in wire order, and
 * passes that same buffer to SendPackage, so one call's writes must finish before another begins.
 */
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Message.Message
{
	public class ZhanhunCGMessage : GameMessage {
	    public ZhanhunCGMessage () {
        }
		
		public static void CG_ZHANHUN()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_ZHANHUN, GameMessage.MsgBuffer);
		}

		public static void CG_ZHANHUN_LIEHUN(int liehunType)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(liehunType);
			GameMessage.SendPackage(MessageType.CG_ZHANHUN_LIEHUN, GameMessage.MsgBuffer);
		}

		/// <summary>
		/// Writes the target id, then the cost-id count as a short, then each cost id as a long. A
		/// null list throws at Count before SendPackage is reached.
		/// </summary>
		public static void CG_ZHANHUN_LEVEL_UP(long zhanhunId, List<long> costZhanhunId)
		{
			GameMessage.ResetBuffer();
			int i = 0;
			GameMessage.MsgBuffer.Body.WriteLong(zhanhunId);
			GameMessage.MsgBuffer.Body.WriteShort(costZhanhunId.Count);
			for (i = 0; i < costZhanhunId.Count; i++)
			{
				GameMessage.MsgBuffer.Body.WriteLong(costZhanhunId[i]);
			}
			GameMessage.SendPackage(MessageType.CG_ZHANHUN_LEVEL_UP, GameMessage.MsgBuffer);
		}
    }
}
