namespace Assets.Scripts.Game.Moudles.Faction
{
    /// <summary>
    /// SortByTime is 0, the value an unset field holds. The rest are 1 to 3.
    /// </summary>
    public enum SortType
    {
        SortByTime,
        /// <summary>
        /// 等级排序
        /// </summary>
        SortByLevel,
        /// <summary>
        /// 战力排序
        /// </summary>
        SortByFight,
        /// <summary>
        /// 官衔排序
        /// </summary>
        SortByRank,
    }
}
