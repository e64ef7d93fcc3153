/*
 * Connects BasePlatform to a native SDK through PlatformManager.Instance.PlatformSdkResponse.Call.
 * Login is a two-step handshake: Login first sends initialize, StartResult sets IsInitialized and
 * calls Login again to send login, and LoginResult keeps the returned token in TokenString for
 * LoginToGameServer. In PayRequest, the character level is compared with the remote
 * platformOpenLevel to choose between payInterface tagged "zgjdenmix" and payRequest tagged
 * "zgjden". Each override runs its base method first, and calls other than initialize are dropped
 * until the SDK is initialized and a server is selected.
 */
using UnityEngine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.Message.ModelLocator;
namespace Assets.Scripts.Game.Config.Platform
{
    public class ZgjdenPlatformMix : BasePlatform
    {
        public ZgjdenPlatformMix() { }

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
            // The first call only initializes the SDK; the login request is sent when StartResult
            // sets IsInitialized and calls Login again.
            if (!IsInitialized)
            {
                PlatformManager.Instance.PlatformSdkResponse.Call("initialize", AppManager.Instance.RemoteVersion.AppVersion.gameId, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.RemoteVersion.AppVersion.appFvalue, "initialize");
            }
            else
            {
                if (LoginController.Instance.SelectServer == null) return;
                // The token is emptied before a new SDK login so that LoginToGameServer cannot
                // send the previous one while the new result is pending.
                TokenString = string.Empty;
                PlatformManager.Instance.PlatformSdkResponse.Call("login", LoginController.Instance.SelectServer.serverid, 0, "login");
            }
        }

        public override void LoginOut()
        {
            base.LoginOut();
            // Returns without notice when the SDK is not initialized or no server is selected, the
            // same guard the pay and web methods use.
            if (!IsInitialized) return;
            if(LoginController.Instance.SelectServer==null) return;
            PlatformManager.Instance.PlatformSdkResponse.Call("logout", LoginController.Instance.UserId, LoginController.Instance.SelectServer.serverid, "logout");
        }

        public override void LoginToGameServer()
        {
            base.LoginToGameServer();
            // An empty token means nothing has been stored since the last clear, so no login
            // message goes to the game server.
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
            // The character must be non-null before roleUUID, the level and the name are read from
            // it.
            if (LoginController.Instance.SelectServer == null || PlayerModelLocator.Singleton.character == null) return;
            string cheType = PlayerModelLocator.Singleton.character.roleUUID.ToString();
            int playerlevel = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_LEVEL);
            // A missing amount, price or product id is only logged, and neither SDK payment call
            // is made.
            if (string.IsNullOrEmpty(amount) || string.IsNullOrEmpty(price) || string.IsNullOrEmpty(productid))
            {
                Debug.Log(string.Format("amount:{0},price:{1},productid:{2}", amount, price, productid));
                return;
            }
            string cheName = PlayerModelLocator.Singleton.character.name;
            // The SDK payment interface is used only when platformOpenLevel is set, the level
            // reaches it, and the level is not 0. With platformOpenLevel "30", level 35 sends
            // payInterface and level 20 sends payRequest; with "0", level 0 still falls to
            // payRequest. A non-numeric platformOpenLevel makes int.Parse throw a FormatException
            // before either call.
            if (AppManager.Instance.RemoteVersion.AppVersion.platformOpenLevel != null && playerlevel >= int.Parse(AppManager.Instance.RemoteVersion.AppVersion.platformOpenLevel) && playerlevel != 0)
            { 
                Debug.Log("platformOpenLevel " + AppManager.Instance.RemoteVersion.AppVersion.platformOpenLevel + "  playerLevel:" + playerlevel);
                // The argument list is the same as in the payRequest branch, but the call is named
                // payInterface and tagged "zgjdenmix".
                PlatformManager.Instance.PlatformSdkResponse.Call("payInterface", LoginController.Instance.UserId.ToString(), cheType, LoginController.Instance.SelectServer.serverid, remark, amount, price, productid,
                cheName, "zgjdenmix", "payInterface");

            }
            else
            {
                Debug.Log("platformOpenLevel " + AppManager.Instance.RemoteVersion.AppVersion.platformOpenLevel + "  playerLevel:" + playerlevel);
                PlatformManager.Instance.PlatformSdkResponse.Call("payRequest", LoginController.Instance.UserId.ToString(), cheType, LoginController.Instance.SelectServer.serverid, remark, amount, price, productid,
                cheName, "zgjden", "payRequest");
            }
        }
        public override void WebUrl(string urltype, string url)
        {
            base.WebUrl(urltype, url);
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
            // IsInitialized must be true before Login runs again, or Login would repeat initialize
            // instead of requesting a login.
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
            // Only the literal "fail" is treated as failure; every other message becomes the
            // token.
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
