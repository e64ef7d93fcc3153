/*
 * ViewNavigator constrained to ViewData type arguments; it adds no members.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.World.View;

namespace Assets.Scripts.Core.World
{
    internal class TopNavigator<T> : ViewNavigator where T:ViewData,new()
    {
    }
}
