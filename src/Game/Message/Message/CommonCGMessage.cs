/*
 * Builds and sends general client requests: ping, joining a battle, requesting and confirming a
 * consumption, fetching notices, asking for a web address, reporting an alert-box click and
 * sending a debug command. Every sender follows the same sequence on the static buffer shared
 * through GameMessage. It calls ResetBuffer, writes the payload fields in wire order, then calls
 * SendPackage with the CommonMessageType code. Because the buffer is shared static state, one
 * send's sequence should finish before another begins.
 */
using Assets.Scripts.Game.Net;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Game.Message.Message
{
    public class CommonCGMessage : GameMessage
    {
        public CommonCGMessage()
        {

        }
        /// <summary>
        /// 客户端PING
        /// </summary>
        public static void CG_PING(int clientTimeStamp)
        {
            GameMessage.ResetBuffer();
            GameMessage.MsgBuffer.Body.WriteInt(clientTimeStamp);
            //msg brocast
            GameMessage.SendPackage((int)CommonMessageType.CG_PING, MsgBuffer);
        }
        /// <summary>
        /// 加入战场
        /// </summary>
        public static void CG_JOIN_BATTLE(int battleType, int cityId, int battleId)
        {
            GameMessage.ResetBuffer();
            GameMessage.MsgBuffer.Body.WriteInt(battleType);
            GameMessage.MsgBuffer.Body.WriteInt(cityId);
            GameMessage.MsgBuffer.Body.WriteInt(battleId);
            //msg brocast
            GameMessage.SendPackage((int)CommonMessageType.CG_JOIN_BATTLE, MsgBuffer);
        }
        /// <summary>
        /// 请求消耗
        /// </summary>
        public static void CG_REQUEST_CONSUME(int consumeType, List<int> consumeParameters)
        {
            GameMessage.ResetBuffer();
            int i = 0;
            GameMessage.MsgBuffer.Body.WriteInt(consumeType);
            GameMessage.MsgBuffer.Body.WriteShort(consumeParameters.Count);
            for (i = 0; i < consumeParameters.Count; i++)
            {
                GameMessage.MsgBuffer.Body.WriteInt(consumeParameters[i]);
            }
            //msg brocast
            GameMessage.SendPackage((int)CommonMessageType.CG_REQUEST_CONSUME, MsgBuffer);
        }
        /// <summary>
        /// 确认消费
        /// </summary>
        public static void CG_CONFIRM_CONSUME(int consumeType, List<int> consumeParameters)
        {
            GameMessage.ResetBuffer();
            int i = 0;
            GameMessage.MsgBuffer.Body.WriteInt(consumeType);
            GameMessage.MsgBuffer.Body.WriteShort(consumeParameters.Count);
            for (i = 0; i < consumeParameters.Count; i++)
            {
                GameMessage.MsgBuffer.Body.WriteInt(consumeParameters[i]);
            }
            //msg brocast
            GameMessage.SendPackage((int)CommonMessageType.CG_CONFIRM_CONSUME, MsgBuffer);
        }
        /// <summary>
        /// 拉取公告
        /// </summary>
        public static void CG_POP_MESSAGE()
        {
            GameMessage.ResetBuffer();
            //msg brocast
            GameMessage.SendPackage((int)CommonMessageType.CG_POP_MESSAGE, MsgBuffer);
        }
        /// <summary>
        /// 请求网页地址
        /// </summary>
        public static void CG_REQUEST_WEBURL(int urlType)
        {
            GameMessage.ResetBuffer();
            GameMessage.MsgBuffer.Body.WriteInt(urlType);
            //msg brocast
            GameMessage.SendPackage((int)CommonMessageType.CG_REQUEST_WEBURL, MsgBuffer);
        }
        /// <summary>
        /// 点击提示框
        /// </summary>
        public static void CG_ALERT_BOX_CLICK(int alertType)
        {
            GameMessage.ResetBuffer();
            GameMessage.MsgBuffer.Body.WriteInt(alertType);
            //msg brocast
            GameMessage.SendPackage((int)CommonMessageType.CG_ALERT_BOX_CLICK, MsgBuffer);
        }
        /// <summary>
        /// 向GM发送指令
        /// </summary>
        public static void CG_DEBUG_CMD_MSG(string cmd)
        {
            GameMessage.ResetBuffer();
            GameMessage.MsgBuffer.Body.WriteUTF(cmd);
            //msg brocast
            GameMessage.SendPackage((int)CommonMessageType.CG_DEBUG_CMD_MSG, MsgBuffer);
        }
    }
}
