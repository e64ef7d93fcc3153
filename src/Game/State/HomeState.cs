using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.State
{
    /// <summary>
    /// Shows the home scene and the main face; the face is hidden again when home is left.
    /// </summary>
    public class HomeState : GameState
    {
        public override GameStateType GetStateType()
        {
            return GameStateType.GT_HOME;
        }

        public override void Enter(GameStateType lastState, StateParam param)
        {
            SceneManager.Instance.CurrentScene = SceneType.Scene_HOME;
            FaceUIManager.Instance.Show(FaceUIType.MAIN_FACE);
        }

        public override void Exit(GameStateType nextState)
        {
            FaceUIManager.Instance.Hide(FaceUIType.MAIN_FACE);
        }
    }
}
