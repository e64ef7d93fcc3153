/*
 * Fills a server selection window with two grids of ItemServer entries, one for recently used
 * servers and one for all servers, and reports the chosen server through a notification. The items
 * are built once in OnInitComponents, so the lists show server state as it was at that moment.
 */
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config.App;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Widget;
using static CSS;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Login
{
    public class WindowSelectServer : UIWindow
    {
        /// <summary>
        /// Caps how many recent servers are examined; entries skipped for state 0 still count
        /// toward the cap.
        /// </summary>
        private const int MAX_LASTUSESERVERS = 4;

        //上次使用的服列表
        private GameObject lastUseServer;

        //所有服列表
        private GameObject allServer;

        #region 重写基类方法
        protected override void OnInitComponents()
        {
            AddChildMouseClickEvent("CloseButton", OnCloseWindowClick);
            InitItem();
        }
        #endregion

        #region 私有方法
        private void InitItem()
        {
            lastUseServer = FindChild("UIGrid-LastUseServer");
            List<Server> lastServers = LoginController.Instance.GetLastServerList();
            // Example: with six recent servers, only the first four are examined, and one of them
            // with state 0 leaves three shown.
            int showNum = Math.Min(lastServers.Count, MAX_LASTUSESERVERS);
            for (int i = 0; i < showNum; i++)
            {
                Server s = lastServers[i];
                if (s.serverState == "0")
                    continue;
                ItemServer item = new ItemServer();
                item.Show(lastUseServer.transform);
                item.SetValue(s, OnRegionClick);
            }
            // Reposition lays out the items just added to the grid.
            lastUseServer.GetComponent<UIGrid>().Reposition();

            allServer = FindChild("UIGrid-AllServer");

            // A server is listed only when its version matches the client and its state is not 0.
            foreach (KeyValuePair<string, Server> kv in AppManager.Instance.GameServerSetting.GetAllServers)
            {
                if (kv.Value.isSerVersionMatchCurrentClient == false)
                {
                    continue;
                }
                if (kv.Value.serverState == "0")
                    continue;

                ItemServer item = new ItemServer();
                item.Show(allServer.transform);
                item.SetValue(kv.Value, OnRegionClick);
            }
            allServer.GetComponent<UIGrid>().Reposition();
        }
        #endregion

        #region 事件处理
        public void OnCloseWindowClick(object sender, EventArgs e)
        {
            Hide();
        }

        public void OnRegionClick(object server)
        {
            // Broadcasts updateSelectServer with the clicked server object, then closes the
            // window.
            NotificationManager.Instance.Notify("updateSelectServer", server);
            Hide();
        }
        #endregion
    }
}
