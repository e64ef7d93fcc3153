/*
 * Data model for one raid rank row: rank, name, star and level.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class RaidRankData : Model
    {
        public int rank;
        public string name;
        public int star;
        public int level;
        public string extraInfo;
    }
}
