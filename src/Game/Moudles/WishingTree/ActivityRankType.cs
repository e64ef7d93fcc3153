/*
 * Assembly-internal rank kinds: normal is 1 and elite is 2.
 */
namespace Assets.Scripts.Game.Moudles.WishingTree
{
    internal enum ActivityRankType
    {
        normal = 1,
        elite = 2
    }
}
