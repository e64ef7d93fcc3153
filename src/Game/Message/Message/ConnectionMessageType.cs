namespace Assets.Scripts.Game.Message.Message
{
    /// <summary>
    /// Id of the reconnection message; value from MessageType.
    /// </summary>
    public enum ConnectionMessageType
    {
        CG_RECONNECTION = MessageType.CG_RECONNECTION,
    }
}
