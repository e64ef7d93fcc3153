/*
 * Connects the shared BasePlatform calls to a native SDK through
 * PlatformManager.Instance.PlatformSdkResponse.Call, with payments tagged "zgjden". Login takes
 * two steps. The first Login sends initialize; the start-result message then sets IsInitialized
 * and calls Login again, which now sends login for the selected server. Any login result other
 * than "fail" is kept in TokenString, and LoginToGameServer later sends that token to the game
 * server in CG_PLAYER_LOGIN. Every override runs its base method first, and each later SDK call is
 * skipped until IsInitialized is true and LoginController has a selected server.
 */
using UnityEngine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.Message.ModelLocator;
namespace Assets.Scripts.Game.Config.Platform
{
    public class ZgjdenPlatform : BasePlatform
    {
        public ZgjdenPlatform() { }

        /// <summary>
        /// Links each native message id to a handler below; only StartResult, LoginResult and
        /// billingResult act on their message, and the other four handlers have empty bodies.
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
        #region 平台接口重载

        public override void ShowLoginView()
        {
            base.ShowLoginView();
            Login();
        }

        public override void Login()
        {
            base.Login();
            SceneManager.Instance.ShowWaiting(5);
            // Until the SDK has reported a start result, only initialize is sent and no server is
            // needed; StartResult calls Login again to reach the else branch.
            if (!IsInitialized)
            {
                PlatformManager.Instance.PlatformSdkResponse.Call("initialize", AppManager.Instance.RemoteVersion.AppVersion.gameId, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.RemoteVersion.AppVersion.appFvalue, "initialize");
            }
            else
            {
                if (LoginController.Instance.SelectServer == null) return;
                // Clearing the token first makes LoginToGameServer return early until LoginResult
                // stores the token from this new login, so an earlier token is not resent.
                TokenString = string.Empty;
                PlatformManager.Instance.PlatformSdkResponse.Call("login", LoginController.Instance.SelectServer.serverid, 0, "login");
            }
        }

        public override void LoginOut()
        {
            base.LoginOut();
            // Logout, like the pay and web calls below, is dropped without notice unless the SDK
            // is initialized and a server is selected.
            if (!IsInitialized) return;
            if(LoginController.Instance.SelectServer==null) return;
            PlatformManager.Instance.PlatformSdkResponse.Call("logout", LoginController.Instance.UserId, LoginController.Instance.SelectServer.serverid, "logout");
        }

        public override void LoginToGameServer()
        {
            base.LoginToGameServer();
            // When no token is stored, for example after Login has cleared it and before
            // LoginResult has filled it, nothing is sent.
            if (string.IsNullOrEmpty(TokenString)) return;
            PlayerCGMessage.CG_PLAYER_LOGIN(string.Empty, string.Empty, TokenString, true
                , AppManager.Instance.DeviceType
                , AppManager.Instance.DeviceModel
                , SystemInfo.operatingSystem
                , AppManager.Instance.DeviceID
                , AppManager.Instance.AppSetting.AppVersion,
                AppManager.Instance.AppSetting.Language.ToString());
        }

        public override void PlatformPay()
        {
            base.PlatformPay();
            if (!IsInitialized) return;
            if (LoginController.Instance.SelectServer == null) return;
            PlatformManager.Instance.PlatformSdkResponse.Call("platformPay", LoginController.Instance.UserId, "1", LoginController.Instance.SelectServer.serverid, "123456", "pay");
        }

        public override void PayRequest(string amount, string price, string productid, string remark, string extraInfo = "")
        {
            base.PayRequest(amount, price, productid, remark, string.Empty);
            if (!IsInitialized) return;
            // The character is checked here because its roleUUID and name are read below, and
            // those reads would throw a NullReferenceException on a null character.
            if (LoginController.Instance.SelectServer == null || PlayerModelLocator.Singleton.character == null) return;
            string cheType = PlayerModelLocator.Singleton.character.roleUUID.ToString();
            
            // A missing amount, price or product id logs all three values and aborts, so the SDK
            // never receives a partial order.
            if (string.IsNullOrEmpty(amount) || string.IsNullOrEmpty(price) || string.IsNullOrEmpty(productid))
            {
               Debug.Log(string.Format("amount:{0},price:{1},productid:{2}", amount,price,productid));
               return;
            }
            string cheName = PlayerModelLocator.Singleton.character.name;
            PlatformManager.Instance.PlatformSdkResponse.Call("payRequest", LoginController.Instance.UserId.ToString(), cheType, LoginController.Instance.SelectServer.serverid, remark, amount, price, productid,
                cheName, "zgjden", "payRequest");
        }

        public override void PayInterface()
        {
            base.PayInterface();
            if (!IsInitialized) return;
            if (LoginController.Instance.SelectServer == null || PlayerModelLocator.Singleton.character == null) return;
            string cheType = PlayerModelLocator.Singleton.character.roleUUID.ToString();
            PlatformManager.Instance.PlatformSdkResponse.Call("payInterface",
                LoginController.Instance.UserId.ToString(),
                cheType, LoginController.Instance.SelectServer.serverid,
                "zgjden");
        }

        public override void WebUrl(string urltype, string url)
        {
            base.WebUrl(urltype,url);
            if (!IsInitialized) return;
            if (LoginController.Instance.SelectServer == null) return;
            PlatformManager.Instance.PlatformSdkResponse.Call("weburl", LoginController.Instance.UserId, urltype, string.Empty, LoginController.Instance.SelectServer.serverid);
        }
        #region MyRegion

        public override void OpenUrl(string url)
        {
            base.OpenUrl(url);
        }

        private void StartResult(string msg)
        {
            // The flag is set before Login is re-entered; in the other order Login would send
            // initialize again instead of login. The content of msg is not checked.
            IsInitialized = true;
            Login();
        }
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

        private void LoginResult(string msg)
        {
            // Only the exact string "fail" counts as a failure. Any other value, including an
            // empty one, is stored as the token, although LoginToGameServer skips an empty token.
            if (msg == "fail")
            {
                Debug.Log("平台登陆失败:" + msg);
                return;
               
            }
            TokenString = msg; 
            LoginController.Instance.ConncetServer(false);
        }

        private void AddRoleResult(string msg)
        {
            
        }
        #endregion
        #endregion
    }
}
