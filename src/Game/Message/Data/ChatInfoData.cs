/*
 * Data model for one chat message: text, the sender's name, UUID, icon and VIP, an int scope, the
 * receiving role, a voice id and length in seconds, a long time, a short read marker and the
 * leader template id.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class ChatInfoData : Model
    {
        public string content;
        public string fromRoleName;
        public long fromRoleUUID;
        public int fromRoleIcon;
        public int fromRoleVIP;
        public int scope;
        public string toRoleName;
        public long toRoleUUID;
        public long voiceUUID;
        public int voiceSeconds;
        public long time;
        public short readed;
        public int leaderTempateId; //领队Id
        public string extraInfo;
    }
}
