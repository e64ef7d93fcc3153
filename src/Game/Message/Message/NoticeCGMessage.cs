/*
 * Sends the notice list request: ResetBuffer on the static MsgBuffer, then SendPackage with no
 * payload.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class NoticeCGMessage : GameMessage
    {
        public NoticeCGMessage() : base() {}
        public static void CG_REQUEST_NOTICE_LIST()
        {
			ResetBuffer();
            SendPackage((int)MessageID.CG_REQUEST_NOTICE_LIST, MsgBuffer);
        }



    }
}
