/*
 * Defines the loading game state: entering it switches the current scene, and since Exit is not
 * overridden, leaving it runs the empty base version.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.State
{
    /// <summary>
    /// Shows the loading scene, used between battles (replay).
    /// </summary>
    public class LoadingState : GameState
    {
        public override GameStateType GetStateType()
        {
            return GameStateType.GT_LOADING;
        }

        public override void Enter(GameStateType lastState, StateParam param)
        {
            // Only the scene changes here; no face is shown, unlike in HomeState and BattleState,
            // so there is nothing to hide on exit.
            SceneManager.Instance.CurrentScene = SceneType.SCENE_LOADING;
        }
    }
}
