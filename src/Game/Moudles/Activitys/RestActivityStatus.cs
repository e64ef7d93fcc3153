namespace Assets.Scripts.Game.Moudles.Activitys
{
    /// <summary>
    /// Rest activity state in time order; the value indexes RestActivityTemplate.Announces.
    /// </summary>
    public enum RestActivityStatus
    {
        None,
        Do1,
        Done1,
        None1End,
        Do2,
        Done2,
        None2End
    }
}
