/*
 * Runs a login window with two panels, login and registration, and only one of them is active at a
 * time. OnInitComponents binds the widgets and click handlers once. OnShow then reads the OpenType
 * passed as Data: CREATE prefills a normal login, and BIND sets the panel up to attach a named
 * account to the current quick account. Update notices when the registration account field loses
 * focus and asks the platform server to verify the name. Registration posts to the same platform
 * domain, and on an "ok" reply it either connects with the new credentials or sends a bind
 * message. Credentials pass through LoginController's shared fields, which the connect and bind
 * paths read afterwards.
 */
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Guide;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;
using System;
using UnityEngine;

//登陆窗口
namespace Assets.Scripts.Game.Moudles.Login
{
    public class WindowReg : UIWindow
    {
        /// <summary>
        /// Widgets of the login panel, found once in OnInitComponents and reused on every show.
        /// </summary>
        private GameObject loginDialog;
        private UIInput inLogAccount;
        private UIInput inLogPassword;
        private SimpleButton loginBtn;
        private SimpleButton quickLoginBtn;
        private SimpleButton facebookLoginBtn;
        private SimpleButton openRegBtn;

        /// <summary>
        /// Widgets of the registration panel, which replaces the login panel after the create-new
        /// button is clicked.
        /// </summary>
        private GameObject regsistDialog;
        private UIInput inRegAccount;
        private UIInput inRegPassword;
        private UIInput inRegConfirmPassword;
        private SimpleButton regsistBtn;
        private UISprite nameStateSprite;
        private UILabel loginTitleLabel;

        /// <summary>
        /// Whether the registration account field had focus on the previous frame, so Update can
        /// catch the exact frame focus is lost.
        /// </summary>
        private bool isSelect = false;
        /// <summary>
        /// Set by SetNameState from the server's name verification reply.
        /// </summary>
        private bool isNameOk = false;
        /// <summary>
        /// Base of the verification and registration URLs, read once at init from the
        /// platformDomain setting; endpoint file names are appended to it with no separator added.
        /// </summary>
        private string platformUrl;

        /// <summary>
        /// Selects how OnShow prepares the window and what a successful login or registration does:
        /// CREATE connects normally, BIND attaches the account to the current quick account.
        /// </summary>
        public enum OpenType
        {
            CREATE = 0,
            BIND = 1
        }

        /// <summary>
        /// Starts as CREATE and keeps its last value whenever OnShow gets null or non-OpenType
        /// Data.
        /// </summary>
        private OpenType type = OpenType.CREATE;

        protected override void OnInitComponents()
        {
            loginDialog = FindChild("LoginContent");
            inLogAccount = this.FindChildComponent<UIInput>("Input_LoginAccount");
            inLogPassword = this.FindChildComponent<UIInput>("Input_LoginPassword");
            loginBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Login");
            quickLoginBtn = this.FindChildComponent<SimpleButton>("SimpleButton_QuickLogin");
            openRegBtn = this.FindChildComponent<SimpleButton>("SimpleButton_OpenRegsist");
            facebookLoginBtn = this.FindChildComponent<SimpleButton>("SimpleButton_FaceBookLogin");
            //只有台服才有facebook登录按钮
            if (Assets.Scripts.Game.Config.Platform.PlatformConfig.SdkType == Assets.Scripts.Game.Config.Platform.PlatformConfig.SDKs.caldadortwios)
            {
                facebookLoginBtn.IsActive = true;
            }
            else
            {
                facebookLoginBtn.IsActive = false;
            }
            
            loginTitleLabel = this.FindChildComponent<UILabel>("Label_LoginTitle");
            UILabel remindLabel = this.FindChildComponent<UILabel>("Label_Remind");
            loginTitleLabel.text = Lang.GetValue(MoudleName.login, "loginTitle");
            remindLabel.text = Lang.GetValue(MoudleName.login, "tipCreate");
            loginBtn.Label = Lang.GetValue(MoudleName.login, "login");
            openRegBtn.Label = Lang.GetValue(MoudleName.login, "createNew");
            quickLoginBtn.Label = Lang.GetValue(MoudleName.login, "quickLoginBtn");

            regsistDialog = FindChild("RegContent");
            inRegAccount = this.FindChildComponent<UIInput>("Input_RegAccount");
            inRegAccount.defaultText = Lang.GetValue(MoudleName.login, "nullEmail");
            inRegPassword = this.FindChildComponent<UIInput>("Input_RegPassword");
            inRegConfirmPassword = this.FindChildComponent<UIInput>("Input_RegConfirmPassword");
            regsistBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Regsist");
            nameStateSprite = this.FindChildComponent<UISprite>("Sprite_NameState");
            // The name-state icon stays hidden until the first verification reply reaches
            // SetNameState.
            nameStateSprite.enabled = false;
            regsistBtn.Label = Lang.GetValue(MoudleName.login, "btnCreate");

            UIView.AddMouseClickEvent(loginBtn.gameObject, OnClickMemberLogin);
            UIView.AddMouseClickEvent(quickLoginBtn.gameObject, OnClickQuickLogin);
            UIView.AddMouseClickEvent(facebookLoginBtn.gameObject, OnClickFacebookLogin);
            UIView.AddMouseClickEvent(openRegBtn.gameObject, OnClickOpenRegsist);
            UIView.AddMouseClickEvent(regsistBtn.gameObject, OnClickRegsist);
            // Close and Return share OnClickClose, which backs out of the registration panel
            // before it hides the window.
            AddChildMouseClickEvent("CloseButton", OnClickClose);
            AddChildMouseClickEvent("ReturnButton", OnClickClose);

            // Each window starts on the login panel.
            loginDialog.SetActive(true);
            regsistDialog.SetActive(false);

            platformUrl = AppManager.Instance.ServiceSetting.GetValueFromAppOrGlobal("platformDomain");
        }

        protected override void OnShow()
        {
            // With no Data, every widget keeps what the previous show left, and so does type.
            if (Data == null)
            {
                return;
            }
            if (Data is OpenType)
            {
                type = (OpenType)Data;
                if (type == OpenType.CREATE)
                {
                    // Prefills only a remembered normal account: if the last user name is empty or
                    // equals the quick-login name, both fields are cleared, so a quick account is
                    // never offered as a normal login.
                    if (string.IsNullOrEmpty(LoginController.Instance.LastUserName) == false && LoginController.Instance.LastUserName != LoginController.Instance.QuickUserName)
                    {
                        inLogAccount.value = LoginController.Instance.LastUserName;

                        if (string.IsNullOrEmpty(LoginController.Instance.LastPassword) == false)
                        {
                            inLogPassword.value = LoginController.Instance.LastPassword;
                        }
                        else
                        {
                            inLogPassword.value = string.Empty;
                        }
                    }
                    else
                    {
                        inLogAccount.value = string.Empty;
                        inLogPassword.value = string.Empty;
                    }

                    loginDialog.SetActive(true);
                    regsistDialog.SetActive(false);
                    //只有台服才有facebook登录按钮
                    if (Assets.Scripts.Game.Config.Platform.PlatformConfig.SdkType == Assets.Scripts.Game.Config.Platform.PlatformConfig.SDKs.caldadortwios)
                    {
                        // Under that SDK, the Facebook button is visible only for the three listed
                        // bundle ids.
                        if (Assets.Scripts.Game.Config.Platform.PlatformConfig.BundleId.Equals("com.hw.ios.zgjdtw") || Assets.Scripts.Game.Config.Platform.PlatformConfig.BundleId.Equals("com.hw.ios.zgjden") || Assets.Scripts.Game.Config.Platform.PlatformConfig.BundleId.Equals("com.hw.ios.zgjdkr"))
                        {
                            facebookLoginBtn.IsActive = true;
                        }
                        else
                        {
                            facebookLoginBtn.IsActive = false;
                        }
                    }
                    else
                    {
                        facebookLoginBtn.IsActive = false;
                    }
                    loginBtn.Label = Lang.GetValue(MoudleName.login, "login");
                    loginTitleLabel.text = Lang.GetValue(MoudleName.login, "loginTitle");
                    // Quick login is shown only when the remote version has loaded and enables it;
                    // a null RemoteVersion hides the button.
                    bool isQuickLogin = AppManager.Instance.RemoteVersion == null ? false : AppManager.Instance.RemoteVersion.AppVersion.IsQuickLogin;
                    quickLoginBtn.IsActive = isQuickLogin;
                }
                else if (type == OpenType.BIND)
                {
                    // Binding reuses the login panel: the fields are cleared, the alternative
                    // login buttons are hidden, the button is relabeled, and the title shows the
                    // device id.
                    inLogAccount.value = string.Empty;
                    inLogPassword.value = string.Empty;

                    loginDialog.SetActive(true);
                    regsistDialog.SetActive(false);
                    facebookLoginBtn.IsActive = false;
                    quickLoginBtn.IsActive = false;
                    loginBtn.Label = Lang.GetValue(MoudleName.login, "bindquicker");
                    loginTitleLabel.text = "DeviceId:" + AppManager.Instance.DeviceID;
                }
            }
        }

        protected override void OnHide()
        {
            
        }

        /// <summary>
        /// Runs every frame as a focus edge detector. The first frame inRegAccount is selected sets
        /// isSelect; the first frame after it loses focus clears isSelect and, if the field is not
        /// empty, sends one verification request. Example: type a name, tap the password field, and
        /// exactly one request goes out.
        /// </summary>
        public override void Update()
        {
            if(inRegAccount.isSelected && !isSelect)
            {
                isSelect = true;
            }
            else if(isSelect && !inRegAccount.isSelected)
            {
                isSelect = false;

                if(inRegAccount.value != string.Empty)
                {
                    CheckUserName(inRegAccount.value);
                }
            }
        }

        private void OnClickMemberLogin(object sender, EventArgs e)
        {
            // Does nothing unless both fields are non-empty.
            if (inLogAccount.value != string.Empty && inLogPassword.value != string.Empty)
            {
                // Stores the credentials on LoginController, where ConncetServer and BindQuicker
                // read them.
                LoginController.Instance.m_NormalUserName = inLogAccount.value;
                LoginController.Instance.m_NormalUserPassword = inLogPassword.value;
                if (type == OpenType.BIND)
                {
                    //进行绑定
                    if (PlatformManager.Instance.CurPlatform.IsQuickUser() && GameConnection.Singleton.Connected())
                    {
                        BindQuicker();
                    }
                    else
                    {
                        Debug.Log("OnClickMemberLogin:bind fail");
                    }
                }
                else
                {
                    // The window is hidden first, then LoginController connects using the stored
                    // credentials.
                    Hide();
                    LoginController.Instance.ConncetServer(false);
                }
            }
        }

        private void OnClickQuickLogin(object sender, EventArgs e)
        {
            // Hands login to the current platform with a login type; this window does not wait for
            // or handle the result.
            PlatformManager.Instance.CurPlatform.LoginByType((int)BasePlatform.LoginType.NORMAL);
        }
        private void OnClickFacebookLogin(object sender, EventArgs e)
        {
            PlatformManager.Instance.CurPlatform.LoginByType((int)BasePlatform.LoginType.FACEBOOK);
        }

        private void OnClickOpenRegsist(object sender, EventArgs e)
        {
            loginDialog.SetActive(false);
            regsistDialog.SetActive(true);
        }

        private void OnClickClose(object sender, EventArgs e)
        {
            // A close from registration only returns to the login panel; a second close hides the
            // window.
            if (regsistDialog.activeInHierarchy)
            {
                regsistDialog.SetActive(false);
                loginDialog.SetActive(true);
            }
            else
            {
                // When both fields are filled, only the typed password is copied to
                // LoginController before hiding.
                if (inLogAccount.value != string.Empty && inLogPassword.value != string.Empty)
                {
                    LoginController.Instance.m_NormalUserPassword = inLogPassword.value;
                }
                Hide();
            }
        }

        private void OnClickRegsist(object sender, EventArgs e)
        {
            // The local field checks must pass before any registration request is sent.
            if(CheckNamePass())
            {
                CreateAccount(inRegAccount.value,inRegPassword.value);
            }
        }

        /// <summary>
        /// 检测合法性
        /// </summary>
        /// <returns></returns>
        private bool CheckNamePass()
        {
            // Checks run in order and stop at the first failure, each showing one bubble: empty
            // name, empty password, empty confirmation (same message as empty password), then
            // mismatched passwords.
            if(inRegAccount.value == string.Empty)
            {
                Debug.Log("请输入用户名");
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "nullAccount")
                    , null, Styles.STYLE_GREEN_TIP_Label);
                return false;
            }
            else if(inRegPassword.value == string.Empty)
            {
                Debug.Log("请输入密码");
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "nullPW")
                    , null, Styles.STYLE_GREEN_TIP_Label);
                return false;
            }else if(inRegConfirmPassword.value == string.Empty)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "nullPW")
                    , null, Styles.STYLE_GREEN_TIP_Label);
                Debug.Log("请输入确认密码");
                return false;
            }
            else if(inRegPassword.value != inRegConfirmPassword.value)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "tipConfirmPW")
                    , null, Styles.STYLE_GREEN_TIP_Label);
                Debug.Log("两次输入的密码不合");
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 检查用户名
        /// </summary>
        private void CheckUserName(string thename)
        {
            // Builds a GET query from the escaped name, a fixed loopback ip and the game id of the
            // remote version.
            string url = platformUrl + "client.userverify.php?";
            url += string.Format("username={0}&ip={1}&gameid={2}", WWW.EscapeURL(thename), "127.0.0.1", AppManager.Instance.RemoteVersion.AppVersion.gameId);
            Debug.Log(url);
            // The callback ignores every loader event except Complete, so a failed request shows
            // nothing and leaves the name icon as it was.
            System.Action<string, LoaderEvent, System.Object> callBack = (resPath, eventType, data) =>
            {
                Debug.Log("eventType:" + eventType + " resPath:" + resPath);
                if (eventType == LoaderEvent.Complete)
                {
                    OnCheckComplete((string)data);
                }
                return;
            };
            ResourceManager.Instance.LoadWebUrl(url, FileType.res_text, callBack);
        }

        private void OnCheckComplete(string str)
        {
            // Replies are colon-separated: the first field is ok or fail, and after fail the
            // second field is a code. Example: "fail:2" shows the name-exists bubble, "fail:1" the
            // format bubble and any other code the system-error bubble; a reply that is neither ok
            // nor fail shows returnError.
            string[] reData = str.Split(':');
            if(reData == null || reData.Length <= 0)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "returnError")
                    , null, Styles.STYLE_GREEN_TIP_Label);
                return;
            }

            if(reData[0] == "ok")
            {
                Debug.Log("账号合法,可以注册！");
                SetNameState(true);
            }
            else if(reData[0] == "fail")
            {
                Debug.Log("改账号已存在,不能注册！");
                SetNameState(false);
                switch(reData[1])
                {
                    case "1":
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "formatError")
                        , null, Styles.STYLE_GREEN_TIP_Label);
                        break;
                    case "2":
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "userNameExist")
                        , null, Styles.STYLE_GREEN_TIP_Label);
                        break;
                    default:
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "systemError")
                        , null, Styles.STYLE_GREEN_TIP_Label);
                        break;
                }
            }
            else
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "returnError")
                    , null, Styles.STYLE_GREEN_TIP_Label);
            }
        }

        /// <summary>
        /// 创建账号
        /// </summary>
        private void CreateAccount(string thename,string thepass)
        {
            // Shows a waiting overlay with a 20 second argument; only OnCreateComplete hides it,
            // and that runs only on a Complete event.
            SceneManager.Instance.ShowWaiting(20f, null);
            // username
            string url = platformUrl + "client.reg.php?";
            // Free-text values are URL-escaped; the f value, device udid, app version and game id
            // are appended as they are.
            url += string.Format("username={0}", WWW.EscapeURL(thename));
            url += string.Format("&password={0}", WWW.EscapeURL(thepass));
            url += string.Format("&f={0}", AppManager.Instance.RemoteVersion.AppVersion.appFvalue);
            url += string.Format("&device={0}", WWW.EscapeURL(AppManager.Instance.DeviceModel));
            url += string.Format("&devicetype={0}", WWW.EscapeURL(AppManager.Instance.DeviceModel));
            url += string.Format("&deviceversion={0}", WWW.EscapeURL(SystemInfo.operatingSystem));
            url += string.Format("&deviceudid={0}", AppManager.Instance.DeviceID);
            url += string.Format("&appversion={0}", AppManager.Instance.RemoteVersion.AppVersion.appVersion);
            url += string.Format("&ip={0}", "127.0.0.1");
            url += string.Format("&gameid={0}", AppManager.Instance.RemoteVersion.AppVersion.gameId);
            // Logs the URL with the password replaced by *** by matching its escaped form.
            Debug.Log(url.Replace("&password=" + WWW.EscapeURL(thepass), "&password=***"));

            System.Action<string, LoaderEvent, System.Object> callBack = (resPath, eventType, data) =>
            {
                Debug.Log("eventType:" + eventType + " resPath:" + resPath + " data:" + data);
                if (eventType == LoaderEvent.Complete)
                {
                    OnCreateComplete((string)data);
                }
                return;
            };
            ResourceManager.Instance.LoadWebUrl(url, FileType.res_text, callBack);
            
        }
 

        private void OnCreateComplete(string str)
        {
            SceneManager.Instance.HideWaiting();
            string[] reData = str.Split(':');
            if (reData == null || reData.Length <= 0)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "returnError")
                    , null, Styles.STYLE_GREEN_TIP_Label);
                return;
            }

            // On ok, the new account becomes the normal login on LoginController.
            if(reData[0] == "ok")
            {
                Debug.Log("new account:" + inRegAccount.value);
                LoginController.Instance.m_NormalUserName = inRegAccount.value;
                LoginController.Instance.m_NormalUserPassword = inRegPassword.value;
                // In BIND mode the new account is bound under the same conditions as in
                // OnClickMemberLogin.
                if (type == OpenType.BIND)
                {
                    //进行绑定
                    if (PlatformManager.Instance.CurPlatform.IsQuickUser() && GameConnection.Singleton.Connected())
                    {
                        BindQuicker();
                    }
                    else
                    {
                        Debug.Log("OnCreateComplete:bind fail");
                    }
                }
                else
                {
                    // Otherwise the login fields are filled with the new account, the login panel
                    // returns, and the connection starts without hiding the window.
                    inLogAccount.value = LoginController.Instance.m_NormalUserName;
                    inLogPassword.value = LoginController.Instance.m_NormalUserPassword;
                    loginDialog.SetActive(true);
                    regsistDialog.SetActive(false);
                    LoginController.Instance.ConncetServer(false);
                }
            }
            else if(reData[0] == "fail")
            {
                // Failure codes match those of the name check, except code 2, which reports a
                // failed registration here.
                switch (reData[1])
                {
                    case "1":
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "formatError")
                    , null, Styles.STYLE_GREEN_TIP_Label);
                        break;
                    case "2":
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "registerAccountFailed")
                    , null, Styles.STYLE_GREEN_TIP_Label);
                        break;
                    default:
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "systemError")
                        , null, Styles.STYLE_GREEN_TIP_Label);
                        break;
                }
            }
        }

        private void BindQuicker()
        {
            // Sends the quick account's name and password, the normal credentials, then the device
            // type, model, OS, device id, app version and language to the game server.
            PlayerCGMessage.CG_QUICKER_BIND(LoginController.Instance.QuickUserName, LoginController.Instance.QuickUserPassword
                                            , LoginController.Instance.m_NormalUserName, LoginController.Instance.m_NormalUserPassword
                                            , AppManager.Instance.DeviceType, AppManager.Instance.DeviceModel, SystemInfo.operatingSystem
                                            , AppManager.Instance.DeviceID, AppManager.Instance.AppSetting.AppVersion, AppManager.Instance.AppSetting.Language.ToString());

        }

        /// <summary>
        /// Records the verification result and shows the matching icon; only success adds a bubble,
        /// because OnCheckComplete already shows the reason for a failure.
        /// </summary>
        private void SetNameState(bool isOk)
        {
            isNameOk = isOk;
            nameStateSprite.enabled = true;
            nameStateSprite.spriteName = isOk ? "name_available" : "name_error";
            if(isOk)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "accountOK")
                    , null, Styles.STYLE_GREEN_TIP_Label);
            }
        }
    }
}
