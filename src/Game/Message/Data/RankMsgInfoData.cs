/*
 * Data model for one rank entry: index, type, a long detail value, owner id and owner name.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class RankMsgInfoData : Model
    {
        public int rankIndex;
        public int rankType;
        public long detailVal;
        public long ownerId;
        public string ownerName;
        public string extraInfo;
    }
}
