/*
 * Holds device, platform and app-wide settings as a singleton manager. Init sets screen rotation,
 * frame rate, background running and the asset cache limit, then reads device information from
 * SystemInfo. From the reported RAM it derives a memory tier, flags certain device models, creates
 * the setting objects and logs a summary. AppSetting is created with the instance, so it can be
 * read before Init, while ServiceSetting, RemoteVersion and GameServerSetting stay null until Init
 * runs. SetLog has no effect until InitLog has set Reporter.
 */
using System;

using UnityEngine;
using Assets.Scripts.Core.Base;

using Assets.Scripts.Game.Config.App;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Core.Manager
{
    public class AppManager : BaseManager
    {
        /// <summary>
        /// 单例
        /// </summary>
        public static AppManager Instance
        {
            get { return SingletonProvider<AppManager>.Instance; }
        }

        /// <summary>
        /// 设备推送Token
        /// </summary>
        public string DeviceToken { get; set; }

        /// <summary>
        /// 设备信息
        /// </summary>
        public static string BUILDIN_CONFIG_PATH = string.Empty;
        public string DeviceModel { get; private set; }

        public string DeviceName { get; private set; }

        public int DeviceType { get; private set; }

        public string GraphicsDeviceName { get; private set; }

        public int MemSize { get; private set; }

        public bool IsMemThresholdMode { get; set; }

        public int ProcessorCount { get; private set; }

        public float RefDpi { get; private set; }

        public AppConstant.SettingLevelEnum MemMode { get;private set; }

        public bool IsPubLowDevice { get; set; }

        public static int ClientTimeSec
        {
            get
            {
                // Whole seconds since the Unix epoch in UTC, truncated by the int cast.
                return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            }
        }

        public static double ClientTimeMSec
        {
            get
            {
                return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds;
            }
        }

        public static bool HasNetwork
        {
            // True for both Wi-Fi and carrier data; IsCarrierData below tells the two apart.
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        public static bool IsCarrierData
        {
            get { return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork; }
        }
        

        /// <summary>
        /// DeviceID
        /// </summary>
        public string DeviceID
        {
            get
            {
                string result = SystemInfo.deviceUniqueIdentifier;
                try
                {
                    // The identifier is prefixed with "a", so the length check below triggers only
                    // when the raw identifier has four characters or fewer.
                    result = "a" + SystemInfo.deviceUniqueIdentifier;
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex);
                }
                if (result.Length <= 5)
                {
                    // The fallback is "_" followed by milliseconds since the Unix epoch, computed
                    // from local time: ticks since year 1, minus the epoch's tick count, divided
                    // by 10000 ticks per millisecond.
                    result = "_" + decimal.ToInt64(decimal.Divide(DateTime.Now.Ticks - 621355968000000000, 10000)).ToString();
                }
                // Hyphens are stripped and the result is lowercased in every case, including the
                // fallback.
                result = result.Replace("-", string.Empty).ToLower();
                return result;
            }
        }

        /// <summary>
        /// 客户端存储路径
        /// </summary>
        public string ClientStoragePath
        {
            get
            {
                string filePath = string.Empty;
                // Standalone desktop builds outside the editor store next to the game data, while
                // the editor and all other platforms use the persistent data path; each result
                // ends with a slash, so callers can append file names directly.
                if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    if (!Application.isEditor)
                    {
                        filePath = Application.dataPath + "/";
                    }
                    else
                    {
                        filePath = Application.persistentDataPath + "/";
                    }
                }
                else
                {
                    filePath = Application.persistentDataPath + "/";
                }
                return filePath;
            }
        }

        /// <summary>
        /// 客户端登录账号设置存储路径
        /// </summary>
        public string ClientLoginUserStoragePath
        {
            get
            {
                return ClientStoragePath + "Data//";
            }
        }

        public ServiceSetting ServiceSetting;

        /// <summary>
        /// 版本信息
        /// </summary>
        public VersionSetting RemoteVersion;

        /// <summary>
        /// Created at construction, unlike the settings created in Init, so other managers can read
        /// it before Init runs.
        /// </summary>
        public AppSetting AppSetting = new AppSetting();

        public GameServerSetting GameServerSetting;

        /// <summary>
        /// 日志信息
        /// </summary>
        public Reporter Reporter;

        public override void Init()
        {
            Screen.orientation = ScreenOrientation.AutoRotation;

            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;

            Application.runInBackground = true;
            Application.targetFrameRate = 30;

            // Sets 800 MiB, that is 838,860,800 bytes, as the limit for Unity's asset cache.
            Caching.maximumAvailableDiskSpace = 1024 * 1024 * 800;

            Input.multiTouchEnabled = false;

            // Spaces are removed and names lowercased so that CheckPubDevice can match model names
            // by substring.
            DeviceModel = SystemInfo.deviceModel.Replace(" ", string.Empty).ToLower();
            DeviceName = SystemInfo.deviceName.Replace(" ", string.Empty).ToLower();
            DeviceType = 2;
            GraphicsDeviceName = SystemInfo.graphicsDeviceName.Replace(" ", string.Empty).ToLower();

            ProcessorCount = SystemInfo.processorCount;
            // A non-positive reading is offset from 4096, so -1024 becomes 3072; a positive value
            // is used as reported.
            MemSize = SystemInfo.systemMemorySize <= 0 ? 4096 + SystemInfo.systemMemorySize : SystemInfo.systemMemorySize;
            // The tier boundaries are 512, 1024, 2048 and 3072 MB, and the branches together cover
            // every int value, so AUTO is always replaced; for example, 3072 falls in ULTRA and
            // 3073 in SUPER.
            MemMode = AppConstant.SettingLevelEnum.AUTO;
            if (MemSize <= 512)
            {
                MemMode = AppConstant.SettingLevelEnum.LOW;
            }
            else if (MemSize > 512 && MemSize <= 1024)
            {
                MemMode = AppConstant.SettingLevelEnum.MEDIUM;
            }
            else if (MemSize > 1024 && MemSize <= 2048)
            {
                MemMode = AppConstant.SettingLevelEnum.HIGH;
            }
            else if (MemSize > 2048 && MemSize <= 3072)
            {
                MemMode = AppConstant.SettingLevelEnum.ULTRA;
            }
            else if (MemSize > 3072)
            {
                MemMode = AppConstant.SettingLevelEnum.SUPER;
            }

            // Must run after DeviceModel is set, since the check reads it.
            CheckPubDevice();
            
            // 350 needs at least two processors and more than 256 MB; a single core with 4096 MB
            // gives 250.
            RefDpi = (ProcessorCount >= 2 && MemSize > 256) ? 350f : 250f;

            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            ServiceSetting = new ServiceSetting();
            RemoteVersion = new VersionSetting();
            GameServerSetting = new GameServerSetting();
            
            PrintGlobalSetting();
        }

        /// <summary>
        /// Compares the integer value of MemMode with 2, so which tiers count as lower depends on
        /// the numbering of SettingLevelEnum.
        /// </summary>
        public bool IsLower()
        {
            if ((int)MemMode <= 2)
                return true;
            return false;
        }

        public bool IsLowestPhone()
        {
            if (MemMode == AppConstant.SettingLevelEnum.LOW)
                return true;
            return false;
        }

        /// <summary>
        /// A model whose hyphen-stripped name contains an entry of the first list is never flagged;
        /// otherwise a model containing any lowercased entry of the second list is flagged.
        /// Matching is an ordinal substring search, so the short two-letter entries also match
        /// inside longer model names.
        /// </summary>
        void CheckPubDevice()
        {
            IsPubLowDevice = false;
            string[] HighDevices = new string[] { "xiaomimi4", "xiaomiminote" };
            for (int i = 0; i < HighDevices.Length; i++)
            {
                string item = HighDevices[i].ToLower();
                // Hyphens are removed only for the first list; the second list is searched in
                // DeviceModel with its hyphens kept.
                string model = DeviceModel.Replace("-", string.Empty).ToLower();
                if (model.IndexOf(item, StringComparison.Ordinal) != -1)
                {
                    return;
                }
            }
            string[] devices = new string[] { "MI", "HM", "M1", "M2", "REDMI", "HUAWEI", "XIAOMI", "SAMSUNG" };
            for (int i = 0; i < devices.Length; i++)
            {
                string item = devices[i].ToLower();
                if (DeviceModel.IndexOf(item, StringComparison.Ordinal) != -1)
                {
                    IsPubLowDevice = true;
                    return;
                }
            }
        }

        public void InitLog()
        {
            // Runs only while no Reporter is set and the static log flag is on; the component is
            // reused from the scene object named "Reporter", or added when that object has none.
            if (Reporter == null && Assets.Scripts.Game.Config.App.AppSetting.IsShowLog)
            {
                GameObject gameObject = GameObject.Find("Reporter");
                Reporter = gameObject.GetComponent<Reporter>();
                if (Reporter == null)
                {
                    Reporter = gameObject.AddComponent<Reporter>();
                }

                Reporter.show = false;
                Reporter.numOfCircleToShow = 3;
            }
        }

        public void SetLog()
        {
            if (Reporter == null)
            {
                return;
            }
            // Shows or hides the reporter object according to the current log flag, so logging can
            // be toggled after InitLog.
            Reporter.gameObject.SetActive(Assets.Scripts.Game.Config.App.AppSetting.IsShowLog);
        }

        public override void Update()
        {
        }

        public override void Reset()
        {
        }

        public override void Destroy()
        {
        }

        public void PrintGlobalSetting()
        {
            // The summary is built into one string so that it appears as a single log entry.
            string result = "---system setting---";
            result += "\nDevice model: " + DeviceModel;
            result += "\nDevice type: " + DeviceType;
            result += "\nGraphics device name: " + GraphicsDeviceName;
            result += "\nResolution: " + Screen.width + "*" + Screen.height;

            result += "\nRef dpi: " + RefDpi;
            result += "\nProcessor count: " + ProcessorCount;
            result += "\nMem size: " + MemSize;
            result += "\nMem mode: " + MemMode;
            result += "\n--------------------";

            Debug.Log(result);
        }
    }
}
