/*
 * Connects the game's login, logout, payment and web-page requests to an Android SDK through
 * PlatformManager's PlatformSdkResponse, and turns the SDK's string replies into game actions.
 * Init binds each reply id to a private handler. Login runs in two passes: first it asks the SDK
 * to initialize, then StartResult sets IsInitialized and calls Login again, which asks the SDK to
 * log in. LoginResult stores the reply as TokenString and starts the server connection, and
 * LoginToGameServer sends that token in the player login message. Logout, payment and web-page
 * calls do nothing until IsInitialized is set and a server is selected.
 */
namespace Assets.Scripts.Game.Config.Platform
{
    using System;
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Login;
    using UnityEngine;

    public class TstorePlatform : BasePlatform
    {
        public TstorePlatform()
        {
        }

        /// <summary>
        /// Binds each SDK reply id to the handler that reads its string payload; the start and
        /// login replies must be bound here before Login is first called, or the two-pass login
        /// never reaches its second pass.
        /// </summary>
        public override void Init()
        {
            this.Register(PlatformConfig.ANDROID_MSG_STARTSRESULT, new Action<string>(this.StartResult));
            this.Register(PlatformConfig.ANDROID_MSG_LOGINRESULT, new Action<string>(this.LoginResult));
            this.Register(PlatformConfig.ANDROID_MSG_LOGOUTRESULT, new Action<string>(this.LogoutResult));
            this.Register(PlatformConfig.ANDROID_MSG_ADDROLERESULT, new Action<string>(this.AddRoleResult));
            this.Register(PlatformConfig.ANDROID_MSG_IOSPAYRESULT, new Action<string>(this.IosPayResult));
            this.Register(PlatformConfig.ANDROID_MSG_BILLINGRESULT, new Action<string>(this.billingResult));
            this.Register(PlatformConfig.ANDROID_MSG_PLATFORMBILLINGRESULT, new Action<string>(this.platformBillingResult));
        }

        /// <summary>
        /// Called twice in a normal start: while IsInitialized is false it only requests SDK
        /// initialization, and StartResult calls it again once the SDK has started. The waiting
        /// indicator is shown on both passes, and in this file only billingResult hides it.
        /// </summary>
        public override void Login()
        {
            base.Login();
            SceneManager.Instance.ShowWaiting(5f, null, string.Empty);
            if (!IsInitialized)
            {
                PlatformManager.Instance.PlatformSdkResponse.Call("initialize", new object[] { AppManager.Instance.RemoteVersion.AppVersion.gameId, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.RemoteVersion.AppVersion.appFvalue, "initialize" });
            }
            else
            {
                // Once initialized, a login request needs a selected server; without one the
                // method returns with no SDK call, after the waiting indicator has already been
                // shown.
                if (LoginController.Instance.SelectServer == null)
                {
                    return;
                }
                // Clearing the old token means LoginToGameServer returns early until LoginResult
                // stores a new one.
                this.TokenString = string.Empty;
                // The array holds the server id, a fixed 0 and the action name as its last
                // element.
                PlatformManager.Instance.PlatformSdkResponse.Call("login", new object[] { LoginController.Instance.SelectServer.serverid, 0, "login" });
            }
        }

        /// <summary>
        /// Without initialization or a selected server only the base logout runs.
        /// </summary>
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
            PlatformManager.Instance.PlatformSdkResponse.Call("logout", new object[] { LoginController.Instance.UserId, LoginController.Instance.SelectServer.serverid, "logout" });
        }

        /// <summary>
        /// Reads the token stored by LoginResult; an empty token, as after Login clears it or when
        /// the SDK replied with an empty string, means no login message is sent.
        /// </summary>
        public override void LoginToGameServer()
        {
            base.LoginToGameServer();
            if (string.IsNullOrEmpty(this.TokenString))
            {
                return;
            }
            PlayerCGMessage.CG_PLAYER_LOGIN(string.Empty, string.Empty, this.TokenString, true, AppManager.Instance.DeviceType, AppManager.Instance.DeviceModel, SystemInfo.operatingSystem, AppManager.Instance.DeviceID, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.AppSetting.Language.ToString());
        }

        /// <summary>
        /// Same guards as LoginOut; the request carries the user id, the server id and fixed string
        /// values.
        /// </summary>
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
            PlatformManager.Instance.PlatformSdkResponse.Call("platformPay", new object[] { LoginController.Instance.UserId, "1", LoginController.Instance.SelectServer.serverid, "123456", "pay" });
        }

        /// <summary>
        /// Requires initialization, a selected server and a loaded character, because the role id
        /// and name come from the character.
        /// </summary>
        public override void PayRequest(string amount, string price, string productid, string remark, string extraInfo = "")
        {
            base.PayRequest(amount, price, productid, remark, string.Empty);
            if (!IsInitialized)
            {
                return;
            }
            if ((LoginController.Instance.SelectServer == null) || (PlayerModelLocator.Singleton.character == null))
            {
                return;
            }
            string str = PlayerModelLocator.Singleton.character.roleUUID.ToString();
            // If amount, price or productid is null or empty, the three values are logged and
            // nothing is sent; for example amount "6", price "" and productid "p1" stops here.
            if (string.IsNullOrEmpty(amount) || (string.IsNullOrEmpty(price) || string.IsNullOrEmpty(productid)))
            {
                Debug.Log(string.Format("amount:{0},price:{1},productid:{2}", amount, price, productid));
            }
            else
            {
                string name = PlayerModelLocator.Singleton.character.name;
                // Payload order: user id, role id, server id, remark, amount, price, productid,
                // role name, a fixed string tag, then the action name.
                PlatformManager.Instance.PlatformSdkResponse.Call("payRequest", new object[] { LoginController.Instance.UserId.ToString(), str, LoginController.Instance.SelectServer.serverid, remark, amount, price, productid, name, "zgjd_tstore", "payRequest" });
            }
        }

        /// <summary>
        /// Same guards as LoginOut; the SDK receives the user id, urltype, an empty string and the
        /// server id, with no action name at the end.
        /// </summary>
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
            PlatformManager.Instance.PlatformSdkResponse.Call("weburl", new object[] { LoginController.Instance.UserId, urltype, string.Empty, LoginController.Instance.SelectServer.serverid });
        }

        /// <summary>
        /// The only handler in this file that hides the waiting indicator; the message content is
        /// not read.
        /// </summary>
        private void billingResult(string msg)
        {
            SceneManager.Instance.HideWaiting();
        }

        public override void OpenUrl(string url)
        {
            base.OpenUrl(url);
        }

        private void platformBillingResult(string msg)
        {
        }

        private void AddRoleResult(string msg)
        {
        }

        private void IosPayResult(string msg)
        {
        }

        /// <summary>
        /// Only the exact reply "fail" counts as failure and is just logged; any other reply, even
        /// an empty one, becomes the token before ConncetServer is called.
        /// </summary>
        private void LoginResult(string msg)
        {
            if (msg == "fail")
            {
                Debug.Log("平台登陆失败:" + msg);
            }
            else
            {
                this.TokenString = msg;
                LoginController.Instance.ConncetServer(false);
            }
        }

        private void LogoutResult(string msg)
        {
        }

        /// <summary>
        /// The reply content is ignored; setting IsInitialized before calling Login makes that
        /// second pass take the login branch instead of initializing again.
        /// </summary>
        private void StartResult(string msg)
        {
            IsInitialized = true;
            this.Login();
        }

        /// <summary>
        /// Showing the login view starts the platform login flow directly.
        /// </summary>
        public override void ShowLoginView()
        {
            base.ShowLoginView();
            this.Login();
        }

    }
}
