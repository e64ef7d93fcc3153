/*
 * Receive states numbered 1 to 3; a zero default matches no member.
 */
namespace Assets.Scripts.Game.Message.ModelLocator
{
    public enum MammonReceiveState
    {
        CanNotReceive = 1,
        CanReceive = 2,
        Received = 3,
    }
}
