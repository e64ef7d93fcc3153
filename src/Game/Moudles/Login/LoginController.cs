/*
 * Runs the client's login lifecycle. It stores account credentials and a history of recently used
 * servers, looks up a chosen server's login address from that server's remote config, opens the
 * game connection, and handles the server's role-list, enter-game and disconnect notifications.
 * Init must run first: it builds the reconnection helper, loads the server history from persistent
 * storage and subscribes the handlers to NotificationManager. Assigning SelectServer may start an
 * asynchronous XML fetch that fills in the IP and port that ConncetServer needs later. A
 * disconnect or an explicit logout tears down the views and every game manager, then returns the
 * state machine to the login state and reloads the service config.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.State;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Moudles.Home;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Config.App;
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Core.World.RenderUI;
using static CSS;
using Assets.Scripts.Game.Config.Device;
using Assets.Scripts.Game.Config.Device.RechargeIos;
using Logger = Assets.Scripts.Core.Utils.Logger;

namespace Assets.Scripts.Game.Moudles.Login
{
    /// <summary>
    /// One shared controller, reached through Instance; every notification handler below works on
    /// that same object's fields.
    /// </summary>
    public class LoginController
    {
        /// <summary>
        /// Credentials typed on the login screen. They are copied into LastUserName/LastPassword
        /// when a connection starts, when the role list arrives and when a quick-account bind
        /// succeeds.
        /// </summary>
        public string m_NormalUserName = string.Empty;
        public string m_NormalUserPassword = string.Empty;
        /// <summary>
        /// Shown as the alert text when the disconnect reason is KICK_OUT. If it is empty, no alert
        /// appears.
        /// </summary>
        public string KickOutMsg = string.Empty;
        /// <summary>
        /// Name of the file under Application.persistentDataPath that holds the server history, one
        /// "serverName$addTime" line per server.
        /// </summary>
        private string m_strLastServerFileName = "LastServerFileNew";
        private Server m_LastServer;
        /// <summary>
        /// Server history keyed by server name. Each value's addTime is when that server was last
        /// chosen, and only the first entry for a name is kept.
        /// </summary>
        private Dictionary<string, Server> m_LastSerList = new Dictionary<string, Server>();
        /// <summary>
        /// Reads and writes PlayerPrefs directly, so the value survives restarts. It reads as an
        /// empty string until something is saved.
        /// </summary>
        public string LastUserName
        {
            get
            {
                return PlayerPrefs.GetString("UserName", string.Empty);
            }
            set
            {
                PlayerPrefs.SetString("UserName", value);
            }
        }
        public string LastPassword
        {
            get
            {
                return PlayerPrefs.GetString("Password", string.Empty);
            }
            set
            {
                PlayerPrefs.SetString("Password", value);
            }
        }
        /// <summary>
        /// Quick-account credentials. OnBindQuickerNameComplete copies them back into
        /// LastUserName/LastPassword when a bind fails.
        /// </summary>
        public string QuickUserName
        {
            get
            {
                return PlayerPrefs.GetString("QuickUserName", string.Empty);
            }
            set
            {
                PlayerPrefs.SetString("QuickUserName", value);
            }
        }
        public string QuickUserPassword
        {
            get
            {
                return PlayerPrefs.GetString("QuickUserPassword", string.Empty);
            }
            set
            {
                PlayerPrefs.SetString("QuickUserPassword", value);
            }
        }
        /// <summary>
        /// The setter never assigns the field directly. It goes through UpdateLastServerList, which
        /// stamps the time, persists the entry and then sets m_LastServer.
        /// </summary>
        public Server lastServer
        {
            get
            {
                return m_LastServer;
            }
            set
            {
                UpdateLastServerList(value);
            }
        }
        /// <summary>
        /// Logged on entering the game and, for two specific iOS bundle ids, passed to AppsFlyer as
        /// the customer user id.
        /// </summary>
        private string mUserId = "159630548";
        public string UserId
        {
            get { return mUserId; }
            set { mUserId = value; }
        }
        public ReconnectionUtils Reconnection;
        /// <summary>
        /// Created lazily by SingletonProvider, so every caller and handler shares this one
        /// instance.
        /// </summary>
        public static LoginController Instance
        {
            get
            {
                return SingletonProvider<LoginController>.Instance;
            }
        }

        /// <summary>
        /// Cleared by ConncetServer and Reset. GC_ENTER_GAME reads it to send a newly created role
        /// straight to the home scene instead of switching through the home state.
        /// </summary>
        public bool IsFristCreateRoleSuccess;

        /// <summary>
        /// Must run before any login call. InitializeLastServerList looks names up in
        /// GameServerSetting, so the server settings have to be loaded already, and Reconnection
        /// must exist before Reset or CG_ENTER_GAME touch it.
        /// </summary>
        public void Init()
        {
            Reconnection = new ReconnectionUtils();
            Reconnection.Init();
            InitializeLastServerList();

            // Trace messages are logged on a single line: all newlines are removed and the ends
            // trimmed.
            NotificationManager.Instance.Subscribe("_TRACE_MSG", (param) =>
                    {
                        Logger.Net(param.MsgValue.ToString().Replace("\n", string.Empty).Trim());
                    });

            NotificationManager.Instance.Subscribe("_DISCONNECTED", OnDisConnect);
            NotificationManager.Instance.Subscribe("CONNECTEDSTATUS", OnConnectStatus);
            NotificationManager.Instance.Subscribe("_ON_GC_ROLE_LIST", ON_GC_ROLE_LIST);

            NotificationManager.Instance.Subscribe("_GC_ENTER_GAME", GC_ENTER_GAME);
            NotificationManager.Instance.Subscribe("CG_ENTER_GAME", CG_ENTER_GAME);

            NotificationManager.Instance.Subscribe(NotificationType.GC_NOTICE_INFO_LIST, GC_NOTICE_INFO_LIST);
            NotificationManager.Instance.Subscribe("GC_LOGIN_GET_NAME", OnGetNameComplete);

            NotificationManager.Instance.Subscribe("GC_QUICKER_BIND_RESULT", OnBindQuickerNameComplete);
        }

        /// <summary>
        /// Clears only the reconnection state and the first-role flag. Credentials and server
        /// history are kept. ClearData calls this as its last step.
        /// </summary>
        public void Reset()
        {
            Reconnection.Reset();
            IsFristCreateRoleSuccess = false;
        }

        /// <summary>
        /// Returns a fresh list sorted newest first, so the caller can reorder it without touching
        /// the dictionary. The Server objects themselves are shared, not copied.
        /// </summary>
        public List<Server> GetLastServerList()
        {
            List<Server> list = new List<Server>(m_LastSerList.Values);
            list.Sort(EquipServerCompare);
            return list;
        }

        /// <summary>
        /// Orders by addTime, newest first. For example, left at 10:00 and right at 09:00 gives -1,
        /// so left sorts first. Equal times give 0, and List.Sort is unstable, so ties can come out
        /// in any order.
        /// </summary>
        private int EquipServerCompare(Server left, Server right)
        {
            DateTime leftTemp = left.addTime;
            DateTime rightTemp = right.addTime;

            if (leftTemp > rightTemp)
            {
                return -1;
            }

            if (leftTemp < rightTemp)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Rebuilds the history from the file. A line is skipped if splitting on '$' does not give
        /// exactly two parts, if its server is not in the current server settings, or if its name
        /// is already loaded (first line wins). A malformed date makes DateTime.Parse throw, which
        /// ends the load.
        /// </summary>
        private void InitializeLastServerList()
        {
            ArrayList list = TextUtil.ReadFile(Application.persistentDataPath, m_strLastServerFileName);
            m_LastSerList.Clear();
            if (list != null)
            {
                foreach (string s in list)
                {
                    string[] sArr = s.Split('$');
                    if (sArr.Length != 2)
                    {
                        continue;
                    }

                    string serverName = sArr[0];
                    DateTime temp = DateTime.Parse(sArr[1]);

                    if (!AppManager.Instance.GameServerSetting.GetAllServers.ContainsKey(serverName) || m_LastSerList.ContainsKey(serverName))
                    {
                        continue;
                    }

                    // The Server object from the settings is changed in place, so its addTime is
                    // also seen by anything else holding that object.
                    Server lastS = AppManager.Instance.GameServerSetting.GetAllServers[serverName];
                    lastS.addTime = temp;
                    m_LastSerList.Add(serverName, lastS);

                }

                // The most recent entry becomes m_LastServer. A missing or empty file leaves
                // m_LastServer as it was, which is null on first run.
                List<Server> tempList = new List<Server>(m_LastSerList.Values);
                if (tempList.Count > 0)
                {
                    tempList.Sort(EquipServerCompare);
                    m_LastServer = tempList[0];
                }
            }
        }

        /// <summary>
        /// Stamps the server with the current time and persists it. An unknown name is appended as
        /// a new line. A known name has its line replaced by EditoFileLine, matched on the server
        /// name. For example, choosing S1 twice first appends "S1$time1" and then rewrites that
        /// line to "S1$time2". The date is written with the current culture's format and read back
        /// with DateTime.Parse.
        /// </summary>
        private void UpdateLastServerList(Server server)
        {
            server.addTime = DateTime.Now;
            string l = string.Format("{0}${1}", server.serverName, server.addTime);
            if (!m_LastSerList.ContainsKey(server.serverName))
            {
                TextUtil.WriteToLine(Application.persistentDataPath, m_strLastServerFileName, l);
                m_LastSerList.Add(server.serverName, server);
            }
            else
            {
                TextUtil.EditoFileLine(Application.persistentDataPath, m_strLastServerFileName, server.serverName, l);
            }
            m_LastServer = server;
        }

        private Server selectServer;
        public Server SelectServer
        {
            get { return selectServer; }
            // Re-selecting a server with the same non-empty IP returns early, so an already
            // resolved server is not fetched again. Any other value, null included, replaces the
            // selection.
            set
            {
                if (selectServer != null && value != null)
                {
                    if (!string.IsNullOrEmpty(value.server_ip) && selectServer.server_ip == value.server_ip)
                    {
                        return;
                    }
                }

                selectServer = value;
                // A fetch starts only when the selected server has no IP yet. A server that
                // already carries an IP is used as it is.
                if (selectServer != null && string.IsNullOrEmpty(selectServer.server_ip))
                {
                    // The target is captured so that a later selection cannot receive this fetch's
                    // result.
                    Server target = selectServer;
                    Action<string, LoaderEvent, object> call = (path, eventType, data) =>
                        {
                            Debug.Log("eventType:" + eventType + " path:" + path);
                            if (eventType == LoaderEvent.Complete)
                            {
                                string xmlinfo = (string)data;
                                if (!string.IsNullOrEmpty(xmlinfo))
                                {
                                    // Removes one leading character from the trimmed text if it is
                                    // not '<'. For example, "X<Config>…" becomes "<Config>…",
                                    // which the XML parser accepts. XDocument.Parse throws on text
                                    // that is still malformed.
                                    string content = System.Text.RegularExpressions.Regex.Replace(xmlinfo.Trim(), "^[^<]", string.Empty);

                                    XDocument xmlDoc = XDocument.Parse(content, LoadOptions.None);
                                    if (xmlDoc.Root != null)
                                    {
                                        XElement ipEle = xmlDoc.Root.Element("LoginAddress");
                                        if (ipEle != null)
                                        {
                                            // A missing element leaves the matching field
                                            // unchanged. int.Parse throws if the port is not
                                            // numeric.
                                            target.server_ip = ipEle.Value;
                                        }

                                        XElement portEle = xmlDoc.Root.Element("LoginPort");
                                        if (portEle != null)
                                        {
                                            target.server_port = int.Parse(portEle.Value);
                                        }
                                        XElement strategyEle = xmlDoc.Root.Element("StrategyAddress");
                                        if (strategyEle != null)
                                        {
                                            target.server_StrategyAddress = strategyEle.Value;
                                        }
                                    }
                                    Debug.Log("已選擇的服務器:" + target.server_ip + ":" + target.server_port);
                                }

                            }
                            else if (eventType == LoaderEvent.Error)
                            {
                                // On a load error only a bubble is shown. The server's IP stays
                                // empty, so ConncetServer stops at its IP check.
                                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "selectServerError"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
                            }
                        };
                    ResourceManager.Instance.LoadWebUrl(selectServer.url + "/media/config.xml", FileType.res_text, call, false, true);
                }
            }
        }

        /// <summary>
        /// Saves the typed credentials, records SelectServer as the last server (SelectServer must
        /// not be null) and shows a waiting overlay. A first connect waits 30 s on iOS and 10 s
        /// elsewhere, and on timeout bubbles a message, closes the connection and hides loading. A
        /// reconnect waits 30 s with a reconnect message and has no timeout callback.
        /// </summary>
        public void ConncetServer(bool reConnect = false)
        {
            Debug.Log("ConncetServer");
            LastUserName = m_NormalUserName;
            LastPassword = m_NormalUserPassword;

            Debug.Log("LastUserName:" + m_NormalUserName);
            Debug.Log("LastPassword:" + (string.IsNullOrEmpty(m_NormalUserPassword) ? string.Empty : "******"));

            lastServer = SelectServer;
            IsFristCreateRoleSuccess = false;
            if (!reConnect)
            {
                SceneManager.Instance.ShowWaiting(AppManager.Instance.DeviceType == (int)AppConstant.DeviceType.IOS ? 30 : 10, (arg) =>
                {
                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "linkServerTimeout"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
                    GameConnection.Singleton.Close();
                    SceneManager.Instance.HideLoading();
                    return;
                }, string.Empty);
            }
            else
            {
                SceneManager.Instance.ShowWaiting(30f, null, Lang.GetValue(MoudleName.login, "reconnectContent"));
            }


            // If the address has not been resolved yet, the method returns here and the waiting
            // overlay stays until its timeout.
            if (string.IsNullOrEmpty(lastServer.server_ip))
            {
                Debug.Log("ip error");
                return;
            }
            // IPAddress.Parse accepts only a literal address, not a host name. It throws
            // FormatException for anything else.
            GameConnection.Singleton.StartConnect(new System.Net.IPEndPoint(System.Net.IPAddress.Parse(lastServer.server_ip), lastServer.server_port), reConnect);
        }


        /// <summary>
        /// 连接状态
        /// </summary>
        /// <param name="eb"></param>
        private void OnConnectStatus(MessageObject eb)
        {
            // An empty message means the socket connected, so the platform layer starts the
            // game-server login. Otherwise the reason is only logged.
            string errorMsg = (string)eb.MsgValue;
            if (string.IsNullOrEmpty(errorMsg))
            {
                PlatformManager.Instance.CurPlatform.LoginToGameServer();
            }
            else
            {
                Debug.Log("连接状态,原因:" + errorMsg);
            }
        }

        /// <summary>
        /// LOGOUT logs out with no alert, and reasons not listed return without doing anything.
        /// TRY_LATER logs out with no message. The other listed reasons log out and then alert with
        /// localized text; KICK_OUT uses KickOutMsg, and an empty text shows no alert. The alert is
        /// raised after Logout, so the view reset does not remove it.
        /// </summary>
        public void OnDisConnect(MessageObject eb)
        {
            Debug.Log("连接断开,原因:" + (DisconnectReason)eb.MsgValue);
            string errorMsg = string.Empty;
            switch ((DisconnectReason)eb.MsgValue)
            {
                case DisconnectReason.LOGOUT:
                    Logout();
                    return;
                case DisconnectReason.TRY_LATER:
                    break;
                case DisconnectReason.PING_TIMEOUT:
                    errorMsg = Lang.GetValue(MoudleName.login, "checkNetwork");
                    break;
                case DisconnectReason.DISCONNECT:
                    errorMsg = Lang.GetValue(MoudleName.login, "tipDisconnect");
                    break;
                case DisconnectReason.KICK_OUT:
                    errorMsg = KickOutMsg;
                    break;
                case DisconnectReason.SERVER_EXCEPTION:
                    errorMsg = Lang.GetValue(MoudleName.login, "serverException");
                    break;
                default:
                    return;
            }
            Logout();

            if ((int)eb.MsgValue != (int)DisconnectReason.TRY_LATER)
            {
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    TipManager.Instance.Alert(-1, errorMsg, false, null, Lang.GetValue(MoudleName.common, "confirm"));
                }
            }

        }

        /// <summary>
        /// The order is platform logout, view reset, data reset, resource release, then closing the
        /// connection. With isShowLoading, a loading screen covers a one-second delay before the
        /// switch to the login state. Without it, the switch happens immediately.
        /// </summary>
        public void Logout(bool isShowLoading = false)
        {
            PlatformManager.Instance.CurPlatform.LoginOut();

            ClearView();
            ClearData();
            GameUtils.ClearResource();
            GameConnection.Singleton.Close(false);
            if (isShowLoading)
            {
                SceneManager.Instance.ShowLoading(true, string.Empty, 0.9f, false, 1f, true);
                DelayManager.Callback call = () =>
                    {
                        // Passes the current state type as the previous state so the machine knows
                        // where it is leaving from. It then reloads the service config and hides
                        // both overlays.
                        StateMachine.Instance.SetActiveState(GameStateType.GT_LOGIN, StateMachine.Instance.ActiveState.GetStateType(), new LoginStateParam());
                        ReLoadServiceConfig();
                        SceneManager.Instance.HideWaiting();
                        SceneManager.Instance.HideLoading();
                    };
                GameUtils.DelayExcute(1f, call);
            }
            else
            {
                StateMachine.Instance.SetActiveState(GameStateType.GT_LOGIN, StateMachine.Instance.ActiveState.GetStateType(), new LoginStateParam());
                ReLoadServiceConfig();
                SceneManager.Instance.HideWaiting();
                SceneManager.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Cleans the UI layers, passing a dictionary that names CommonAlert, and resets the UI
        /// managers. ViewFactory.Create runs last so the views are rebuilt only after those resets.
        /// </summary>
        private void ClearView()
        {
            LayerManager.Instance.Clean(new Dictionary<string, bool> { { "CommonAlert", false } });
            TipManager.Instance.Reset();
            FaceUIManager.Instance.Reset();
            SceneManager.Instance.Reset();
            TopManager.Instance.Reset();
            WindowManager.Instance.Reset();
            ViewFactory.Create();
        }

        /// <summary>
        /// Resets every game-state manager and model locator so that no data from the previous
        /// account remains. The two render-texture managers are destroyed rather than reset. The
        /// final Instance.Reset clears this controller's reconnection state and first-role flag.
        /// </summary>
        private void ClearData()
        {
            TimerManager.Instance.Reset();
            NotificationManager.Instance.Reset();
            Assets.Scripts.Game.World.UI.UIBind.Reset();
            ChatManager.Singleton.Reset();
            ActivityModelLocator.Instance.Reset();
            ArenaModelLocator.Instance.Reset();
            CarnivalModelLocator.Instance.Reset();
            EngageModelLocator.Instance.Reset();
            ItemModelLocator.Singleton.Reset();
            MailModelLocator.Instance.Reset();
            MissonEnterLocator.Instance.Reset();
            PanjunModelLocator.Instance.Reset();
            PlayerModelLocator.Singleton.Reset();
            PlunderModelLocator.Singleton.Reset();
            PrizeModelLocator.Singleton.Reset();
            RaidModelLocator.Instance.Reset();
            VippackageModelLocator.Instance.Reset();
            ShopModelLocator.Instance.Reset();
            CrossScoreWarModelLocator.Instance.Reset();
            ZhanhunManager.Singleton.Reset();
            VipPackageManager.Instance.Reset();
            TreasureSaleManager.Singleton.Reset();
            TowerManager.Instance.Reset();
            TaskManager.Singleton.Reset();
            StrengthMasterManager.Singleton.Reset();
            ShopManager.Singleton.Reset();
            SettingManager.Singleton.Reset();
            RestoreManager.Instance.Reset();
            RemindFlagManager.Singleton.Reset();
            RaidUIManager.Instance.Reset();
            PanjunManager.Instance.Reset();
            MonsterManager.Singleton.Reset();
            LingDiManager.Singleton.Reset();
            JumpUIManager.Singleton.Reset();
            FuncOpenManager.Instance.Reset();
            EquipSaleManager.Singleton.Reset();
            EquipManager.Singleton.Reset();
            EquipDetailManager.Singleton.Reset();
            CarnivalManager.Singleton.Reset();
            BagManager.Singleton.Reset();
            HeroDetailManager.Singleton.Reset();
            HeroManager.Singleton.Reset();
            MonsterManager.Singleton.Reset();
            ItemManager.Singleton.Reset();
            LevelUpManager.Instance.Reset();
            RaidManager.Instance.Reset();
            RefineManager.Singleton.Reset();
            RewardManager.Instance.Reset();
            SkillManager.Singleton.Reset();
            TreasureDetailManager.Singleton.Reset();
            TreasureManager.Singleton.Reset();
            DestinyManager.Singleton.Reset();
            PubManager.Singleton.Reset();
            FriendManager.Singleton.Reset();
            TemplateManager.Instance.Reset();
            SignManager.Singleton.Reset();
            ActivitysManager.Singleton.Reset();
            PlunderManager.Singleton.Reset();
            CrossScoreWarManager.Singleton.Reset();
            RenderTextureManager.Instance.Destroy();
            UIRenderTextureManager.Instance.Destroy();
            GuideManager.Singleton.Reset();
            UIModelLocator.Singleton.Reset();
            FiveStarManager.Singleton.Reset();
            AudioManager.Instance.Reset();
            GuildManager.Singleton.Reset();
            GuildModelLocator.Singleton.Reset();
            Instance.Reset();
        }

        /// <summary>
        /// The credentials are saved only once the server answers with a role list. With roles
        /// present, the first role in the list enters the game. With none, a default name is
        /// requested (its reply fills DefaultCreateName through OnGetNameComplete) and the
        /// create-role window opens with two templates: one with the default sex and one with sex
        /// 1.
        /// </summary>
        void ON_GC_ROLE_LIST(MessageObject param)
        {
            LastUserName = m_NormalUserName;
            LastPassword = m_NormalUserPassword;
            WindowManager.HideWindow(WindowType.WINDOW_CREATE_ACCOUNT);
            List<RoleInfoData> list = (List<RoleInfoData>)param.MsgValue;
            if (list.Count > 0)
            {
                Logger.Log("Role:" + list[0].name + "--" + list[0].roleUUID);
                PlayerCGMessage.CG_ROLE_ENTER(list[0].roleUUID);
            }
            else
            {
                //创建角色
                PlayerCGMessage.CG_LOGIN_GET_NAME(0);
                List<InitRoleTemplateData> initList = new List<InitRoleTemplateData>(2);
                InitRoleTemplateData male = new InitRoleTemplateData();
                initList.Add(male);
                InitRoleTemplateData female = new InitRoleTemplateData();
                female.sex = 1;
                initList.Add(female);
                WindowManager.ShowWindow(WindowType.WINDOW_CREATE_ROLE, initList);
            }
        }

        /// <summary>
        /// Masks the token in the log, shows loading at 0.5 and hides the waiting overlay. Then it
        /// reports to the platform: two specific iOS bundle ids set the AppsFlyer customer id when
        /// UserId is non-empty, and the uc, anysdk and vivo SDK types submit role info when a
        /// platform is present.
        /// </summary>
        private void CG_ENTER_GAME(MessageObject msg)
        {
            Debug.Log("Token:" + (string.IsNullOrEmpty(Reconnection.Token) ? string.Empty : "******"));
            Debug.Log("userId:" + UserId);
            SceneManager.Instance.ShowLoading(true, string.Empty, 0.5f, true);
            SceneManager.Instance.HideWaiting();
            if (PlatformConfig.BundleId.Equals("com.hw.ios.zgjdtw")||PlatformConfig.BundleId.Equals("com.hw.ios.zgjden"))
            {
                if (!string.IsNullOrEmpty(UserId))
                {
                    AppsFlyer.setCustomerUserID(UserId);
                }
            }
            else if (PlatformConfig.SdkType == PlatformConfig.SDKs.uc||PlatformConfig.SdkType == PlatformConfig.SDKs.anysdk||PlatformConfig.SdkType == PlatformConfig.SDKs.vivo)
            {
                if (PlatformManager.Instance.CurPlatform != null)
                {
                    PlatformManager.Instance.CurPlatform.SubmitRoleInfo();
                }
            }
        }

        /// <summary>
        /// Marks the reconnection helper as in game and starts the ping timer. A newly created
        /// role, with the guide not skipped, goes straight to the home scene, and the flag is
        /// cleared so later entries take the normal path. Otherwise it sets main-city music,
        /// switches from the login state to the home state and requests recharge data.
        /// </summary>
        void GC_ENTER_GAME(MessageObject msg)
        {
            Reconnection.EnterGame = true;
            SceneManager.Instance.HideWaiting();
            GameConnection.Singleton.OpenPingTimer();
            if (IsFristCreateRoleSuccess && !GuideManager.Singleton.SkipGuide)
            {
                IsFristCreateRoleSuccess = false;
                SceneManager.Instance.CurrentScene = (int)SceneType.Scene_HOME;
            }
            else
            {
                AudioManager.Instance.SetBackgroundSoundType(Assets.Scripts.Core.Audio.BackgroundAudioDefine.AudioBackgroundSoundType.MainCity);
                StateMachine.Instance.SetActiveState(GameStateType.GT_HOME, GameStateType.GT_LOGIN, new HomeStateParam());
				RechargeUtils.Instance.Request();
            }
        }


        /// <summary>
        /// Toggles the system-tip window with the notice list, but only while the Notice function
        /// is open.
        /// </summary>
        void GC_NOTICE_INFO_LIST(MessageObject eb)
        {
            if (FuncOpenManager.Instance.IsFuncOpen((int)FuncType.Notice))
            {
                List<Assets.Scripts.Game.Message.Data.NoticeData> list = (List<Assets.Scripts.Game.Message.Data.NoticeData>)eb.MsgValue;
                WindowManager.ToggleView(WindowType.WINDOW_SYSTEM_TIP, list);
            }
        }

        private string defaultCreateName = string.Empty;
        public string DefaultCreateName
        {
            get { return defaultCreateName; }
        }

        /// <summary>
        /// Stores the name suggested by the server; the create-role window can read it through
        /// DefaultCreateName.
        /// </summary>
        void OnGetNameComplete(MessageObject msg)
        {
            defaultCreateName = msg.MsgValue.ToString();
        }

        /// <summary>
        /// The payload must be an object array holding a bool result at index 0 and a user id
        /// string at index 1, or the casts throw. On success it saves the typed credentials, closes
        /// the account window and refreshes the main face's quick state if that face exists. On
        /// failure it restores the quick-account credentials as the last login.
        /// </summary>
        void OnBindQuickerNameComplete(MessageObject msg)
        {
            object[] param = (object[])msg.MsgValue;
            Boolean result = (Boolean)param[0];
            string userId = (string)param[1];

            if (result)
            {
                LastUserName = m_NormalUserName;
                LastPassword = m_NormalUserPassword;
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "bindSucess"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
                WindowManager.HideWindow(WindowType.WINDOW_CREATE_ACCOUNT);

                FaceHome faceHome = (FaceHome)FaceUIManager.Instance.GetUIElement(FaceUIType.MAIN_FACE);
                if (faceHome != null)
                {
                    faceHome.SetQuickState();
                }
            }
            else
            {
                LastUserName = QuickUserName;
                LastPassword = QuickUserPassword;
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "bindfail"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }
        }

        /// <summary>
        /// Fetches ResourcePath.ServiceUrl and parses it into ServiceSetting. A parse failure is
        /// only logged, and a load error reaches no branch and is ignored.
        /// </summary>
        public void ReLoadServiceConfig()
        {
            Action<string, LoaderEvent, object> call = (path, eventType, data) =>
                {
                    Debug.Log("-------eventType:" + eventType + " path:" + path + "data:" + data);
                    if (eventType == LoaderEvent.Complete)
                    {
                        bool result = AppManager.Instance.ServiceSetting.ParseConfig((string)data);
                        if (!result)
                        {
                            Debug.Log("ReLoadServiceConfig Fail");
                        }
                    }
                };
            ResourceManager.Instance.LoadWebUrl(ResourcePath.ServiceUrl, FileType.res_text, call, false, true);
        }
    }
}
