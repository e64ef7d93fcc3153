/*
 * Data model for one guild applicant: role UUID, name, short level, icon, leader template id,
 * guild rank, contribution, long zhanli, long apply time and arena rank.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class GuildApplicantData : Model
    {
        public long roleUUID;
        public string name;
        public short level;
        public int icon;
        public int leaderTempateId;
        public int guildRank;
        public int curContrib;
        public long zhanli;
        public long applyTime;
        public int arenaRank;
        public string extraInfo;
    }
}
