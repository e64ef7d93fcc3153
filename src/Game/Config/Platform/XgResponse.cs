/*
 * Bridge to the native push service. Init loads the native XgSdk class and calls its initXg with
 * the current activity and XingGeSdk's access id and key. CallStatic forwards later static calls
 * to that class, and XGMessage hands incoming push text to XingGeSdk.GetMessage on Android.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Config.Device.XingGe;
using UnityEngine;

namespace Assets.Scripts.Game.Config.Platform
{
    public class XgResponse : MonoBehaviour
    {
        AndroidJavaObject _contex = null;
        AndroidJavaClass _xingGeInstance = null;

        public void Init()
        {
            // A missing RemoteVersion is treated as push disabled, and Init returns before
            // touching any native class.
            var openPush = AppManager.Instance.RemoteVersion != null &&
                           AppManager.Instance.RemoteVersion.AppVersion.openPush;
            if (!openPush) return;

            // Returns on any platform other than Android and on any SDK other than qq or xiaomi,
            // so the Java class is created only when neither holds.
            if (Application.platform != RuntimePlatform.Android ||
                (PlatformConfig.SdkType != PlatformConfig.SDKs.qq &&
                 PlatformConfig.SdkType != PlatformConfig.SDKs.xiaomi))
            {
                return;
            }

            using (AndroidJavaClass jcUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject joContext = _contex =
                    jcUnity.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // The class handle is kept in _xingGeInstance, which CallStatic needs.
                    _xingGeInstance = new AndroidJavaClass("com.tencent.tmgp.zgjd.XgSdk");

                    _xingGeInstance.CallStatic("initXg", _contex, XingGeSdk.GetAccessId(),
                        XingGeSdk.GetAccessKey());
                }
            }
        }

        public void CallStatic(string methodName, params object[] args)
        {
            // Until Init has loaded the native class, calls are only logged.
            if (_xingGeInstance == null)
            {
                Debug.Log("_xingGeInstance is null");
                return;
            }

            string argStr = string.Empty;
            foreach (var arg in args)
            {
                argStr += arg + "  ";
            }

            Debug.Log("sendStaticSdkMessage:" + methodName + ":" + argStr);
            _xingGeInstance.CallStatic(methodName, args);
        }

        //收到信鸽的消息转发到XingGe类
        public void XGMessage(string str)
        {
            Debug.Log("getXGSdkMessage:" + str);

            // On iPhone the message is only logged; forwarding happens only on Android.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                XingGeSdk.GetMessage(str);
            }
        }
    }
}
