/*
 * Holds the remote version settings and feature switches that ServiceSetting fills from per-app or
 * global attributes. Booleans are true only for attributes equal to "1", and string fields are
 * null when neither source has the attribute.
 */
namespace Assets.Scripts.Game.Config.App
{
    public class VersionSetting
    {
        public AppVersionClass AppVersion = new AppVersionClass();

        public class AppVersionClass
        {
            public string bundleID;
            public bool forceUpdate;
            public bool appUpdate;
            public string updateInfo;
            /// <summary>
            /// Combined with assetUpdateUrl to form LoadConfig.RemoteUrl.
            /// </summary>
            public string assetsVerion;
            public bool assetsForceUpdate;
            public string assetsUpdateInfo;
            public string gameId;
            public string rechargeType;
            public string appVersion;
            public string appUpdateUrl;
            public string assetUpdateUrl;
            public string closeActivity;
            public bool reconnection;
            public bool openMaintain;
            public string maintainNotice;
            public bool openForum;
            public string forumUrl;
            public bool openCostGoldConfirm;
            public bool openPush;
            public bool IsQuickLogin;
            public bool IsQuickPay;
            public bool factionRaidSwiftOnOff;
            public string closeFuncIds;
            public string platformOpenLevel;
            /// <summary>
            /// "default" only lasts until ParseRemoteVersionSetting runs, which assigns null when
            /// the attribute is absent.
            /// </summary>
            public string appFvalue = "default";


        }
    }
}
