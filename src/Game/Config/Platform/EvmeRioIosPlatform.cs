/*
 * Receives iOS SDK replies for startup, login, logout, role, payment and closing the login or pay
 * screens, through the eight message ids registered in Init. The start reply marks the platform
 * initialized and calls Login. A login reply other than "fail" stores the token and asks
 * LoginController to connect, while "fail" hides the waiting indicator. The remaining overrides
 * run only the base methods, which log.
 */
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Moudles.Login;
using UnityEngine;

namespace Assets.Scripts.Game.Config.Platform
{
    public class EvmeRioIosPlatform : BasePlatform
    {
        public EvmeRioIosPlatform()
        {
        }

        /// <summary>
        /// Uses the IOS_ message ids, so replies arriving under the Android ids are not routed to
        /// these handlers.
        /// </summary>
        public override void Init()
        {
            Register(PlatformConfig.IOS_MSG_STARTSRESULT, StartResult);
            Register(PlatformConfig.IOS_MSG_LOGINRESULT, LoginResult);
            Register(PlatformConfig.IOS_MSG_LOGOUTRESULT, LogoutResult);
            Register(PlatformConfig.IOS_MSG_ADDROLERESULT, AddRoleResult);
            Register(PlatformConfig.IOS_MSG_IOSPAYRESULT, IosPayResult);
            Register(PlatformConfig.IOS_MSG_PAYRESULT, BillingResult);
            Register(PlatformConfig.IOS_MSG_CLOSELOGIN, CloseLoginResult);
            Register(PlatformConfig.IOS_MSG_CLOSEPAY, ClosePayResult);
        }

        public override void ShowLoginView()
        {
            base.ShowLoginView();
            Login();
        }

        public override void Login()
        {
            base.Login();
        }

        public override void LoginOut()
        {
            base.LoginOut();
        }

        public override void LoginToGameServer()
        {
            base.LoginToGameServer();
        }

        public override void PlatformPay()
        {
            base.PlatformPay();
        }

        public override void PayRequest(string amount, string price, string productid, string remark, string extraInfo = "")
        {
            base.PayRequest(amount, price, productid, remark);
        }

        public override void WebUrl(string urltype, string url)
        {
            base.WebUrl(urltype, url);

        }

        public override void OpenUrl(string url)
        {
            base.OpenUrl(url);
        }

        /// <summary>
        /// Sets IsInitialized before calling Login, so the flag is already true when Login runs.
        /// </summary>
        private void StartResult(string msg)
        {
            IsInitialized = true;
            Login();
        }

        private void BillingResult(string msg)
        {

        }

        private void IosPayResult(string msg)
        {

        }

        private void LogoutResult(string msg)
        {

        }

        /// <summary>
        /// The reply body is logged first, so even a failure is traced.
        /// </summary>
        private void LoginResult(string msg)
        {
            Logger.Log("LoginResult:" + msg);
            // On "fail" only the waiting indicator is hidden; TokenString keeps its previous
            // value.
            if (msg == "fail")
            {
                SceneManager.Instance.HideWaiting();
                return;
            }

            // Any body other than "fail", even an empty one, becomes the token before the server
            // connection starts.
            TokenString = msg;
            LoginController.Instance.ConncetServer();
        }

        private void CloseLoginResult(string msg)
        {

        }

        private void ClosePayResult(string msg)
        {

        }

        private void AddRoleResult(string msg)
        {

        }
    }
}
