/*
 * Builds the login screen and routes its clicks to the current platform's login flow.
 * OnInitComponents fills in version labels, shows either one start button or the qq and Weixin
 * buttons depending on PlatformConfig.SdkType, wires the server and account buttons, then restores
 * saved credentials and a default server into LoginController. The start handlers check the
 * optional terms box and the remote maintenance switch before showing the waiting overlay and
 * calling the platform login, and ON_LOGIN_FAILED hides that overlay again. Server changes arrive
 * as an updateSelectServer notification and are written to LoginController.SelectServer together
 * with the label and status sprite.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config.App;
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Login
{
    public class SceneLogin : UIWindow
    {
        /// <summary>
        /// Shows the selected server's name, or a prompt when none could be chosen.
        /// </summary>
        private UILabel mServerText;

        /// <summary>
        /// Status icon whose sprite name SetServerStatus derives from the server state.
        /// </summary>
        private UISprite statusSprite;

        private SimpleButton startBtn;

        private SimpleButton qqButton;

        private SimpleButton weixinButton;

        private SelectBox userSelectBox;

        protected override void OnInitComponents()
        {
            // Both version labels come from the local AppSetting.
            SimpleLabel simpleLabel = FindChildComponent<SimpleLabel>("AppLabel");
            simpleLabel.Content = AppManager.Instance.AppSetting.AppVersion;
            SimpleLabel simpleLabel2 = FindChildComponent<SimpleLabel>("ResLabel");
            simpleLabel2.Content = AppManager.Instance.AppSetting.ResVersion;
            mServerText = FindChildComponent<UILabel>("ServerText");
            statusSprite = FindChildComponent<UISprite>("StatusSprite");
            SimpleButton simpleButton = FindChildComponent<SimpleButton>("UserNameButton");
            simpleButton.Label = Lang.GetValue(MoudleName.login, "changeAccount");
            UILabel uILabel = FindChildComponent<UILabel>("ServerButton");
            uILabel.text = Lang.GetValue(MoudleName.login, "clickSelect");
            startBtn = FindChildComponent<SimpleButton>("StartButton");
            qqButton = FindChildComponent<SimpleButton>("QQButton");
            weixinButton = FindChildComponent<SimpleButton>("WeixinButton");
            // On the qq SDK only the qq and Weixin buttons are shown and wired; the plain start
            // button stays hidden with no click handler, and the reverse holds on every other SDK.
            if (PlatformConfig.SdkType == PlatformConfig.SDKs.qq)
            {
                startBtn.IsActive = false;
                qqButton.IsActive = true;
                weixinButton.IsActive = true;
                AddChildMouseClickEvent("QQButton", OnClickStartButtonByQQ);
                AddChildMouseClickEvent("WeixinButton", OnClickStartButtonByWeixin);
            }
            else
            {
                startBtn.IsActive = true;
                qqButton.IsActive = false;
                weixinButton.IsActive = false;
                AddChildMouseClickEvent("StartButton", OnClickStartButton);
            }
            // ServerBg and ServerButton both lead to server selection.
            AddChildMouseClickEvent("ServerBg", OnClickSelectRegion);
            AddChildMouseClickEvent("UserNameButton", OnClickSelectName);
            AddChildMouseClickEvent("ServerButton", OnClickSelectRegion);
            SelectBox selectBox = FindChildComponent<SelectBox>("SelectBox");
            // The skip-guide checkbox mirrors GuideManager.SkipGuide and writes each change back;
            // it is visible only in debug builds.
            selectBox.IsSelect = GuideManager.Singleton.SkipGuide;
            selectBox.OnChange = (i) =>
            {
                GuideManager.Singleton.SkipGuide = selectBox.IsSelect;
            };
            selectBox.gameObject.SetActive(AppManager.Instance.AppSetting.IsDebug);
            // Outside debug builds any earlier SkipGuide value is forced off.
            if (!AppManager.Instance.AppSetting.IsDebug)
            {
                GuideManager.Singleton.SkipGuide = false;
            }
            // The terms checkbox exists only for the caldadortwios SDK and starts checked.
            // userSelectBox stays null on other SDKs, and CheckUserTerm relies on that.
            GameObject gameObject = FindChild("UserSelectBox");
            if (PlatformConfig.SdkType == PlatformConfig.SDKs.caldadortwios)
            {
                gameObject.SetActive(true);
                userSelectBox = FindChildComponent<SelectBox>("UserSelectBox");
                userSelectBox.IsSelect = true;
                UILabel uILabel2 = FindChildComponent<UILabel>("UserTermLabel");
                AddChildMouseClickEvent("UserTermLabel", OnClickUserTerm);
                uILabel2.text = Lang.GetValue(MoudleName.login, "userTermTitle");
                // Unchecking only shows a warning; login is blocked later by CheckUserTerm.
                userSelectBox.OnChange = (i) =>
                {
                    if (!userSelectBox.IsSelect)
                    {
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "userTermFail"));
                    }
                };
            }
            else
            {
                gameObject.SetActive(false);
            }
            // Runs after mServerText and statusSprite are found, because InitSelectSever writes to
            // both.
            InitAccount();
            InitSelectSever();
        }

        protected override void OnAttachEvent()
        {
            // Each subscription here has a matching UnSubscribe in OnDetachEvent with the same
            // handler; keep the two in step.
            NotificationManager.Instance.Subscribe("updateSelectServer", OnUpdateSelectServer);
            NotificationManager.Instance.Subscribe("_GC_LOGIN_FAILED", ON_LOGIN_FAILED);
        }

        protected override void OnDetachEvent()
        {
            NotificationManager.Instance.UnSubscribe("updateSelectServer", OnUpdateSelectServer);
            NotificationManager.Instance.UnSubscribe("_GC_LOGIN_FAILED", ON_LOGIN_FAILED);
        }

        private void InitAccount()
        {
            // Copies the last saved credentials into the normal-login fields only when both differ
            // from the empty string.
            if (LoginController.Instance.LastUserName != string.Empty && LoginController.Instance.LastPassword != string.Empty)
            {
                LoginController.Instance.m_NormalUserName = LoginController.Instance.LastUserName;
                LoginController.Instance.m_NormalUserPassword = LoginController.Instance.LastPassword;
            }
        }

        private void InitSelectSever()
        {
            // First choice is the last used server, matched by url rather than by reference
            // against the current server list.
            Server lastServer = LoginController.Instance.lastServer;
            if (lastServer != null)
            {
                Dictionary<string, Server> dictionary = AppManager.Instance.GameServerSetting.GetAllServers;
                foreach (Server value in dictionary.Values)
                {
                    if (value.url == lastServer.url)
                    {
                        string serverState = value.serverState;
                        // A match whose state is "0" is passed over and the scan continues in case
                        // another entry shares the url.
                        if (serverState != "0")
                        {
                            LoginController.Instance.SelectServer = value;
                            UpdateSelectBtn(value);
                            break;
                        }
                    }
                }
            }
            // Skipped whenever SelectServer is already non-null; the fallback takes the first
            // version-matching server not in state "0", in dictionary enumeration order.
            if (LoginController.Instance.SelectServer == null)
            {
                Dictionary<string, Server> allServers = AppManager.Instance.GameServerSetting.GetAllServers;
                foreach (KeyValuePair<string, Server> item in allServers)
                {
                    if (item.Value.isSerVersionMatchCurrentClient)
                    {
                        string serverState2 = item.Value.serverState;
                        if (serverState2 != "0")
                        {
                            LoginController.Instance.SelectServer = item.Value;
                            UpdateSelectBtn(item.Value);
                            break;
                        }
                    }
                }
                // No candidate found: the label asks the user to pick one and the status icon is
                // blanked.
                if (LoginController.Instance.SelectServer == null)
                {
                    mServerText.text = Lang.GetValue(MoudleName.login, "clickService");
                    statusSprite.spriteName = string.Empty;
                }
            }
        }

        private void OnClickUserTerm(object sender, EventArgs e)
        {
            // Reads the terms address from the service settings and opens it in the system
            // browser, using a fixed address when the setting is empty.
            string text = AppManager.Instance.ServiceSetting.GetValueFromAppOrGlobal("platformNotice");
            Debug.Log(text);
            if (string.IsNullOrEmpty(text))
            {
                text = "http://www.evmerio.example/notice.html";
            }
            Application.OpenURL(text);
        }

        private bool CheckUserTerm()
        {
            // Passes on every SDK except caldadortwios, and there only while the box is checked.
            if (PlatformConfig.SdkType == PlatformConfig.SDKs.caldadortwios && userSelectBox != null && !userSelectBox.IsSelect)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "userTermFail"));
                return false;
            }
            return true;
        }

        private void OnClickStartButton(object sender, EventArgs e)
        {
            Debug.Log("startGame");
            if (!CheckUserTerm())
            {
                return;
            }
            // Maintenance wins over login: the notice window gets the remote maintainNotice text
            // and no login starts.
            if (AppManager.Instance.RemoteVersion.AppVersion.openMaintain)
            {
                Debug.Log("server is Maintaining");
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_MAINTAIN_NOTICE, AppManager.Instance.RemoteVersion.AppVersion.maintainNotice);
                return;
            }
            // With stored credentials the platform login runs at once behind the waiting overlay;
            // otherwise the platform's login view asks for them.
            if (HaveUserData())
            {
                SceneManager.Instance.ShowWaiting();
                PlatformManager.Instance.CurPlatform.Login();
            }
            else
            {
                PlatformManager.Instance.CurPlatform.ShowLoginView();
            }
        }

        private bool HaveUserData()
        {
            // Both the stored username and password must be non-null and non-empty.
            return !string.IsNullOrEmpty(LoginController.Instance.LastUserName) && !string.IsNullOrEmpty(LoginController.Instance.LastPassword);
        }

        /// <summary>
        /// No terms check here; these buttons are wired only on the qq SDK, where CheckUserTerm
        /// passes anyway.
        /// </summary>
        private void OnClickStartButtonByQQ(object sender, EventArgs e)
        {
            Debug.Log("startGame-OnClickStartButtonByQQ");
            if (AppManager.Instance.RemoteVersion.AppVersion.openMaintain)
            {
                Debug.Log("server is Maintaining");
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_MAINTAIN_NOTICE, AppManager.Instance.RemoteVersion.AppVersion.maintainNotice);
            }
            else
            {
                SceneManager.Instance.ShowWaiting();
                // Passes 1 for this button; the Weixin handler passes 2 and the account button
                // passes 0.
                PlatformManager.Instance.CurPlatform.LoginByType(1);
            }
        }

        private void OnClickStartButtonByWeixin(object sender, EventArgs e)
        {
            Debug.Log("startGame-OnClickStartButtonByWeixin");
            if (AppManager.Instance.RemoteVersion.AppVersion.openMaintain)
            {
                Debug.Log("server is Maintaining");
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_MAINTAIN_NOTICE, AppManager.Instance.RemoteVersion.AppVersion.maintainNotice);
            }
            else
            {
                SceneManager.Instance.ShowWaiting();
                PlatformManager.Instance.CurPlatform.LoginByType(2);
            }
        }

        private void ON_LOGIN_FAILED(MessageObject param)
        {
            // Hides the overlay shown by the start handlers and shows the message value as a
            // bubble; MsgValue must be non-null.
            SceneManager.Instance.HideWaiting();
            Debug.Log(param.MsgValue.ToString());
            TipManager.Instance.Bubble(param.MsgValue.ToString());
        }

        private void OnClickSelectName(object sender, EventArgs e)
        {
            if (!CheckUserTerm())
            {
                return;
            }
            if (AppManager.Instance.RemoteVersion.AppVersion.openMaintain)
            {
                Debug.Log("server is Maintaining");
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_MAINTAIN_NOTICE, AppManager.Instance.RemoteVersion.AppVersion.maintainNotice);
                return;
            }
            // Logs out first, so choosing an account always starts a fresh login: quick users are
            // logged in again with type 0, others get the login view.
            PlatformManager.Instance.CurPlatform.LoginOut();
            if (PlatformManager.Instance.CurPlatform.IsQuickUser())
            {
                PlatformManager.Instance.CurPlatform.LoginByType(0);
            }
            else
            {
                PlatformManager.Instance.CurPlatform.ShowLoginView();
            }
        }

        private void OnClickSelectRegion(object sender, EventArgs e)
        {
            // Quick users cannot change server; everyone else is sent to the server list window.
            if (PlatformManager.Instance.CurPlatform.IsQuickUser())
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "quickerChangeFail"));
            }
            else
            {
                WindowManager.CurrentWindow = Constant.WindowType.WINDOW_SERVERS;
            }
        }

        private void OnUpdateSelectServer(MessageObject msg)
        {
            // Expects the notification value to be a Server, since UpdateSelectBtn reads its name
            // and state.
            Server server = msg.MsgValue as Server;
            UpdateSelectBtn(server);
        }

        private void UpdateSelectBtn(Server server)
        {
            // Writes the choice back to LoginController, which the login flow reads outside this
            // window.
            LoginController.Instance.SelectServer = server;
            mServerText.text = server.serverName;
            SetServerStatus(server);
        }

        protected override void OnShow()
        {
            base.OnShow();
            AudioManager.Instance.SetBackgroundSoundType(BackgroundAudioDefine.AudioBackgroundSoundType.LogIn);
        }

        protected override void OnHide()
        {
            // Hiding destroys this window and then clears loaded resources through GameUtils.
            Destroy();
            GameUtils.ClearResource();
        }

        public void SetServerStatus(Server server)
        {
            string text = string.Empty;
            // States "1" to "4" each map to a sprite, for example "2" gives "label_new2"; any
            // other state, including "0", leaves the sprite name empty.
            switch (server.serverState)
            {
                case "1":
                    text = "label_b";
                    break;
                case "2":
                    text = "label_new2";
                    break;
                case "3":
                    text = "label_g";
                    break;
                case "4":
                    text = "label_r";
                    break;
            }
            statusSprite.spriteName = text;
        }
    }
}
