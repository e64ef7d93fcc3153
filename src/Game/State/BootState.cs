/*
 * Boot sequence, run once on entry. It reads the app settings, the pre-login texts, the service
 * settings and the built-in lang table, in that order, and skips any that fail to load. It then
 * creates the message groups and initialises the login controller, and finally switches the state
 * machine to login.
 */
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.State
{
    /// <summary>
    /// Start of the game: reads the app settings, the service list and the texts, creates the
    /// incoming-message groups and the login controller, then goes to login.
    /// </summary>
    public class BootState : GameState
    {
        public override GameStateType GetStateType()
        {
            return GameStateType.GT_BOOT;
        }

        public override void Enter(GameStateType lastState, StateParam param)
        {
            TextAsset appConfig = Resources.Load(ResourcePath.APPCONFIGPATH) as TextAsset;
            if (appConfig != null)
            {
                AppManager.Instance.AppSetting.ParseConfig(appConfig.text);
            }
            // The pre-login texts go to the same Lang.InitParse as the full lang table below, and
            // are parsed first.
            TextAsset preLang = Resources.Load(ResourcePath.PRE_LANG_PATH) as TextAsset;
            if (preLang != null)
            {
                Lang.Instance.InitParse(preLang.text);
            }
            TextAsset service = Resources.Load(ResourcePath.SERVICEPATH) as TextAsset;
            if (service != null)
            {
                AppManager.Instance.ServiceSetting.ParseConfig(service.text);
            }
            TextAsset lang = AssetsManager.Instance.LoadLang(ResourcePath.BUILDIN_CONFIG_PATH + "lang");
            if (lang != null)
            {
                Lang.Instance.InitParse(lang.text);
            }
            // The message groups and the login controller are set up before the state switch, so
            // both exist by the time the login state is entered.
            new MessageController().InitAll();
            LoginController.Instance.Init();
            // The switch to login is the last step, passing GT_BOOT as the previous state and a
            // new LoginStateParam.
            StateMachine.Instance.SetActiveState(GameStateType.GT_LOGIN, GameStateType.GT_BOOT, new LoginStateParam());
        }
    }
}
