/*
 * Data model holding a role's UUID, name, template id and login time as a long.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class CharacterData : Model//通过wss协议发送给客户端的Role数据
    {
        public long roleUUID;
        public string name;
        public int templateId;
        public long loginTime;
        public string extraInfo;
    }
}
