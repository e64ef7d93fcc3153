/*
 * Default platform layer that game code calls for login, payment, web and floating-window actions.
 * Each virtual method here only logs its own name, except that Init does nothing and IsQuickUser
 * returns false. Subclasses override the methods their SDK supports and call base first, so the
 * log line still appears. SDK replies arrive as string message ids: a subclass registers one
 * handler per id in Init, and InvokeCallback later routes each reply body to the handler for its
 * id.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Config.Platform
{
    public class BasePlatform
    {
        public enum LoginType
        {
            QUICK, NORMAL, FACEBOOK
        }

        /// <summary>
        /// Set by a subclass when the SDK reports startup; subclasses skip their SDK calls until
        /// then.
        /// </summary>
        public bool IsInitialized;
        public bool IsLogin;
        /// <summary>
        /// Login token from the SDK. Subclasses clear it before each login request and send it to
        /// the game server once a login reply fills it.
        /// </summary>
        public string TokenString;

        /// <summary>
        /// Set by the SDK's platform billing reply: platformPayBalcResult once a reply has come,
        /// platformPayResult to whether it said "true".
        /// </summary>
        public bool platformPayResult;
        public bool platformPayBalcResult;

        /// <summary>
        /// Handlers that run when the SDK reports that the game quits.
        /// </summary>
        protected readonly ExitHandlers gameExit = new ExitHandlers();

        /// <summary>
        /// Invoke loops over a ToArray snapshot, so a handler that adds or removes handlers during
        /// the loop does not break iteration; such changes take effect on the next Invoke.
        /// </summary>
        public class ExitHandlers : List<Action>
        {
            public void Invoke()
            {
                foreach (Action handler in ToArray())
                {
                    handler();
                }
            }
        }

        /// <summary>
        /// Asks the player whether to quit (the same prompt as the back key); on yes the platform
        /// quits and then the application.
        /// </summary>
        protected void exitConfirm()
        {
            // On confirmation, QuitGame runs before Application.Quit, giving the platform's quit
            // logic its turn before the application closes; cancel does nothing.
            TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.preLoading, "quitGame"), true, (ok) =>
            {
                if (ok)
                {
                    QuitGame();
                    UnityEngine.Application.Quit();
                }
            }, Lang.GetValue(MoudleName.preLoading, "ok"), Lang.GetValue(MoudleName.preLoading, "cancel"), Lang.GetValue(MoudleName.preLoading, "quitGameTitle"));
        }

        /// <summary>
        /// Maps each SDK message id to a single handler; Register fills it and InvokeCallback reads
        /// it.
        /// </summary>
        private readonly Dictionary<string, Action<string>> registeredAction = new Dictionary<string, Action<string>>();

        public virtual void Init()
        {
            
        }

        public virtual void StartReport()
        {
            Logger.Log("StartReport()");
        }

        public virtual bool IsQuickUser()
        {
            return false;
        }

        public virtual void Login()
        {
            Logger.Log("Login()");
        }

        /// <summary>
        /// Type 0:快速登录，1:帐号登录 2:facebook登录
        /// </summary>
        public virtual void LoginByType(int type)
        {
            Logger.Log("LoginByType()");
        }

        public virtual void LoginOut()
        {
            Logger.Log("LoginOut()");
        }

        public virtual void QuitGame()
        {
            Logger.Log("QuitGame()");
        }

        public virtual void LoginToGameServer()
        {
            Logger.Log("LoginToGameServer()");
        }

        public virtual void SubmitRoleInfo()
        {
            Logger.Log("SubmitRoleInfo()");
        }

        public virtual void ShowLoginView()
        {
            Logger.Log("ShowLoginView()");
        }

        public virtual void PlatformPay()
        {
           Logger.Log("PlatformPay()"); 
        }

        public virtual void IosPay()
        {
            Logger.Log("IosPay()");
        }

        public virtual void Pay()
        {
            Logger.Log("Pay()");
        }

        /// <summary>
        /// extraInfo defaults to empty; the base ignores every argument apart from logging.
        /// </summary>
        public virtual void PayRequest(string amount, string price, string productid, string remark,string extraInfo = "")
        {
            Logger.Log("PayRequest()");
        }

        public virtual void PayInterface()
        {
            Logger.Log("PayInterface()");
        }

        public virtual void WebUrl(string urltype,string url)
        {
            Logger.Log("WebUrl()");
        }

        public virtual void OpenUrl(string url)
        {
            Logger.Log("OpenUrl()");
        }

        public virtual void CheckPayState(int paytype, uint orderNo)
        {
            Logger.Log("CheckPayState()");
        }

        /// <summary>
        /// 显示悬浮窗
        /// </summary>
        public virtual void ShowPoupWindow()
        {
            Logger.Log("ShowPoupWindow()");          
        }

        /// <summary>
        /// 隐藏悬浮窗
        /// </summary>
        public virtual void HidePoupWindow()
        {
            Logger.Log("HidePoupWindow()");
        }

        /// <summary>
        /// The first callback registered for an id wins. A later Register with the same id is
        /// ignored rather than replacing it, so running Init twice keeps the original handlers.
        /// </summary>
        public void Register(string msgId, Action<string> callback)
        {
            if (!registeredAction.ContainsKey(msgId))
            {
                registeredAction.Add(msgId,callback);
            }
        }

        /// <summary>
        /// Runs the handler synchronously with msgBody. An id with no handler is only logged, and
        /// its body is dropped.
        /// </summary>
        public void InvokeCallback(string msgId, string msgBody)
        {
            if (registeredAction.ContainsKey(msgId))
            {
                var callBack = registeredAction[msgId];
                callBack(msgBody);
            }
            else
            {
                Logger.Log("SDK Callback Invoked not found");
            }
        }
    }
}
