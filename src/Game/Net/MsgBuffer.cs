/*
 * Pairs a message id with its body bytes. Outgoing messages write into the empty, growable Body.
 * GameConnection builds incoming ones by wrapping the received body array, with the read cursor at
 * 0.
 */
namespace Assets.Scripts.Game.Net
{
    public class MsgBuffer
    {
        public int MsgId;
        public ByteArray Body = new ByteArray(0);
        
        public MsgBuffer() { }

        public MsgBuffer( byte[] bodyBytes ,int msgId)
        {
            MsgId = msgId;
            Body = new ByteArray(bodyBytes);
        }

        
    }
}
