/*
 * Data model pairing a templateId with a count, plus extraInfo.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Data
{
    public class GameObjectParamData : Model
    {
        public int templateId;
        public int count;
        public string extraInfo;
    }
}
