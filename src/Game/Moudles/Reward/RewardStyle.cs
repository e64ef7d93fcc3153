/*
 * Reward layout styles: Normal is 0 and Horizontal is 1.
 */
namespace Assets.Scripts.Game.Moudles.Reward
{
    public enum RewardStyle
    {
        Normal = 0,
        /// <summary>
        /// 水平铺排
        /// </summary>
        Horizontal = 1,

    }
}
