/*
 * Data model holding a role's last login time, UUID, name, short level and template id.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class RoleInfoData : Model
    {
        public long lastLoginTime;
        public long roleUUID;
        public string name;
        public short level;
        public int templateId;
        public string extraInfo;
    }
}
