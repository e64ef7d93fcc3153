using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A user at the player: the game-server stand-in runs in this process; each Play runs the player
    /// (stubs/Player) as its own process in a fresh working folder, as the README starts it, and sends it the
    /// user's commands (screen, click, type, frames, quit). Start() logs in with a new account, creates a role
    /// (the guide skipped) and returns at home; Dispose quits the player.
    /// </summary>
    internal sealed class Play : IDisposable
    {
        public const string Home = "UI Root/FaceLayer/Face_Home(Clone)/";
        const string Usage = "commands:";

        static Play current;
        readonly Process player;
        readonly string folder;

        /// <summary>Sends the next commands to this player (a test that drives two).</summary>
        public static void Use(Play p) => current = p;

        /// <summary>The server's state (roles, items, levels, other accounts), shared with the stand-in.</summary>
        public static GameServer.State Server => GameServer.Program.State;

        /// <summary>Starts the server (one already listening serves as well) and a player at the start scene.</summary>
        public Play()
        {
            if (GameServer.Program.State == null)
            {
                new Thread(() => { try { GameServer.Program.Main(new string[0]); } catch (System.Net.Sockets.SocketException) { } }) { IsBackground = true }.Start();
                for (int i = 0; i < 500 && GameServer.Program.State == null; i++) Thread.Sleep(10);
            }
            folder = Directory.CreateTempSubdirectory("player").FullName;
            var start = new ProcessStartInfo("dotnet", "\"" + typeof(Player.Program).Assembly.Location + "\"")
            {
                WorkingDirectory = folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            start.Environment["RESOURCES_DIR"] = UnityEngine.Resources.RootFolder;
            player = Process.Start(start);
            player.ErrorDataReceived += (s, e) => { };
            player.BeginErrorReadLine();
            current = this;
            Command(null);
        }

        /// <summary>Sends one command and returns what the player printed for it (an unknown command after it
        /// prints the usage line, which marks the end).</summary>
        static string Command(string command)
        {
            var input = current.player.StandardInput;
            if (command != null) input.WriteLine(command);
            input.WriteLine("?");
            input.Flush();
            var text = new StringBuilder();
            string line;
            while ((line = current.player.StandardOutput.ReadLine()) != null && !line.StartsWith(Usage)) text.AppendLine(line);
            if (line == null) throw new Xunit.Sdk.XunitException("the player ended: " + text);
            return text.ToString();
        }

        /// <summary>The screen as the player's `screen` command prints it.</summary>
        public static string Screen() => Command("screen");

        /// <summary>The text of an active object as the screen shows it ("" for one with no label or input), or null
        /// when it is not shown. The screen names the second and later siblings of one name (a list's rows) "Row#2",
        /// "Row#3"; a plain name in a path matches any of them, the first whose rest of the path is shown.</summary>
        static string Shown(string screen, string path)
        {
            string pattern = string.Join("/", path.Split('/').Select(part =>
            {
                var row = System.Text.RegularExpressions.Regex.Match(part, @"^(.*)#(\d+)$");
                if (!row.Success) return System.Text.RegularExpressions.Regex.Escape(part) + @"(#\d+)?";
                return System.Text.RegularExpressions.Regex.Escape(row.Groups[1].Value) + (row.Groups[2].Value == "1" ? "" : "#" + row.Groups[2].Value);
            }));
            var regex = new System.Text.RegularExpressions.Regex("^" + pattern + "( \"(?<text>.*)\")?$");
            return screen.Split('\n').Select(l => regex.Match(l.TrimEnd('\r'))).Where(m => m.Success).Select(m => m.Groups["text"].Value).FirstOrDefault();
        }

        /// <summary>Runs frames until the object shows and returns its text ("" for one with no label or input).</summary>
        public static string WaitFor(string path)
        {
            for (int i = 0; i < 100; i++)
            {
                string text = Shown(Screen(), path);
                if (text != null) return text;
                Command("frames 10");
            }
            throw new Xunit.Sdk.XunitException("never shown: " + path);
        }

        public static string Text(string path) => WaitFor(path);

        /// <summary>True when the object is shown now (no frames run).</summary>
        public static bool Shown(string path) => Shown(Screen(), path) != null;

        public static void Frames(int count = 30) => Command("frames " + count);

        public static void Click(string path)
        {
            WaitFor(path);
            string said = Command("click " + path);
            Assert.DoesNotContain("nothing there", said);
        }

        /// <summary>Types text into a UIInput; an empty text empties it.</summary>
        public static void Type(string path, string text)
        {
            WaitFor(path);
            string said = Command("type " + path + (text.Length > 0 ? " " + text : string.Empty));
            Assert.DoesNotContain("nothing there", said);
        }

        /// <summary>New names each time (a count in this run, then the clock's milliseconds, so a server that is already
        /// running takes them too).</summary>
        public static string NewName(string prefix) =>
            prefix + (System.Threading.Interlocked.Increment(ref names) % 1000).ToString("D3") + (DateTime.Now.Ticks / 10000 % 1000).ToString("D3");
        static int names;

        /// <summary>Logs in with a new account (the guide skipped unless asked for), creates the role and waits for home.</summary>
        public static Play Start(string roleName = null, string account = null, bool skipGuide = true)
        {
            var play = Login(account ?? NewName("acct"), skipGuide);
            const string create = "UI Root/WindowLayer/Window_CreateRole(Clone)/";
            // The window asks the server for random names first; the name is typed after they came.
            for (int i = 0; i < 100 && WaitFor(create + "UserNameInput") == string.Empty; i++) Frames(10);
            Type(create + "UserNameInput", roleName ?? NewName("Role "));
            Click(create + "StartGameButton");
            // A new role that leaves the guide on goes to the guide's battle before home.
            if (skipGuide) WaitFor(Home + "content_top/layer_Head/label_name");
            return play;
        }

        /// <summary>A new player logs in with an account (a new one is registered); a role it has is entered.</summary>
        public static Play Login(string account, bool skipGuide = true)
        {
            var play = new Play();
            const string login = "UI Root/SceneLayer/Scene_Login(Clone)/";
            const string reg = "UI Root/WindowLayer/Window_Reg(Clone)/LoginContent/";
            if (skipGuide) Click(login + "SelectBox");
            Click(login + "StartButton");
            Type(reg + "Input_LoginAccount", account);
            Type(reg + "Input_LoginPassword", "secret");
            Click(reg + "SimpleButton_Login");
            return play;
        }

        /// <summary>The role this player plays, in the server's state.</summary>
        public static GameServer.Role Role(string roleName)
        {
            lock (Server) return Server.Accounts.Values.SelectMany(a => a.Roles).First(r => r.Name == roleName);
        }

        /// <summary>Quits as closing the app does, and removes the player's folder.</summary>
        public void Dispose()
        {
            try
            {
                player.StandardInput.WriteLine("quit");
                player.StandardInput.Close();
                if (!player.WaitForExit(10000)) player.Kill(true);
            }
            catch (InvalidOperationException) { }
            catch (IOException) { }
            if (current == this) current = null;
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }
}
