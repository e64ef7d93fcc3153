/*
 * Data model pairing an item templateId with a count, plus extraInfo.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class AwakeItemMsgInfoData : Model
    {
        public int templateId;
        public int count;
        public string extraInfo;
    }
}
