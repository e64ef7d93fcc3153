/*
 * Adapter for the zgjdkr2 SDK type. Login follows the chained pattern: "initialize" first, then
 * "login" once StartResult has set IsInitialized and re-entered Login. Its SDK calls differ from
 * the other adapters: logout, platform pay and pay requests carry no user id. Every billing result
 * is reported as a failure. Platform billing succeeds only on "rechargeSuccess", logout code 7002
 * calls exitConfirm, and a quit message sends "kruseko_quit" to the SDK.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Login;
using UnityEngine;

namespace Assets.Scripts.Game.Config.Platform
{
    public class Zgjdkr2Platform : BasePlatform
    {
        public Zgjdkr2Platform()
        {
        }

        public override void Init()
        {
            Register(PlatformConfig.ANDROID_MSG_STARTSRESULT, StartResult);
            Register(PlatformConfig.ANDROID_MSG_LOGINRESULT, LoginResult);
            Register(PlatformConfig.ANDROID_MSG_LOGOUTRESULT, LogoutResult);
            Register(PlatformConfig.ANDROID_MSG_ADDROLERESULT, AddRoleResult);
            Register(PlatformConfig.ANDROID_MSG_IOSPAYRESULT, IosPayResult);
            Register(PlatformConfig.ANDROID_MSG_BILLINGRESULT, billingResult);
            Register(PlatformConfig.ANDROID_MSG_PLATFORMBILLINGRESULT, platformBillingResult);
			// The quit message sends a native quit call directly, with no gameExit list involved.
			Register(PlatformConfig.ANDROID_MSG_QUITRESUELT, quitResult);
        }

        public override void ShowLoginView()
        {
            base.ShowLoginView();
            Login();
        }

        public override void Login()
        {
            base.Login();
            // Before startup only "initialize" is sent; StartResult then repeats Login.
            if (IsInitialized == false)
            {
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

                // The token is cleared so that only the coming loginResult can supply one.
                TokenString = string.Empty;
                PlatformManager.Instance.PlatformSdkResponse.Call("login", LoginController.Instance.SelectServer.serverid, "login");
            }
        }

        public override void LoginOut()
        {
            base.LoginOut();
            if (IsInitialized == false)
            {
                return;
            }

            if (LoginController.Instance.SelectServer == null)
            {
                return;
            }

            // Only the server id and the "logout" tag are sent; no user id.
            PlatformManager.Instance.PlatformSdkResponse.Call("logout",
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

            Message.Message.PlayerCGMessage.CG_PLAYER_LOGIN(string.Empty, string.Empty, TokenString, true,
                AppManager.Instance.DeviceType, AppManager.Instance.DeviceModel, SystemInfo.operatingSystem,
                AppManager.Instance.DeviceID, AppManager.Instance.AppSetting.AppVersion,
                AppManager.Instance.AppSetting.Language.ToString());
        }


        #region Pay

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

            // Sends the server id and literals only, with no user id.
            PlatformManager.Instance.PlatformSdkResponse.Call("platformPay",
                LoginController.Instance.SelectServer.serverid, "123456", "pay");
        }

        public override void PayRequest(string amount, string price, string productid, string remark, string extraInfo = "")
        {
            base.PayRequest(amount, price, productid, remark, extraInfo);
            if (IsInitialized == false)
            {
                return;
            }

            if (LoginController.Instance.SelectServer == null ||
                PlayerModelLocator.Singleton.character == null)
            {
                return;
            }

            // The role id is taken before the amount checks and becomes the first SDK argument.
            string roleid = PlayerModelLocator.Singleton.character.roleUUID.ToString();
            if (string.IsNullOrEmpty(amount) || string.IsNullOrEmpty(price) || string.IsNullOrEmpty(productid))
            {
                Debug.Log(string.Format("amount:{0},price:{1},productid:{2}", amount, price, productid));
                return;
            }
            
            string playerName = PlayerModelLocator.Singleton.character.name;
            string level = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_LEVEL).ToString();
            // Argument order: role id, server id, remark, amount, price, productid, player name,
            // level. There is no user id or trailing tag.
            PlatformManager.Instance.PlatformSdkResponse.Call("payRequest",roleid,
                LoginController.Instance.SelectServer.serverid, remark, amount, price, productid,playerName,level);
        }

        #endregion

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

            PlatformManager.Instance.PlatformSdkResponse.Call("weburl", LoginController.Instance.UserId, urltype, string.Empty,
                LoginController.Instance.SelectServer.serverid);
        }

        public override void OpenUrl(string url)
        {
            base.OpenUrl (url);
        }

		void quitResult(string msg)
		{
			// Forwards the quit to the SDK as "kruseko_quit".
			PlatformManager.Instance.PlatformSdkResponse.Call("kruseko_quit");
		}

        private void StartResult(string msg)
        {
            // Flag first, so the repeated Login sends "login".
            IsInitialized = true;
            Login();
        }
        void platformBillingResult(string msg)
        {
            platformPayBalcResult = true;
            Debug.Log("aaa");
            // Success requires the exact text "rechargeSuccess"; "true" counts as failure here.
            if (msg == "rechargeSuccess")
            {
                platformPayResult = true;
            }
            else
            {
                platformPayResult = false;
            }
        }

        void billingResult(string msg)
        {
            MsgCode kmsg = MsgCode.None;
            try
            {
                // Numeric strings parse to their code. Non-member names, an empty string or null
                // become PayFail.
                kmsg = (MsgCode)Enum.Parse(typeof(MsgCode), msg, false);
            }
            catch
            {
                kmsg = MsgCode.PayFail;
            }

            // Every billing answer, whatever its code, is passed to PayController.PayFailure.
            PayController.PayFailure(kmsg);
        }
        private void IosPayResult(string msg)
        {
        }

        private void LogoutResult(string msg)
        {
            MsgCode kmsg = MsgCode.None;
            try
            {
                // Parsed like billing answers, with PayFail as the fallback.
                kmsg = (MsgCode)Enum.Parse(typeof(MsgCode), msg, false);
            }
            catch
            {
                kmsg = MsgCode.PayFail;
            }
            int code = (int)kmsg;
            // Only code 7002 calls exitConfirm; every message is logged.
            if (code == 7002)
            {
                UnityEngine.Debug.Log("===============onlogout====true");
                exitConfirm();
            }
            Debug.Log("logoutResult msg:" + msg);
        }

        private void LoginResult(string msg)
        {
            Debug.Log("LoginResult:" + msg);
            // TokenString is assigned before the check, so after a "fail" answer it holds "fail"
            // rather than the empty value Login set.
            TokenString = msg;
            if (msg == "fail")
            {
                Debug.Log("平台登陆失败:" + msg);
            }
            else
            {
                LoginController.Instance.ConncetServer();
            }
        }

        private void AddRoleResult(string msg)
        {
        }
    }
}
