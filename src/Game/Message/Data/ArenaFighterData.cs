/*
 * Data model for one arena fighter: uuid, rank, name, the template id, power and extraInfo.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class ArenaFighterData : Model
    {
        public long uuid;
        public int rank;
        public string name;
        public int templateId; //领队ID
        public int power;
        public string extraInfo;
    }
}
