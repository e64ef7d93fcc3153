/*
 * Static load settings shared by the loaders: the cache, in-app and remote roots that
 * ResItem.GetResItem joins with asset paths, plus timing limits.
 */
namespace Assets.Scripts.Core.Load
{
    public class LoadConfig
    {
        public static LoadType CurLoadType = LoadType.Normal;

        public enum LoadType
        {
            Normal,
            Md5,
        }

        public static bool NeedDownLoadAllRes
        {
            get;
            set;
        }

        public static string InAppUrl
        {
            get;
            set;
        }

        public static string RemoteUrl
        {
            get;
            set;
        }

        public static string CacheUrl
        {
            get;
            set;
        }

        public const int MAX_WWW_COUNT = 4;
        /// <summary>
        /// Seconds a Loader waits before restarting a download; it allows ten times this with
        /// extend packages.
        /// </summary>
        public const float DEADTH_LINK_TIME = 180;
    }
}
