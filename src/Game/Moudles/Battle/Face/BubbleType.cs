namespace Assets.Scripts.Game.Moudles.Battle.Face
{
    /// <summary>
    /// Explicit values 0 to 9 without gaps, ending at FIGHT_CUSTOM. An unset field reads as
    /// FIGHT_SHANG_HAI.
    /// </summary>
    public enum BubbleType
    {
        /// <summary>
        /// 英雄伤害
        /// </summary>
        FIGHT_SHANG_HAI = 0,
        /// <summary>
        /// 缇箕
        /// </summary>
        FIGHT_HUI_FU = 1,
        /// <summary>
        /// 暴击
        /// </summary>
        FIGHT_BAO_JI = 2,
        /// <summary>
        /// 闪避
        /// </summary>
        FIGHT_SHAN_BI = 3,
        /// <summary>
        /// 大缇箕
        /// </summary>
        FIGHT_BIG_HUI_FU = 4,
        /// <summary>
        /// 怒气恢复
        /// </summary>
        FIGHT_NU_QI = 5,
        /// <summary>
        /// 越级
        /// </summary>
        FIGHT_PAN_JUN = 6,
        /// <summary>
        /// 世界BOSS段位伤害
        /// </summary>
        FIGHT_WORLD_BOSS_HIT = 7,
        /// <summary>
        /// 世界BOSS额外加成
        /// </summary>
        FIGHT_WORLD_BOSS_LUCKY = 8,
        /// <summary>
        /// 自定义
        /// </summary>
        FIGHT_CUSTOM = 9,
        /// <summary>
        /// 击飞 (knock-up); a zero value shows no bubble
        /// </summary>
        FIGHT_ATK_FLY = 10,
    }
}
