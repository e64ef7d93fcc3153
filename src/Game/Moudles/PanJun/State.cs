namespace Assets.Scripts.Game.Moudles.PanJun
{
    /// <summary>
    /// 判军状态, the values of PanjunInfoData.status (0, 1, 2 as its comment lists them).
    /// </summary>
    public enum State
    {
        NOT_FIND = 0,
        DIED = 1,
        OVERDATE = 2
    }
}
