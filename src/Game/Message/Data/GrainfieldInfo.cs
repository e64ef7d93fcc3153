/*
 * Data model for one grainfield: id, level and its maximum, collection times and exp.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class GrainfieldInfo : Model
    {
        public int id;
        public int level;
        public int levelMax;
        public int collectionTimes;
        public int exp;
        public string extraInfo;
    }
}
