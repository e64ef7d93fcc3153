/*
 * Sends a reconnection request carrying the character id as a long followed by a token string,
 * using the shared buffer's reset, write and send sequence.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class ConnectionCGMessage : GameMessage
    {
        public ConnectionCGMessage()
        {

        }
        /// <summary>
        /// 发送重连
        /// </summary>
        public static void CG_RECONNECTION(long charId, string token)
        {
            GameMessage.ResetBuffer();
            GameMessage.MsgBuffer.Body.WriteLong(charId);
            GameMessage.MsgBuffer.Body.WriteUTF(token);
            //msg brocast
            GameMessage.SendPackage((int)ConnectionMessageType.CG_RECONNECTION, MsgBuffer);
        }
    }
}
