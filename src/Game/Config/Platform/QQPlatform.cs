/*
 * Adapter for the qq SDK type, with a choice of login channels. Login never sends "initialize":
 * StartResult only sets IsInitialized, and a login attempted before that is dropped. LoginByType
 * shows the waiting indicator and maps a QQLoginType value to one of three SDK login methods. A
 * "fail" LoginResult or any billingResult hides the indicator, while a successful LoginResult
 * stores the token and connects. The pay paths need IsInitialized, a selected server and a loaded
 * character.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Login;
using UnityEngine;
using Logger = Assets.Scripts.Core.Utils.Logger;

namespace Assets.Scripts.Game.Config.Platform
{
    public class QQPlatform : BasePlatform
    {
        /// <summary>
        /// Values used as the int argument of LoginByType.
        /// </summary>
        public enum QQLoginType
        {
            ALL = 0,
            QQ = 1,
            WEIXIN = 2
        }

        public QQPlatform()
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
        }

        public override void ShowLoginView()
        {
            base.ShowLoginView();
            Login();
        }

        public override void Login()
        {
            base.Login();
            Logger.Log("Login:" + IsInitialized);

            // A plain login always requests the ALL channel.
            LoginByType((int) QQLoginType.ALL);
        }

        public override void LoginByType(int type)
        {
            base.LoginByType(type);
            Logger.Log("LoginByType:" + IsInitialized + " type:" + type);
            // When not initialized, the call does nothing and nothing retries it, because
            // StartResult does not call Login.
            if (IsInitialized)
            {
                if (LoginController.Instance.SelectServer == null)
                {
                    return;
                }

                // Shown only once a request will really be sent; LoginResult hides it only on
                // "fail".
                SceneManager.Instance.ShowWaiting(5);

                TokenString = string.Empty;

                // Mapping: 0 sends "login", 1 sends "login_qq", 2 sends "login_weixin". Any other
                // value, such as 5, falls back to "login". Each call passes the server id and 0.
                if (type == (int) QQLoginType.ALL)
                {
                    PlatformManager.Instance.PlatformSdkResponse.Call("login", LoginController.Instance.SelectServer.serverid, 0,
                        "login");
                }
                else if (type == (int)QQLoginType.QQ)
                {
                    PlatformManager.Instance.PlatformSdkResponse.Call("login_qq", LoginController.Instance.SelectServer.serverid, 0,
                        "login_qq");
                }
                else if (type == (int)QQLoginType.WEIXIN)
                {
                    PlatformManager.Instance.PlatformSdkResponse.Call("login_weixin", LoginController.Instance.SelectServer.serverid, 0,
                        "login_weixin");
                }
                else
                {
                    PlatformManager.Instance.PlatformSdkResponse.Call("login", LoginController.Instance.SelectServer.serverid, 0,
                        "login");
                }
            }
            else
            {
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

            // Unlike most adapters, the user id is converted to a string before it is sent.
            PlatformManager.Instance.PlatformSdkResponse.Call("logout", LoginController.Instance.UserId.ToString(),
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

            PlayerCGMessage.CG_PLAYER_LOGIN(string.Empty, string.Empty, TokenString, true,
                AppManager.Instance.DeviceType, AppManager.Instance.DeviceModel, SystemInfo.operatingSystem,
                AppManager.Instance.DeviceID, AppManager.Instance.AppSetting.AppVersion,
                AppManager.Instance.AppSetting.Language.ToString());
        }

        public override void IosPay()
        {
            base.IosPay();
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
            float a = 0.99f;
            int b = 1;
            string orderid = "xxx";
            int c = 100;
            int d = 100;
            int e = 100;
            string f = "google";

            // Only the user id, role id and server id vary. Every other argument is a literal
            // fixed in this method, and the call ends with the "iospay" tag.
            PlatformManager.Instance.PlatformSdkResponse.Call("iospay", LoginController.Instance.UserId.ToString(), roleid,
                "cny", a.ToString(), b.ToString(),
                orderid,
                c.ToString(), d.ToString(), e.ToString(), f, LoginController.Instance.SelectServer.serverid,
                "iospay");
        }

        public override void Pay()
        {
            base.Pay();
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
            // Pay uses the remote gameId as its product id.
            string productid = AppManager.Instance.RemoteVersion.AppVersion.gameId;

            PlatformManager.Instance.PlatformSdkResponse.Call("pay", LoginController.Instance.UserId.ToString(), roleid,
                LoginController.Instance.SelectServer.serverid, productid,
                "pay");
        }

        public override void PayRequest(string amount, string price, string productid, string remark,
            string extraInfo = "")
        {
            // The base receives an empty string, not extraInfo, and extraInfo is not sent to the
            // SDK either.
            base.PayRequest(amount, price, productid, remark, string.Empty);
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
            Debug.Log("roleid:" + roleid);
            Debug.Log("UserId:" + LoginController.Instance.UserId);
            // Example: price null logs "amount:...,price:,productid:..." and no request is sent.
            if (string.IsNullOrEmpty(amount) || string.IsNullOrEmpty(price) || string.IsNullOrEmpty(productid))
            {
                Debug.Log(string.Format("amount:{0},price:{1},productid:{2}", amount, price, productid));
                return;
            }


            // There is no player name or channel tag here, and the call ends with "pay" rather
            // than "payRequest".
            PlatformManager.Instance.PlatformSdkResponse.Call("payRequest", LoginController.Instance.UserId.ToString(),
                roleid,
                LoginController.Instance.SelectServer.serverid, remark, amount, price, productid,
                "pay");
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

            // The caller's url is forwarded here, between urltype and the server id.
            PlatformManager.Instance.PlatformSdkResponse.Call("weburl", LoginController.Instance.UserId.ToString(), urltype,
                url,
                LoginController.Instance.SelectServer.serverid);
        }

        public override void OpenUrl(string url)
        {
            base.OpenUrl(url);
            // Opening a URL is delegated to the native side.
            PlatformManager.Instance.PlatformSdkResponse.Call("openUrl", url);
        }

        private void StartResult(string msg)
        {
            Logger.Log("StartResult:" + msg);
            // Only the flag is set; a login must be requested again afterwards.
            IsInitialized = true;
        }

        void billingResult(string msg)
        {
            // Any billing answer just closes the waiting indicator.
            SceneManager.Instance.HideWaiting();
        }

        private void IosPayResult(string msg)
        {
        }

        private void LogoutResult(string msg)
        {
        }

        private void LoginResult(string msg)
        {
            Logger.Log("LoginResult:" + msg);
            // Exact "fail" hides the waiting indicator. Any other text becomes the token and
            // starts the server connection, leaving the indicator as it is.
            if (msg == "fail")
            {
                SceneManager.Instance.HideWaiting();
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
