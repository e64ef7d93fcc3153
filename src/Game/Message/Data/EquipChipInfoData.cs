/*
 * Data model pairing an equipment chip templateId with a count.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class EquipChipInfoData : Model
    {
        public int templateId;
        public int count;
        public string extraInfo;
    }
}
