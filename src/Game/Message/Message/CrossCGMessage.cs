/*
 * Sends the client's cross-server score arena requests: fetching arena data, refreshing the list,
 * buying challenges, challenging a role, and claiming win-streak or score rewards. Each method
 * resets the shared GameMessage buffer, writes its arguments in order and sends them with a
 * CrossMessageType code. Three of the six methods send an empty body.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class CrossCGMessage : GameMessage
    {
        public CrossCGMessage()
        {

        }
        /// <summary>
        /// 请求跨服竞技数据
        /// </summary>
        public static void CG_CROSS_SCORE_INFO()
        {
            GameMessage.ResetBuffer();
            //msg brocast
            GameMessage.SendPackage((int)CrossMessageType.CG_CROSS_SCORE_INFO, MsgBuffer);
        }

        /// <summary>
        /// 刷新列表请求
        /// </summary>
        public static void CG_CROSS_SCORE_REFRESH()
        {
            GameMessage.ResetBuffer();
            //msg brocast
            GameMessage.SendPackage((int)CrossMessageType.CG_CROSS_SCORE_REFRESH, MsgBuffer);
        }
        /// <summary>
        /// 购买挑战次数
        /// </summary>
        public static void CG_CROSS_SCORE_BUY_CHALLENGE(int buyCount)
        {
            GameMessage.ResetBuffer();
            GameMessage.MsgBuffer.Body.WriteInt(buyCount);
            //msg brocast
            GameMessage.SendPackage((int)CrossMessageType.CG_CROSS_SCORE_BUY_CHALLENGE, MsgBuffer);
        }
        /// <summary>
        /// 挑战某个角色
        /// </summary>
        public static void CG_CROSS_SCORE_CHALLENGE(int serverId,long charId)
        {
            GameMessage.ResetBuffer();
            GameMessage.MsgBuffer.Body.WriteInt(serverId);
            GameMessage.MsgBuffer.Body.WriteLong(charId);
            //msg brocast
            GameMessage.SendPackage((int)CrossMessageType.CG_CROSS_SCORE_CHALLENGE, MsgBuffer);
        }
        /// <summary>
        /// 请求连胜奖励
        /// </summary>
        public static void CG_CROSS_SCORE_WIN_BONUS()
        {
            GameMessage.ResetBuffer();
            //msg brocast
            GameMessage.SendPackage((int)CrossMessageType.CG_CROSS_SCORE_WIN_BONUS, MsgBuffer);
        }
        /// <summary>
        /// 领取积分奖励
        /// </summary>
        public static void CG_CROSS_SCORE_GAIN_BONUS(int templateId)
        {
            GameMessage.ResetBuffer();
            GameMessage.MsgBuffer.Body.WriteInt(templateId);
            //msg brocast
            GameMessage.SendPackage((int)CrossMessageType.CG_CROSS_SCORE_GAIN_BONUS, MsgBuffer);
        }
    }
}
