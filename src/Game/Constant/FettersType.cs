/*
 * Integer codes 1 to 3, named hero, equip and treasure.
 */
namespace Assets.Scripts.Game.Constant
{
    class FettersType
    {
        public const int hero = 1;

        public const int equip = 2;

        public const int treasure = 3;
    }
}
