/*
 * Sends the three month card requests from the static MsgBuffer. Each method calls ResetBuffer and
 * ends with SendPackage. The two card actions write a single cardType byte, while the info request
 * writes nothing.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class MonthcardCGMessage : GameMessage
    {
        public MonthcardCGMessage() : base() {}
        public static void CG_REQ_MONTHCARD_INFO()
        {
			ResetBuffer();
            SendPackage((int)MessageID.CG_REQ_MONTHCARD_INFO, MsgBuffer);
        }

        public static void CG_PICK_MONTHCARD_REWARD(byte cardType)
        {
			ResetBuffer();
            MsgBuffer.Body.WriteByte(cardType);
            SendPackage((int)MessageID.CG_PICK_MONTHCARD_REWARD, MsgBuffer);
        }

        public static void CG_BUY_MONTHCARD_CHECK(byte cardType)
        {
			ResetBuffer();
            MsgBuffer.Body.WriteByte(cardType);
            SendPackage((int)MessageID.CG_BUY_MONTHCARD_CHECK, MsgBuffer);
        }



    }
}
