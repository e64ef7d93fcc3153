/*
 * Sends the client's destiny wheel requests: opening the panel, opening a wheel by id, and
 * collecting a reward. Each follows the shared reset, write and send sequence on the GameMessage
 * buffer with a DestinyMessageType code.
 */
using Assets.Scripts.Game.Net;


using Assets.Scripts.Game.Message.Handler;



namespace Assets.Scripts.Game.Message.Message
{
    public class DestinyCGMessage : GameMessage
    {
        public DestinyCGMessage()
        {

        }
        /// <summary>
        /// 命运之轮面板
        /// </summary>
        public static void CG_DESTINY()
        {
            GameMessage.ResetBuffer();
            //msg brocast
            GameMessage.SendPackage((int)DestinyMessageType.CG_DESTINY, MsgBuffer);
        }
        /// <summary>
        /// 开启命运之轮
        /// </summary>
        public static void CG_DESTINY_OPEN(int id)
        {
            GameMessage.ResetBuffer();
            GameMessage.MsgBuffer.Body.WriteInt(id);
            //msg brocast
            GameMessage.SendPackage((int)DestinyMessageType.CG_DESTINY_OPEN, MsgBuffer);
        }
        /// <summary>
        /// 领取奖励
        /// </summary>
        public static void CG_DESTINY_RECIEVE(int rewardTemplateId, int index)
        {
            GameMessage.ResetBuffer();
            GameMessage.MsgBuffer.Body.WriteInt(rewardTemplateId);
            GameMessage.MsgBuffer.Body.WriteInt(index);
            //msg brocast
            GameMessage.SendPackage((int)DestinyMessageType.CG_DESTINY_RECIEVE, MsgBuffer);
        }
    }
}
