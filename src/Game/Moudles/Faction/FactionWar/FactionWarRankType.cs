namespace Assets.Scripts.Game.Moudles.Faction.FactionWar
{
    /// <summary>
    /// Explicit values 1 to 3. Zero names no ranking.
    /// </summary>
    public enum FactionWarRankType
    {
        /// <summary>
        /// 个人排名
        /// </summary>
        Personal = 1,
        /// <summary>
        /// 宗门排名
        /// </summary>
        Guild = 2,
        /// <summary>
        /// 宗门战绩
        /// </summary>
        Record = 3
    }
}
