/*
 * Connects the game to an Android SDK through named calls on
 * PlatformManager.Instance.PlatformSdkResponse, with replies routed through the message ids
 * registered in Init. Login first sends "initialize"; the start reply sets IsInitialized and
 * re-enters Login, which then requests a login of type 3 for the selected server. A login reply
 * other than "fail" stores the token and makes LoginController connect, and LoginToGameServer
 * sends that token to the game server. Logout, platform payment and URL calls need initialization
 * and a selected server; PayRequest only logs through the base.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Login;
using UnityEngine;

namespace Assets.Scripts.Game.Config.Platform
{
    public class EvmeRioPlatform : BasePlatform
    {
        public EvmeRioPlatform()
        {
        }

        /// <summary>
        /// Must run before Login, because the start and login replies reach their handlers only
        /// through these registrations.
        /// </summary>
        public override void Init()
        {
            Register(PlatformConfig.ANDROID_MSG_STARTSRESULT, StartResult);
            Register(PlatformConfig.ANDROID_MSG_LOGINRESULT, LoginResult);
            Register(PlatformConfig.ANDROID_MSG_LOGOUTRESULT, LogoutResult);
            Register(PlatformConfig.ANDROID_MSG_ADDROLERESULT, AddRoleResult);
            Register(PlatformConfig.ANDROID_MSG_IOSPAYRESULT, IosPayResult);
            Register(PlatformConfig.ANDROID_MSG_BILLINGRESULT, billingResult);
            Register(PlatformConfig.ANDROID_MSG_PLATFORMBILLINGRESULT, platformBillingResult);
        }



        public override void ShowLoginView()
        {
            base.ShowLoginView();
            Login();
        }

        public override void Login()
        {
            base.Login();
            // First pass only initializes; the login request follows when StartResult calls Login
            // again.
            if (!IsInitialized)
            {
                PlatformManager.Instance.PlatformSdkResponse.Call("initialize", AppManager.Instance.RemoteVersion.AppVersion.gameId, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.RemoteVersion.AppVersion.appFvalue, "initialize");
            }
            else
            {
                if (LoginController.Instance.SelectServer == null)
                {
                    return;
                }
                // Clearing the old token keeps LoginToGameServer from sending a token from an
                // earlier login.
                TokenString = string.Empty;
                PlatformManager.Instance.PlatformSdkResponse.Call("login", LoginController.Instance.SelectServer.serverid, 3, "login");
            }
        }

        public override void LoginOut()
        {
            base.LoginOut();
            if (!IsInitialized)
            {
                return;
            }
            if (LoginController.Instance.SelectServer == null)
            {
                return;
            }
            PlatformManager.Instance.PlatformSdkResponse.Call("logout", LoginController.Instance.UserId, LoginController.Instance.SelectServer.serverid, "logout");
        }

        public override void LoginToGameServer()
        {
            base.LoginToGameServer();
            // With no token yet, no login message goes to the game server.
            if (string.IsNullOrEmpty(TokenString))
            {
                return;
            }
            PlayerCGMessage.CG_PLAYER_LOGIN(string.Empty, string.Empty, TokenString, true, AppManager.Instance.DeviceType, AppManager.Instance.DeviceModel, SystemInfo.operatingSystem, AppManager.Instance.DeviceID, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.AppSetting.Language.ToString());
        }

        public override void PlatformPay()
        {
            base.PlatformPay();
            if (!IsInitialized)
            {
                return;
            }
            if (LoginController.Instance.SelectServer == null)
            {
                return;
            }
            PlatformManager.Instance.PlatformSdkResponse.Call("platformPay", LoginController.Instance.UserId, "1", LoginController.Instance.SelectServer.serverid, "123456", "pay");
        }

        public override void PayRequest(string amount, string price, string productid, string remark, string extraInfo = "")
        {
            // extraInfo is forwarded, but the base only logs.
            base.PayRequest(amount, price, productid, remark, extraInfo);
        }

        public override void WebUrl(string urltype, string url)
        {
            base.WebUrl(urltype, url);
            if (!IsInitialized)
            {
                return;
            }
            if (LoginController.Instance.SelectServer == null)
            {
                return;
            }
            PlatformManager.Instance.PlatformSdkResponse.Call("weburl", LoginController.Instance.UserId, urltype, string.Empty, LoginController.Instance.SelectServer.serverid);
        }

        public override void OpenUrl(string url)
        {
            base.OpenUrl(url);
        }

        #region 回调信息
        /// <summary>
        /// The SDK's start reply. IsInitialized is set first, so the Login call below sends the
        /// login request instead of initializing again.
        /// </summary>
        private void StartResult(string msg)
        {
            IsInitialized = true;
            Login();
        }

        private void billingResult(string msg)
        {

        }

        private void platformBillingResult(string msg)
        {

        }

        private void IosPayResult(string msg)
        {

        }

        private void LogoutResult(string msg)
        {

        }

        /// <summary>
        /// "fail" is only logged, and TokenString stays empty from the last Login. Any other body,
        /// even an empty one, is stored as the token before the connection starts.
        /// </summary>
        private void LoginResult(string msg)
        {
            if (msg == "fail")
            {
                UnityEngine.Debug.Log("平台登陆失败:" + msg);
            }
            else
            {
                TokenString = msg;
                LoginController.Instance.ConncetServer();
            }
        }

        private void AddRoleResult(string msg)
        {

        }
        #endregion
    }
}
