/*
 * Data model pairing a short attribute key with a main value kept as a string; CommonItemData
 * lists these in baseAttrs.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class AttrDescBaseData : Model
    {
        public short key;
        public string mainValue;
        public string extraInfo;
    }
}
