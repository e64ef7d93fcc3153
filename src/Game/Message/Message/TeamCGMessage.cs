/*
 * Builds and sends the client-to-server team requests. Each static method calls ResetBuffer on the
 * shared static MsgBuffer, writes its arguments into the body in a fixed order, and hands the
 * buffer to SendPackage with its MessageType. Every method in this class reuses the same
 * MsgBuffer, so its contents belong to whichever request last called ResetBuffer.
 */
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Message.Message
{
    public class TeamCGMessage : GameMessage
    {
        public TeamCGMessage()
        { }

        public static void CG_TEAM() //请求队伍快照信
        {
            ResetBuffer();
            SendPackage(MessageType.CG_TEAM, MsgBuffer);
        }

        public static void CG_TEAM_CHANGE_VIEW(byte fromIndex, byte toIndex)
        {
            ResetBuffer();
            // fromIndex is written before toIndex, and GC_TEAM_CHANGE_VIEW_SUCC in TeamGCMessage
            // reads the same pair of bytes in the same order.
            MsgBuffer.Body.WriteByte(fromIndex);
            MsgBuffer.Body.WriteByte(toIndex);
            SendPackage(MessageType.CG_TEAM_CHANGE_VIEW, MsgBuffer);
        }

        public static void CG_TEAM_CHANGE_HERO(byte positionIndex, long heroUuid)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteByte(positionIndex);
            // The hero id goes out as an eight-byte long after the one-byte slot index, so the
            // body is nine bytes if a byte is one byte and a long eight.
            MsgBuffer.Body.WriteLong(heroUuid);
            SendPackage(MessageType.CG_TEAM_CHANGE_HERO, MsgBuffer);
        }

        public static void CG_TEAM_CHANGE_EQUIP(byte teamMemberIndex, byte bagIndex, string equipUuid)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteByte(teamMemberIndex);
            MsgBuffer.Body.WriteByte(bagIndex);
            // The equipment id is sent as a UTF string, while the hero and zhanhun ids in this
            // class are written as longs.
            MsgBuffer.Body.WriteUTF(equipUuid);
            SendPackage(MessageType.CG_TEAM_CHANGE_EQUIP, MsgBuffer);
        }

        public static void CG_TEAM_CHANGE_EQUIP_AUTO(byte teamMemberIndex)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteByte(teamMemberIndex);
            SendPackage(MessageType.CG_TEAM_CHANGE_EQUIP_AUTO, MsgBuffer);
        }
        public static void CG_TEAM_EQUIP_ENHANCE_AUTO(byte teamMemberIndex)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteByte(teamMemberIndex);
            SendPackage(MessageType.CG_TEAM_EQUIP_ENHANCE_AUTO, MsgBuffer);
        }

        public static void CG_TEAM_CHANGE_ZHANHUN(byte teamMemberIndex, byte bagIndex, long zhanhunUuid)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteByte(teamMemberIndex);
            MsgBuffer.Body.WriteByte(bagIndex);
            MsgBuffer.Body.WriteLong(zhanhunUuid);
            SendPackage(MessageType.CG_TEAM_CHANGE_ZHANHUN, MsgBuffer);
        }
    }
}
