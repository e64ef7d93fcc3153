/*
 * Holds app-wide enums and the current OS, which starts as WIN32 and can be reassigned because the
 * field is static and not readonly. DeviceType starts at PC = 1 while OSTYPE starts at NONE = 0,
 * so ANDROID is 2 in one enum and 3 in the other, and the two cannot be cast into each other.
 */
namespace Assets.Scripts.Game.Constant
{
    public class AppConstant
    {
        public static AppConstant.OSTYPE OS = AppConstant.OSTYPE.WIN32;

        public enum DeviceType
        {
            PC = 1,
            ANDROID,
            IOS
        }

        public enum OSTYPE
        {
            NONE,
            WIN32,
            MAC,
            ANDROID,
            IOS,
            WP
        }

        public enum SettingLevelEnum
        {
            AUTO,
            LOW,
            MEDIUM,
            HIGH,
            ULTRA,
            SUPER
        }

        public class LocaleInfo
        {
            /// <summary>
            /// Locale and Language list their regions in the same order, so each Locale has the
            /// Language of equal integer value.
            /// </summary>
            public enum Locale
            {
                None,
                CN,
                TW,
                US,
                KR,
                JP,
                VN
            }
            public enum Language
            {
                None,
                zh_CN,
                zh_TW,
                en_US,
                ko_KR,
                ja_JP,
                vi_VN,
            }
        }
        
    }
}
