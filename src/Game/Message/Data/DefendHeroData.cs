/*
 * Data model for one defending hero, held in GuildBattleCityData.defendHero: level, icon and
 * leader template id.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class DefendHeroData : Model
    {
        public int level;
        public int Icon;
        public int leaderTempateId;
        public string extraInfo;
    }
}
