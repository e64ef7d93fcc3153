/*
 * Sends arena requests. Each static method calls ResetBuffer, writes its arguments into the shared
 * static MsgBuffer body in order, then passes it to SendPackage with its message type. CG_ARENA
 * and CG_ARENA_RANK send an empty body.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class ArenaCGMessage: GameMessage
    {
        public ArenaCGMessage()
            : base()
        {
        }

        public static void CG_ARENA()
        {
            ResetBuffer();

            SendPackage(MessageType.CG_ARENA, MsgBuffer);
        }
        public static void CG_ARENA_CLEAR(long charUuid)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteLong(charUuid);

            SendPackage(MessageType.CG_ARENA_CLEAR, MsgBuffer);
        }
        public static void CG_ARENA_RANK()
        {
            ResetBuffer();

            SendPackage(MessageType.CG_ARENA_RANK, MsgBuffer);
        }
    }
}
