/*
 * Implements the iOS login path for one platform. The player either gets a guest account from
 * stored quick-login credentials or has one created by a web request. The game server login
 * message then carries either a username and password or a server-issued token. LoginByType
 * chooses between showing the account window and quick registration. The register and Facebook
 * callbacks parse colon-separated replies, fill LoginController's user fields and TokenString, and
 * call ConncetServer. LoginToGameServer reads TokenString to pick the credential form, so the
 * token must be set or cleared before it runs. Static helpers map the bundle id to AppsFlyer
 * values and a currency code.
 */
using static CSS;
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Config.Platform;
using UnityEngine;
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Utils;

namespace Assets.Scripts.Game.Config.Platform
{
    //CaldaDor 服务平台
    public class CaldadorPlatformIos : BasePlatform
    {
        /// <summary>
        /// Server-issued login token. When it is empty, LoginToGameServer sends a username and
        /// password instead. LoginByType clears it, and the quick-register and Facebook replies set
        /// it.
        /// </summary>
        public string TokenString;

        #region AppsFlyer支付使用
        /// <summary>
        /// Bundle ids not listed here yield an empty key, which FaceBookLoginToEvmerio still sends
        /// as the appsflyerid parameter.
        /// </summary>
        public static string appsFlyerKey()
        {
            switch (PlatformConfig.BundleId)
            {
                case "com.hw.ios.zgjdtw":
                    return "APPSFLYER_DEV_KEY";
                case "com.hw.ios.zgjden":
                    return "APPSFLYER_DEV_KEY";
            }
            return string.Empty;
        }
        /// <summary>
        /// Maps the two listed bundle ids to their store app ids; any other bundle yields an empty
        /// string.
        /// </summary>
        public static string appsFlyerId()
        {
            switch (PlatformConfig.BundleId)
            {
                case "com.hw.ios.zgjdtw":
                    return "APP_STORE_ID_TW";
                case "com.hw.ios.zgjden":
                    return "APP_STORE_ID_EN";
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns the currency for the bundle id. Unlisted bundles fall back to USD, so among the
        /// three cases only the third bundle gets CNY.
        /// </summary>
        public static string currencyCode()
        {
            switch (PlatformConfig.BundleId)
            {
                case "com.hw.ios.zgjdtw":
                    return "TWD";
                case "com.hw.ios.zgjden":
                    return "USD";
                case "com.hw.ios.zgjd":
                    return "CNY";
            }
            return "USD";
        }
        #endregion
        #region 基础接口
        /// <summary>
        /// Left empty: this platform registers no SDK message handlers.
        /// </summary>
        public override void Init()
        {
        }
        public override void StartReport()
        {
            base.StartReport();
            PlatformManager.Instance.StartReport();
        }



        #endregion
        #region 账户相关
        public override void ShowLoginView()
        {
            base.ShowLoginView();
            WindowManager.ShowWindow(Constant.WindowType.WINDOW_CREATE_ACCOUNT, Moudles.Login.WindowReg.OpenType.CREATE, null);
        }

        /// <summary>
        /// Clears TokenString first so that a token from an earlier login cannot reach
        /// LoginToGameServer. Type 2 does nothing further here. Otherwise, a user whose last
        /// credentials match the stored quick account is told switching failed. If they do not
        /// match, quick registration runs when the remote version enables quick login. The account
        /// window opens when it does not, or when no remote version is loaded.
        /// </summary>
        public override void LoginByType(int type)
        {
            base.LoginByType(type);
            TokenString = string.Empty;
            if (type == 2)
            {

            }
            else if (IsQuickUser())
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "quickerChangeUserFail"), null, Styles.STYLE_GREEN_TIP_Label);
            }
            else
            {
                bool isLogin = AppManager.Instance.RemoteVersion != null && AppManager.Instance.RemoteVersion.AppVersion.IsQuickLogin;
                if (isLogin)
                {
                    QuickUserRegister();
                }
                else
                {
                    ShowLoginView();
                }
            }
        }
        /// <summary>
        /// Only connects; the credentials come from the LoginController fields or the TokenString
        /// set earlier.
        /// </summary>
        public override void Login()
        {
            base.Login();
            LoginController.Instance.ConncetServer(false);
        }

        public override void LoginOut()
        {
            base.LoginOut();
        }
        #endregion
        #region 请求登出平台服务器
        /// <summary>
        /// Both paths pass the same device, OS, app version and language fields; only the first
        /// four arguments differ.
        /// </summary>
        public override void LoginToGameServer()
        {
            base.LoginToGameServer();
            //C->S LOGIN
            if (string.IsNullOrEmpty(TokenString))
            {
                // No token: a plain account login with the stored normal username and password,
                // and the token flag false.
                PlayerCGMessage.CG_PLAYER_LOGIN(LoginController.Instance.m_NormalUserName, LoginController.Instance.m_NormalUserPassword, string.Empty, false, AppManager.Instance.DeviceType, AppManager.Instance.DeviceModel, SystemInfo.operatingSystem, AppManager.Instance.DeviceID, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.AppSetting.Language.ToString());
            }
            else
            {
                // Token login: the username and password are sent empty and the flag is true.
                PlayerCGMessage.CG_PLAYER_LOGIN(string.Empty,string.Empty, TokenString,true,AppManager.Instance.DeviceType, AppManager.Instance.DeviceModel, SystemInfo.operatingSystem, AppManager.Instance.DeviceID, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.AppSetting.Language.ToString());
            }
        }
        #endregion
        /// <summary>
        /// True only when quick login is enabled remotely, and the last-used username and password
        /// are both non-empty and equal the stored quick account's. Passwords are logged as
        /// asterisks, or as empty when unset.
        /// </summary>
        public override bool IsQuickUser()
        {
            Debug.Log("LastUserName:" + LoginController.Instance.LastUserName);
            Debug.Log("LastPassword:" + (string.IsNullOrEmpty(LoginController.Instance.LastPassword) ? string.Empty : "******"));
            Debug.Log("QuickUserName:" + LoginController.Instance.QuickUserName);
            Debug.Log("QuickUserPassword:" + (string.IsNullOrEmpty(LoginController.Instance.QuickUserPassword) ? string.Empty : "******"));
            bool isLogin = AppManager.Instance.RemoteVersion != null && AppManager.Instance.RemoteVersion.AppVersion.IsQuickLogin;

            if (isLogin && !string.IsNullOrEmpty(LoginController.Instance.LastUserName) && !string.IsNullOrEmpty(LoginController.Instance.LastPassword) &&
                LoginController.Instance.LastUserName == LoginController.Instance.QuickUserName &&
                LoginController.Instance.LastPassword == LoginController.Instance.QuickUserPassword)
                return true;
            return false;

        }
        #region 快速工具

        /// <summary>
        /// Builds the quick-register query from the remote app version and device data, shows a
        /// 20-second waiting overlay and loads the URL as text. It reads RemoteVersion directly,
        /// which LoginByType has already checked is non-null before calling.
        /// </summary>
        private void QuickUserRegister()
        {
            SceneManager.Instance.ShowWaiting(20f, null);
            string register_domain = AppManager.Instance.ServiceSetting.GetValueFromAppOrGlobal("platformDomain");

            string jsonViaUrl = register_domain + "client.quickreg.php?";
            jsonViaUrl += string.Format("f={0}", AppManager.Instance.RemoteVersion.AppVersion.appFvalue);
            // The escaped device model is sent for both the device and devicetype parameters.
            jsonViaUrl += string.Format("&device={0}", WWW.EscapeURL(AppManager.Instance.DeviceModel));
            jsonViaUrl += string.Format("&devicetype={0}", WWW.EscapeURL(AppManager.Instance.DeviceModel));
            jsonViaUrl += string.Format("&deviceversion={0}", WWW.EscapeURL(SystemInfo.operatingSystem));
            jsonViaUrl += string.Format("&deviceudid={0}", AppManager.Instance.DeviceID);
            jsonViaUrl += string.Format("&appversion={0}", AppManager.Instance.RemoteVersion.AppVersion.appVersion);
            jsonViaUrl += string.Format("&ip={0}", "127.0.0.1");
            jsonViaUrl += string.Format("&gameid={0}", AppManager.Instance.RemoteVersion.AppVersion.gameId);

            Debug.Log(jsonViaUrl);
            Action<string, LoaderEvent, object> callback =
                (resPath, eventType, data) =>
                {
                    Debug.Log("eventType:" + eventType + " resPath:" + resPath);
                    // Only Complete is handled, so no other loader event hides the waiting overlay
                    // here.
                    switch (eventType)
                    {
                        case LoaderEvent.Complete:
                            {
                                OnQuickCreateComplete((string)data);
                            }
                            break;
                    }
                };


            ResourceManager.Instance.LoadWebUrl(jsonViaUrl, FileType.res_text, callback);
        }

        /// <summary>
        /// Parses a colon-separated reply whose first field is ok or fail. A reply with any other
        /// first field only hides the overlay and shows nothing.
        /// </summary>
        private void OnQuickCreateComplete(string str)
        {
            SceneManager.Instance.HideWaiting();
            string[] retList = str.Split(':');
            if (retList == null || retList.Length <= 0)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "returnError"), null, Styles.STYLE_GREEN_TIP_Label);
                return;
            }
            if (retList[0] == "ok")
            {

                if (retList.Length < 4)
                {
                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "returnError"), null, Styles.STYLE_GREEN_TIP_Label);
                    return;
                }
                // Status 1 registers a new guest, for example ok:1:1001:guestA:pw1. The name and
                // password become both the quick and the normal credentials, a tip shows the guest
                // name, and the client connects. A status 1 reply with only four fields falls
                // through to the error tip.
                if (retList[1] == "1" && retList.Length >= 5)
                {
                    LoginController.Instance.UserId = retList[2];
                    LoginController.Instance.QuickUserName = retList[3];
                    LoginController.Instance.QuickUserPassword = retList[4];
                    LoginController.Instance.m_NormalUserName = retList[3];
                    LoginController.Instance.m_NormalUserPassword = retList[4];
                    TipManager.Instance.Bubble("GuestName:" + LoginController.Instance.QuickUserName, null, Styles.STYLE_GREEN_TIP_Label);
                    LoginController.Instance.ConncetServer(false);
                }
                else if (retList[1] == "2")
                {
                    // Status 2 is an existing account. With seven or more fields and a sixth field
                    // other than 0, for example ok:2:1001:guestA:x:1:tok, the seventh field
                    // becomes TokenString and the client connects by token.
                    LoginController.Instance.UserId = retList[2];
                    if (retList.Length >= 7 && retList[5] != "0")
                    {
                        LoginController.Instance.UserId = retList[2];
                        LoginController.Instance.m_NormalUserName = retList[3];
                        TokenString = retList[6];
                        LoginController.Instance.ConncetServer(false);
                    }
                    else
                    {
                        // Otherwise the account needs a manual login. A stored password is dropped
                        // when the username changed, the name is kept in LastUserName, and the
                        // account window opens with a tip.
                        if (LoginController.Instance.LastUserName != retList[3])
                        {
                            LoginController.Instance.LastPassword = string.Empty;
                        }
                        LoginController.Instance.LastUserName = retList[3];
                        WindowManager.ShowWindow(Constant.WindowType.WINDOW_CREATE_ACCOUNT, Moudles.Login.WindowReg.OpenType.CREATE, null);
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "quickLoginTip"), null, Styles.STYLE_GREEN_TIP_Label);
                    }

                }
                else
                {
                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "returnError"), null, Styles.STYLE_GREEN_TIP_Label);
                }
            }
            else if (retList[0] == "fail")
            {
                // fail:1 shows a format error, fail:2 a registration failure, and any other code a
                // system error.
                switch (retList[1])
                {
                    case "1":
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "formatError"), null, Styles.STYLE_GREEN_TIP_Label);
                        break;
                    case "2":
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "registerAccountFailed"), null, Styles.STYLE_GREEN_TIP_Label);
                        break;
                    default:
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "systemError"), null, Styles.STYLE_GREEN_TIP_Label);
                        break;
                }
            }

        }  
        #endregion

        #region 支付相关
        /// <summary>
        /// Passes straight to the base implementation, with no platform-specific payment step.
        /// </summary>
        public override void PayRequest(string amount, string price, string productid, string remark, string extraInfo = "")
        {
            base.PayRequest(amount, price, productid, remark, extraInfo);
        }
        #endregion

        #region 登录相关
        /// <summary>
        /// Handles a Facebook login result. The two error strings show a timeout tip after a
        /// 3-second delay. Otherwise it expects exactly two comma-separated key=value pairs, user
        /// id first and token second, for example id=123,token=abc. Both values are forwarded when
        /// both are non-empty. Any other shape shows the timeout tip immediately.
        /// </summary>
        private void LoginResult(string msg)
        {
            Logger.Log("LoginResult:" + msg);
            if (msg == "faceBookError" || msg == "facebookCancelled")
            {
                GameUtils.DelayExcute(3f, () =>
                {
                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "linkServerTimeout"), null, Styles.STYLE_GREEN_TIP_Label);
                });

            }
            else
            {
                string[] retArray = msg.Split(',');
                if (retArray.Length == 2)
                {
                    string[] userStr = retArray[0].Split('=');
                    string[] tokenStr = retArray[1].Split('=');
                    string faceBookID= userStr[1];
                    string tokenID = tokenStr[1];
                    if (!string.IsNullOrEmpty(faceBookID) && !string.IsNullOrEmpty(tokenID))
                    {
                        FaceBookLoginToEvmerio(faceBookID, tokenID);
                        return;
                    }
                }
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "linkServerTimeout"), null, Styles.STYLE_GREEN_TIP_Label);
            }
        }

        /// <summary>
        /// Sends the Facebook id and token to the fbreg endpoint with the AppsFlyer key, under a
        /// 20-second waiting overlay. Only the bare endpoint is logged, so the token does not
        /// appear in the log.
        /// </summary>
        private void FaceBookLoginToEvmerio(string fbUserId, string fbAccessToken)
        {
            SceneManager.Instance.ShowWaiting(20f, null);
            string register_domain = AppManager.Instance.ServiceSetting.GetValueFromAppOrGlobal("platformDomain");

            string jsonViaUrl = register_domain + "client.fbreg.php?";
            jsonViaUrl += string.Format("f={0}", AppManager.Instance.RemoteVersion.AppVersion.appFvalue);
            jsonViaUrl += string.Format("&fbid={0}", fbUserId);
            jsonViaUrl += string.Format("&fbtoken={0}", fbAccessToken);
            jsonViaUrl += string.Format("&appsflyerid={0}", CaldadorPlatformIos.appsFlyerKey());
            jsonViaUrl += string.Format("&ip={0}", "127.0.0.1");
            jsonViaUrl += string.Format("&gameid={0}", AppManager.Instance.RemoteVersion.AppVersion.gameId);
            Debug.Log(register_domain + "client.fbreg.php");
            Action<string, LoaderEvent, object> callback =
                (resPath, eventType, data) =>
                {
                    Debug.Log("eventType:" + eventType);
                    switch (eventType)
                    {
                        case LoaderEvent.Complete:
                            {
                                OnFaceBookLoginComplete((string)data);
                            }
                            break;
                    }
                };

            ResourceManager.Instance.LoadWebUrl(jsonViaUrl, FileType.res_text, callback);
        }

        /// <summary>
        /// An ok reply uses field 1 as the user id and field 3 as TokenString, for example
        /// ok:1001:x:tok, then connects by token. fail:1 shows a format error, and other fail codes
        /// a system error.
        /// </summary>
        private void OnFaceBookLoginComplete(string str)
        {
            SceneManager.Instance.HideWaiting();
            string[] retList = str.Split(':');
            if (retList == null || retList.Length <= 0)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "returnError"), null, Styles.STYLE_GREEN_TIP_Label);
                return;
            }
            if (retList[0] == "ok")
            {
                LoginController.Instance.UserId = retList[1];
                TokenString=retList[3];
                LoginController.Instance.ConncetServer(false);
            }
            else if (retList[0] == "fail")
            {
                switch (retList[1])
                {
                    case "1":
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "formatError"), null, Styles.STYLE_GREEN_TIP_Label);
                        break;
                    default:
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "systemError"), null, Styles.STYLE_GREEN_TIP_Label);
                        break;
                }
            }

        } 
        #endregion
    }
}
