/*
 * Drives an SDK-based login and payment flow by calling named methods on PlatformManager's SDK
 * bridge and handling the result messages registered in Init. Login first initializes the SDK; the
 * start result marks it initialized and calls Login again, which then requests the SDK login for
 * the selected server. The login result stores the username, password and an extraInfo JSON of
 * zgId and token, then connects. LoginToGameServer sends the V2 login message only when all three
 * are set. Payment, logout and quit calls are skipped until the SDK is initialized and a server is
 * selected.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Config.Platform
{
    /// <summary>
    /// 华为平台
    /// </summary>
    public class HuaWeiPlatform : BasePlatform
    {
        /// <summary>
        /// Credentials filled by LoginResult. Login clears userName and password, so
        /// LoginToGameServer sends nothing until a new SDK login reply fills them.
        /// </summary>
        private string userName = string.Empty;
        private string password = string.Empty;
        private string zgid = string.Empty;
        private string token = string.Empty;
        /// <summary>
        /// JSON object with zgId and token keys, built from the SDK login reply. Login does not
        /// clear it.
        /// </summary>
        private string extraInfo = string.Empty;
        #region 基础接口

        /// <summary>
        /// Maps each SDK message name to its handler, so that the start, login, billing and
        /// account-switch results reach the methods below.
        /// </summary>
        public override void Init()
        {
            Register(PlatformConfig.ANDROID_MSG_STARTSRESULT, StartResult);
            Register(PlatformConfig.ANDROID_MSG_LOGINRESULT, LoginResult);
            Register(PlatformConfig.ANDROID_MSG_LOGOUTRESULT, LogoutResult);
            Register(PlatformConfig.ANDROID_MSG_ADDROLERESULT, AddRoleResult);
            Register(PlatformConfig.ANDROID_MSG_IOSPAYRESULT, IosPayResult);
            Register(PlatformConfig.ANDROID_MSG_BILLINGRESULT, billingResult);
            Register("switchAccountResult", SwitchAccountResult);
        }

        #endregion

        #region 账户相关
        public override void ShowLoginView()
        {
            base.ShowLoginView();
            Login();
        }

        /// <summary>
        /// Shows a 5-second waiting overlay. Before initialization it only asks the SDK to
        /// initialize, and StartResult then re-enters Login. After initialization it returns
        /// without a call when no server is selected. Otherwise it clears TokenString and requests
        /// login for that server id.
        /// </summary>
        public override void Login()
        {
            base.Login();
            userName = string.Empty;
            password = string.Empty;
            SceneManager.Instance.ShowWaiting(5, null);
            if (!IsInitialized)
            {
                PlatformManager.Instance.PlatformSdkResponse.Call("initialize",
                     new object[] { AppManager.Instance.RemoteVersion.AppVersion.gameId, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.RemoteVersion.AppVersion.appFvalue,"initialize"});
            }
            else
            {
                if (Moudles.Login.LoginController.Instance.SelectServer == null)
                {
                    return;
                }
                TokenString = string.Empty;
                PlatformManager.Instance.PlatformSdkResponse.Call("login", new object[] { Moudles.Login.LoginController.Instance.SelectServer.serverid, 0,"login" });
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
            PlatformManager.Instance.PlatformSdkResponse.Call("logout",new object[] { Moudles.Login.LoginController.Instance.UserId, Moudles.Login.LoginController.Instance.SelectServer.serverid,"logout" });
        }

        public override void QuitGame()
        {
            base.QuitGame();
            if (IsInitialized == false)
            {
                return;
            }
            if (LoginController.Instance.SelectServer == null)
            {
                return;
            }
            PlatformManager.Instance.PlatformSdkResponse.Call("quitGame", new object[] { "" });
        }
        #endregion

        #region 请求登出平台服务器
        public override void LoginToGameServer()
        {
            base.LoginToGameServer();
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(extraInfo))
            {
                return;
            }
            PlayerCGMessage.CG_PLAYER_LOGIN_V2(userName,password, string.Empty,false, AppManager.Instance.DeviceType, AppManager.Instance.DeviceModel, SystemInfo.operatingSystem, AppManager.Instance.DeviceID, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.AppSetting.Language.ToString(),extraInfo);
        }
        #endregion
        #region 支付相关
        /// <summary>
        /// The base receives an empty extraInfo. The extraInfo checked and forwarded below is the
        /// parameter, which hides the field of the same name. The SDK call happens only with a
        /// character, a selected server and non-empty amount, price, product id and extraInfo. The
        /// user id, role id and server id are placed before the other values.
        /// </summary>
        public override void PayRequest(string amount, string price, string productid, string remark, string extraInfo = "")
        {
            base.PayRequest(amount, price, productid, remark, string.Empty);
            if (IsInitialized == false)
            {
                return;
            }
            if (Moudles.Login.LoginController.Instance.SelectServer == null
                || PlayerModelLocator.Singleton.character == null)
            {
                return;
            }
            string characterID = PlayerModelLocator.Singleton.character.roleUUID.ToString();
            if (string.IsNullOrEmpty(amount) ||
                string.IsNullOrEmpty(price) || string.IsNullOrEmpty(productid))
            {
                Debug.Log(string.Format("amount:{0},price:{1},productid:{2}", amount, price, productid));
                return;
            }
            if (string.IsNullOrEmpty(extraInfo))
            {
                Debug.Log("extraInfo is null");
                return;
            }
             PlatformManager.Instance.PlatformSdkResponse.Call("payRequest", 
             new object[] { Moudles.Login.LoginController.Instance.UserId.ToString(),
                 characterID, Moudles.Login.LoginController.Instance.SelectServer.serverid,
                 remark, amount,
              price, 
              productid,
              extraInfo
              });
        }
        #endregion

        #region 窗口切换

        public override void ShowPoupWindow()
        {
            Debug.Log("ShowPoupWindow");
            PlatformManager.Instance.PlatformSdkResponse.Call("showPoupWindow", new object[] { });
        }

        public override void HidePoupWindow()
        {
            Debug.Log("HidePoupWindow");
            PlatformManager.Instance.PlatformSdkResponse.Call("hidePoupWindow", new object[] { });
        }
        #endregion

        #region 登录相关
        /// <summary>
        /// Any start message, whatever its text, marks the SDK initialized and retries login.
        /// </summary>
        private void StartResult(string msg)
        {
            IsInitialized = true;
            Login();
        }
        #endregion
        #region 支付回调
        /// <summary>
        /// Only hides the waiting overlay; the result text is ignored.
        /// </summary>
        private void billingResult(string msg)
        {
            SceneManager.Instance.HideWaiting();
        }
        private void IosPayResult(string msg)
        {
        }
        private void LogoutResult(string msg)
        {
        } 
        #endregion

        #region 角色登录游戏服务器
        /// <summary>
        /// On ok, asks the player to confirm exiting; confirming logs out through LoginController.
        /// </summary>
        private void SwitchAccountResult(string obj)
        {
            if (obj == "ok")
            {
                TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.atlas, "confirmOutGame"), true,
                OnExitCallBack, Lang.GetValue(MoudleName.common, "confirm"), Lang.GetValue(MoudleName.common, "cancel"),
                    Lang.GetValue(MoudleName.atlas, "exsitGame"));
            }
        }
        private void OnExitCallBack(bool ok)
        {
            if (ok)
            {
                LoginController.Instance.Logout(false);
            }
        }
        /// <summary>
        /// A reply other than fail must have exactly seven comma-separated fields. For example,
        /// a,b,user,pw,c,zg,tok gives user, pw, zg and tok. With any other count the fields keep
        /// their previous values, but ConncetServer is still called.
        /// </summary>
        private void LoginResult(string msg)
        {
            if (msg == "fail")
            {
                Debug.Log("平台登陆失败:" + msg);
            }
            else
            {
                string[] userInfo = msg.Split(',');
                if (userInfo.Length == 7)
                {
                    userName = userInfo[2];
                    password = userInfo[3];
                    zgid = userInfo[5];
                    token = userInfo[6];
                    Dictionary<string, object> dictonary = new Dictionary<string, object>();
                    dictonary.Add("zgId", zgid);
                    dictonary.Add("token", token);
                    extraInfo = Json.Serialize(dictonary);
                }
                LoginController.Instance.ConncetServer(false);
            }
        }
        private void AddRoleResult(string msg)
        {

        }  
        #endregion
    }
}
