/*
 * Sends the six panjun requests from the static MsgBuffer. Each method calls ResetBuffer, writes
 * its arguments in parameter order, and ends with SendPackage. Three of them send no payload.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class PanjunCGMessage : GameMessage
    {
        public PanjunCGMessage() : base() {}
        public static void CG_PANJUN()
        {
			ResetBuffer();
            SendPackage((int)MessageID.CG_PANJUN, MsgBuffer);
        }

        public static void CG_PANJUN_BATTLE(long panjunUuid,byte attackType)
        {
			ResetBuffer();
            // The long uuid is written before the one-byte attackType, matching the parameter
            // order, so the payload holds a long followed by a byte.
            MsgBuffer.Body.WriteLong(panjunUuid);
            MsgBuffer.Body.WriteByte(attackType);
            SendPackage((int)MessageID.CG_PANJUN_BATTLE, MsgBuffer);
        }

        public static void CG_PANJUN_RANK(byte rankType)
        {
			ResetBuffer();
            MsgBuffer.Body.WriteByte(rankType);
            SendPackage((int)MessageID.CG_PANJUN_RANK, MsgBuffer);
        }

        public static void CG_PANJUN_RECIEVE_REWARD(int templateId)
        {
			ResetBuffer();
            MsgBuffer.Body.WriteInt(templateId);
            SendPackage((int)MessageID.CG_PANJUN_RECIEVE_REWARD, MsgBuffer);
        }

        public static void CG_PANJUN_RECIEVE_LIST()
        {
			ResetBuffer();
            SendPackage((int)MessageID.CG_PANJUN_RECIEVE_LIST, MsgBuffer);
        }

        public static void CG_PANJUN_SHARE()
        {
			ResetBuffer();
            SendPackage((int)MessageID.CG_PANJUN_SHARE, MsgBuffer);
        }



    }
}
