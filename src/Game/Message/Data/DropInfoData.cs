/*
 * Data model for one drop, giving type, template id and count; GuildQuestInfoMsg and
 * PrizeMsgInfoData hold lists of these.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class DropInfoData : Model
    {
        public int dropType;
        public int dropTemplateId;
        public int dropCount;
        public string extraInfo;
    }
}
