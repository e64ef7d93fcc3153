// Stand-in for the native side of the publishers' sign-in and billing SDKs (the Android activity the adapters call
// through AndroidJavaObject, and the iOS plugin): no login UI and no store. It answers the adapters' calls with the
// callback messages their handlers read, sent as UnitySendMessage does ("callback:param" to PlatFormSDKResponse's
// Message on the next frame). The sign-in asks the game server's HTTP part (the app setting's ServicePath) for an
// account id and token of the account named by the player setting PUBLISHER_ACCOUNT (default "sdkplayer"); every
// payment is answered unpaid. Device look-ups give this stand-in's values; the push kit registers with a made-up
// device token, and local notifications are only logged.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Xml.Linq;
using UnityEngine;

namespace PublisherSdk
{
    public static class NativeSdk
    {
        const string Receiver = "PlatFormSDKResponse";
        const string Activity = "currentActivity";
        static bool started;

        /// <summary>Registers the native side with the engine's bridge.</summary>
        public static void Install()
        {
            AndroidJavaObject.Native = Answer;
        }

        static object Answer(string className, string name, object[] args)
        {
            if (name == Activity)
            {
                // The qq kit starts on its own when the app opens; its adapter never asks it to.
                if (!started && AppSetting().Element("Platform")?.Value == "qq") Send("startsResult", "ok");
                started = true;
                return new AndroidJavaObject(Activity);
            }
            if (className == "com.callator.zgjd.AndroidNotificator" || className == "com.tencent.tmgp.zgjd.XgSdk") return Device(name, args);
            if (className != Activity) return null;
            switch (name)
            {
                case "initialize": Send("startsResult", "ok"); break;
                case "login":
                case "login_qq":
                case "login_weixin": SignIn(); break;
                case "logout":
                case "logoutsdk": Send("logoutResult", "ok"); break;
                case "submitRoleInfo": Send("addroleResult", "ok"); break;
                case "pay":
                case "payRequest":
                case "payInterface": Send("billingResult", "fail"); break;
                case "iospay": Send("iospayResult", "fail"); break;
                case "platformPay": Send("platformBillingResult", "false"); break;
                case "quitGame":
                case "kruseko_quit": Send("quitResult", "ok"); break;
                case "APIGetNetworkType": return "WIFI";
                case "APIGetTelNumber": return string.Empty;
                case "APIGetTelType": return "stand-in";
                case "checkPlatform": return string.Empty;
            }
            return null;
        }

        /// <summary>The push kit (its registration answers "init:success:device token") and the local notifications:
        /// what would be scheduled is only written to the log.</summary>
        static object Device(string name, object[] args)
        {
            if (name == "initXg") AndroidJavaObject.UnitySendMessage("XGSDKResponse", "XGMessage", "init:success:" + Guid.NewGuid().ToString("N"));
            else Debug.Log("device " + name + ": " + string.Join(" | ", args));
            return null;
        }

        static void Send(string callback, string param)
        {
            AndroidJavaObject.UnitySendMessage(Receiver, "Message", callback + ":" + param);
        }

        /// <summary>Signs in on a worker, as the SDK does, and answers the token, or "fail".</summary>
        static void SignIn()
        {
            string account = Environment.GetEnvironmentVariable("PUBLISHER_ACCOUNT");
            string url = ServicePath() + "/sdk.login.php?account=" + Uri.EscapeDataString(string.IsNullOrEmpty(account) ? "sdkplayer" : account);
            System.Threading.Tasks.Task.Run(() =>
            {
                string[] answer;
                try
                {
                    using (var http = new HttpClient()) answer = http.GetStringAsync(url).Result.Split(':');
                }
                catch (Exception e)
                {
                    Debug.Log("sdk sign-in failed: " + e.Message);
                    answer = new[] { "fail" };
                }
                Send("loginResult", answer.Length == 3 && answer[0] == "ok" ? LoginParam(account, answer[1], answer[2]) : "fail");
            });
        }

        /// <summary>The uc and huawei adapters read "id,name,user,password,,zgid,token" (the token stands as the password);
        /// the others take the whole text as the token.</summary>
        static string LoginParam(string account, string id, string token)
        {
            string platform = AppSetting().Element("Platform")?.Value;
            if (platform == "uc" || platform == "huawei")
            {
                string name = string.IsNullOrEmpty(account) ? "sdkplayer" : account;
                return string.Join(",", id, name, name, token, string.Empty, id, token);
            }
            return token;
        }

        static XElement AppSetting() => XDocument.Load(Path.Combine(Resources.RootFolder, "Configs", "AppConfig.xml")).Root;

        static string ServicePath() => AppSetting().Element("ServicePath").Value.TrimEnd('/');
    }
}
