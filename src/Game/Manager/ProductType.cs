namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Explicit values 1 to 9 in order. 0 is not a member.
    /// </summary>
    public enum ProductType
    {
        /// <summary>
        /// 物品
        /// </summary>
        Item = 1,

        Vip = 2,

        /// <summary>
        /// 极武兑换抽奖消耗物品
        /// </summary>
        UniqueItem =3,


        /// <summary>
        /// 紫色兑换
        /// </summary>
        Purple=4,

        /// <summary>
        /// 红色兑换
        /// </summary>
        Red=5,

        /// <summary>
        /// 礼包兑换
        /// </summary>
        Gift=6,

        /// <summary>
        /// 功勋兑换
        /// </summary>
        ZhanGong = 7,

        /// <summary>
        /// 竞技场物品 
        /// </summary>
        ArenaItem =8,

        /// <summary>
        /// 竞技场奖励
        /// </summary>
        ArenaReward = 9,
    }
}
