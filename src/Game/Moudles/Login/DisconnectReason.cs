/*
 * Reasons a connection ended: NONE is 0, and the other members count up to 6.
 */
namespace Assets.Scripts.Game.Moudles.Login
{
    public enum DisconnectReason
    {
        NONE = 0,
        LOGOUT,
        KICK_OUT,
        DISCONNECT,
        PING_TIMEOUT,
        TRY_LATER,
        SERVER_EXCEPTION
    }
}
