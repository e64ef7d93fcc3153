/*
 * Data model for one guild: message text, uuid and sn, name, short level, total contribution,
 * leader name and level, member count and capacity as shorts, manifesto, long total zhanli and
 * flag id.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class GuildData : Model
    {

        public string messageInfo;
        public long uuid;
        public int sn;
        public string name;
        public short level;
        public int totalContrib;
        public string leaderName;
        public short curMemberNum;
        public short curMemberCapacity;
        public string manifesto;
        public long totalZhanli;
        public int leaderLevel;
        public int flagId;
        public string extraInfo;
    }
}
