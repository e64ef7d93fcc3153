/*
 * Game state codes; numbers 3 and 4 are unused, so GT_HOME is 5 and GT_LOADING is 6.
 */
namespace Assets.Scripts.Game.State
{
    public enum GameStateType
    {
        /** 游戏状态类型-无 */
        GT_NOTHING = 0,

        /** 游戏状态类型-开机 */
        GT_BOOT = 1,

        /** 游戏状态类型-登陆 */
        GT_LOGIN = 2,

        /** 游戏状态类型-游戏内 */
        GT_HOME = 5,

        /** 游戏状态类型-Loading场景 */
        GT_LOADING = 6,

        /** 游戏状态类型-战斗状态 */
        GT_BATTLE = 7,
    }
}
