/*
 * Connects the game's login, logout, payment and web-page requests to a native platform SDK and
 * handles the SDK's replies. Outgoing requests go through
 * PlatformManager.Instance.PlatformSdkResponse.Call with a method name and its arguments, and Init
 * binds one handler per incoming message id. Login runs in two rounds. The first asks the SDK to
 * initialize; StartResult then sets IsInitialized and calls Login again, which requests the SDK
 * login for the selected server. LoginResult stores the returned token in TokenString and opens
 * the server connection, and LoginToGameServer sends that token in the player login message.
 */
using UnityEngine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Net;

namespace Assets.Scripts.Game.Config.Platform
{
    public class ZenvovexPlatform : BasePlatform
    {
        /// <summary>
        /// 平台初始化
        /// </summary>
        public ZenvovexPlatform()
        {
        }

        /// <summary>
        /// Binds seven message ids. StartResult and LoginResult drive the login flow, and
        /// billingResult hides the waiting indicator that Login shows.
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
            // Opening the login view goes straight into the SDK login with no extra user step.
            Login();
        }

        public override void Login()
        {
            base.Login();
            // Shown on both rounds; in this class, only billingResult calls HideWaiting.
            SceneManager.Instance.ShowWaiting(5.0f, null, string.Empty);
            if (!IsInitialized)
            {
				// First round: the SDK is asked to initialize with the remote game id, the local
				// app version and the remote appFvalue. Its start reply reaches StartResult, which
				// calls Login again.
				PlatformManager.Instance.PlatformSdkResponse.Call("initialize", AppManager.Instance.RemoteVersion.AppVersion.gameId, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.RemoteVersion.AppVersion.appFvalue, "initialize");
            }
            else
            {
                if (LoginController.Instance.SelectServer == null) { return; }
                // Clearing the token first means LoginToGameServer sends nothing until LoginResult
                // stores a fresh token.
                TokenString = string.Empty;
                PlatformManager.Instance.PlatformSdkResponse.Call("login", LoginController.Instance.SelectServer.serverid, 0, "login");
            }
        }

        public override void LoginOut()
        {
            base.LoginOut();
            // Logout is skipped silently when the SDK is not initialized or no server is selected.
            if (!IsInitialized) { return; }
            if (LoginController.Instance.SelectServer == null) { return; }
			PlatformManager.Instance.PlatformSdkResponse.Call("logout", LoginController.Instance.UserId, LoginController.Instance.SelectServer.serverid, "logout");
        }

        public override void LoginToGameServer()
        {
            base.LoginToGameServer();
            // An empty or null token, as before LoginResult succeeds or after Login clears it,
            // makes this a no-op.
            if (string.IsNullOrEmpty(TokenString)) { return; }
            PlayerCGMessage.CG_PLAYER_LOGIN(string.Empty, string.Empty, TokenString, true, AppManager.Instance.DeviceType, AppManager.Instance.DeviceModel, SystemInfo.operatingSystem, AppManager.Instance.DeviceID, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.AppSetting.Language.ToString());
        }

        /// <summary>
        /// 充值
        /// </summary>
        public override void PlatformPay()
        {
            base.PlatformPay();
            if (!IsInitialized) { return; }
            if (LoginController.Instance.SelectServer == null) { return; }
            PlatformManager.Instance.PlatformSdkResponse.Call("platformPay", LoginController.Instance.UserId, "1", LoginController.Instance.SelectServer.serverid, "123456", "pay");
		}

        /// <summary>
        /// Picks one of two SDK payment entry points from the player's level. The checks run in
        /// order: SDK initialized, server and character present, then amount, price and product id
        /// non-empty. Any failed check returns without calling the SDK, and only the last one logs.
        /// </summary>
        public override void PayRequest(string amount, string price, string productid, string remark, string extraInfo = "")
        {
            base.PayRequest(amount, price, productid, remark, string.Empty);
            if (!IsInitialized) 
            {
                return;
            }
            if (LoginController.Instance.SelectServer == null || PlayerModelLocator.Singleton.character == null)
            {
                return; 
            }
			string roleid = PlayerModelLocator.Singleton.character.roleUUID.ToString();
			int playerlevel = PlayerModelLocator.Singleton.GetProperty(408);
            if (string.IsNullOrEmpty(amount) || string.IsNullOrEmpty(price) || string.IsNullOrEmpty(productid))
            {
                        Debug.Log(string.Format("amount:{0},price:{1},productid:{2}", amount, price, productid));
                        return;
            }
            string playername = PlayerModelLocator.Singleton.character.name;
            // Uses "payInterface" only when platformOpenLevel is set, playerlevel is at least its
            // integer value, and playerlevel is not 0; otherwise it uses "payRequest". Example:
            // open level "30" with playerlevel 35 goes to payInterface, while playerlevel 20 or a
            // null open level goes to payRequest. int.Parse throws if the configured text is not
            // an integer.
            if (AppManager.Instance.RemoteVersion.AppVersion.platformOpenLevel != null && playerlevel >= int.Parse(AppManager.Instance.RemoteVersion.AppVersion.platformOpenLevel)&&playerlevel!=0)
            {
                Debug.Log("platformOpenLevel " + AppManager.Instance.RemoteVersion.AppVersion.platformOpenLevel + "  playerLevel:" + playerlevel);
                PlatformManager.Instance.PlatformSdkResponse.Call("payInterface", LoginController.Instance.UserId.ToString(), roleid, LoginController.Instance.SelectServer.serverid, remark, amount, price, productid, playername, "zgjdenmix", "payInterface");

             }
            else
            {
                Debug.Log("platformOpenLevel " + AppManager.Instance.RemoteVersion.AppVersion.platformOpenLevel + "  playerLevel:" + playerlevel);
                PlatformManager.Instance.PlatformSdkResponse.Call("payRequest", LoginController.Instance.UserId.ToString(), roleid, LoginController.Instance.SelectServer.serverid, remark, amount, price, productid, playername, "zgjden", "payRequest");
            }
        }

        public override void WebUrl(string urltype, string url)
        {
            base.WebUrl(urltype, url);
            if (!IsInitialized) { return; }
            if (LoginController.Instance.SelectServer == null) { return; }
			PlatformManager.Instance.PlatformSdkResponse.Call("weburl", LoginController.Instance.UserId, urltype, string.Empty , LoginController.Instance.SelectServer.serverid);
        }

        public override void OpenUrl(string url)
        {
            base.OpenUrl(url);
        }

        /// <summary>
        /// SDK开启结果返回
        /// </summary>
        /// <param name="msg"></param>
        private void StartResult(string msg)
        {
            // Marks the SDK ready before calling Login again, so the second call takes the login
            // branch instead of initializing again; msg is not read.
            IsInitialized = true;
            Login();
        }

        /// <summary>
        /// 调用c#内购
        /// </summary>
        /// <param name="msg"></param>
        private void billingResult(string msg)
        {
            // Hides the waiting indicator; the message content is ignored.
            SceneManager.Instance.HideWaiting();
        }

        /// <summary>
        /// 调用平台
        /// </summary>
        /// <param name="msg"></param>
        private void platformBillingResult(string msg)
        {
        }

        /// <summary>
        /// IOS充值结果
        /// </summary>
        /// <param name="msg"></param>
        private void IosPayResult(string msg)
        {

        }

        /// <summary>
        /// 平台回调登出结果
        /// </summary>
        /// <param name="msg"></param>
        private void LogoutResult(string msg)
        {
        }


        /// <summary>
        /// SDK登录结果返回
        /// </summary>
        /// <param name="msg"></param>
        private void LoginResult(string msg)
        {
            // Only the exact text "fail" counts as failure; any other reply, even an empty string,
            // is taken as the token.
            if (msg == "fail")
            {
                Debug.Log("平台登陆失败:" + msg);
            }
            else
            {
                TokenString = msg;
                // The token is stored before ConncetServer(false) runs, so a game-server login
                // that follows can read it.
                LoginController.Instance.ConncetServer(false);
            }

        }

        /// <summary>
        /// SDK角色相关数据返回 角色登录区服与角色等级
        /// </summary>
        /// <param name="msg"></param>

        private void AddRoleResult(string msg)
        {
        }
      
    }
}
