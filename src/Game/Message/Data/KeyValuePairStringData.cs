/*
 * An int key paired with a string value, also without the Model base class.
 */
namespace Assets.Scripts.Game.Message.Data
{
    public class KeyValuePairStringData
    {
        public int key;
        public string value;
        public string extraInfo;
    }
}
