namespace Assets.Scripts.Game.Constant
{
    /// <summary>
    /// Values 1 to 5 match the type numbers given in the member comments.
    /// </summary>
    public enum ResDoubleType
    {
        //type-1 竞技场倍数
        Arena= 1,
        //type-2 极武（天下第一）倍数
        Unique = 2,
        //type-3 任务倍数
        Mission = 3,
        //type-4 叛军倍数
        Panjun = 4,
        //type-5 世界倍数
        Shijie = 5,
    }
}
