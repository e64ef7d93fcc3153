/*
 * Sends the VIP package requests. The two info requests carry no body, while the reward and
 * purchase requests write one int VIP level. Each method calls ResetBuffer on the shared static
 * MsgBuffer before SendPackage.
 */
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Message.Message
{
    public class VippackageCGMessage : GameMessage
    {
        public VippackageCGMessage()
        { }

        public static void CG_REQ_VIP_DAILY_INFO() //vip每日礼包数据请
        {
            ResetBuffer();
            SendPackage(MessageType.CG_REQ_VIP_DAILY_INFO, MsgBuffer);
        }

        public static void CG_REQ_VIP_WEEK_INFO() //vip每周礼包数据请
        {
            ResetBuffer();
            SendPackage(MessageType.CG_REQ_VIP_WEEK_INFO, MsgBuffer);
        }

        public static void CG_PICK_VIP_REWARD(int vipLevel) //领取vip每日奖
        {
            ResetBuffer();
            // The level is written as an int, and CG_BUY_VIP_PACKAGE writes its level with the
            // same single-int layout.
            MsgBuffer.Body.WriteInt(vipLevel);
            SendPackage(MessageType.CG_PICK_VIP_REWARD, MsgBuffer);
        }

        public static void CG_BUY_VIP_PACKAGE(int vipLevel) //购买vip每周礼包
        {
            ResetBuffer();
            MsgBuffer.Body.WriteInt(vipLevel);
            SendPackage(MessageType.CG_BUY_VIP_PACKAGE, MsgBuffer);
        }
    }
}
