namespace Assets.Scripts.Game.UI
{
    public enum HelpType
    {
        /// <summary>
        /// sevenday is 0 and the rest count up implicitly to scoreWar at 12. Inserting a member
        /// shifts the later values.
        /// </summary>
        sevenday,
        refineBreak,//突破
        refineRelive,//归元
        spread,//推广大使
        panjun,
        faction,//帮派
        factionMission,
        factionTech,
        worldboss,//世界BOSS
        factionWar,//跨服积分战
        treasureCast,//铸宝
        consumeActivites,//消费活动（铸宝与追武英雄）
        scoreWar//轮盘祈愿（跨服积分战）
    }
}
