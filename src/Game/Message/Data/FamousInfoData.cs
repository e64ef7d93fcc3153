/*
 * Data model for one player entry: uuid, name, leader template id, VIP level, an int rank value,
 * zan and sign text.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class FamousInfoData : Model //排行榜详细信息
    {
        public long uuid;
        public string name;
        public int leaderTempateId;  //领队模板Id
        public int vipLevel;
        public int rankVal;
        public int zan;
        public string sign;
        public string extraInfo;
    }
}
