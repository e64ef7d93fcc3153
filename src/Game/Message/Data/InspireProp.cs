/*
 * Data model pairing a string key with a float value; KeyValuePairFloatData uses an int key
 * instead.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class InspireProp : Model
    {
        public string key;
        public float value;
        public string extraInfo;
    }
}
