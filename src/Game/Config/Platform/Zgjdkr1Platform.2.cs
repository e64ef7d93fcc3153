/*
 * Routes the BasePlatform login, logout, payment and web calls to a native SDK via
 * PlatformManager.Instance.PlatformSdkResponse.Call, with payments tagged "zgjd_kr1". Login runs
 * twice: the first call sends initialize, the start-result handler marks IsInitialized and calls
 * Login again, and that second pass asks the SDK to log in to the selected server. LoginResult
 * stores the returned token in TokenString, which LoginToGameServer needs before it sends
 * CG_PLAYER_LOGIN. Each override calls its base method first, and every SDK call except initialize
 * needs IsInitialized and a selected server.
 */
using UnityEngine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.Message.ModelLocator;
namespace Assets.Scripts.Game.Config.Platform
{
    public class Zgjdkr1Platform : BasePlatform
    {
        public Zgjdkr1Platform()
        {
        }

        public override void Init()
        {
            // Each native result id is routed to a handler below; four of the seven handlers have
            // empty bodies.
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
            // Before initialization, no server check is made and only initialize is sent;
            // StartResult brings control back here for the login branch.
            if (!IsInitialized)
            {
                PlatformManager.Instance.PlatformSdkResponse.Call("initialize", AppManager.Instance.RemoteVersion.AppVersion.gameId, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.RemoteVersion.AppVersion.appFvalue, "initialize");
            }
            else
            {
                if (LoginController.Instance.SelectServer == null) return;
                // Emptying TokenString here keeps LoginToGameServer from using an earlier token
                // until LoginResult delivers a new one.
                TokenString = string.Empty;
                PlatformManager.Instance.PlatformSdkResponse.Call("login", LoginController.Instance.SelectServer.serverid, 0, "login");
            }
        }

        public override void LoginOut()
        {
            base.LoginOut();
            if (!IsInitialized) return;
            if(LoginController.Instance.SelectServer==null) return;
            PlatformManager.Instance.PlatformSdkResponse.Call("logout", LoginController.Instance.UserId, LoginController.Instance.SelectServer.serverid, "logout");
        }

        public override void LoginToGameServer()
        {
            base.LoginToGameServer();
            // Without a stored token the method returns, so the game-server login waits for a
            // successful LoginResult.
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
            // Both the selected server and the character are needed: serverid, roleUUID and name
            // are all read below.
            if (LoginController.Instance.SelectServer == null || PlayerModelLocator.Singleton.character == null) return;
            string cheType = PlayerModelLocator.Singleton.character.roleUUID.ToString();
            
            // The order is rejected if the amount, price or product id is null or empty; the three
            // values are logged for diagnosis.
            if (string.IsNullOrEmpty(amount) || string.IsNullOrEmpty(price) || string.IsNullOrEmpty(productid))
            {
               Debug.Log(string.Format("amount:{0},price:{1},productid:{2}", amount,price,productid));
               return;
            }
            string cheName = PlayerModelLocator.Singleton.character.name;
            PlatformManager.Instance.PlatformSdkResponse.Call("payRequest", LoginController.Instance.UserId.ToString(), cheType, LoginController.Instance.SelectServer.serverid, remark, amount, price, productid,
                cheName, "zgjd_kr1", "payRequest");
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
            // Setting the flag before calling Login sends Login to its login branch; any message
            // content counts as a successful start.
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
            // Only the exact string "fail" stops here; anything else, even an empty string, is
            // saved as the token before ConncetServer(false) is called.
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
