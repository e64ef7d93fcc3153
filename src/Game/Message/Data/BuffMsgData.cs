/*
 * Data model for an active buff: buff and effect ids and a deadline stored as a long.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Data
{
    public class BuffMsgData : Model
    {
        public int buffId;
        public int effectId;
        public long deadLine;
        public string extraInfo;
    }
}
