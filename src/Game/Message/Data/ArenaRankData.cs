/*
 * Data model for one arena ranking row, which adds icon, level and rewardId to the uuid, rank and
 * name that ArenaFighterData also carries.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class ArenaRankData : Model
    {
        public long uuid;
        public int rank;
        public string name;
        public int icon;
        public int level;
        public int rewardId;
        public int leaderTemplateId;     //领队ID
        public string extraInfo;
    }
}
