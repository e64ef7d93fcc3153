namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Numbered from 1, so a zero value matches neither reward type.
    /// </summary>
    public enum RotaryRewardType
    {
        /// <summary>
        /// 品质道具奖励
        /// </summary>
        ItemReward = 1,

        /// <summary>
        /// 倍数奖池
        /// </summary>
        BonusPool = 2
    }
}
