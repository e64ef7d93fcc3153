/*
 * Data model with the same templateId and count shape as EquipChipInfoData and HeroSpiritInfoData.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Data
{
    public class TreasureChipInfoData : Model
    {
        public int    templateId;		//异宝碎片模板ID
        public int    count;	//数量
        public string extraInfo;
    }
}
