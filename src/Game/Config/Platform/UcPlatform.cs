/*
 * Adapter for the uc SDK type, which is driven through API-prefixed SDK calls. Init asks the SDK
 * to initialize at once, and StartResult then only sets IsInitialized. Login sends "APILogin"
 * without any check, and LoginResult always stores the token and connects. The logout callback
 * also serves re-login: the IsLogout flag set by LoginOut tells apart a logout the game asked for
 * from one started on the SDK side.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Login;
using UnityEngine;

using Assets.Scripts.Game.Moudles.World;

namespace Assets.Scripts.Game.Config.Platform
{
    public class UCPlatform : BasePlatform
    {

		/// <summary>
		/// True between a LoginOut call that reached the SDK and the next logout callback, which
		/// clears it.
		/// </summary>
		private bool IsLogout = false;

		public UCPlatform()
        {
        }

        public override void Init()
        {
            // The handlers are registered before "APIInit" is sent, so they are in place for the
            // SDK's answers.
            Register(PlatformConfig.ANDROID_MSG_STARTSRESULT, StartResult);
            Register(PlatformConfig.ANDROID_MSG_LOGINRESULT, LoginResult);
            Register(PlatformConfig.ANDROID_MSG_LOGOUTRESULT, LogoutResult);
            Register(PlatformConfig.ANDROID_MSG_ADDROLERESULT, AddRoleResult);
            Register(PlatformConfig.ANDROID_MSG_IOSPAYRESULT, IosPayResult);

			Register(PlatformConfig.ANDROID_MSG_BILLINGRESULT, billingResult);

			///发起登录请求前，请先初始化SDK
			PlatformManager.Instance.PlatformSdkResponse.Call ("APIInit");
			///只有SDK初始化成功之后，才可以调用SDK提供的功能
        }

        public override void ShowLoginView()
        {
            base.ShowLoginView();
            Login();
        }

        public override void Login()
        {
            base.Login();

			// No initialization or server check is made; the request always goes to the SDK.
			PlatformManager.Instance.PlatformSdkResponse.Call ("APILogin");
        }

        public override void LoginOut()
        {
            base.LoginOut();
            if (IsInitialized == false)
            {
                return;
            }

            if (LoginController.Instance.SelectServer == null)
            {
                return;
            }
			// Set before the call so that the logout callback it causes takes the logout branch.
			this.IsLogout = true;
            // Only the server id is sent, with no user id and no trailing tag.
            PlatformManager.Instance.PlatformSdkResponse.Call("logout",
                LoginController.Instance.SelectServer.serverid);

        }

        public override void LoginToGameServer()
        {
            base.LoginToGameServer();
            if (string.IsNullOrEmpty(TokenString))
            {
                return;
            }

            Message.Message.PlayerCGMessage.CG_PLAYER_LOGIN(string.Empty, string.Empty, TokenString, true,
                AppManager.Instance.DeviceType, AppManager.Instance.DeviceModel, SystemInfo.operatingSystem,
                AppManager.Instance.DeviceID, AppManager.Instance.AppSetting.AppVersion,
                AppManager.Instance.AppSetting.Language.ToString());
        }


        public override void IosPay()
        {
            base.IosPay();
            if (IsInitialized == false)
            {
                return;
            }

            if (LoginController.Instance.SelectServer == null ||
                PlayerModelLocator.Singleton.character == null)
            {
                return;
            }

            string roleid = PlayerModelLocator.Singleton.character.roleUUID.ToString();
            float a = 0.99f;
            int b = 1;
            string orderid = "xxx";
            int c = 100;
            int d = 100;
            int e = 100;
            string f = "google";

            // Apart from user, role and server ids, every argument is a literal fixed in this
            // method.
            PlatformManager.Instance.PlatformSdkResponse.Call("iospay", LoginController.Instance.UserId.ToString(), roleid,
                "cny", a.ToString(), b.ToString(),
                orderid,
                c.ToString(), d.ToString(), e.ToString(), f, LoginController.Instance.SelectServer.serverid,
                "iospay");
        }

        public override void Pay()
        {
            base.Pay();
            if (IsInitialized == false)
            {
                return;
            }

            if (LoginController.Instance.SelectServer == null ||
                PlayerModelLocator.Singleton.character == null)
            {
                return;
            }

            string roleid = PlayerModelLocator.Singleton.character.roleUUID.ToString();
            // Pay uses the remote gameId as its product id.
            string productid = AppManager.Instance.RemoteVersion.AppVersion.gameId;

            PlatformManager.Instance.PlatformSdkResponse.Call("pay", LoginController.Instance.UserId.ToString(), roleid,
                LoginController.Instance.SelectServer.serverid, productid,
                "pay");
        }

        public override void PayRequest(string amount, string price, string productid, string remark,
            string extraInfo = "")
        {
            // The base receives remark in the extraInfo position, while the SDK call below ends
            // with the caller's extraInfo.
            base.PayRequest(amount, price, productid, remark, remark);
            if (IsInitialized == false)
            {
                return;
            }

            if (LoginController.Instance.SelectServer == null ||
                PlayerModelLocator.Singleton.character == null)
            {
                return;
            }

            string roleid = PlayerModelLocator.Singleton.character.roleUUID.ToString();
            Debug.Log("roleid:" + roleid);
            Debug.Log("UserId:" + LoginController.Instance.UserId);

            // Example: productid "" logs "amount:6,price:0.99,productid:" and returns.
            if (string.IsNullOrEmpty(amount) || string.IsNullOrEmpty(price) || string.IsNullOrEmpty(productid))
            {
                Debug.Log(string.Format("amount:{0},price:{1},productid:{2}", amount, price, productid));
                return;
            }


            PlatformManager.Instance.PlatformSdkResponse.Call("payRequest", LoginController.Instance.UserId.ToString(),
                roleid,
                LoginController.Instance.SelectServer.serverid, remark, amount, price, productid,
                extraInfo);
        }

        public override void WebUrl(string urltype, string url)
        {
            base.WebUrl(urltype, url);
            if (IsInitialized == false)
            {
                return;
            }

            if (LoginController.Instance.SelectServer == null)
            {
                return;
            }

            // Forwards the caller's url between urltype and the server id.
            PlatformManager.Instance.PlatformSdkResponse.Call("weburl", LoginController.Instance.UserId.ToString(), urltype,
                url,
                LoginController.Instance.SelectServer.serverid);
        }

        public override void OpenUrl(string url)
        {
            base.OpenUrl(url);
            // Opening a URL is delegated to the native side.
            PlatformManager.Instance.PlatformSdkResponse.Call("openUrl", url);
        }

        /// <summary>
        /// Only sets the flag; a new "APILogin" is not requested.
        /// </summary>
        private void StartResult(string msg)
        {
			//初始化成功
            IsInitialized = true;
        }

		///退出账号/登录账号回调 ios不存在该接口
		private void LogoutResult(string msg)
		{
			//退出账号
			if (IsLogout) 
			{
				IsLogout = false;
				LoginController.Instance.CloseBattle ();
				// The world is closed only if it exists and reports IsInit; afterwards
				// "ucsdk_enter" goes to the SDK.
				if (WorldController.LocalInstance && WorldController.LocalInstance.IsInit) 
				{
					WorldController.LocalInstance.Close ();
				}
				PlatformManager.Instance.PlatformSdkResponse.Call("ucsdk_enter");
			} 
			else 
			{
				//重新登录
				LoginController.Instance.CloseBattle ();
				if (WorldController.LocalInstance) 
				{
					// Here any existing world is closed after IsInit is forced to true, unlike the
					// logout branch, which checks IsInit first.
					WorldController.LocalInstance.IsInit = true;
					WorldController.LocalInstance.Close ();
				}
				this.TokenString = msg;
				// EqInit is reset and ConncetServer is called with true, using the message just
				// stored as the token.
				LoginController.Instance.EqInit = false;
				LoginController.Instance.ConncetServer(true);
			}
			// Both branches end with the message as the token, so after a logout TokenString holds
			// the logout message.
			this.TokenString = msg;
        }

		///支付回调  ios不存在该接口
		private void billingResult(string msg)
		{
			// Any billing answer only closes the waiting indicator.
			Assets.Scripts.Core.World.SceneManager.Instance.HideWaiting();
		}

        private void IosPayResult(string msg)
        {
        }

        private void LoginResult(string msg)
        {
			// There is no "fail" check here: every message, "fail" included, becomes the token and
			// starts the connection.
			this.TokenString = msg;
            LoginController.Instance.ConncetServer();
        }

        private void AddRoleResult(string msg)
        {
        }
    }
}
