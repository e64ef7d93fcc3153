/*
 * Builds and sends the two lucky wheel requests through the static MsgBuffer. Each method calls
 * ResetBuffer first, writes its arguments in parameter order, then calls SendPackage with its
 * MessageID.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class LuckywheelCGMessage : GameMessage
    {
        public LuckywheelCGMessage() : base() {}
        public static void CG_LUCKY_WHEEL_INFO()
        {
			ResetBuffer();
            SendPackage((int)MessageID.CG_LUCKY_WHEEL_INFO, MsgBuffer);
        }

        public static void CG_LUCKY_WHEEL_DRAW(int wheepType,int drawTimes)
        {
			ResetBuffer();
            MsgBuffer.Body.WriteInt(wheepType);
            MsgBuffer.Body.WriteInt(drawTimes);
            SendPackage((int)MessageID.CG_LUCKY_WHEEL_DRAW, MsgBuffer);
        }



    }
}
