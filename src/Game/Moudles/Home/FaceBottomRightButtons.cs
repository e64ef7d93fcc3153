/*
 * Integer constants 0 to 5 naming the bottom-right buttons, grouped in a struct that has no
 * instance fields.
 */
namespace Assets.Scripts.Game.Moudles.Home
{
    public struct FaceBottomRightButtons
    {
        public const int Destiny = 0;
        public const int Treasure = 1;
        public const int Equip = 2;
        public const int Hero = 3;
        public const int Formation = 4;
        public const int Bag = 5;
    }
}
