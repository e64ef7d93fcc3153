/*
 * Declares SDK wrapper classes, four of which are lazily created singletons: each getInstance
 * builds its instance on the first call and returns that same object afterwards. AnySDKCrash and
 * AnySDKUtil have no members and no accessor.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Config.Device.AnySDK
{
    public class AnySDK
    {
        /// <summary>
        /// The cached instance is kept in a static field, so it lives as long as the loaded class.
        /// </summary>
        private static AnySDK _instance;

        /// <summary>
        /// Only the first call constructs the instance; later calls return the cached one.
        /// </summary>
        public static AnySDK getInstance()
        {
            if (_instance == null)
            {
                _instance = new AnySDK();
            }

            return _instance;
        }
    }

    public class AnySDKCrash
    {
    }

    public class AnySDKCustom
    {
        private static AnySDKCustom _instance;

        public static AnySDKCustom getInstance()
        {
            if (_instance == null)
            {
                _instance = new AnySDKCustom();
            }

            return _instance;
        }
    }

    public class AnySDKIAP
    {
        /// <summary>
        /// This follows the same lazy pattern as AnySDK and holds no state beyond the cached
        /// instance.
        /// </summary>
        private static AnySDKIAP _instance;

        public static AnySDKIAP getInstance()
        {
            if (_instance == null)
            {
                _instance = new AnySDKIAP();
            }

            return _instance;
        }
    }

    public class AnySDKUser
    {
        private static AnySDKUser _instance;

        public static AnySDKUser getInstance()
        {
            if (_instance == null)
            {
                _instance = new AnySDKUser();
            }

            return _instance;
        }
    }

    public class AnySDKUtil
    {

    }
}
