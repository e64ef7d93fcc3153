using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.State
{
    /// <summary>
    /// Shows the battle scene and the battle face; SceneBattle loads the map and tells
    /// BattleController when it is ready. The face is hidden again when the battle is left.
    /// </summary>
    public class BattleState : GameState
    {
        public override GameStateType GetStateType()
        {
            return GameStateType.GT_BATTLE;
        }

        public override void Enter(GameStateType lastState, StateParam param)
        {
            FaceUIManager.Instance.Show(FaceUIType.BATTLE_FACE);
            SceneManager.Instance.CurrentScene = SceneType.Scene_BATTLE;
        }

        public override void Exit(GameStateType nextState)
        {
            FaceUIManager.Instance.Hide(FaceUIType.BATTLE_FACE);
        }
    }
}
