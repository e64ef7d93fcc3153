namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Values run 1 to 16 without gaps. They differ from FuncType, where CommonShop is 15 but 1
    /// here, so the two enums cannot be cast into each other.
    /// </summary>
    public enum ShopType
    {
        /// <summary>
        /// 商店购买  
        /// </summary>
        CommonShop=1,

        /// <summary>
        /// 竞技场商品
        /// </summary>
        ArenaShop=2,

        /// <summary>
        /// 商鼎
        /// </summary>
        SpecialShop=3,

        /// <summary>
        /// 极武商店
        /// </summary>
        UniqueTreasure=4,

        /// <summary>
        /// 权势商店
        /// </summary>
        Unique=5,

        /// <summary>
        /// 功勋商店
        /// </summary>
        ZhanGong=6,

        /// <summary>
        /// 七战七休商店 
        /// </summary>
        SevenHalf=7,

        /// <summary>
        /// 出将入相 帮派神魔商店
        /// </summary>
        GuildMystery=8,

        /// <summary>
        /// 贡献商店
        /// </summary>
        Guild=9,

        /// <summary>
        /// 逐鹿商店
        /// </summary>
        ScoreShop=10,

        /// <summary>
        /// 将相粮仓商店
        /// </summary>
        GranaryShop=11,

        /// <summary>
        /// 崇德商店
        /// </summary>
        AwakeShop=12,
        /// <summary>
        /// 时装商店
        /// </summary>
        Fashion=13,

        /// <summary>
        /// 追武英雄商店
        /// </summary>
        WishingTree=14,

        /// <summary>
        /// 跨服商店
        /// </summary>
        TreasureHoleShop=15,

        /// <summary>
        /// 跨服积分战商店
        /// </summary>
        ScoreWarShop=16,
    }
}
