/*
 * Sends carnival requests. Each static method resets the shared static MsgBuffer, writes its
 * arguments in order, and sends it with its message type. CG_ALL_GROUP_CARNIVALS sends no body
 * fields.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class CarnivalCGMessage: GameMessage
    {
        public CarnivalCGMessage()
            : base()
        {
        }

        public static void CG_SUB_GROUP_CARNIVALS(int subGroupId)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteInt(subGroupId);

            SendPackage(MessageType.CG_SUB_GROUP_CARNIVALS, MsgBuffer);
        }
        public static void CG_CARNIVAL_RECEIVE(int carnivalId, short index)
        {
            ResetBuffer();
            // The carnival id is written as an int and the index as a short, in that order, so the
            // body is the int followed by the two-byte index.
            MsgBuffer.Body.WriteInt(carnivalId);
            MsgBuffer.Body.WriteShort(index);

            SendPackage(MessageType.CG_CARNIVAL_RECEIVE, MsgBuffer);
        }
        public static void CG_ALL_GROUP_CARNIVALS()
        {
            ResetBuffer();

            SendPackage(MessageType.CG_ALL_GROUP_CARNIVALS, MsgBuffer);
        }
    }
}
