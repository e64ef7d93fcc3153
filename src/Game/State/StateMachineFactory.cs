namespace Assets.Scripts.Game.State
{
    /// <summary>
    /// Creates the state of every GameStateType the game enters.
    /// </summary>
    public class StateMachineFactory
    {
        public static void Create()
        {
            StateMachine.Instance.AddState(new BootState());
            StateMachine.Instance.AddState(new LoginState());
            StateMachine.Instance.AddState(new HomeState());
            StateMachine.Instance.AddState(new LoadingState());
            StateMachine.Instance.AddState(new BattleState());
        }
    }
}
