/*
 * Adapter for the vivo SDK type with chained startup. Login sends "initialize" until StartResult
 * sets IsInitialized and calls Login again, which then sends "login" for the selected server. A
 * loginResult other than "fail" becomes the token and connects, and LoginToGameServer later sends
 * it. The adapter also logs out on an account switch, calls exitConfirm on logout code 7002, and
 * on quit invokes gameExit, to which Init added a handler that sends "logoutsdk".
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
    /// Vivo adapter. It matches Zenvovex and also handles the account-switch message.
    /// </summary>
    public class VivoPlatform : BasePlatform
    {
        public VivoPlatform()
        {
        }

        public override void Init()
        {
            Register(PlatformConfig.ANDROID_MSG_STARTSRESULT, StartResult);
            Register(PlatformConfig.ANDROID_MSG_LOGINRESULT, LoginResult);
            Register(PlatformConfig.ANDROID_MSG_LOGOUTRESULT, LogoutResult);
            Register(PlatformConfig.ANDROID_MSG_ADDROLERESULT, AddRoleResult);
            Register(PlatformConfig.ANDROID_MSG_IOSPAYRESULT, IosPayResult);
			// Registered only in this adapter and routed to LoginOut.
			Register(PlatformConfig.ANDROID_MSG_SWITCHRESULT, switchResult);
            Register(PlatformConfig.ANDROID_MSG_BILLINGRESULT, billingResult);
            Register(PlatformConfig.ANDROID_MSG_PLATFORMBILLINGRESULT, platformBillingResult);
            Register(PlatformConfig.ANDROID_MSG_QUITRESUELT, quitResult);

            // When quitResult invokes gameExit, initSDKMsg runs along with any other handlers on
            // that list.
            gameExit.Add(initSDKMsg);
        }

        public override void ShowLoginView()
        {
            base.ShowLoginView();
            Login();
        }

        public override void Login()
        {
            base.Login();

            // Before startup only "initialize" is sent; StartResult triggers the real login
            // request.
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

                // Emptied so that LoginToGameServer waits for the new token.
                TokenString = string.Empty;

                PlatformManager.Instance.PlatformSdkResponse.Call("login", LoginController.Instance.SelectServer.serverid,  "login");
            }
        }

        public override void LoginOut()
        {
            base.LoginOut();
			// SelectServer is null-checked, since no server may be selected yet.
			if (IsInitialized && LoginController.Instance.SelectServer != null) 
			{
				PlatformManager.Instance.PlatformSdkResponse.Call ("logout", LoginController.Instance.UserId,
					LoginController.Instance.SelectServer.serverid,
					"logout");
			}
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

            // The user id and server id go out with fixed literals in the other positions.
            PlatformManager.Instance.PlatformSdkResponse.Call("platformPay", LoginController.Instance.UserId, "1",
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

            string roleid = PlayerModelLocator.Singleton.character.roleUUID.ToString();

            if (string.IsNullOrEmpty(amount) || string.IsNullOrEmpty(price) || string.IsNullOrEmpty(productid))
            {
                Debug.Log(string.Format("amount:{0},price:{1},productid:{2}", amount, price, productid));
                return;
            }
            
            string playerName = PlayerModelLocator.Singleton.character.name;
            // The level is read as a role property and sent as text after the player name,
            // followed by the caller's extraInfo.
            string level = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_LEVEL).ToString();
            PlatformManager.Instance.PlatformSdkResponse.Call("payRequest", LoginController.Instance.UserId.ToString(), roleid,
                LoginController.Instance.SelectServer.serverid, remark, amount, price, productid, playerName, level,extraInfo);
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

            // The caller's url is not sent; an empty string fills its slot.
            PlatformManager.Instance.PlatformSdkResponse.Call("weburl", LoginController.Instance.UserId, urltype, string.Empty,
                LoginController.Instance.SelectServer.serverid);
        }

		/// <summary>
		/// Only the base behaviour runs; no SDK call is made here.
		/// </summary>
		public override void CheckPayState (int paytype, uint orderNo)
		{
			base.CheckPayState (paytype, orderNo);
		}

        public override void OpenUrl(string url)
        {
            base.OpenUrl(url);
		  
        }

        private void StartResult(string msg)
        {
            // Setting the flag first lets the repeated Login take the "login" branch.
            IsInitialized = true;
            Login();
        }

        void billingResult(string msg)
        {
            MsgCode kmsg = MsgCode.None;
            try
            {
                // Numeric text parses to that code; a non-member name, an empty string or null
                // throws and becomes PayFail.
                kmsg = (MsgCode)Enum.Parse(typeof(MsgCode), msg, false);
            }
            catch
            {
                kmsg = MsgCode.PayFail;
            }

            int code = (int)kmsg;
            // Only 6099, 6000 and 6001 are logged without a failure. Example: "6000" is just
            // logged, while "6050" and a PayFail fallback whose value is none of the three go to
            // PayController.PayFailure.
            if (code == 6099 || code == 6000||code == 6001)
            {
                Debug.Log("code:" + code);
            }
            else
            {
                PayController.PayFailure(kmsg);
            }
        }
      
		private void switchResult(string msg)
		{
			// An account switch reuses LoginOut, which does nothing before startup or without a
			// selected server.
			LoginOut();
		}
        void platformBillingResult(string msg)
        {
            // Sets the arrival flag first. Only the exact text "true" counts as success.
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
            MsgCode kmsg = MsgCode.None;
            try
            {
                // Parsed like billing messages, with PayFail as the fallback for text that does
                // not parse.
                kmsg = (MsgCode)Enum.Parse(typeof(MsgCode), msg, false);
            }
            catch
            {
                kmsg = MsgCode.PayFail;
            }
            int code = (int)kmsg;
            
            // Only code 7002 calls exitConfirm. Any other message, such as "7001" or unparseable
            // text, is just logged.
            if (code == 7002)
            {
                exitConfirm();
            }
            Debug.Log("logoutResult msg:" + msg);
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
		void quitResult(string msg)
		{
			// Runs every handler added to gameExit, including initSDKMsg from Init.
			gameExit.Invoke ();
		}

        private void initSDKMsg()
        {
            // Reached through gameExit; tells the SDK to log out.
            PlatformManager.Instance.PlatformSdkResponse.Call("logoutsdk");
        }
    }
}
