namespace Assets.Scripts.Game.Message.Handler
{
    /// <summary>
    /// Common base of the message handlers.
    /// </summary>
    public class Property
    {
    }
}
