/*
 * Singleton that builds the native bridge objects and the platform adapter. Init creates the
 * SdkResponse component under GameWorld's main object; every adapter reaches the SDK through
 * PlatformSdkResponse.Call, so Init must run before an adapter makes SDK calls. InitXg does the
 * same once for the push bridge. CurPlatform lazily builds one adapter from
 * PlatformConfig.SdkType, runs its Init and seeds IsInitialized from GetInitializedMessage.
 * StartReport sends a one-off startup report over HTTP.
 */
using System;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Logger = Assets.Scripts.Core.Utils.Logger;

namespace Assets.Scripts.Game.Config.Platform
{
    public class PlatformManager : BaseManager
    {
        /// <summary>
        /// Set by SdkResponse.Message when startup is reported before any adapter exists, so an
        /// adapter built later starts out initialized.
        /// </summary>
        public bool GetInitializedMessage = false;
        /// <summary>
        /// Guard for InitXg. It is set before the attempt, so an attempt that throws is not
        /// retried.
        /// </summary>
        bool InitializedXG = false;

        public static PlatformManager Instance
        {
            get { return SingletonProvider<PlatformManager>.Instance; }
        }

        /// <summary>
        /// Cached adapter. It stays null while no case matches, so each read of CurPlatform runs
        /// the switch again.
        /// </summary>
        private BasePlatform curPlatform;

        public BasePlatform CurPlatform
        {
            get
            {
                if (curPlatform == null)
                {
                    // Several SDK types share one class: caldador, caldadortw, caldadortwMycard
                    // and kxsgtw all get CaldadorPlatform. SDKs.None has no case and yields no
                    // adapter.
                    switch (PlatformConfig.SdkType)
                    {
                        case PlatformConfig.SDKs.dev:
                            curPlatform = new DevPlatform();
                            break;
                        case PlatformConfig.SDKs.evmerio:
                            curPlatform = new EvmeRioPlatform();
                            break;
                        case PlatformConfig.SDKs.qq:
                            curPlatform = new QQPlatform();
                            break;
                        case PlatformConfig.SDKs.jinshan:
                            curPlatform = new JinShanPlatform();
                            break;
                        case PlatformConfig.SDKs.xiaomi:
                            curPlatform = new XiaoMiPlatform();
                            break;
                        case PlatformConfig.SDKs.caldador:
                        case PlatformConfig.SDKs.caldadortw:
                        case PlatformConfig.SDKs.caldadortwMycard:
                        case PlatformConfig.SDKs.kxsgtw:
                            curPlatform = new CaldadorPlatform();
                            break;
                        case PlatformConfig.SDKs.caldadortwios:
                            curPlatform = new CaldadorPlatformIos();
                            break;
                        case PlatformConfig.SDKs.zgjdkr1:
                            curPlatform = new Zgjdkr1Platform();
                            break;
                        case PlatformConfig.SDKs.zgjdkr2:
                            curPlatform = new Zgjdkr2Platform();
                            break;
                        case PlatformConfig.SDKs.naver:
                            curPlatform = new NaverPlatform();
                            break;
                        case PlatformConfig.SDKs.tstore:
                            curPlatform = new TstorePlatform();
                            break;
                        case PlatformConfig.SDKs.zgjden:
                            curPlatform = new ZgjdenPlatform();
                            break;
                            case PlatformConfig.SDKs.zgjdenmix:
                            curPlatform = new ZgjdenPlatformMix();
                            break;
                        case PlatformConfig.SDKs.anysdk:
                            curPlatform = new AnyPlatform();
                            break;
                        case PlatformConfig.SDKs.zenvovex:
                            curPlatform = new ZenvovexPlatform();
                            break;
                        case PlatformConfig.SDKs.vivo:
                            curPlatform = new VivoPlatform();
                            break;
                        case PlatformConfig.SDKs.uc:
                            curPlatform = new UCPlatform();
                            break;
                        case PlatformConfig.SDKs.huawei:
                            curPlatform = new HuaWeiPlatform();
                            break;
                    }

                    // The adapter's Init runs before IsInitialized is assigned, so any flag an
                    // adapter sets inside Init, as CaldadorPlatformIos does, is replaced by
                    // GetInitializedMessage. UCPlatform calls the SDK inside Init, so
                    // PlatformSdkResponse must already exist by then.
                    if (curPlatform != null)
                    {
                        curPlatform.Init();
                        curPlatform.IsInitialized = GetInitializedMessage;
                        Debug.Log("platform init");
                    }
                    else
                    {
                        Debug.Log("platform not founded");
                    }
                }
                return curPlatform;
            }
        }

        public SdkResponse PlatformSdkResponse;

        public XgResponse XgSdkResponse;

        public AnySDKResponse AnySdkResponse;

        public override void Init()
        {
            // Any exception, for example a missing GameWorld main object, is only logged by its
            // message. If it is thrown before AddComponent, PlatformSdkResponse keeps its previous
            // value.
            try
            {
                Transform parent = GameWorld.Instance.MainObj.transform;
                GameObject obj = new GameObject("PlatFormSDKResponse");
                PlatformSdkResponse = obj.AddComponent<SdkResponse>();
                PlatformSdkResponse.Init();
                obj.transform.parent = parent.transform;
            }
            catch (Exception e)
            {
                Logger.Log(e.Message);
            }
        }

        public void InitXg()
        {
            // Runs once per manager; later calls return at once, even if the first one failed.
            if (InitializedXG) return;

            InitializedXG = true;
            try
            {
                Debug.Log("InitXg");
                Transform parent = GameWorld.Instance.MainObj.transform;
                GameObject obj = new GameObject("XGSDKResponse");
                XgSdkResponse = obj.AddComponent<XgResponse>();
                XgSdkResponse.Init();
                obj.transform.parent = parent.transform;
            }
            catch (Exception e)
            {
                Logger.Log(e.Message);
            }
        }

        public void GetPhoneInfo()
        {
            // Off device, each query returns an empty string, so the log line then reads "--".
            string networkType = Instance.PlatformSdkResponse.CallForReturn("APIGetNetworkType");
            string phoneNum = Instance.PlatformSdkResponse.CallForReturn("APIGetTelNumber");
            string teltype = Instance.PlatformSdkResponse.CallForReturn("APIGetTelType");
            Debug.Log(string.Format("{0}-{1}-{2}", networkType, phoneNum, teltype));
        }

        public void OnGUI()
        {
        }

        public void StartReport()
        {
            // The platformDomain value is prefixed directly to the script name, so it must end
            // with a path separator. A value "D/" gives "D/client.starts.php?f=...".
            string platformUrl = AppManager.Instance.ServiceSetting.GetValueFromAppOrGlobal("platformDomain");

            string url = platformUrl + "client.starts.php?";
            url += string.Format("f={0}", AppManager.Instance.RemoteVersion.AppVersion.appFvalue);
            url += string.Format("&device={0}", WWW.EscapeURL(AppManager.Instance.DeviceModel));
            // Both device and devicetype carry the escaped device model. The OS string is escaped
            // too, while the device id, app version and game id are appended as they are.
            url += string.Format("&devicetype={0}", WWW.EscapeURL(AppManager.Instance.DeviceModel));
            url += string.Format("&deviceversion={0}", WWW.EscapeURL(SystemInfo.operatingSystem));
            url += string.Format("&deviceudid={0}", AppManager.Instance.DeviceID);
            url += string.Format("&appversion={0}", AppManager.Instance.RemoteVersion.AppVersion.appVersion);
            // The ip field is always the fixed loopback text.
            url += string.Format("&ip={0}", "127.0.0.1");
            url += string.Format("&gameid={0}", AppManager.Instance.RemoteVersion.AppVersion.gameId);
            Debug.Log(url);

            // The callback only logs the event type and path, and the response body is not read.
            Action<string, LoaderEvent, object> process = delegate(string resPath, LoaderEvent eventType, object data)
            {
                Debug.Log("eventType:" + eventType + " resPath:" + resPath);
            };

            ResourceManager.Instance.LoadWebUrl(url, FileType.res_text, process, false, true);
        }
    }
}
