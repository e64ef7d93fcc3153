namespace Assets.Scripts.Game.Moudles.Home
{
    /// <summary>
    /// Keys of RemindFlagManager's flag table, also appended to NotificationType.ON_CHANGE_FLAG
    /// when a flag changes.
    /// </summary>
    public class RemindFlagType
    {
        public const string FLAG_FORMATION = "FLAG_FORMATION";
    }
}
