/*
 * Sends prize packets through the shared static GameMessage.MsgBuffer: CG_PRIZES with no body, and
 * CG_RECIEVE_PRIZE with a long id followed by an int prizeType.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Message {
    public class PrizeCGMessage : GameMessage {
        public PrizeCGMessage () {
        }
        public static void CG_PRIZES () {
            GameMessage.ResetBuffer ();
            GameMessage.SendPackage ((int)PACKET.CG_PRIZES, GameMessage.MsgBuffer);
        }
        public static void CG_RECIEVE_PRIZE (long id, int prizeType) {
            GameMessage.ResetBuffer ();
            GameMessage.MsgBuffer.Body.WriteLong (id);
            GameMessage.MsgBuffer.Body.WriteInt (prizeType);
            GameMessage.SendPackage ((int)PACKET.CG_RECIEVE_PRIZE, GameMessage.MsgBuffer);
        }
    }
}
