/*
 * Data model for one monster: template id with total and current hp.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class MonsterMsgInfoData : Model
    {
        public int templateId;
        public int totalHp;
        public int currentHp;
        public string extraInfo;
    }
}
