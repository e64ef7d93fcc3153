/*
 * Builds the four mail requests in the static MsgBuffer. Each method calls ResetBuffer, writes its
 * arguments in parameter order, and sends them with its MessageID through SendPackage.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class MailCGMessage : GameMessage
    {
        public MailCGMessage() : base() {}
        public static void CG_DEL_ALL_MAIL(System.Collections.Generic.List<string> uuidlist)
        {
			ResetBuffer();
            int i = 0; 
            // The list goes out as a short count followed by one UTF string per uuid, so two uuids
            // become count 2, the first uuid, then the second. A null list throws at
            // uuidlist.Count before SendPackage runs.
            MsgBuffer.Body.WriteShort(uuidlist.Count);
            for (i = 0; i < uuidlist.Count; i++) {
                MsgBuffer.Body.WriteUTF( uuidlist[i]);
            }
            SendPackage((int)MessageID.CG_DEL_ALL_MAIL, MsgBuffer);
        }

        public static void CG_MAIL_LIST()
        {
			ResetBuffer();
            SendPackage((int)MessageID.CG_MAIL_LIST, MsgBuffer);
        }

        public static void CG_READ_MAIL( string uuid)
        {
			ResetBuffer();
            MsgBuffer.Body.WriteUTF(uuid);
            SendPackage((int)MessageID.CG_READ_MAIL, MsgBuffer);
        }

        public static void CG_SEND_MAIL( string content, string recName, string title)
        {
			ResetBuffer();
            // Written in parameter order: content, recName, title. Swapping arguments at a call
            // site changes which field each string lands in.
            MsgBuffer.Body.WriteUTF(content);
            MsgBuffer.Body.WriteUTF(recName);
            MsgBuffer.Body.WriteUTF(title);
            SendPackage((int)MessageID.CG_SEND_MAIL, MsgBuffer);
        }



    }
}
