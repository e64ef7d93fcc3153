/*
 * Sends the three mammon requests, none of which carries a payload. Each method calls ResetBuffer
 * on the static MsgBuffer, then SendPackage with its MessageID.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class MammonCGMessage : GameMessage
    {
        public MammonCGMessage() : base() {}
        public static void CG_MAMMON_INFO()
        {
			ResetBuffer();
            SendPackage((int)MessageID.CG_MAMMON_INFO, MsgBuffer);
        }

        public static void CG_RECEIVE_MAMMON()
        {
			ResetBuffer();
            SendPackage((int)MessageID.CG_RECEIVE_MAMMON, MsgBuffer);
        }

        public static void CG_RECEIVE_CUMULATIVE_MAMMON()
        {
			ResetBuffer();
            SendPackage((int)MessageID.CG_RECEIVE_CUMULATIVE_MAMMON, MsgBuffer);
        }



    }
}
