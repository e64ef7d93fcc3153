/*
 * Data model for one guild battle rank row: character id, rank, player and guild names, getRes,
 * power, level, VIP, icon, leader template id and a bool result.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class GuildBattleRankInfo : Model
    {
        public long charId;
        public int rank;
        public string name;
        public string guildName;
        public int getRes;
        public int power;
        public int level;
        public int vipLevel;
        public int Icon;
        public int leaderTempateId;
        public bool result;
        public string extraInfo;
    }
}
