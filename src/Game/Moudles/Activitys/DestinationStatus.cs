namespace Assets.Scripts.Game.Moudles.Activitys
{
    /// <summary>
    /// Status of one activity goal (ActivityDestMsgData.status): 1 the reward can be claimed,
    /// 2 the reward has been claimed (as the activity rows show them).
    /// </summary>
    public enum DestinationStatus
    {
        UnRecvPrize = 1,
        RecvedPrize = 2
    }
}
