/*
 * Data model for one friend's Lingdi summary: uuid, name, level, icon template, login and logout
 * times, counts of open, patrol and baodong Lingdi, and the leader template id.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Data
{
    public class LingdiFriendInfoData : Model
    {
        public long uuid;
        public string name;
        public int level;
        public int iconTemplateId;
        public long lastLoginTime; //lastLoginTime > lastLoginOutTime 表示在线
        public long lastLogoutTime;
        public int openLingdiCount;
        public int patrolLingdiCount;
        public int baodongLingdiCount;
        public int leaderTempateId;
        public string extraInfo;
    }
}
