/*
 * Data model for one team hero: template, level, improve and fate levels, fetters, hp, atk, phyDef
 * and magicDef, and a list of TeamHeroEquipInfoData entries.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class TeamHeroInfoData : Model
    {
        public int templateId;
        public int level;
        public int improveLevel;
        public int fetters;
        public int hp;
        public int atk;
        public int phyDef;
        public int magicDef;
        public int fateLevel;
        public List<TeamHeroEquipInfoData> equips;
        public string extraInfo;
    }
}
