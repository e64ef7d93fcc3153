/*
 * Data model for one guild member: identity and icon, guild name, contribution with its rank,
 * guild rank, online flag, long zhanli, offline time already formatted as a string, and the type,
 * number and long time of the last contribution.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class GuildMemberData : Model
    {
        public long roleUUID;
        public string name;
        public short level;
        public int icon;
        public int leaderTempateId;
        public string guildName;
        public int curContrib;
        public int guildRank;
        public int contribRank;
        public bool isOnline;
        public long zhanli;
        public string offlineTimeStr;
        public int contriType;
        public int contriNumber;
        public long lastContriTime;
        public string extraInfo;
    }
}
