/*
 * Data model for one goal entry, reused by ActivityDestMsgData, CarnivalInfo and
 * GuildQuestInfoMsg; both counts are long values.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class CarnivalDestInfo : Model
    {
        public short destType;
        public string destDesc;
        public long destReqNum;
        public long destGotNum;
        public int intParam;
        public string extraInfo;
    }
}
