/*
 * Connects the game to an Android publisher SDK through named calls on
 * PlatformManager.Instance.PlatformSdkResponse, and receives replies through the message ids
 * registered in Init. Login takes two steps: the first call sends "initialize", and the start
 * reply sets IsInitialized and re-enters Login, which then sends "login" for the selected server.
 * A login reply other than "fail" stores the token and makes LoginController connect, and
 * LoginToGameServer later sends that token to the game server. Logout, payment and URL calls need
 * initialization and a selected server, and return silently otherwise.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Login;
using UnityEngine;

namespace Assets.Scripts.Game.Config.Platform
{
    /// <summary>
    /// Android publisher platform that follows the same initialize-then-login flow as
    /// EvmeRioPlatform. It passes login type 0 instead of 3, shows a waiting indicator, and picks a
    /// payment screen by player level.
    /// </summary>
    public class CaldadorPlatform : BasePlatform
    {
        public CaldadorPlatform()
        {
        }

        /// <summary>
        /// Must run before Login, because the start and login replies reach StartResult and
        /// LoginResult only through these registrations.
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



        /// <summary>
        /// Showing the login view goes straight into the SDK flow; no game login window opens.
        /// </summary>
        public override void ShowLoginView()
        {
            base.ShowLoginView();
            Login();
        }

        public override void Login()
        {
            base.Login();
            // Shown on every call, including the initialize pass and the re-entry from
            // StartResult; billingResult is the shown code that hides it.
            SceneManager.Instance.ShowWaiting(5f, null, string.Empty);
            if (!IsInitialized)
            {
                // First pass only initializes; the login request goes out when StartResult calls
                // Login again.
                PlatformManager.Instance.PlatformSdkResponse.Call("initialize", AppManager.Instance.RemoteVersion.AppVersion.gameId, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.RemoteVersion.AppVersion.appFvalue, "initialize");
            }
            else
            {
                if (LoginController.Instance.SelectServer == null)
                {
                    return;
                }
                // Clearing the old token makes LoginToGameServer return early until a fresh
                // LoginResult arrives.
                TokenString = string.Empty;
                PlatformManager.Instance.PlatformSdkResponse.Call("login", LoginController.Instance.SelectServer.serverid, 0, "login");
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
            // With no token from a successful SDK login since the last request, no server login
            // message is sent.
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
            base.PayRequest(amount, price, productid, remark,string.Empty);
            if (!IsInitialized)
            {
                return;
            }
            if (LoginController.Instance.SelectServer == null || Message.ModelLocator.PlayerModelLocator.Singleton.character == null)
            {
                return;
            }
            var roleUUID = Message.ModelLocator.PlayerModelLocator.Singleton.character.roleUUID.ToString();
            // Player property 408 is read as the level that picks the payment call below.
            var level = Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(408);
            // Amount, price and productid must all be non-empty; otherwise the values are logged
            // and nothing is sent.
            if (string.IsNullOrEmpty(amount) || string.IsNullOrEmpty(price) || string.IsNullOrEmpty(productid))
            {
                Debug.Log(string.Format("amount:{0},price:{1},productid:{2}", amount, price, productid));
                return;
            }
            var playerName = Message.ModelLocator.PlayerModelLocator.Singleton.character.name;
            // Sends "payInterface" once the level reaches platformOpenLevel, and "payRequest"
            // otherwise. Example: with platformOpenLevel "20", level 25 goes to payInterface and
            // level 12 to payRequest. A null platformOpenLevel or a level of 0 always gives
            // payRequest. A non-null platformOpenLevel must parse as an integer.
            if (AppManager.Instance.RemoteVersion.AppVersion.platformOpenLevel != null &&
                level >= Int32.Parse(AppManager.Instance.RemoteVersion.AppVersion.platformOpenLevel) && level != 0)
            {
                  Debug.Log("platformOpenLevel " + AppManager.Instance.RemoteVersion.AppVersion.platformOpenLevel + "  playerLevel:" + level);
                PlatformManager.Instance.PlatformSdkResponse.Call("payInterface", LoginController.Instance.UserId.ToString(), roleUUID, LoginController.Instance.SelectServer.serverid, remark, amount, price, productid, playerName, "zgjdtw", "payInterface");
            }
            else
            {
                       Debug.Log("platformOpenLevel " + AppManager.Instance.RemoteVersion.AppVersion.platformOpenLevel + "  playerLevel:" + level);
                PlatformManager.Instance.PlatformSdkResponse.Call("payRequest", LoginController.Instance.UserId.ToString(), roleUUID, LoginController.Instance.SelectServer.serverid, remark, amount, price, productid, playerName, "zgjdtw", "payRequest");
            }
        }

        /// <summary>
        /// Opens the payment screen with no amount or product, sending only user, role, server and
        /// a fixed string.
        /// </summary>
        public override void PayInterface()
        {
            base.PayInterface();
            if (!IsInitialized)
            {
                return;
            }
            if (LoginController.Instance.SelectServer == null || Message.ModelLocator.PlayerModelLocator.Singleton.character == null)
            {
                return;
            }
            var roleUUID = Message.ModelLocator.PlayerModelLocator.Singleton.character.roleUUID.ToString();
            PlatformManager.Instance.PlatformSdkResponse.Call("payInterface", LoginController.Instance.UserId.ToString(), roleUUID, LoginController.Instance.SelectServer.serverid, "zgjd", "payInterface");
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
        /// The SDK's start reply. IsInitialized is set before Login is called, so Login takes the
        /// login branch instead of initializing again.
        /// </summary>
        private void StartResult(string msg)
        {
            IsInitialized = true;
            Login();
        }

        /// <summary>
        /// Hides the waiting indicator shown by Login; the reply body is not read.
        /// </summary>
        private void billingResult(string msg)
        {
            SceneManager.Instance.HideWaiting();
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
        /// "fail" is the only failure value, and any other body is taken as the token. An empty
        /// body is stored too, and LoginToGameServer then returns early because the token is empty.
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
