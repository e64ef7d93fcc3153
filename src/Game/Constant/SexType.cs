/*
 * Integer sex codes numbered 1 through 3 in declared order.
 */
namespace Assets.Scripts.Game.Constant
{
    class SexType
    {
        //man
        public const int man= 1;
        //woman
        public const int female = 2;
        //other
        public const int other = 3;
    }
}
