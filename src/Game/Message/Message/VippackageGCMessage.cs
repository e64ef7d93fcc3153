/*
 * Decodes VIP package replies and forwards them to Handler.VippackageHandler, with RegisterActions
 * binding each of the four reply types to its decoder. The daily and weekly info replies start
 * with a short-counted list of int VIP levels. The pick and buy replies carry just one level and
 * extraInfo.
 */
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Message.Message
{
    public class VippackageGCMessage : GameMessage
    {
        public VippackageGCMessage()
        { }

        public override void RegisterActions()
        {
            Register(MessageType.GC_VIP_DAILY_INFO, GC_VIP_DAILY_INFO);
            Register(MessageType.GC_VIP_WEEK_INFO, GC_VIP_WEEK_INFO);
            Register(MessageType.GC_PICK_VIP_REWARD, GC_PICK_VIP_REWARD);
            Register(MessageType.GC_BUY_VIP_PACKAGE, GC_BUY_VIP_PACKAGE);
        }

        public void GC_VIP_DAILY_INFO(MsgBuffer data)
        {
            int anInt32Arg = 0;
            int anInt16Arg = 0;

            List<int> arrayReceivedVipLevels = new List<int>();
            // A count of 0 gives an empty level list. The levels are followed by the current
            // vipLevel and then a long leftTime, in that order.
            anInt16Arg = data.Body.ReadShort();
            for (anInt32Arg = 0; anInt32Arg < anInt16Arg; anInt32Arg++)
            {
                arrayReceivedVipLevels.Add(data.Body.ReadInt());
            }

            int vipLevel = data.Body.ReadInt();
            long leftTime = data.Body.ReadLong();
            string extraInfo = data.Body.ReadUTF();
            Handler.VippackageHandler.GC_VIP_DAILY_INFO(arrayReceivedVipLevels, vipLevel, leftTime, extraInfo);
        }

        public void GC_VIP_WEEK_INFO(MsgBuffer data)
        {
            int anInt32Arg = 0;
            int anInt16Arg = 0;

            List<int> arrayBuyedVipLevels = new List<int>();
            anInt16Arg = data.Body.ReadShort();
            for (anInt32Arg = 0; anInt32Arg < anInt16Arg; anInt32Arg++)
            {
                arrayBuyedVipLevels.Add(data.Body.ReadInt());
            }

            // The weekly reply has no vipLevel field, so leftTime follows the level list directly;
            // reading it with the daily layout would misread it.
            long leftTime = data.Body.ReadLong();
            string extraInfo = data.Body.ReadUTF();
            Handler.VippackageHandler.GC_VIP_WEEK_INFO(arrayBuyedVipLevels, leftTime, extraInfo);
        }

        public void GC_PICK_VIP_REWARD(MsgBuffer data)
        {
            int vipLevel = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();
            Handler.VippackageHandler.GC_PICK_VIP_REWARD(vipLevel, extraInfo);
        }

        public void GC_BUY_VIP_PACKAGE(MsgBuffer data)
        {
            // Same layout as the pick reply: an int level, then extraInfo.
            int vipLevel = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();
            Handler.VippackageHandler.GC_BUY_VIP_PACKAGE(vipLevel, extraInfo);
        }
    }
}
