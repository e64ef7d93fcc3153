/*
 * An int key paired with an int value; unlike most models here, it has no Model base class.
 */
namespace Assets.Scripts.Game.Message.Data
{
    public class KeyValuePairIntData
    {
        public int key;
        public int value;
        public string extraInfo;
    }
}
