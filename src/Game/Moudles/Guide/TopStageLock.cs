/*
 * Declares an empty window type that adds nothing to its UIWindow base.
 */
using Assets.Scripts.Core.World.UI;

namespace Assets.Scripts.Game.Moudles.Guide
{
    public class TopStageLock : UIWindow
    {
    }
}
