// Stands in for the ShareSDK plugin's entry class: a device with no share service, so every share answers Fail.
using System.Collections;

namespace cn.sharesdk.unity3d
{
    public static class ShareSDK
    {
        public static void setCallbackObjectName(string objectName)
        {
        }

        public static void open(string appKey)
        {
        }

        /// <summary>
        /// Answers at once with Fail and an error table holding error_code and error_msg.
        /// </summary>
        public static void shareContent(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
        {
            if (resultHandler == null)
            {
                return;
            }
            Hashtable error = new Hashtable();
            error["error_code"] = -1;
            error["error_msg"] = "no share service";
            resultHandler(ResponseState.Fail, type, null, error, true);
        }
    }
}
