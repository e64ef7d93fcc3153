namespace Assets.Scripts.Game.Moudles.Battle.BattleAction
{
    /// <summary>
    /// Anger gain or buff change: no skill is played, the result shows at once.
    /// </summary>
    public class InstantAction : BaseAction
    {
    }
}
