namespace Assets.Scripts.Game.Constant
{
    /// <summary>
    /// UnLimit is 0, so an unset field reads as unlimited.
    /// </summary>
    public enum RewardType
    {
        /// <summary>
        /// 不限次数，根据条件可分次领取
        /// </summary>
        UnLimit =0,
        /// <summary>
        /// 只能领取一次
        /// </summary>
        OnlyOne=1,
    }
}
