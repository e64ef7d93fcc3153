/*
 * Sends the same SDK commands with the same arguments as the Android Caldador adapter and handles
 * the same callbacks, but login is a single step. Login clears the token and requests "login" for
 * the selected server. The loginResult callback then stores the token and triggers
 * LoginController.ConncetServer, and LoginToGameServer sends it to the game server. Pay, logout
 * and web calls check IsInitialized, so their behaviour depends on the value PlatformManager
 * leaves in that flag after Init.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Login;
using UnityEngine;

namespace Assets.Scripts.Game.Config.Platform
{
    /// <summary>
    /// iOS Caldador adapter. It is marked initialized in Init, so it never sends initialize and
    /// logs in straight away.
    /// </summary>
    public class CaldadorPlatformIos : BasePlatform
    {
        public CaldadorPlatformIos()
        {
        }

        /// <summary>
        /// Handlers are keyed by the names the native side puts before the colon in
        /// SdkResponse.Message; empty handlers swallow their message.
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

            // This value lasts only until PlatformManager.CurPlatform, right after Init returns,
            // assigns GetInitializedMessage to IsInitialized.
            IsInitialized = true;
        }

        public override void ShowLoginView()
        {
            base.ShowLoginView();
            Login();
        }

        public override void Login()
        {
            base.Login();

            {
                // Login has no IsInitialized test; the selected server is its only precondition,
                // and without one nothing is sent.
                if (LoginController.Instance.SelectServer == null)
                {
                    return;
                }

                // Emptied so that LoginToGameServer does nothing until the new login answer
                // arrives.
                TokenString = string.Empty;

                PlatformManager.Instance.PlatformSdkResponse.Call("login", LoginController.Instance.SelectServer.serverid, "login");
            }
        }

        public override void LoginOut()
        {
            base.LoginOut();
            // Logout reaches the SDK only when the flag is set and a server is chosen; otherwise
            // it returns silently.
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

            // The token is the only login credential passed; both leading string fields are empty.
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
            // Initialized, server and character checks come first, then the amount, price and
            // productid checks; each failure returns without calling the SDK.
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
                // Example: an empty productid with amount "6" and price "0.99" logs
                // "amount:6,price:0.99,productid:" and stops.
                Debug.Log(string.Format("amount:{0},price:{1},productid:{2}", amount, price, productid));
                return;
            }

            string playerName = PlayerModelLocator.Singleton.character.name;
            // The channel tag "caldador" goes out just before the trailing "payRequest".
            PlatformManager.Instance.PlatformSdkResponse.Call("payRequest", LoginController.Instance.UserId.ToString(), roleid,
                LoginController.Instance.SelectServer.serverid, remark, amount, price, productid, playerName, "caldador", "payRequest");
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

            // The url argument is not forwarded; an empty string takes its place.
            PlatformManager.Instance.PlatformSdkResponse.Call("weburl", LoginController.Instance.UserId, urltype, string.Empty,
                LoginController.Instance.SelectServer.serverid);
        }

        public override void OpenUrl(string url)
        {
            base.OpenUrl(url);
        }

        private void StartResult(string msg)
        {
            // If a startsResult does arrive, the flag is set and Login sends a second "login"
            // request.
            IsInitialized = true;
            Login();
        }

        void billingResult(string msg)
        {
            MsgCode kmsg = MsgCode.None;
            try
            {
                // Numeric text parses to that code even without a matching member. Non-member
                // names, an empty string or null throw and fall back to PayFail.
                kmsg = (MsgCode)Enum.Parse(typeof(MsgCode), msg, false);
            }
            catch
            {
                kmsg = MsgCode.PayFail;
            }

            // Same range filter as the Android Caldador adapter: codes from 5001 to 6999 other
            // than 6099 do not report a failure.
            int code = (int)kmsg;
            if (code > 5000 && code != 6099 && code < 7000)
            {
                Debug.Log("code:" + code);
                return;
            }
            PayController.PayFailure(kmsg);
        }
        void platformBillingResult(string msg)
        {
            // Sets the arrival flag first. Only the exact text "true" marks success, and any other
            // text marks failure.
            platformPayBalcResult=true;
            if (msg == "true")
            {
                platformPayResult = true;
            }
            else
            {
                platformPayResult = false;
            }
        }

        private void IosPayResult(string msg)
        {
        }

        private void LogoutResult(string msg)
        {
        }

        private void LoginResult(string msg)
        {
            // "fail" is logged and nothing else happens. Every other message, including an empty
            // one, is taken as the token and starts the server connection.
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
