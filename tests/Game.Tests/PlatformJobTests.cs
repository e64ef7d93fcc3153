/*
 * Runs the client through publisher SDK adapters instead of the plain login window. Device copies
 * Resources to a temporary folder, edits the copy's AppConfig.xml and service list, sets the
 * PLAYER_PLATFORM and PUBLISHER_ACCOUNT environment variables, and points Resources.RootFolder at
 * the copy. Its Dispose puts all of this back. Each test creates the Device in an outer using and
 * the Play inside it, so the player starts on the edited copy and is disposed first. SignIn walks
 * from login through role creation to home. The token test skips the client and feeds a hand-built
 * login packet to a server Session. The lost-link test closes server-side streams to force a
 * reconnect.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Assets.Scripts.Game.Net;
using Xunit;
using static Assets.Scripts.Game.Message.MessageType;

namespace Game.Tests
{
    /// <summary>The publisher SDK adapters (chosen by the app setting's Platform, on the player's platform), the
    /// service list's boot settings and the lost link, played as a user does.</summary>
    [Collection("Game")]
    public class PlatformJobTests
    {
        const string Login = "UI Root/SceneLayer/Scene_Login(Clone)/";
        const string Create = "UI Root/WindowLayer/Window_CreateRole(Clone)/";
        const string Recharge = "UI Root/WindowLayer/Window_Recharge(Clone)/";
        const string Alert = "UI Root/TipLayer/CommonAlert(Clone)/";
        /// <summary>
        /// Gold label on the home top bar. The recharge test expects it still at 100 after an
        /// order.
        /// </summary>
        const string Gold = Play.Home + "content_top/layer_gold/Label";

        /// <summary>The next players run on a copy of Resources whose app setting names the SDK and whose service
        /// list is changed, on the player's platform, signing in to the SDK as the account; Dispose undoes it.</summary>
        internal sealed class Device : IDisposable
        {
            /// <summary>
            /// Both fields are fixed at construction: root is the folder to restore, and copy is a
            /// new, empty temp directory with the prefix "resources".
            /// </summary>
            readonly string root = UnityEngine.Resources.RootFolder, copy = Directory.CreateTempSubdirectory("resources").FullName;

            public Device(string sdk, string platform, string account, Action<XElement> service = null)
            {
                // Copies every file under root, recreating its subfolders. The target directory is
                // new, so File.Copy never meets an existing file.
                foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                {
                    string to = Path.Combine(copy, Path.GetRelativePath(root, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Copy(file, to);
                }
                // The SDK name goes into the Platform element. The service list is edited only
                // when a change is passed.
                Edit("AppConfig.xml", x => x.Element("Platform").Value = sdk);
                if (service != null) Edit("ios_service.xml", service);
                // A null value removes the variable, which happens when the maintenance test
                // passes null for the platform and the account.
                Environment.SetEnvironmentVariable("PLAYER_PLATFORM", platform);
                Environment.SetEnvironmentVariable("PUBLISHER_ACCOUNT", account);
                // The root is switched last, after the copy is complete and edited.
                UnityEngine.Resources.RootFolder = copy;
            }

            void Edit(string file, Action<XElement> change)
            {
                string path = Path.Combine(copy, "Configs", file);
                var doc = XDocument.Load(path);
                change(doc.Root);
                doc.Save(path);
            }

            public void Dispose()
            {
                // Restores the root and removes both variables before deleting the copy. An
                // IOException from the delete is swallowed, which can leave the temp folder
                // behind.
                UnityEngine.Resources.RootFolder = root;
                Environment.SetEnvironmentVariable("PLAYER_PLATFORM", null);
                Environment.SetEnvironmentVariable("PUBLISHER_ACCOUNT", null);
                try { Directory.Delete(copy, true); } catch (IOException) { }
            }
        }

        /// <summary>A new player at the login scene starts the game; the adapter signs in through the SDK stand-in
        /// (no login window) and the account's new role comes home.</summary>
        internal static Play SignIn(string account, string role)
        {
            var play = new Play();
            Play.Click(Login + "SelectBox");
            Play.Click(Login + "StartButton");
            // Polls up to 100 times with 10 frames each, so up to 1000 frames, until the name
            // input appears.
            for (int i = 0; i < 100 && Play.WaitFor(Create + "UserNameInput") == string.Empty; i++) Play.Frames(10);
            Play.Type(Create + "UserNameInput", role);
            Play.Click(Create + "StartGameButton");
            Assert.Equal(role, Play.Text(Play.Home + "content_top/layer_Head/label_name"));
            lock (Play.Server) Assert.Contains(Play.Server.Accounts[account].Roles, r => r.Name == role);
            // The caller's using disposes this Play inside the Device's using.
            return play;
        }

        [Fact]
        public void AnAndroidAdapterSignsInThroughTheSdkAndItsRechargeEndsUnpaid()
        {
            string account = Play.NewName("mi"), role = Play.NewName("Mi ");
            using (new Device("xiaomi", "Android", account))
            using (SignIn(account, role))
            {
                Play.Click(Play.Home + "content_top/RechargeButton");
                string item = Recharge + "ChargeContent/ItemList/ScrollView/Grid/UIReChargeItem(Clone)";
                Assert.Equal("Month card 1", Play.Text(item + "/money_Label"));
                Play.Click(item);
                Play.Frames(60);
                // The role holds exactly one order, whose value starts with "monthcard". Gold
                // still reads 100, so the order was never paid.
                Assert.StartsWith("monthcard", Play.Role(role).Orders.Values.Single());
                Assert.Equal("100", Play.Text(Gold));
            }
        }

        [Fact]
        public void AnIosAdapterSignsInThroughTheSdk()
        {
            string account = Play.NewName("ios"), role = Play.NewName("Ios ");
            using (new Device("evmerio", "IPhonePlayer", account))
            using (SignIn(account, role))
            {
            }
        }

        [Fact]
        public void TheIosAccountAdapterRegistersAGuestThroughThePlatformPages()
        {
            string role = Play.NewName("Guest ");
            // No account is passed, so the account comes from guest registration. Setting
            // quickLogin="1" on the global element brings up the quick-login button clicked below.
            using (new Device("caldadortwios", "IPhonePlayer", null, x => x.Element("global").SetAttributeValue("quickLogin", "1")))
            using (new Play())
            {
                Play.Click(Login + "SelectBox");
                Play.Click(Login + "StartButton");
                Play.Click("UI Root/WindowLayer/Window_Reg(Clone)/LoginContent/SimpleButton_QuickLogin");
                for (int i = 0; i < 100 && Play.WaitFor(Create + "UserNameInput") == string.Empty; i++) Play.Frames(10);
                Play.Type(Create + "UserNameInput", role);
                Play.Click(Create + "StartGameButton");
                Assert.Equal(role, Play.Text(Play.Home + "content_top/layer_Head/label_name"));
                // Single proves that exactly one account owns the new role, and that account's
                // name starts with "guest".
                lock (Play.Server) Assert.StartsWith("guest", Play.Server.Accounts.Values.Single(a => a.Roles.Any(r => r.Name == role)).Name);
            }
        }

        [Fact]
        public void LoggingOutReturnsToLoginAndTheNextSdkSignInComesHome()
        {
            string account = Play.NewName("out"), role = Play.NewName("Out ");
            using (new Device("evmerio", "Android", account))
            using (SignIn(account, role))
            {
                // Logs out through the head icon, the player info's account button and the alert's
                // confirm button, which returns the client to login.
                Play.Click(Play.Home + "content_top/layer_Head");
                Play.Click("UI Root/WindowLayer/WindowMainPlayerInfo(Clone)/AccountBtn");
                Play.Click(Alert + "Btn_Submit");
                int tokens;
                lock (Play.Server) tokens = Play.Server.SdkTokens.Count;
                // Start signs in again without any role window. The server's SdkTokens then grows
                // by one, from the count taken before.
                Play.Click(Login + "StartButton");
                Assert.Equal(role, Play.Text(Play.Home + "content_top/layer_Head/label_name"));
                lock (Play.Server) Assert.Equal(tokens + 1, Play.Server.SdkTokens.Count);
            }
        }

        [Fact]
        public void TheServerTakesOnlyTokensItGaveTheSdk()
        {
            // Uses the running game's server state if there is one, or else builds a State from
            // the templates under the current Resources root.
            var state = Play.Server ?? new GameServer.State(Path.Combine(UnityEngine.Resources.RootFolder, "Data", "Templates"));
            string account = Play.NewName("tok");
            lock (state)
            {
                state.Accounts[account] = new GameServer.Account { Name = account, Password = "unknown" };
                // SdkTokens maps a token to an account name. A token made with the "forged" prefix
                // is not in it and must fail.
                state.SdkTokens["given" + account] = account;
            }
            Assert.Equal(GC_LOGIN_FAILED, LoginWith(state, "forged" + account));
            Assert.Equal(GC_LOGIN_SUCCESS, LoginWith(state, "given" + account));
        }

        /// <summary>The first answer to a CG_PLAYER_LOGIN that carries the token as the SDK adapters send it.</summary>
        static int LoginWith(GameServer.State state, string token)
        {
            // Writes the login body in the order the session reads it: two empty strings, the
            // token, a boolean, the int 2, then five strings.
            var body = new ByteArray();
            body.WriteUTF(string.Empty);
            body.WriteUTF(string.Empty);
            body.WriteUTF(token);
            body.WriteBoolean(true);
            body.WriteInt(2);
            foreach (string s in new[] { "model", "os", "udid", "1.0.0", "en_US" }) body.WriteUTF(s);
            var sent = new MemoryStream();
            // The session writes its answers into sent, and the frame is read back from those
            // bytes.
            new GameServer.Session(sent, state).Handle(CG_PLAYER_LOGIN, new ByteArray(body.GetBytes()));
            var frame = new ByteArray(sent.ToArray());
            // Skips the frame's first short and returns the second, which the test compares with
            // the GC_LOGIN codes.
            frame.ReadNormalShort();
            return frame.ReadNormalShort();
        }

        [Fact]
        public void MaintenanceInTheServiceListShowsTheNoticeInsteadOfLoggingIn()
        {
            // The service list's global element gets openMaintain="1", and neither a platform nor
            // an account is set.
            using (new Device("dev", null, null, x => x.Element("global").SetAttributeValue("openMaintain", "1")))
            using (new Play())
            {
                const string notice = "UI Root/WindowLayer/Window_MaintainNotice(Clone)/";
                Play.Click(Login + "StartButton");
                // The maintenance notice replaces login, and no registration window opens.
                Assert.Equal("Maintenance", Play.Text(notice + "Label_Title"));
                Assert.False(Play.Shown("UI Root/WindowLayer/Window_Reg(Clone)"));
            }
        }

        [Fact]
        public void ALostLinkReconnectsToTheRoleOrReturnsToLogin()
        {
            string name = Play.NewName("Link ");
            using (Play.Start(name))
            {
                // The link is lost in the middle of a frame; the new link's answers are read without its first bytes.
                lock (Play.Server)
                {
                    // Picks the server session of this role, writes three bytes to it and closes
                    // it. The client must then reconnect, show the bubble and keep the same role
                    // at home.
                    var link = Play.Server.Online.First(s => s.Role?.Name == name).Stream;
                    link.Write(new byte[] { 0xFF, 0xFF, 0x01 });
                    link.Close();
                }
                Assert.Equal("Reconnected.", Play.Text("UI Root/TipLayer/CommonBubble/UILabel"));
                Assert.Equal(name, Play.Text(Play.Home + "content_top/layer_Head/label_name"));

                // A server that no longer knows the link's token (as after its restart) refuses the reconnection.
                lock (Play.Server)
                {
                    // With a changed token the server no longer knows the link. Closing the stream
                    // again ends in the disconnect alert and the login scene.
                    Play.Role(name).Token = "restarted";
                    Play.Server.Online.First(s => s.Role?.Name == name).Stream.Close();
                }
                Assert.Equal("You have been disconnected from the server.", Play.Text(Alert + "Label_Content"));
                Assert.True(Play.Shown(Login + "StartButton"));
            }
        }
    }
}
