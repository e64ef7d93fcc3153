/*
 * Lets the game log in without any SDK. The login view is the game's own create-account window,
 * Login connects at once, and LoginToGameServer sends the username and password held by
 * LoginController with an empty token; the SDK platforms pass true for the flag where this passes
 * false.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Login;
using UnityEngine;

namespace Assets.Scripts.Game.Config.Platform
{
    public class DevPlatform:BasePlatform
    {
        public override void ShowLoginView()
        {
            base.ShowLoginView();
            WindowManager.ShowWindow(Constant.WindowType.WINDOW_CREATE_ACCOUNT, WindowReg.OpenType.CREATE);
        }

        public override void Login()
        {
            base.Login();
            LoginController.Instance.ConncetServer();
        }

        public override void LoginToGameServer()
        {
            base.LoginToGameServer();
            PlayerCGMessage.CG_PLAYER_LOGIN(LoginController.Instance.m_NormalUserName, LoginController.Instance.m_NormalUserPassword, string.Empty, false, AppManager.Instance.DeviceType, AppManager.Instance.DeviceModel, SystemInfo.operatingSystem, AppManager.Instance.DeviceID, AppManager.Instance.AppSetting.AppVersion,AppManager.Instance.AppSetting.Language.ToString());
        }
    }
}
