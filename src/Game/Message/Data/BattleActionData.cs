/*
 * Data model for one hero's action in a battle. It records side, slot and round as bytes (0 to 255
 * each), the skill, added and removed buffs as strings, hp and anger deltas with their new totals,
 * and die and extraSkill flags.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class BattleActionData : Model
    {
        public byte position;
        public byte camp;
        public byte roundNum;
        public int skillId;
        public string addedBuffs;
        public string removeBuffs;
        public int changedHp;
        public int curHp;
        public int changedAnger;
        public int curAnger;
        public int actionType;
        public bool die;
        public bool extraSkill;
        public string extraInfo;
    }
}
