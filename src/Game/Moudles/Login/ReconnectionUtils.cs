/*
 * Drives automatic reconnection after the game connection drops, reacting only to the named
 * notifications that Init subscribes. A RECONNECT notice starts a System.Threading.Timer whose
 * ticks post STARTRECONNECT, which asks LoginController to connect again, while SENDRECONNECT
 * sends the saved Token and role UUID. A success or failure reply clears reConnectTimeout, and the
 * next tick then disposes the timer; failure also drops the token and closes the connection. Token
 * and EnterGame must be set by outside code before a drop, or every path ends by closing the
 * connection.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.World;
using System.Threading;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Login
{
    public class ReconnectionUtils
    {
        private const int ReconnectIntervalTime = 3000;

        private const int ReconnectCountMax = 10;

        public string Token;

        /// <summary>
        /// True while a retry loop runs; a tick that finds it false stops the timer, and PingStatus
        /// stays silent while it is true.
        /// </summary>
        private bool reConnectTimeout;

        public bool EnterGame;

        private System.Threading.Timer connectTimer;

        /// <summary>
        /// Static, so all instances share one attempt count until Reset, success or failure sets it
        /// back to 0.
        /// </summary>
        private static int reconnectCount = 0;

        /// <summary>
        /// Must run before any of these notifications can reach this object.
        /// </summary>
        public void Init()
        {
            NotificationManager.Instance.Subscribe("RECONNECT", ReConnect);
            NotificationManager.Instance.Subscribe("SENDRECONNECT", SendReConnect);
            NotificationManager.Instance.Subscribe("PINGSTATUS", PingStatus);
            NotificationManager.Instance.Subscribe("STARTRECONNECT", StartReConnect);
            NotificationManager.Instance.Subscribe("GC_RECONNECTION_SUCCESS", ReConnectSuccess);
            NotificationManager.Instance.Subscribe("GC_RECONNECTION_FAILURE", ReConnectFailure);
        }

        private void ReConnect(MessageObject eb)
        {
            // Reconnection is a remote switch: with no RemoteVersion loaded, or the flag off, a
            // drop just closes the connection.
            bool flag = AppManager.Instance.RemoteVersion != null && AppManager.Instance.RemoteVersion.AppVersion.reconnection;
            Debug.Log((object)("reconnection:" + flag + " msg:" + eb.MsgValue));
            if (!flag)
            {
                GameConnection.Singleton.Close(true);
                return;
            }
            Debug.Log((object)("EnterGame:" + EnterGame + " Token:" + Token));
            if (EnterGame && !string.IsNullOrEmpty(Token) && PlayerModelLocator.Singleton.character != null)
            {
                // Any earlier timer is disposed first so only one retry loop runs; the first tick
                // fires after 1 ms, then every 3000 ms.
                CloseConnectTimer();
                reConnectTimeout = true;
                connectTimer = new System.Threading.Timer(OnReconnectTick, null, 1, 3000);
            }
            else
            {
                GameConnection.Singleton.Close(true);
            }
        }

        private void OnReconnectTick(object o)
        {
            // Success, failure or Reset cleared the flag, so the loop ends here without another
            // attempt.
            if (!reConnectTimeout)
            {
                CloseConnectTimer();
                return;
            }
            NotificationManager.Instance.Notify("STARTRECONNECT");
            // Starting from 0, ticks 1 to 10 each post STARTRECONNECT; the 11th posts it too,
            // raises the count to 11, then stops the timer and raises _DISCONNECTED.
            reconnectCount++;
            if (reconnectCount > 10)
            {
                CloseConnectTimer();
                NotificationManager.Instance.Notify("_DISCONNECTED", DisconnectReason.DISCONNECT);
            }
        }

        private void CloseConnectTimer()
        {
            if (connectTimer != null)
            {
                connectTimer.Dispose();
                connectTimer = null;
            }
        }

        private void StartReConnect(MessageObject eb)
        {
            Debug.Log((object)("ReconnectCount:" + reconnectCount));
            // Connects again only while a session token exists and the game was entered.
            if (!(string.IsNullOrEmpty(Token) || !EnterGame))
            {
                LoginController.Instance.ConncetServer(true);
            }
        }

        private void SendReConnect(MessageObject eb)
        {
            if (EnterGame && !string.IsNullOrEmpty(Token) && PlayerModelLocator.Singleton.character != null)
            {
                ConnectionCGMessage.CG_RECONNECTION(PlayerModelLocator.Singleton.character.roleUUID, Token);
            }
        }

        private  void ReConnectSuccess(MessageObject eb)
        {
            // Leaves the timer running; its next tick sees the cleared flag and disposes it.
            reConnectTimeout = false;
            reconnectCount = 0;
            SceneManager.Instance.HideWaiting();
            TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "reconnecSuccess"));
        }

        private  void ReConnectFailure(MessageObject eb)
        {
            // Without a token, later STARTRECONNECT and SENDRECONNECT notices do nothing until a
            // new token is set.
            Token = null;
            reConnectTimeout = false;
            reconnectCount = 0;
            SceneManager.Instance.HideWaiting();
            CloseConnectTimer();
            GameConnection.Singleton.Close(true);
        }

        private void PingStatus(MessageObject eb)
        {
            if (!reConnectTimeout)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.login, "pingStatus"));
            }
        }
        public void Reset()
        {
            // Also clears reConnectTimeout, so a running timer stops on its next tick.
            Token = string.Empty;
            EnterGame = false;
            reconnectCount = 0;
            reConnectTimeout = false;
        }
    }
}
