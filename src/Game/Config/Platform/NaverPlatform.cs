/*
 * Adapter for the naver SDK type. Login shows the waiting indicator, then sends "initialize" or,
 * once StartResult has set IsInitialized and re-entered Login, sends "login" with the server id
 * and a 0 argument. A loginResult other than "fail" becomes the token and triggers
 * LoginController.ConncetServer, and LoginToGameServer later sends that token. Billing results
 * only hide the waiting indicator, and platform billing results are ignored, so this adapter never
 * sets platformPayResult.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Login;
using UnityEngine;

namespace Assets.Scripts.Game.Config.Platform
{
    public class NaverPlatform : BasePlatform
    {
        public NaverPlatform()
        {
        }

        /// <summary>
        /// Handlers are looked up by the callback names that SdkResponse.Message extracts; the
        /// empty ones accept and discard their messages.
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

            // ShowWaiting runs on every Login, including the re-entry from StartResult. In this
            // class only billingResult hides it.
            SceneManager.Instance.ShowWaiting(5);
            if (IsInitialized == false)
            {
                // Until startup is reported, only "initialize" is sent; StartResult then calls
                // Login again for the actual login.
                PlatformManager.Instance.PlatformSdkResponse.Call("initialize",
                AppManager.Instance.RemoteVersion.AppVersion.gameId, AppManager.Instance.AppSetting.AppVersion,
                    AppManager.Instance.RemoteVersion.AppVersion.appFvalue,
                    "initialize");
            }
            else
            {
                if (LoginController.Instance.SelectServer == null)
                {
                    return;
                }

                // The previous token is dropped so LoginToGameServer waits for the new one.
                TokenString = string.Empty;

                // This SDK's login takes an extra 0 between the server id and the trailing tag.
                PlatformManager.Instance.PlatformSdkResponse.Call("login", LoginController.Instance.SelectServer.serverid, 0,
                    "login");
            }
        }

        public override void LoginOut()
        {
            base.LoginOut();
            // Without startup or a chosen server, logout returns without contacting the SDK.
            if (IsInitialized == false)
            {
                return;
            }

            if (LoginController.Instance.SelectServer == null)
            {
                return;
            }

            PlatformManager.Instance.PlatformSdkResponse.Call("logout", LoginController.Instance.UserId,
                LoginController.Instance.SelectServer.serverid,
                "logout");
        }

        public override void LoginToGameServer()
        {
            base.LoginToGameServer();
            if (string.IsNullOrEmpty(TokenString))
            {
                return;
            }

            // Sends the SDK token as the third field; the first two strings are empty.
            PlayerCGMessage.CG_PLAYER_LOGIN(string.Empty, string.Empty, TokenString, true,
                AppManager.Instance.DeviceType, AppManager.Instance.DeviceModel, SystemInfo.operatingSystem,
                AppManager.Instance.DeviceID, AppManager.Instance.AppSetting.AppVersion,
                AppManager.Instance.AppSetting.Language.ToString());
        }

        public override void PlatformPay()
        {
            base.PlatformPay();
            if (IsInitialized == false)
            {
                return;
            }

            if (LoginController.Instance.SelectServer == null)
            {
                return;
            }

            PlatformManager.Instance.PlatformSdkResponse.Call("platformPay", LoginController.Instance.UserId, "1",
                LoginController.Instance.SelectServer.serverid, "123456", "pay");
        }

        public override void PayRequest(string amount, string price, string productid, string remark, string extraInfo = "")
        {
            base.PayRequest(amount, price, productid, remark, extraInfo);
            // Order of checks: initialized, server and character, then non-empty amount, price and
            // productid; any failure ends the call silently.
            if (IsInitialized == false)
            {
                return;
            }

            if (LoginController.Instance.SelectServer == null ||
                PlayerModelLocator.Singleton.character == null)
            {
                return;
            }

            string roleid = PlayerModelLocator.Singleton.character.roleUUID.ToString();

            if (string.IsNullOrEmpty(amount) || string.IsNullOrEmpty(price) || string.IsNullOrEmpty(productid))
            {
                // For example, amount "" logs "amount:,price:...,productid:..." and no request is
                // made.
                Debug.Log(string.Format("amount:{0},price:{1},productid:{2}", amount, price, productid));
                return;
            }

            string playerName = PlayerModelLocator.Singleton.character.name;
            // Same argument order as Caldador, but the channel tag is "zgjd_naver".
            PlatformManager.Instance.PlatformSdkResponse.Call("payRequest", LoginController.Instance.UserId.ToString(), roleid,
                LoginController.Instance.SelectServer.serverid, remark, amount, price, productid,playerName, "zgjd_naver", "payRequest");
        }

        public override void WebUrl(string urltype, string url)
        {
            base.WebUrl(urltype, url);
            if (IsInitialized == false)
            {
                return;
            }

            if (LoginController.Instance.SelectServer == null)
            {
                return;
            }

            // The caller's url is replaced by an empty string in the SDK call.
            PlatformManager.Instance.PlatformSdkResponse.Call("weburl", LoginController.Instance.UserId, urltype, string.Empty,
                LoginController.Instance.SelectServer.serverid);
        }

        public override void OpenUrl(string url)
        {
            base.OpenUrl(url);
        }

        private void StartResult(string msg)
        {
            // With the flag set first, the repeated Login goes to the "login" branch.
            IsInitialized = true;
            Login();
        }

        void billingResult(string msg)
        {
            // The billing message content is ignored; it only closes the waiting indicator.
            SceneManager.Instance.HideWaiting();
        }
        /// <summary>
        /// Registered but empty, so platformPayBalcResult and platformPayResult are left untouched
        /// by this adapter.
        /// </summary>
        void platformBillingResult(string msg)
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
            // Exact "fail" is only logged. Any other text, even empty, is stored as the token
            // before connecting.
            if (msg == "fail")
            {
                Debug.Log("平台登陆失败:" + msg);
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
    }
}
