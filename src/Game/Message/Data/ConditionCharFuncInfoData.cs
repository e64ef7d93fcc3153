/*
 * Data model pairing a function id with an int state, plus extraInfo.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Data
{
    public class ConditionCharFuncInfoData : Model
    {
        public int funcId;
        public int state;
        public string extraInfo;
    }
}
