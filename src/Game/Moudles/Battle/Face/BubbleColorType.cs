namespace Assets.Scripts.Game.Moudles.Battle.Face
{
    /// <summary>
    /// RED is 0, so an unset field reads as RED. The others follow as 1 to 3.
    /// </summary>
    public enum BubbleColorType
    {
        /// <summary>
        /// 红色
        /// </summary>
        RED = 0,
        /// <summary>
        /// 绿色
        /// </summary>
        GREEN,
        /// <summary>
        /// 灰色
        /// </summary>
        GARY,
        /// <summary>
        /// 黄色
        /// </summary>
        YELLOW,
    }
}
