/*
 * Empty abstract base that GameMessage derives from. It adds no members.
 */
namespace Assets.Scripts.Game.Net
{
    public abstract class IGameMessage
    {
        protected IGameMessage()
        {
        }
    }
}
