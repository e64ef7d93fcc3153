/*
 * Decodes three mammon replies for Handler.MammonHandler. RegisterActions pairs each MessageID
 * with the parser of the same name. Each parser reads data.Body in a fixed order, ends with
 * extraInfo, and forwards the values to the handler in that order.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class MammonGCMessage : GameMessage
    {
        public MammonGCMessage() : base() {}
        public override void RegisterActions()
        {
            Register((int)MessageID.GC_MAMMON_INFO, GC_MAMMON_INFO);
            Register((int)MessageID.GC_RECEIVE_MAMMON_SUCCESS, GC_RECEIVE_MAMMON_SUCCESS);
            Register((int)MessageID.GC_RECEIVE_CUMULATIVE_MAMMON_SUCCESS, GC_RECEIVE_CUMULATIVE_MAMMON_SUCCESS);
        }

        public void GC_MAMMON_INFO(MsgBuffer data)
        {
            // All four values before extraInfo are ints. leftTime is an int here, unlike the long
            // leftTime in the lucky wheel info.
            var leftTime = data.Body.ReadInt();
            var totalTime = data.Body.ReadInt();
            var cd = data.Body.ReadInt();
            var mammonButton = data.Body.ReadInt();
            var extraInfo = data.Body.ReadUTF();
            Handler.MammonHandler.GC_MAMMON_INFO(leftTime, totalTime, cd, mammonButton, extraInfo);
        }

        public void GC_RECEIVE_MAMMON_SUCCESS(MsgBuffer data)
        {
            var i = 0; var j = 0;
            var mammonDrop= new System.Collections.Generic.List<DropInfoData>();
            // A short count of DropInfoData records, each made of three ints and a string. A count
            // of 2 reads eight values before the message's own extraInfo.
            j = data.Body.ReadShort();
            for (i = 0; i < j; i++) {
                mammonDrop.Add(new DropInfoData());
                mammonDrop[i].dropType = data.Body.ReadInt();
                mammonDrop[i].dropTemplateId = data.Body.ReadInt();
                mammonDrop[i].dropCount = data.Body.ReadInt();
                mammonDrop[i].extraInfo = data.Body.ReadUTF();
            }
            var extraInfo = data.Body.ReadUTF();
            Handler.MammonHandler.GC_RECEIVE_MAMMON_SUCCESS(mammonDrop, extraInfo);
        }

        public void GC_RECEIVE_CUMULATIVE_MAMMON_SUCCESS(MsgBuffer data)
        {
            // The body holds only the extraInfo string.
            var extraInfo = data.Body.ReadUTF();
            Handler.MammonHandler.GC_RECEIVE_CUMULATIVE_MAMMON_SUCCESS(extraInfo);
        }


    }
}
