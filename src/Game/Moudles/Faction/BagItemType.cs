/*
 * Integer constants for two bag item kinds and four faction war states numbered 0 to 3.
 */
namespace Assets.Scripts.Game.Moudles.Faction
{
    public class BagItemType
    {
        public const int BagEquipItem = 2;
        public const int BagTreasureItem = 3;
    }

    public class FactionWarState
    {
        public const int NotOpen = 0;
        public const int InSignUp = 1;
        public const int PrepareBattle = 2;
        public const int InBattle = 3;
    }
}
