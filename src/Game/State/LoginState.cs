/*
 * Login state whose only action on entry is to make the login scene current; lastState and param
 * are ignored.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.State
{
    /// <summary>
    /// Shows the login scene.
    /// </summary>
    public class LoginState : GameState
    {
        public override GameStateType GetStateType()
        {
            return GameStateType.GT_LOGIN;
        }

        public override void Enter(GameStateType lastState, StateParam param)
        {
            SceneManager.Instance.CurrentScene = SceneType.Scene_LOGIN;
        }
    }
}
