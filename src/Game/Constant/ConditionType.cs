/*
 * Condition kinds, each pinned to an explicit number from 1 to 35 or 100. Because every value is
 * written out, reordering members keeps their numbers, while changing a number changes what stored
 * or received values mean.
 */
namespace Assets.Scripts.Game.Constant
{
    public enum ConditionType
    {
        //开服2天聚财
        LoginGift = 1,
        //玩家等级
        PlayerLevel = 2,
        //一次性充值
        OnceCharge = 3,
        //充值总
        TotalCharge = 4,
        //扫荡副本
        RaidFinish = 5,
        //完成章节
        ChapterFinish = 6,
        //竞技场排名
        ArenaRank = 7,
        //购买物品
        BuyItemCount = 8,
        //完成强化装备
        EquipRefineLevel = 9,
        //拥有珍宝
        ComposeTreasure = 10,
        //英雄缘分
        HeroFateLevel = 11,
        /// <summary>
        /// Values 12 to 24 continue the sequence with no gaps and have no description in this file.
        /// </summary>
        SpecialShopBuyCount = 12,
        SpecialShopRefreshCount = 13,
        PanjunDamage = 14,
        PanjunDayExploit = 15,
        TeamAllEquipStar = 16,
        TeamAllEquipLevel = 17,
        TeamAllEquipRefine = 18,
        TeamAllHeroFate = 19,
        UniqueRank = 20,
        UniqueRestCount = 21,
        UniqueStar = 22,
        TeamAllTreasureRefine = 23,
        PlayerPower = 24,
        OnceChargeCycle = 25,//一次性充值（可循环）
        GoldExchange = 26,//元宝兑换
        ContinuousLogin = 27,//连续登录
        PlunderCount = 28,//抢夺成功
        BuyFundReached = 29,//已购买基金并达到领取条件
        BuyFundAndLevlReached = 30,//已购买基金并已经达到等级条件
        GetHeroByStar = 31,//获取指定星级的武将
        FactionMission = 32,//“诏令天下”活动
        /// <summary>
        /// Number 33 is skipped, so this member sits at 34 and is a separate value from TotalCharge
        /// (4).
        /// </summary>
        TotalCharge2 = 34,//充值总额（充值活动专用，对应旧的4.充值总额）
        ItemExchange = 35,//物品兑换活动
        /// <summary>
        /// This value jumps to 100, so 36 to 99 are unassigned.
        /// </summary>
        SpreadWalfe = 100//推广员福利
    }
}
