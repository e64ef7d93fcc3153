namespace Assets.Scripts.Game.Moudles.Faction
{
   /// <summary>
   /// Declared out of numeric order: Abandon is 3 and RefreshAll is 4, so go by value, not by
   /// position.
   /// </summary>
   public enum OperateMissonStatus
    {
        /// <summary>
        /// 接受任务
        /// </summary>
        Accept=1,
        /// <summary>
        /// 完成任务
        /// </summary>
        Complete=2,
        /// <summary>
        /// 刷新3个任务
        /// </summary>
        RefreshAll=4,
        /// <summary>
        /// 放弃任务
        /// </summary>
        Abandon=3,
        GetReward = 5
    }
}
