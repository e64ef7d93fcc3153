using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    /// <summary>
    /// Decodes lucky wheel replies; field order must match the server's write order exactly.
    /// </summary>
    public class LuckywheelGCMessage : GameMessage
    {
        public LuckywheelGCMessage() : base() {}
        public override void RegisterActions()
        {
            Register((int)MessageID.GC_LUCKY_WHEEL_INFO, GC_LUCKY_WHEEL_INFO);
            Register((int)MessageID.GC_LUCKY_WHEEL_DRAW, GC_LUCKY_WHEEL_DRAW);
        }

        public void GC_LUCKY_WHEEL_INFO(MsgBuffer data)
        {
            // Despite the name, this is read as a 32-bit int, while the following free-draw time
            // is a 64-bit long.
            var startTimeMills = data.Body.ReadInt();
            var contevenDays = data.Body.ReadInt();
            var nextLuckyFreeDrawTime = data.Body.ReadLong();
            var normalLuckyDrawTimes = data.Body.ReadInt();
            var normalChargeDrawId = data.Body.ReadInt();
            var normalLuckyDrawId = data.Body.ReadInt();
            var vipLuckyDrawTimes = data.Body.ReadInt();
            var vipLuckyDrawId = data.Body.ReadInt();
            var specialLuckyDrawTimes = data.Body.ReadInt();
            var specialLuckyDrawId = data.Body.ReadInt();
            var goldDrawOneCost = data.Body.ReadInt();
            var coinDrawOneCost = data.Body.ReadInt();
            var advancedDrawOneCost = data.Body.ReadInt();
            var drawTenCost = data.Body.ReadInt();
            var extraInfo = data.Body.ReadUTF();
            Handler.LuckywheelHandler.GC_LUCKY_WHEEL_INFO(startTimeMills, contevenDays, nextLuckyFreeDrawTime, normalLuckyDrawTimes, normalChargeDrawId, normalLuckyDrawId, vipLuckyDrawTimes, vipLuckyDrawId, specialLuckyDrawTimes, specialLuckyDrawId, goldDrawOneCost, coinDrawOneCost, advancedDrawOneCost, drawTenCost, extraInfo);
        }

        public void GC_LUCKY_WHEEL_DRAW(MsgBuffer data)
        {
            var i = 0; var j = 0;
            // The type comes back as a single byte here, though the request sends it as an int.
            var wheepType = data.Body.ReadByte();
            var position = data.Body.ReadInt();
            var appearList= new System.Collections.Generic.List<int>();
            // Short count prefix; the ints after it belong to this list until the count is used
            // up, then draw times follows.
            j = data.Body.ReadShort();
            for (i = 0; i < j; i++) {
                appearList.Add(data.Body.ReadInt());
            }
            var drawTimes = data.Body.ReadInt();
            var awardGood = data.Body.ReadInt();
            var extraInfo = data.Body.ReadUTF();
            Handler.LuckywheelHandler.GC_LUCKY_WHEEL_DRAW(wheepType, position, appearList, drawTimes, awardGood, extraInfo);
        }


    }
}
