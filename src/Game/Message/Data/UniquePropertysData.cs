/*
 * Data model used in both attribute lists of UniqueInfoDataData; the key is a short and the value
 * a float.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Data
{
    public class UniquePropertysData : Model
    {
        public short star; //增加几星
        public short effectPropKey;  //增加属性值
        public float effectPropVal; //增加属性数值
        public string extraInfo;
    }
}
