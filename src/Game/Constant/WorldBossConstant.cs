namespace Assets.Scripts.Game.Constant
{
    /// <summary>
    /// 世界BOSS状态
    /// </summary>
    class WorldBossState
    {
        /// <summary>
        /// 无BOSS
        /// </summary>
        public const int DUMMY = 0;

        /// <summary>
        /// 有BOSS存活
        /// </summary>
        public const int ALIVE = 1;

        /// <summary>
        /// BOSS已被击杀
        /// </summary>
        public const int DEAD = 2;
    
    }

    /// <summary>
    /// 世界BOSS排行榜类型
    /// </summary>
    class WorldBossRankType
    {
        /// <summary>
        /// 总伤害
        /// </summary>
        public const int TOTAL_DAMAGE = 1;

        /// <summary>
        /// 单次最大伤害
        /// </summary>
        public const int MAX_DAMAGE = 2;

        /// <summary>
        /// 杀死BOSS次数
        /// </summary>
        public const int KILL_COUNT = 3;

        /// <summary>
        /// 军团总伤害
        /// </summary>
        public const int GUILD_DAMAGE = 4;
    }

    /// <summary>
    /// 世界BOSS成就类型
    /// </summary>
    class WorldBossAchievType
    {
        /// <summary>
        /// 总伤害
        /// </summary>
        public const int TOTAL_DAMAGE = 1;

        /// <summary>
        /// 全服总伤害
        /// </summary>
        public const int GLOBAL_HIT = 2;
    }

    /// <summary>
    /// 世界BOSS鼓舞单位
    /// </summary>
    class WorldBossInspireType
    {
        /// <summary>
        /// 道具
        /// </summary>
        public const int PROP = 1;

        /// <summary>
        /// 货币
        /// </summary>
        public const int CURRENCY = 2;
    }


}
