/*
 * Data holders for the server list that ServiceSetting builds: servers keyed by serverName, each
 * Server's attribute values, and the iOS review state for each URL.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Config.App
{
    public class GameServerSetting
    {
        public Dictionary<string, Server> servers = new Dictionary<string, Server>();
        /// <summary>
        /// Returns the dictionary itself. ParseServerSetting replaces it, so a reference held from
        /// before a parse goes stale.
        /// </summary>
        public Dictionary<string, Server> GetAllServers
        {
            get
            {
                return servers;
            }
        }
    }

    public class Server
    {

        public string url;
        public string server_ip = string.Empty;
        public string server_StrategyAddress = string.Empty;
        public int server_port;
        public string serverid;
        public string serverState;
        public string serverName;
        public string requestClientVersion;
        /// <summary>
        /// Set true when the client's three-part version is greater than or equal to
        /// requestClientVersion.
        /// </summary>
        public bool isSerVersionMatchCurrentClient;//当前版本是否匹配

        public string openSound; //开启音频功能(1是开启，2是关闭)
        public string recharge;//是否开启充值功能
        public string closeActivity;

        public DateTime addTime; //服务器软删除时间
    }

    public class IosStateClass
    {
        public string checkServerUrl;
        public string checkVersion;
        public string isCheck;
    }
}
