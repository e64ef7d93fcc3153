namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// The notice a subscriber receives. MsgValue is null when the notice was raised with no value,
    /// the value itself when raised with one, and an object[] of all values when raised with more.
    /// </summary>
    public class MessageObject
    {
        public MessageObject(object msgValue)
        {
            MsgValue = msgValue;
        }

        public object MsgValue { get; private set; }
    }
}
