/*
 * Decodes the two lucky wheel replies and hands them to Handler.LuckywheelHandler. RegisterActions
 * pairs each MessageID with the parser of the same name. Each parser reads data.Body field by
 * field in a fixed order, ends with an extraInfo string, and passes the values to the handler in
 * the same order.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class LuckywheelGCMessage : GameMessage
    {
        public LuckywheelGCMessage() : base() {}
        public override void RegisterActions()
        {
            Register((int)MessageID.GC_LUCKY_WHEEL_INFO, GC_LUCKY_WHEEL_INFO);
            Register((int)MessageID.GC_LUCKY_WHEEL_DRAW, GC_LUCKY_WHEEL_DRAW);
        }

        /// <summary>
        /// A single long, leftTime, sits between runs of ints: point and rank come before it and
        /// eleven ints after it. Its position therefore decides where every later int starts.
        /// </summary>
        public void GC_LUCKY_WHEEL_INFO(MsgBuffer data)
        {
            var point = data.Body.ReadInt();
            var rank = data.Body.ReadInt();
            var leftTime = data.Body.ReadLong();
            var state = data.Body.ReadInt();
            var commonTotalGold = data.Body.ReadInt();
            var deluxeTotalGold = data.Body.ReadInt();
            var commonFreeTimes = data.Body.ReadInt();
            var deluxeFreeTimes = data.Body.ReadInt();
            var commonSingleCost = data.Body.ReadInt();
            var deluxeSingleCost = data.Body.ReadInt();
            var commonMultipleCost = data.Body.ReadInt();
            var deluxeMultipleCost = data.Body.ReadInt();
            var commonAddGold = data.Body.ReadInt();
            var deluxeAddGold = data.Body.ReadInt();
            var extraInfo = data.Body.ReadUTF();
            Handler.LuckywheelHandler.GC_LUCKY_WHEEL_INFO(point, rank, leftTime, state, commonTotalGold, deluxeTotalGold, commonFreeTimes, deluxeFreeTimes, commonSingleCost, deluxeSingleCost, commonMultipleCost, deluxeMultipleCost, commonAddGold, deluxeAddGold, extraInfo);
        }

        public void GC_LUCKY_WHEEL_DRAW(MsgBuffer data)
        {
            var i = 0; var j = 0;
            // result is read as one byte, ahead of the int wheepType.
            var result = data.Body.ReadByte();
            var wheepType = data.Body.ReadInt();
            var appearList= new System.Collections.Generic.List<int>();
            // A short count, then that many ints. A count of 3 reads three ints into appearList
            // before gold and ponitBonus are read.
            j = data.Body.ReadShort();
            for (i = 0; i < j; i++) {
                appearList.Add(data.Body.ReadInt());
            }
            var gold = data.Body.ReadInt();
            var ponitBonus = data.Body.ReadInt();
            var extraInfo = data.Body.ReadUTF();
            Handler.LuckywheelHandler.GC_LUCKY_WHEEL_DRAW(result, wheepType, appearList, gold, ponitBonus, extraInfo);
        }


    }
}
