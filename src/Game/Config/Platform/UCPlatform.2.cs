/*
 * Connects the game's login, logout, quit, role-report and payment requests to an Android SDK
 * through PlatformManager's PlatformSdkResponse, and handles the SDK's string replies. Init binds
 * each reply id to a private handler. Login first requests SDK initialization; StartResult sets
 * IsInitialized and calls Login again, which then requests the SDK login. LoginResult parses the
 * comma-separated reply into a user name, a password and a JSON extraInfo holding zgId and token.
 * LoginToGameServer later sends these in the V2 player login message, so the fields carry the
 * login data from the reply to the server login.
 */
namespace Assets.Scripts.Game.Config.Platform
{
    using System;
    using System.Collections.Generic;
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.Utils.Text;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Login;
    using UnityEngine;

    public class UCPlatform : BasePlatform
    {
        /// <summary>
        /// JSON text built by LoginResult from zgid and token; Login does not clear it, so it keeps
        /// the value from the last seven-field reply.
        /// </summary>
        private string extraInfo = string.Empty;
        /// <summary>
        /// userName and password are cleared by each Login call and set only by a seven-field login
        /// reply; LoginToGameServer needs both.
        /// </summary>
        private string password = string.Empty;
        private string token = string.Empty;
        private string userName = string.Empty;
        private string zgid = string.Empty;

        public UCPlatform()
        {
        }

        public override void Init()
        {
            this.Register(PlatformConfig.ANDROID_MSG_STARTSRESULT, new Action<string>(this.StartResult));
            this.Register(PlatformConfig.ANDROID_MSG_LOGINRESULT, new Action<string>(this.LoginResult));
            this.Register(PlatformConfig.ANDROID_MSG_LOGOUTRESULT, new Action<string>(this.LogoutResult));
            this.Register(PlatformConfig.ANDROID_MSG_ADDROLERESULT, new Action<string>(this.AddRoleResult));
            this.Register(PlatformConfig.ANDROID_MSG_IOSPAYRESULT, new Action<string>(this.IosPayResult));
            this.Register(PlatformConfig.ANDROID_MSG_BILLINGRESULT, new Action<string>(this.billingResult));
            this.Register(PlatformConfig.ANDROID_MSG_QUITRESUELT, new Action<string>(this.quitResult));
        }

        public override void Login()
        {
            base.Login();
            // Clearing the credentials first makes LoginToGameServer return early until a new
            // login reply fills them.
            this.userName = string.Empty;
            this.password = string.Empty;
            SceneManager.Instance.ShowWaiting(10f, null, string.Empty);
            // First pass requests initialization; StartResult later calls Login again so that the
            // else branch sends the login request.
            if (!IsInitialized)
            {
                PlatformManager.Instance.PlatformSdkResponse.Call("initialize", new object[] { AppManager.Instance.RemoteVersion.AppVersion.gameId, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.RemoteVersion.AppVersion.appFvalue, "initialize" });
            }
            else
            {
                // Without a selected server no SDK call is made, after the waiting indicator has
                // already been shown.
                if (LoginController.Instance.SelectServer == null)
                {
                    return;
                }
                // The SDK login array holds the server id, a fixed 0 and the action name.
                this.TokenString = string.Empty;
                PlatformManager.Instance.PlatformSdkResponse.Call("login", new object[] { LoginController.Instance.SelectServer.serverid, 0, "login" });
            }
        }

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
        /// Asks the SDK to quit with an empty argument array; a quit reply is handled by
        /// quitResult, which exits only on "exit".
        /// </summary>
        public override void QuitGame()
        {
            base.QuitGame();
            if (!IsInitialized)
            {
                return;
            }
            if (LoginController.Instance.SelectServer == null)
            {
                return;
            }
            PlatformManager.Instance.PlatformSdkResponse.Call("quitGame", new object[0]);
        }

        public override void LoginToGameServer()
        {
            base.LoginToGameServer();
            // Both credentials must be non-empty; extraInfo is not checked here and is sent as it
            // stands.
            if (string.IsNullOrEmpty(this.userName) || string.IsNullOrEmpty(this.password))
            {
                return;
            }
            PlayerCGMessage.CG_PLAYER_LOGIN_V2(this.userName, this.password, string.Empty, false, AppManager.Instance.DeviceType, AppManager.Instance.DeviceModel, SystemInfo.operatingSystem, AppManager.Instance.DeviceID, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.AppSetting.Language.ToString(), this.extraInfo);
        }

        /// <summary>
        /// Reports the current character to the SDK; the grade comes from player property 408, and
        /// the createTime slot is filled from the character's loginTime.
        /// </summary>
        public override void SubmitRoleInfo()
        {
            base.SubmitRoleInfo();
            if (PlayerModelLocator.Singleton.character == null)
            {
                return;
            }
            string roleId = PlayerModelLocator.Singleton.character.roleUUID.ToString();
            string grade = PlayerModelLocator.Singleton.GetProperty(408).ToString();
            string roleName = PlayerModelLocator.Singleton.character.name.ToString();
            string createTime = PlayerModelLocator.Singleton.character.loginTime.ToString();
            // Payload order: role id, role name, grade, server id, server name, time value, then
            // the action name.
            PlatformManager.Instance.PlatformSdkResponse.Call("submitRoleInfo", new object[] { roleId, roleName, grade, LoginController.Instance.SelectServer.serverid, LoginController.Instance.SelectServer.serverName, createTime, "SubmitRoleInfo" });
        }

        /// <summary>
        /// Requires initialization, a selected server and a loaded character, since the role id
        /// comes from the character.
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
            // nothing is sent.
            if (string.IsNullOrEmpty(amount) || (string.IsNullOrEmpty(price) || string.IsNullOrEmpty(productid)))
            {
                Debug.Log(string.Format("amount:{0},price:{1},productid:{2}", amount, price, productid));
            }
            else
            {
                // extraInfo here is the method's parameter, which hides the field of the same
                // name, so the caller's value is sent rather than the login JSON; this array has
                // no action name at the end.
                PlatformManager.Instance.PlatformSdkResponse.Call("payRequest", new object[] { LoginController.Instance.UserId.ToString(), str, LoginController.Instance.SelectServer.serverid, remark, amount, price, productid, extraInfo });
            }
        }

        /// <summary>
        /// Hides the waiting indicator shown by Login; the message content is not read.
        /// </summary>
        private void billingResult(string msg)
        {
            SceneManager.Instance.HideWaiting();
        }

        private void IosPayResult(string msg)
        {
        }

        private void LoginResult(string msg)
        {
            // Only the exact reply "fail" is treated as failure and just logged.
            if (msg == "fail")
            {
                Debug.Log("平台登陆失败:" + msg);
            }
            else
            {
                // Splitting "a,b,u,p,c,z,t" gives seven parts, so userName is "u", password "p",
                // zgid "z" and token "t"; parts 0, 1 and 4 are not kept. Any other count, such as
                // six or eight parts, leaves the credentials empty as Login left them.
                string[] strArray = msg.Split(new char[] { ',' });
                if (strArray.Length == 7)
                {
                    this.userName = strArray[2];
                    this.password = strArray[3];
                    this.zgid = strArray[5];
                    this.token = strArray[6];
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    dictionary.Add("zgId", this.zgid);
                    dictionary.Add("token", this.token);
                    // extraInfo becomes a JSON object with the keys zgId and token, for example
                    // zgId "z" and token "t" from the reply above.
                    this.extraInfo = Json.Serialize(dictionary);
                }
                // ConncetServer runs whether or not the reply had seven parts.
                LoginController.Instance.ConncetServer(false);
            }
        }

        private void quitResult(string obj)
        {
            // Only the exact reply "exit" quits the application; any other reply is ignored.
            if (obj == "exit")
            {
                Application.Quit();
            }
        }

        private void AddRoleResult(string msg)
        {
        }

        private void LogoutResult(string msg)
        {
        }

        private void StartResult(string msg)
        {
            // The reply content is ignored; setting IsInitialized before calling Login sends the
            // second pass to the login branch.
            IsInitialized = true;
            this.Login();
        }

        public override void ShowLoginView()
        {
            // Showing the login view starts the platform login flow directly.
            base.ShowLoginView();
            this.Login();
        }
    }
}
