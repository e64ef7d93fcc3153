/*
 * Sends client requests for the first-charge offer, newcomer gifts, a gift code exchange and
 * outside-link clicks. Each method resets the shared GameMessage buffer and sends it with an
 * EngageMessageType code. Only CG_EXCHANGE_NEWGIFT writes a payload, the publicityId string.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class EngageCGMessage : GameMessage
    {
        public EngageCGMessage()
        {

        }
        /// <summary>
        /// 打开首冲界面
        /// </summary>
        public static void CG_FIRST_CHARGE()
        {
            GameMessage.ResetBuffer();
            GameMessage.SendPackage((int)EngageMessageType.CG_FIRST_CHARGE, MsgBuffer);
        }
        /// <summary>
        /// 领取首充奖励
        /// </summary>
        public static void CG_FIRST_CHARGE_PRIZE()
        {
            GameMessage.ResetBuffer();
            GameMessage.SendPackage((int)EngageMessageType.CG_FIRST_CHARGE_PRIZE, MsgBuffer);
        }
        /// <summary>
        /// 发送新手信息
        /// </summary>
        public static void CG_NEWGIFT_INFO()
        {
            GameMessage.ResetBuffer();
            GameMessage.SendPackage((int)EngageMessageType.CG_NEWGIFT_INFO, MsgBuffer);
        }
        /// <summary>
        /// 领取新手奖励
        /// </summary>
        public static void CG_GET_NEWGIFT()
        {
            GameMessage.ResetBuffer();
            GameMessage.SendPackage((int)EngageMessageType.CG_GET_NEWGIFT, MsgBuffer);
        }
        /// <summary>
        /// 新手激活码
        /// </summary>
        public static void CG_EXCHANGE_NEWGIFT(string publicityId)
        {
            GameMessage.ResetBuffer();
            GameMessage.MsgBuffer.Body.WriteUTF(publicityId);
            GameMessage.SendPackage((int)EngageMessageType.CG_EXCHANGE_NEWGIFT, MsgBuffer);
        }
        /// <summary>
        /// 点击外链
        /// </summary>
        public static void CG_CLICK_OUTLINK()
        {
            GameMessage.ResetBuffer();
            GameMessage.SendPackage((int)EngageMessageType.CG_CLICK_OUTLINK, MsgBuffer);
        }
    }
}
