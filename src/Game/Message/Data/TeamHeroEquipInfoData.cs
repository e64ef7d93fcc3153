/*
 * Data model for one entry in TeamHeroInfoData.equips: template id and level.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class TeamHeroEquipInfoData : Model
    {
        public int templateId;
        public int level;
        public string extraInfo;
    }
}
