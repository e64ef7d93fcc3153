namespace Assets.Scripts.Game.Moudles.Refine
{
    /// <summary>
    /// Explicit values 0 to 8. SILVER is 0, so an unset field reads as SILVER.
    /// </summary>
    public enum GetItemType
    {
        SILVER = 0,//铜币   
        PRESTIGE = 1, //声望    
        HEROSPIRIT = 2,//将魂   
        HEROGODSPIRIT = 3, //神将魂   
        ITEM = 4, //普通物品    
        TREASUREITEM = 5, //武将  
        HERO = 6,//武将   
        GOLD = 7,//银币
        EQUIPFRAG=8 //装备碎片      
    }
}
