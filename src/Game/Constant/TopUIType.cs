/*
 * Four integer codes, 1 through 4, all sharing the TOP_GUIDE_ name prefix.
 */
namespace Assets.Scripts.Game.Constant
{
    class TopUIType
    {
        public const int TOP_GUIDE_POINT = 1;
        public const int TOP_GUIDE_TALK = 2;
        public const int TOP_GUIDE_REWARD = 3;
        public const int TOP_GUIDE_STAGELOCK = 4;
    }
}
