/*
 * Assembly-internal activity kinds numbered 1 to 4, with no zero member.
 */
namespace Assets.Scripts.Game.Moudles.WishingTree
{
    internal enum ConsumeActivityType
    {
        wishTree = 1,
        treasureHole = 2,
        rotaryTable = 3,
        scoreWar = 4
    }
}
