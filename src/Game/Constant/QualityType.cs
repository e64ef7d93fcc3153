/*
 * Integer quality tiers numbered 1 through 8 in declared order, from Quality_WHITE up to
 * Quility_MOREN.
 */
namespace Assets.Scripts.Game.Constant
{
    class QualityType
    {
        public const int Quality_WHITE=1;
        public const int Quality_GREEN=2;
        public const int Quality_BLUE=3;
        public const int Quality_PURPLE=4;
        public const int Quality_ORANGE=5;        

        public const int Quality_GOLD=6;
        public const int Quality_RED = 7;
         public const int Quility_MOREN = 8;
    }
}
