/*
 * Static configuration for the platform layer: the active SDK type, the callback names the SDK
 * sends to Unity, and the SDKs enum that PlatformManager.CurPlatform switches on to choose an
 * adapter.
 */
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Config.Platform
{
    public class PlatformConfig
    {
        /// <summary>
        /// Defaults to SDKs.None. While it is None, CurPlatform builds no adapter and returns null.
        /// </summary>
        public static PlatformConfig.SDKs SdkType;

        #region sdk call unity message
        public static string BundleId = "com.bs2.dev";

        public static string IOS_MSG_STARTSRESULT = "initGameStart";
        public static string IOS_MSG_LOGINRESULT = "login";
        public static string IOS_MSG_LOGOUTRESULT = "logout";
        public static string IOS_MSG_ADDROLERESULT = "addRole";
        public static string IOS_MSG_IOSPAYRESULT = "iosPay";
        public static string IOS_MSG_PAYRESULT = "Pay";
        public static string IOS_MSG_CLOSELOGIN = "CloseLogin";
        public static string IOS_MSG_CLOSEPAY = "ClosePay";


        public static string
            ANDROID_MSG_STARTSRESULT = "startsResult";

        /// <summary>
        /// Adapters pass these ANDROID names to Register, and SdkResponse.Message compares the text
        /// before the colon against ANDROID_MSG_STARTSRESULT.
        /// </summary>
        public static string ANDROID_MSG_LOGINRESULT = "loginResult";
        public static string ANDROID_MSG_LOGOUTRESULT = "logoutResult";
        public static string ANDROID_MSG_SWITCHRESULT = "switchResult";
        public static string ANDROID_MSG_ADDROLERESULT = "addroleResult";
        public static string ANDROID_MSG_IOSPAYRESULT = "iospayResult";
        public static string ANDROID_MSG_BILLINGRESULT = "billingResult";
        public static string ANDROID_MSG_QUITRESUELT = "quitResult";
        public static string ANDROID_MSG_PLATFORMBILLINGRESULT = "platformBillingResult";
        #endregion

        #region sdk type
        /// <summary>
        /// The values are explicit and not contiguous, so an integer cast into SDKs must use these
        /// numbers, for example 28 for naver and 36 for dev.
        /// </summary>
        public enum SDKs
        {
            None = 0,
            uc = 3,
            evmerio = 20,
            qq = 12,
            jinshan = 14,
            xiaomi = 15,
            caldador = 16,
            caldadortw = 17,
            caldadortwMycard = 18,
            caldadortwios = 25,
            zgjdkr1 = 26,
            zgjdkr2 = 27,
            naver = 28,
            tstore = 29,
            kxsgtw = 30,
            huawei = 31,
            vivo = 32,
            zgjden = 33,
            zgjdenmix = 34,
            zenvovex = 35,
            dev = 36,
            anysdk = 99,
        }
        #endregion
    }
}
