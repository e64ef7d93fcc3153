namespace Assets.Scripts.Game.Constant
{
    /// <summary>
    /// 功能活动开启状态 (GC_FUNC_ACTIVITY_OPEN_STATE actState); above 0 the activity is on.
    /// </summary>
    public enum ActivityState
    {
        NotOpen = 0
    }
}
