using Assets.Scripts.Game.Moudles.Refine;

namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Arena is 1 and the following members count up implicitly to Troops at 51, with Notice pinned
    /// at 52. Adding a member before Troops makes Troops equal Notice.
    /// </summary>
    public enum FuncType
    {
        Arena = 1,
        /// <summary>
        /// 掠夺
        /// </summary>
        Plunder,
        /// <summary>
        /// 极武
        /// </summary>
        Unique,
        /// <summary>
        /// 领地巡查
        /// </summary>
        TerritoryPatrol,
        /// <summary>
        /// 攻打的pangjun 
        /// </summary>
        Panjun,
        /// <summary>
        /// 日常挑战 
        /// </summary>
        DailyRaid,

        /// <summary>
        /// 英雄副本消灭 
        /// </summary>
        MingjiangRaid,
        /// <summary>
        /// 成就 
        /// </summary>
        GoalTask,
        /// <summary>
        /// 日常任务
        /// </summary>
        DailyTask,

        /// <summary>
        /// 命格 
        /// </summary>
        Destiny,
        /// <summary>
        /// 好友
        /// </summary>
        Friend,
        /// <summary>
        /// 切磋
        /// </summary>
        HeroTrain,
        /// <summary>
        /// 缘分 
        /// </summary>
        HeroFate,
        /// <summary>
        /// 装备强化
        /// </summary>
        EquipRefine,
        /// <summary>
        /// 商店
        /// </summary>
        CommonShop,


        /// <summary>
        /// 竞技的
        /// </summary>
        ArenaShop,
        /// <summary>
        /// 商鼎 
        /// </summary>
        MysteryShop,
        /// <summary>
        /// 权势商店 
        /// </summary>
        UniqueShop,
        /// <summary>
        /// 功勋的
        /// </summary>
        ZhangongShop,

        /// <summary>
        /// 极武  扫荡按钮
        /// </summary>
        UniqueSweep,

     
        /// <summary>
        /// 第一个武将出征并解锁；
        /// </summary>
        BattlePos1Open,

        /// <summary>
        /// 第二个武将位置
        /// </summary>
        BattlePos2Open,

        /// <summary>
        /// 第三个武将位置
        /// </summary>
        BattlePos3Open,

        /// <summary>
        /// 第四个武将位置
        /// </summary>
        BattlePos4Open,

        /// <summary>
        /// 第五个武将位置
        /// </summary>
        BattlePos5Open,

        /// <summary>
        /// 第六个武将
        /// </summary>
        BattlePos6Open,

        /// <summary>
        /// 第二队
        /// </summary>
        Troops1Open,
        /// <summary>
        /// Troops2Open to Troops6Open are 28 to 32. BattlePos1Open to BattlePos6Open before them
        /// are 21 to 26.
        /// </summary>
        Troops2Open,
        Troops3Open,
        Troops4Open,
        Troops5Open,
        Troops6Open,

        /// <summary>
        /// 签到
        /// </summary>
        Sign,

        /// <summary>
        /// 酒馆功能
        /// </summary>
        Pub,

        /// <summary>
        /// 多系统
        /// </summary>
        Chat,

        /// <summary>
        /// 名将录的
        /// </summary>
        Famous,

        /// <summary>
        /// 主线关卡按钮
        /// </summary>
        RaidMainLine,

        /// <summary>
        /// 武将切磋（暂时不用）
        /// </summary>
        Taven,

        /// <summary>
        /// 武将出征组队
        /// </summary>
        Team,

        /// <summary>
        /// 武将培养
        /// </summary>
        HeroUpgrade,


        /// <summary>
        /// 装备强化
        /// </summary>
        EquipEnhance,

        /// <summary>
        /// 装备分解
        /// </summary>
        EquipResolve,

        /// <summary>
        /// 世界
        /// </summary>
        WorldChat,

        /// <summary>
        /// From here the implicit values run from CharacterThrough at 44 to RaidEliminate at 50.
        /// </summary>
        CharacterThrough,

        AreanFiveCount,

        BattleTwoSpeed,

        BattleThreeSpeed,

        PlunderFiveCount,

        TreasureRefine,

        RaidEliminate,
        /// <summary>
        /// 出兵系统开启
        /// </summary>
        Troops,

        /// <summary>
        /// Explicit again from here. 52 is one past Troops at 51.
        /// </summary>
        Notice = 52,

        TresurePosOpen = 53,

        //七日狂欢 -- 一直不会开启
        SEVEN_DAY = 99,

        //首充礼包
        FirstRecharge = 98,

        /// <summary>
        /// Values 54 to 67 continue from TresurePosOpen at 53. SEVEN_DAY at 99 and FirstRecharge at
        /// 98 are declared earlier but sit above them.
        /// </summary>
        Faction = 54,//帮派

        EliteRaid = 55,   //精英副本

        HeroAwake = 56,     //武将觉醒

        AwakeShop = 57,     //崇德商店

        WorldBoss = 58,        //世界Boss

        Avatar = 59,        //时装

        AvatarShop = 60,        //时装商店

        TreasureCast = 61, //珍宝铸造

        TreasureMelt = 62, //珍宝熔炼

        EquipStarUp = 63,       //装备升星

        CheepUp = 64,       //成本提升

        LuckyDice = 65,       //幸运转盘

        CrossScoreShop = 66,       //跨服商店

        /// <summary>
        /// The next free value is 68, because 98 and 99 are taken.
        /// </summary>
        CrossScoreWar = 67,      //跨服积分战
    }
}
