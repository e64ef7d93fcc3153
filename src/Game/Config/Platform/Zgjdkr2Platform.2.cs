/*
 * Links BasePlatform to a native SDK reached through
 * PlatformManager.Instance.PlatformSdkResponse.Call, with payments tagged "zgjd_kr2". A login
 * first sends initialize; when the SDK answers with its start result, IsInitialized is set and
 * Login runs again to request an SDK login for the selected server. The login result, unless it is
 * "fail", becomes TokenString, which LoginToGameServer needs before it sends CG_PLAYER_LOGIN. All
 * overrides call their base method first, and SDK calls other than initialize require
 * IsInitialized and a selected server.
 */
using UnityEngine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.Message.ModelLocator;
namespace Assets.Scripts.Game.Config.Platform
{
    public class Zgjdkr2Platform : BasePlatform
    {
        public Zgjdkr2Platform() { }

        public override void Init()
        {
            // Result ids from the SDK are bound to the handlers below; StartResult and LoginResult
            // drive the login sequence, and billingResult only hides the waiting indicator.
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
            // Until the start result arrives, only initialize is sent, without checking for a
            // server; StartResult then calls Login again.
            if (!IsInitialized)
            {
                PlatformManager.Instance.PlatformSdkResponse.Call("initialize", AppManager.Instance.RemoteVersion.AppVersion.gameId, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.RemoteVersion.AppVersion.appFvalue, "initialize");
            }
            else
            {
                if (LoginController.Instance.SelectServer == null) return;
                // The old token is cleared first, so LoginToGameServer waits for the token of this
                // login and does not send a previous one.
                TokenString = string.Empty;
                PlatformManager.Instance.PlatformSdkResponse.Call("login", LoginController.Instance.SelectServer.serverid, 0, "login");
            }
        }

        public override void LoginOut()
        {
            base.LoginOut();
            // Without an initialized SDK and a selected server, logout is skipped without notice.
            if (!IsInitialized) return;
            if(LoginController.Instance.SelectServer==null) return;
            PlatformManager.Instance.PlatformSdkResponse.Call("logout", LoginController.Instance.UserId, LoginController.Instance.SelectServer.serverid, "logout");
        }

        public override void LoginToGameServer()
        {
            base.LoginToGameServer();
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
            // A null character would make the roleUUID and name reads below throw, so the request
            // stops here instead.
            if (LoginController.Instance.SelectServer == null || PlayerModelLocator.Singleton.character == null) return;
            string cheType = PlayerModelLocator.Singleton.character.roleUUID.ToString();
            
            // Empty or null amount, price or product id ends the request after logging all three.
            if (string.IsNullOrEmpty(amount) || string.IsNullOrEmpty(price) || string.IsNullOrEmpty(productid))
            {
               Debug.Log(string.Format("amount:{0},price:{1},productid:{2}", amount,price,productid));
               return;
            }
            string cheName = PlayerModelLocator.Singleton.character.name;
            PlatformManager.Instance.PlatformSdkResponse.Call("payRequest", LoginController.Instance.UserId.ToString(), cheType, LoginController.Instance.SelectServer.serverid, remark, amount, price, productid,
                cheName, "zgjd_kr2", "payRequest");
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
            // IsInitialized is set before Login is called so that Login requests a login rather
            // than a second initialize.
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
            // A message equal to "fail" is only logged; any other text is stored as the token
            // before ConncetServer(false) runs.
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
