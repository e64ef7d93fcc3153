/*
 * Data model for one guild skill: id, isOpen held as an int, personal level, guild level and guild
 * maximum.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class GuildSkillInfo : Model
    {
        public int skillId;
        public int isOpen;
        public int personalSkillLv;
        public int guildSkillLv;
        public int guildSkillLvMax;
        public string extraInfo;
    }
}
