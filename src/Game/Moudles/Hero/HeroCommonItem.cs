/*
 * Declares an empty class with no members or behavior.
 */
namespace Assets.Scripts.Game.Moudles.Hero
{
    class HeroCommonItem
    {
    }
}
