using System.Collections.Generic;
using Assets.Scripts.Core.Base;

namespace Assets.Scripts.Game.State
{
    /// <summary>
    /// Holds one state per GameStateType (added by StateMachineFactory) and the active one.
    /// </summary>
    public class StateMachine
    {
        private readonly Dictionary<GameStateType, GameState> states = new Dictionary<GameStateType, GameState>();

        public static StateMachine Instance { get { return SingletonProvider<StateMachine>.Instance; } }

        public GameState ActiveState { get; private set; }

        public void Init()
        {
            states.Clear();
            ActiveState = null;
        }

        public void AddState(GameState state)
        {
            states[state.GetStateType()] = state;
        }

        public GameState GetState(GameStateType type)
        {
            GameState state;
            states.TryGetValue(type, out state);
            return state;
        }

        /// <summary>
        /// Leaves the active state and enters the state of the given type; lastState is the type the
        /// caller says it comes from.
        /// </summary>
        public void SetActiveState(GameStateType type, GameStateType lastState, StateParam param)
        {
            GameState next = GetState(type);
            if (next == null)
            {
                return;
            }
            if (ActiveState != null)
            {
                ActiveState.Exit(type);
            }
            ActiveState = next;
            next.Enter(lastState, param);
        }

        public void Update()
        {
            if (ActiveState != null)
            {
                ActiveState.Update();
            }
        }

        public void Destroy()
        {
            if (ActiveState != null)
            {
                ActiveState.Exit(GameStateType.GT_NOTHING);
            }
            ActiveState = null;
            states.Clear();
        }
    }
}
