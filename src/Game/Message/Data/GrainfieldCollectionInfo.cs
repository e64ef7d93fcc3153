/*
 * Data model for one collection record: long time, name, collection times, guild provisions and
 * grainfield exp.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class GrainfieldCollectionInfo : Model
    {
        public long time;
        public string name;
        public int collectionTimes;
        public int guildProvisions;
        public int grainfieldexp;
        public string extraInfo;
    }
}
