using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A user at the player: the game-server stand-in runs in this process, the player opens the start scene
    /// and Main, and the test clicks and types on paths as the player's commands do. Start() logs in and
    /// creates a role (the guide skipped) and returns at home; Dispose closes the app as quitting does.
    /// </summary>
    internal sealed class Play : IDisposable
    {
        public const string Home = "UI Root/FaceLayer/Face_Home(Clone)/";

        /// <summary>The server's state (the role's items, level, other accounts), shared with the stand-in.</summary>
        public static GameServer.State Server => GameServer.Program.State;

        public static string Text(GameObject go)
        {
            var input = go.GetComponent<UIInput>();
            return input != null ? input.value : go.GetComponent<UILabel>().text;
        }

        public static string Text(string path) => Text(WaitFor(path));

        /// <summary>Runs frames until the object shows, as the player does between commands.</summary>
        public static GameObject WaitFor(string path)
        {
            for (int i = 0; i < 5000; i++)
            {
                GameObject go = Player.Program.Find(path);
                if (go != null) return go;
                EngineLoop.RunFrame();
                Thread.Sleep(2);
            }
            throw new Xunit.Sdk.XunitException("never shown: " + path);
        }

        /// <summary>The frames the player runs after each command.</summary>
        public static void Frames() => Player.Program.Frames(Player.Program.FramesBetweenCommands);

        public static void Click(string path)
        {
            Assert.True(UICamera.Click(WaitFor(path)), path);
            Frames();
        }

        public static void Type(string path, string text)
        {
            Assert.True(UICamera.Type(WaitFor(path), text), path);
            Frames();
        }

        /// <summary>Starts the server (one already listening serves as well), the start scene and Main.</summary>
        public Play()
        {
            var server = new Thread(() => { try { GameServer.Program.Main(new string[0]); } catch (System.Net.Sockets.SocketException) { } }) { IsBackground = true };
            server.Start();
            for (int i = 0; i < 500 && GameServer.Program.State == null; i++) Thread.Sleep(10);
            if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
            Player.Program.StartScene();
            new GameObject("Main").AddComponent<Assets.Scripts.Game.Main>();
            Frames();
        }

        /// <summary>New account names each run, so a server that is already running takes them too.</summary>
        public static string NewName(string prefix) => prefix + (DateTime.Now.Ticks % 1000000);

        /// <summary>Logs in with a new account, skips the guide, creates the role and waits for home.</summary>
        public static Play Start(string roleName = null)
        {
            var play = new Play();
            const string login = "UI Root/SceneLayer/Scene_Login(Clone)/";
            const string reg = "UI Root/WindowLayer/Window_Reg(Clone)/LoginContent/";
            const string create = "UI Root/WindowLayer/Window_CreateRole(Clone)/";
            Click(login + "SelectBox");
            Click(login + "StartButton");
            Type(reg + "Input_LoginAccount", NewName("acct"));
            Type(reg + "Input_LoginPassword", "secret");
            Click(reg + "SimpleButton_Login");
            // The window asks the server for random names first; the name is typed after they came.
            for (int i = 0; i < 5000 && Text(create + "UserNameInput") == string.Empty; i++)
            {
                EngineLoop.RunFrame();
                Thread.Sleep(2);
            }
            Frames();
            Type(create + "UserNameInput", roleName ?? NewName("Role "));
            Click(create + "StartGameButton");
            WaitFor(Home + "content_top/layer_Head/label_name");
            return play;
        }

        // Closing the app (OnDestroy of Main) drops the world, so the other tests start clean.
        public void Dispose() => EngineLoop.Shutdown();
    }
}
