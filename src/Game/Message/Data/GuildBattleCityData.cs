/*
 * Data model for one city entry: character id, getRes, name, power and a list of DefendHeroData
 * entries.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Data
{
    public class GuildBattleCityData : Model
    {
        public long charId;
        public int getRes;
        public string name;
        public int power;
        public List<DefendHeroData> defendHero;
        public string extraInfo;
    }
}
