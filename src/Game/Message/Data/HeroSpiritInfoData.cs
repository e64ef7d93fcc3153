/*
 * Data model with the same templateId and count shape as EquipChipInfoData.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class HeroSpiritInfoData : Model
    {
         public int templateId ;		//英灵碎片模板ID
         public int count ;		//针对此模式的数量
         public string extraInfo ;
    }
}
