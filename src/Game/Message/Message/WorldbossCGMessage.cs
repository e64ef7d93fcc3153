/*
 * Sends the world boss requests. Each static method resets the shared static MsgBuffer, writes at
 * most one argument and sends it under its MessageType. Most requests carry no body. Those with an
 * argument differ in write width, so changing a parameter's write call changes the body's size and
 * layout.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class WorldbossCGMessage : GameMessage
    {
        public WorldbossCGMessage()
        { }

        public static void CG_WORLD_BOSS()//世界boss
        {
            ResetBuffer();
            SendPackage(MessageType.CG_WORLD_BOSS, MsgBuffer);
        }

        public static void CG_WORLD_BOSS_BATTLE()//请求挑战世界boss
        {
            ResetBuffer();
            SendPackage(MessageType.CG_WORLD_BOSS_BATTLE, MsgBuffer);
        }

        public static void CG_WORLD_BOSS_RANK(byte rankType)//世界boss排行榜
        {
            ResetBuffer();
            // rankType goes out as one byte here, while CG_WORLD_BOSS_GAIN_RANK writes its
            // rankType as an int, so the two bodies are not interchangeable.
            MsgBuffer.Body.WriteByte(rankType);
            SendPackage(MessageType.CG_WORLD_BOSS_RANK, MsgBuffer);
        }

        public static void CG_WORLD_BOSS_EXIT()//退出世界boss
        {
            ResetBuffer();
            SendPackage(MessageType.CG_WORLD_BOSS_EXIT, MsgBuffer);
        }

        public static void CG_WORLD_BOSS_BUY_HIT()//购买攻击次数
        {
            ResetBuffer();
            SendPackage(MessageType.CG_WORLD_BOSS_BUY_HIT, MsgBuffer);
        }

        public static void CG_WORLD_BOSS_SHOW_RANK_BONUS()//发送是否显示排行榜奖励
        {
            ResetBuffer();
            SendPackage(MessageType.CG_WORLD_BOSS_SHOW_RANK_BONUS, MsgBuffer);
        }

        public static void CG_WORLD_BOSS_GAIN_RANK(int rankType)//获取排行榜
        {
            ResetBuffer();
            MsgBuffer.Body.WriteInt(rankType);
            SendPackage(MessageType.CG_WORLD_BOSS_GAIN_RANK, MsgBuffer);
        }

        public static void CG_WORLD_BOSS_GAIN_REWARD(int templateId)//获取奖励
        {
            ResetBuffer();
            // The template id is written as an int, so the body holds exactly one int.
            MsgBuffer.Body.WriteInt(templateId);
            SendPackage(MessageType.CG_WORLD_BOSS_GAIN_REWARD, MsgBuffer);
        }

        public static void CG_WORLD_BOSS_RECIEVE_LIST(byte achievementType)
        {
            ResetBuffer();
            // The byte parameter already limits achievementType to 0 to 255, written as a single
            // byte.
            MsgBuffer.Body.WriteByte(achievementType);
            SendPackage(MessageType.CG_WORLD_BOSS_RECIEVE_LIST, MsgBuffer);
        }

        public static void CG_WORLD_BOSS_BATTLE_RECORD()//获取战斗记录
        {
            ResetBuffer();
            SendPackage(MessageType.CG_WORLD_BOSS_BATTLE_RECORD, MsgBuffer);
        }

        public static void CG_WORLD_BOSS_INSPIRE(byte inspireType)//鼓舞
        {
            ResetBuffer();
            // Like the rank and achievement requests, the inspire type is sent as a one-byte body.
            MsgBuffer.Body.WriteByte(inspireType);
            SendPackage(MessageType.CG_WORLD_BOSS_INSPIRE, MsgBuffer);
        }
    }
}
