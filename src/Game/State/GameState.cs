namespace Assets.Scripts.Game.State
{
    /// <summary>
    /// One state of the game flow. StateMachine calls Exit on the old state, then Enter on the new
    /// one, and Update on the active state every frame.
    /// </summary>
    public abstract class GameState
    {
        public abstract GameStateType GetStateType();

        public virtual void Enter(GameStateType lastState, StateParam param)
        {
        }

        public virtual void Update()
        {
        }

        public virtual void Exit(GameStateType nextState)
        {
        }
    }
}
