/*
 * Sends client-to-server plunder packets. Each static method resets the shared
 * GameMessage.MsgBuffer, writes at most one int, and sends it under its PACKET id.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Handler;
namespace Assets.Scripts.Game.Message.Message {
    public class PlunderCGMessage : GameMessage {
        public PlunderCGMessage () {
        }
        public static void CG_REQ_PLUNDER_INFO () {
            GameMessage.ResetBuffer ();
            GameMessage.SendPackage ((int)PACKET.CG_REQ_PLUNDER_INFO, GameMessage.MsgBuffer);
        }
        public static void CG_GENERATE_TREASURE (int treasures) {
            GameMessage.ResetBuffer ();
            GameMessage.MsgBuffer.Body.WriteInt (treasures);
            GameMessage.SendPackage ((int)PACKET.CG_GENERATE_TREASURE, GameMessage.MsgBuffer);
        }
        public static void CG_LOOT_DEBRIS (int debris) {
            GameMessage.ResetBuffer ();
            GameMessage.MsgBuffer.Body.WriteInt (debris);
            GameMessage.SendPackage ((int)PACKET.CG_LOOT_DEBRIS, GameMessage.MsgBuffer);
        }
        /// <summary>
        /// roleUUID is written as a 4-byte int, the same width as the role ids that
        /// PlunderGCMessage.GC_REQ_PLUNDER_INFO reads into its List&lt;int&gt;.
        /// </summary>
        public static void CG_START_PLUNDERING (int roleUUID) {
            GameMessage.ResetBuffer ();
            GameMessage.MsgBuffer.Body.WriteInt (roleUUID);
            GameMessage.SendPackage ((int)PACKET.CG_START_PLUNDERING, GameMessage.MsgBuffer);
        }
    }
}
