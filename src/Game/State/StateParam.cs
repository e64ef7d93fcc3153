namespace Assets.Scripts.Game.State
{
    /// <summary>
    /// Data handed to a state when it becomes active; one subclass per state.
    /// </summary>
    public class StateParam
    {
    }

    public class BootStateParam : StateParam
    {
    }

    public class LoginStateParam : StateParam
    {
    }

    public class HomeStateParam : StateParam
    {
    }

    public class LoadingStateParam : StateParam
    {
    }

    public class BattleStateParam : StateParam
    {
    }
}
