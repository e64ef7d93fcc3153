/*
 * Bridge component between the game and the native SDK. Outgoing, Call and its variants invoke
 * methods on the current Android activity through JNI. Incoming, the native side delivers
 * "name:param" strings to Message, which routes them to the current adapter's registered handler.
 * Each outgoing method first checks for a captured activity and, without one, logs and returns
 * nothing, an empty string or zero.
 */
using System;
using Assets.Scripts.Game.Moudles.Login;
using UnityEngine;

namespace Assets.Scripts.Game.Config.Platform
{
    public class SdkResponse : MonoBehaviour
    {
        /// <summary>
        /// The current Unity activity, set only by Init on a device platform; all calls go through
        /// it.
        /// </summary>
        AndroidJavaObject _contex = null;
        AndroidJavaClass _xingGeInstance = null;

        public void Init()
        {
            // Off Android and iOS _contex stays null, so every Call after this only logs and
            // returns.
            if (Application.platform != RuntimePlatform.Android &&
                Application.platform != RuntimePlatform.IPhonePlayer)
            {
                return;
            }

            AndroidJavaClass jcUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // UnityPlayer.currentActivity is the object whose Java methods every Call variant
            // invokes.
            _contex = jcUnity.GetStatic<AndroidJavaObject>("currentActivity");
        }

        //platform send message to call
        public void Message(string str)
        {
            Debug.Log("getSdkMessage:" + str);
            // Only the first two colon-separated parts are used. For example,
            // "loginResult:abc:def" routes to "loginResult" with parameter "abc".
            string[] ss = str.Split(':');
            string callbackMethodName = ss[0];
            string param = ss[1];

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Reading CurPlatform builds the adapter whenever SdkType has a matching case, so
                // the null branches are reached only when no adapter matches the SDK type.
                if (PlatformManager.Instance.CurPlatform != null)
                {
                    PlatformManager.Instance.CurPlatform.InvokeCallback(callbackMethodName, param);
                }
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (PlatformManager.Instance.CurPlatform != null)
                {
                    PlatformManager.Instance.CurPlatform.InvokeCallback(callbackMethodName, param);
                }
                else if (callbackMethodName == PlatformConfig.ANDROID_MSG_STARTSRESULT)
                {
                    // Remembers an early startup so that CurPlatform marks the adapter initialized
                    // once one is built; other messages are dropped in this case.
                    PlatformManager.Instance.GetInitializedMessage = true;
                }
            }
        }

        public void Call(string methodName, params object[] args)
        {
            if (_contex == null)
            {
                Debug.Log("jo is null");
                return;
            }

            // The joined text only feeds the log; the args array goes to JNI unchanged.
            string argStr = string.Empty;
            foreach (var arg in args)
            {
                argStr += arg + "  ";
            }

            Debug.Log("sendSdkMessage:" + methodName + ":" + argStr);
            _contex.Call(methodName, args);
        }

        public string CallForReturn(string methodName)
        {
            if (_contex == null)
            {
                Debug.Log("jo is null");
                // An empty string here is indistinguishable from a native method that returned
                // empty.
                return string.Empty;
            }

            Debug.Log("CallForReturn:" + methodName);
            string re = _contex.Call<string>(methodName);
            return re;
        }

        public int CallForInt(string methodName)
        {
            if (_contex == null)
            {
                Debug.Log("jo is null");
                // A zero here is indistinguishable from a real zero result.
                return 0;
            }

            Debug.Log("CallForInt:" + methodName);
            int re = _contex.Call<int>(methodName);
            return re;
        }

        public string CallForReturnByParam(string methodName, params object[] args)
        {
            if (_contex == null)
            {
                Debug.Log("jo is null");
                return string.Empty;
            }

            string argStr = string.Empty;
            foreach (var arg in args)
            {
                argStr += arg + "  ";
            }

            Debug.Log("CallForReturnByParam:" + methodName + ":" + argStr);
            string re = _contex.Call<string>(methodName, args);
            return re;
        }
    }
}
