/*
 * Reads the remote service XML. ParseConfig picks the appMap entry whose bundleID matches
 * PlatformConfig.BundleId, copies per-app or global attributes into AppManager's RemoteVersion,
 * and then rebuilds the server list in AppManager's GameServerSetting. When a review state entry
 * marks the current client version, only that entry's server is offered; otherwise servers used
 * for review are hidden. Any exception during parsing is caught in ParseConfig, logged and
 * reported as false.
 */
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Config.Platform;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using UnityEngine;

namespace Assets.Scripts.Game.Config.App
{
    public class ServiceSetting
    {
        /// <summary>
        /// Set by ParseConfig and read by GetValueFromAppOrGlobal and
        /// GetValueFromRemoteVersionSetting, so those need a successful parse first.
        /// </summary>
        XDocument m_Xd;
        XElement m_RemoteVersionSetting;
        XElement m_AppMap;
        XElement m_Appv;
        XElement m_Global;
        
        public ServiceSetting()
        {
        }
        public bool ParseConfig(string xmlstr)
        {
            xmlstr = Regex.Replace(xmlstr, @"^[^<]", string.Empty);
            try
            {
                m_Xd = XDocument.Parse(xmlstr);
                m_RemoteVersionSetting = m_Xd.Root.Element("RemoteVersionSetting");
                m_AppMap = m_RemoteVersionSetting.Element("appMap");
                string bundleId = PlatformConfig.BundleId;
                // Takes the first appMap child with a matching bundleID. With no match m_Appv
                // stays null, the first attribute lookup throws and ParseConfig returns false. A
                // child with no bundleID attribute also throws here.
                m_Appv = m_AppMap.Elements().Where(e => e.Attribute("bundleID").Value == bundleId).FirstOrDefault();
                m_Global = m_Xd.Root.Element("global");

                // RemoteVersion is filled before the server list, so a failure in the server list
                // leaves RemoteVersion updated while ParseConfig returns false.
                ParseRemoteVersionSetting();
                ParseServerSetting(xmlstr);
                return true;
            }
            catch(Exception ex)
            {
                Debug.Log(ex.Message);
                return false;
            }
        }

        public void ParseRemoteVersionSetting()
        {
            VersionSetting versionSetting = AppManager.Instance.RemoteVersion;
            versionSetting.AppVersion.bundleID = GetValueFromAppOrGlobal("bundleID");
            // Flags are true only for the exact string "1"; "true", "0" or a missing attribute all
            // give false.
            versionSetting.AppVersion.forceUpdate = GetValueFromAppOrGlobal("forceUpdate") == "1";
            versionSetting.AppVersion.appUpdate = GetValueFromAppOrGlobal("appUpdate") == "1";
            versionSetting.AppVersion.updateInfo = GetValueFromAppOrGlobal("updateInfo");
            versionSetting.AppVersion.assetsVerion = GetValueFromAppOrGlobal("assetsVerion");
            versionSetting.AppVersion.assetsForceUpdate = GetValueFromAppOrGlobal("assetsForceUpdate") == "1";
            versionSetting.AppVersion.assetsUpdateInfo = GetValueFromAppOrGlobal("assetsUpdateInfo");
            versionSetting.AppVersion.gameId = GetValueFromAppOrGlobal("gameId");
            versionSetting.AppVersion.rechargeType = GetValueFromAppOrGlobal("rechargeType");
            versionSetting.AppVersion.appVersion = GetValueFromAppOrGlobal("version");
            versionSetting.AppVersion.appUpdateUrl = GetValueFromAppOrGlobal("appUpdateUrl");
            versionSetting.AppVersion.assetUpdateUrl = GetValueFromAppOrGlobal("assetUpdateUrl");
            versionSetting.AppVersion.openMaintain = GetValueFromAppOrGlobal("openMaintain") == "1";
            versionSetting.AppVersion.maintainNotice = GetValueFromAppOrGlobal("maintainNotice");
            versionSetting.AppVersion.openForum = GetValueFromAppOrGlobal("openForum")=="1";
            versionSetting.AppVersion.forumUrl = GetValueFromAppOrGlobal("forumUrl");
            versionSetting.AppVersion.platformOpenLevel = GetValueFromAppOrGlobal("platformOpenLevel");

            // Example: assetUpdateUrl "base" and assetsVerion "2.0.1" give RemoteUrl
            // "base/2.0.1/". A missing value is joined as an empty string.
            LoadConfig.RemoteUrl = versionSetting.AppVersion.assetUpdateUrl + "/" + versionSetting.AppVersion.assetsVerion + "/";

            // Assigned even when the attribute is absent, which replaces the "default" initial
            // value with null.
            versionSetting.AppVersion.appFvalue = GetValueFromAppOrGlobal("appFvalue");
            versionSetting.AppVersion.closeActivity = GetValueFromAppOrGlobal("closeActivity");

            versionSetting.AppVersion.reconnection = GetValueFromAppOrGlobal("reconnection") == "1";
            versionSetting.AppVersion.openCostGoldConfirm = GetValueFromAppOrGlobal("openCostGoldConfirm") == "1";
            versionSetting.AppVersion.openPush = GetValueFromAppOrGlobal("openPush") == "1";
            versionSetting.AppVersion.IsQuickLogin = GetValueFromAppOrGlobal("quickLogin") == "1";
            versionSetting.AppVersion.IsQuickPay = GetValueFromAppOrGlobal("quickPay") == "1";
            versionSetting.AppVersion.factionRaidSwiftOnOff = GetValueFromAppOrGlobal("factionRaidSwiftOnOff") == "1";
            versionSetting.AppVersion.closeFuncIds = GetValueFromAppOrGlobal("closeFuncIds");
        }

        public void ParseServerSetting(string xmlstr)
        {
            // Replaced at the start, so servers holds only entries added by this parse.
            AppManager.Instance.GameServerSetting.servers = new Dictionary<string, Server>();
            AppManager.Instance.AppSetting.IsCheckVersion = false;

            // xmlstr arrives already stripped by ParseConfig, so this only removes a character if
            // the text still starts with something other than '<'.
            xmlstr = Regex.Replace(xmlstr, @"^[^<]", string.Empty);
            XDocument Xd = XDocument.Parse(xmlstr);

            IEnumerable<XElement> iosElements;
            // iosStates2 is used when present. If neither element exists, calling Elements on null
            // throws.
            if (Xd.Root.Element("iosStates2") != null)
            {
                //新服务器ios审核状态列表
                iosElements = Xd.Root.Element("iosStates2").Elements("state");
            }
            else
            {
                //旧服务器ios审核状态列表
                iosElements = Xd.Root.Element("iosStates").Elements("state");
            }

            IosStateClass iosStateClass = null;
            IosStateClass checkStateClass = null;
            Dictionary<string, IosStateClass> iosStateClassList = new Dictionary<string, IosStateClass>();
            foreach (XElement xle in iosElements)
            {
                iosStateClass = new IosStateClass();
                iosStateClass.checkServerUrl = xle.Attribute("checkServerUrl").Value;
                iosStateClass.checkVersion = xle.Attribute("checkVersion").Value;
                iosStateClass.isCheck = xle.Attribute("isCheck").Value;

                // Keyed by checkServerUrl. Later entries with the same URL are skipped here but
                // are still tested for review mode below.
                if (!iosStateClassList.ContainsKey(iosStateClass.checkServerUrl))
                {
                    iosStateClassList.Add(iosStateClass.checkServerUrl, iosStateClass);
                }

                // Review mode turns on when an entry's checkVersion equals the client AppVersion
                // as an exact string and isCheck is "1". The last such entry becomes
                // checkStateClass.
                if (iosStateClass.checkVersion == AppManager.Instance.AppSetting.AppVersion && iosStateClass.isCheck == "1")
                {
                    AppManager.Instance.AppSetting.IsCheckVersion = true;
                    checkStateClass = iosStateClass;
                }
            }

            IEnumerable<XElement> serverElements = Xd.Root.Element("servers").Elements("server");
            Dictionary<string, Server> allservers = new Dictionary<string, Server>();
            foreach (XElement xle in serverElements)
            {
                Server serverItem = new Server();
                // serverid and closeActivity are optional; every other attribute is required, and
                // a missing one throws.
                XAttribute xa = xle.Attribute("serverid");
                if (xa != null)
                {
                    serverItem.serverid = xa.Value;
                }
                serverItem.recharge = xle.Attribute("recharge").Value;
                serverItem.openSound = xle.Attribute("openSound").Value;
                serverItem.requestClientVersion = xle.Attribute("requestClientVersion").Value;
                serverItem.serverName = xle.Attribute("serverName").Value;
                serverItem.serverState = xle.Attribute("serverState").Value;
                serverItem.url = xle.Attribute("url").Value;
                XAttribute closeActivityXa = xle.Attribute("closeActivity");
                if (closeActivityXa != null)
                {
                    serverItem.closeActivity = closeActivityXa.Value;
                }
                // Example: a client at 1.2.0 against a required 1.1.9 gives true.
                serverItem.isSerVersionMatchCurrentClient = VersionCompare(AppManager.Instance.AppSetting.AppVersion, serverItem.requestClientVersion);
                // serverName is the key in both dictionaries, so a repeated name throws
                // ArgumentException and ParseConfig returns false.
                allservers.Add(serverItem.serverName, serverItem);
                if (AppManager.Instance.AppSetting.IsCheckVersion)
                {
                    // Compares against the state entry that turned review mode on. The loop stops
                    // after the first match.
                    if (checkStateClass != null && serverItem.url == checkStateClass.checkServerUrl)
                    {
                        AppManager.Instance.GameServerSetting.servers.Add(serverItem.serverName, serverItem);
                        break;
                    }
                }
                else
                {
                    // Outside review mode, a server whose URL appears in any state entry is left
                    // out of the list.
                    if (!iosStateClassList.ContainsKey(serverItem.url))
                    {
                        AppManager.Instance.GameServerSetting.servers.Add(serverItem.serverName, serverItem);
                    }
                }
            }

            // An empty result means the loop never reached its break, so allservers holds every
            // server. The code falls back to that full list and leaves review mode.
            if (AppManager.Instance.GameServerSetting.servers.Count == 0)
            {
                AppManager.Instance.GameServerSetting.servers = allservers;
                AppManager.Instance.AppSetting.IsCheckVersion = false;
            }
        }

        public string GetValueFromAppOrGlobal(string argName)
        {
            // The app-specific attribute wins over the global one: an appMap entry without
            // forumUrl takes the global forumUrl. Returns null when neither has the attribute.
            XAttribute xa = m_Appv.Attribute(argName);
            if (xa != null) 
            {
                return xa.Value; 
            }
            xa = m_Global.Attribute(argName);
            if (xa != null)
            {
                return xa.Value;
            }

            return null;
        }

        public string GetValueFromRemoteVersionSetting(string argName)
        {
            // Reads a child element's text, not an attribute, unlike GetValueFromAppOrGlobal.
            XElement xa = m_RemoteVersionSetting.Element(argName);
            if (xa != null)
            {
                return xa.Value;
            }
            return null;
        }
        /// <summary>
        /// 客户端当前版本与服务端要求版本匹配比较
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private bool VersionCompare(string a ,string b)
        {
            // True when a is greater than or equal to b, comparing major, then minor, then patch.
            // For example, 1.2.3 vs 1.2.0 gives true, 1.1.9 vs 1.2.0 gives false, and 2.0.0 vs
            // 1.9.9 gives true.
            int a1,a2,a3;
            GetVersionInt(a, out a1, out a2,out a3);
            int b1, b2, b3;
            GetVersionInt(b, out b1, out b2,out b3);
            if (a1 > b1)
                return true;
            else
            {
                if (a1 == b1 && a2 > b2)
                    return true;
                else
                {
                    if (a1 == b1 && a2 == b2 && a3 >= b3)
                        return true;
                    else
                    {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// 分别取出版本数据进行比较
        /// </summary>
        /// <param name="version"></param>
        /// <param name="v0"></param>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        private void GetVersionInt(string version,out int v0,out int v1,out int v2)
        {
        string subVersion = string.Empty;   
        // The appended '.' closes the last part. Parts after the third are ignored and missing
        // ones stay 0, so "1.2" reads as 1, 2, 0. An empty part, as in "1..2", makes
        // Convert.ToInt32 throw FormatException.
        version = version + ".";
        v0 = 0;
        v1 = 0;
        v2 = 0;
        int result = 0;
        for (int i = 0; i < version.Length; i++)
            {
            if (version[i] == '.')
            {
                switch (result)
                {
                    case 0:
                        v0 = Convert.ToInt32(subVersion);
                        break;
                    case 1:
                        v1 = Convert.ToInt32(subVersion);
                        break;
                    case 2:
                        v2 = Convert.ToInt32(subVersion);
                        break;
                    default:
                        break;
                }
                subVersion = string.Empty; 
                result++;
                continue;
              }
              subVersion = subVersion + version[i];
              }
         }
    }
}
