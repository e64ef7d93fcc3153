/*
 * Integer ids for two buff kinds, labeled by inline comments.
 */
namespace Assets.Scripts.Game.Constant
{
    class BuffType
    {
        public const int AVOID_PLUNDER_EFFECT = 1;//免战牌

        public const int AVOID_FACTION_REQUEST = 2;//保护符
    }
}
