/*
 * Data model for one special attribute line, with name, short level and value as text;
 * CommonItemData holds these in specAttrs.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class AttrDescSpecData : Model
    {
        public string name;
        public short level;
        public string value;
        public string extraInfo;
    }
}
