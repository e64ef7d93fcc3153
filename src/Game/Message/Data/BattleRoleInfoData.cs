/*
 * Data model for one combatant: name, current and maximum hp, anger, template id, byte position,
 * fighter type and improve level.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class BattleRoleInfoData : Model
    {
        public string name;
        public int hp;
        public int hpMax;
        public int anger;
        public int templateId;
        public byte position;
        public int fighterType;    //英雄，领地，龙珠
        public int improveLevel;   //进阶阶数
        public string extraInfo;
    }
}
