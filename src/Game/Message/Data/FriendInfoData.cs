/*
 * Data model for one friend: role UUID, name, short level, icon, canGet, canGive and online flags,
 * power, byte VIP level, army name, last logout time and leader template id.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class FriendInfoData : Model
    {
        public long roleUUID;
        public string name;
        public short level;
        public int icon;
        public bool canGet;
        public bool canGive;
        public bool isOnline;
        public int power;
        public byte vipLevel;
        public string armyName;
        public long lastLogoutTime;
        public int leaderTempateId;
        public string extraInfo;
    }
}
