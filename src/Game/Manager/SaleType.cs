namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Values 1 to 6. Off at 6 comes after Normal.
    /// </summary>
    public enum SaleType
    {
        //折扣
        Discount = 1,

        //热卖
        Hot = 2,

        //新品
        New = 3,

        //限量
        Limit = 4,

        //正常卖
        Normal = 5
         ,
         //下架
        Off = 6
    }
}
