/*
 * Sends battle start requests through the shared static MsgBuffer: ResetBuffer first, then the
 * fields in argument order, then SendPackage. A PVE start writes two ints, and a PVP start writes
 * an 8-byte long uuid followed by an int.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class BattleCGMessage: GameMessage
    {
        public BattleCGMessage()
            : base()
        {
        }

        public static void CG_START_PVE_BATTLE(int raidId, int difficulty)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteInt(raidId);
            MsgBuffer.Body.WriteInt(difficulty);

            SendPackage(MessageType.CG_START_PVE_BATTLE, MsgBuffer);
        }
        public static void CG_START_PVP_BATTLE(long charUuid, int pvpType)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteLong(charUuid);
            MsgBuffer.Body.WriteInt(pvpType);

            SendPackage(MessageType.CG_START_PVP_BATTLE, MsgBuffer);
        }
    }
}
