/*
 * Data model for one Panjun ranking row, shaped like the other rank rows here, with uuid, rank,
 * name, level, icon, power and leader template id.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Data
{
    public class PanjunRankInfoData : Model
    {
        public long uuid; //玩家id
        public int rank; //排名
        public string name; //玩家姓名
        public int level; //玩家等级
        public int icon; //玩家头像
        public int power; //玩家战力
        public int rankValue; //昨日杀死判军星级数
        public int leaderTempateId; //领队id
        public string extraInfo;
    }
}
