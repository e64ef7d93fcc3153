/*
 * Data model for one ranking row: uuid, name, icon, VIP level, level, pwoer, army name and leader
 * template id.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class FamousRankInfoData : Model
    {
        public long uuid;
        public string name;
        public int Icon;
        public int vipLevel;
        public int level;
        public int pwoer;
        public string armyName;
        public int leaderTempateId;//领队模板Id
        public string extraInfo;
    }
}
