/*
 * Data model pairing an int key with a float value, deriving from Model.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class KeyValuePairFloatData : Model
    {
        public int key;
        public float value;
        public string extraInfo;
    }
}
