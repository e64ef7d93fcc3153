/*
 * Builds and sends client lottery requests. CG_LOTTERY has an empty body, CG_LOTTERY_CHOOSE sends
 * an int id then a lotteryType byte, and CG_LOTTERY_LUCKY_BUY sends two ints. Each sender resets
 * the shared MsgBuffer, writes its fields, then sends.
 */
using UnityEngine;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	public class LotteryCGMessage : GameMessage
	{
		public LotteryCGMessage() : base()
        {
        }

        static public void CG_LOTTERY()
        {
            ResetBuffer();

            SendPackage(MessageType.CG_LOTTERY, MsgBuffer);
        }
        static public void CG_LOTTERY_CHOOSE(int id, byte lotteryType)
        {
            ResetBuffer();

            MsgBuffer.Body.WriteInt(id);
            MsgBuffer.Body.WriteByte(lotteryType);
            SendPackage(MessageType.CG_LOTTERY_CHOOSE, MsgBuffer);
        }
        static public void CG_LOTTERY_LUCKY_BUY(int id, int index)
        {
            ResetBuffer();

            MsgBuffer.Body.WriteInt(id);
            MsgBuffer.Body.WriteInt(index);
            SendPackage(MessageType.CG_LOTTERY_LUCKY_BUY, MsgBuffer);
        }
	}
}
