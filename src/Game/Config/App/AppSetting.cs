/*
 * Holds client build settings and fills them from an XML document whose root has one child element
 * per setting. ParseConfig also writes BundleId and SdkType into PlatformConfig, and
 * ServiceSetting reads BundleId from there, so this parse has to run first.
 */
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Game.Constant;
using System;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Assets.Scripts.Game.Config.App
{
    public class AppSetting
    {
        public string AppVersion = "1.0.0";

        public string ResVersion = "1.0.0";

        /// <summary>
        /// Static, so the value set by ParseConfig applies to every instance.
        /// </summary>
        public static bool IsShowLog = false;

        public bool IsCheckVersion = false;

        public bool IsDebug = true;

        public bool IsFullResApp = true;

        public static bool IsLoadExtendsPackage = false;
        public bool IsLoadRemoteConfig = true;

        public AppConstant.LocaleInfo.Language Language = AppConstant.LocaleInfo.Language.zh_CN;

        public string ServicePath = string.Empty;

        public string GameName = string.Empty;

        public void ParseConfig(string xmlstr)
        {
            // Removes one leading character when it is not '<', such as a byte order mark; any
            // further leading characters stay.
            xmlstr = Regex.Replace(xmlstr, @"^[^<]", string.Empty);
            XDocument xd = XDocument.Parse(xmlstr);
            AppVersion = xd.Root.Element("AppVersion").Value;
            ResVersion = xd.Root.Element("ResVersion").Value;
            PlatformConfig.BundleId = xd.Root.Element("BundleID").Value;
            GameName = xd.Root.Element("GameName").Value;
            // bool.Parse only accepts "true" or "false" in any letter case, so "1" throws
            // FormatException. A missing required element throws NullReferenceException on .Value.
            IsDebug = bool.Parse(xd.Root.Element("Debug").Value);
            IsFullResApp = bool.Parse(xd.Root.Element("Full").Value);
            XElement extends = xd.Root.Element("Extends");
            // Extends is the only optional element, and it defaults to false.
            IsLoadExtendsPackage = extends != null ? bool.Parse(extends.Value) : false;
            IsShowLog = bool.Parse(xd.Root.Element("ShowLog").Value);
            // Enum.Parse needs the exact member name, and the match is case-sensitive.
            Language = (AppConstant.LocaleInfo.Language)Enum.Parse(typeof(AppConstant.LocaleInfo.Language), xd.Root.Element("Language").Value);
            ServicePath = xd.Root.Element("ServicePath").Value;

            PlatformConfig.SdkType = (PlatformConfig.SDKs)Enum.Parse(typeof(PlatformConfig.SDKs), xd.Root.Element("Platform").Value); 
        }
    }
}
