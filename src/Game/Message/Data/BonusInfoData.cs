/*
 * Data model holding a bonus as three ints, type, id and value, plus extraInfo.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class BonusInfoData : Model
    {
        public int bonusType;
        public int bonusId;
        public int bonusValue;
        public string extraInfo;
    }
}
