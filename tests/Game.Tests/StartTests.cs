using System;
using System.Threading;
using Xunit;
using UnityEngine;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>
    /// The start as a user goes through it: the game-server stand-in runs, the player opens the start
    /// scene and Main, and the login, role creation and home screens are driven by clicks and typing.
    /// </summary>
    [Collection("Game")]
    public class StartTests
    {
        [Fact]
        public void LoginCreateRoleAndHomeShowTheRoleTheServerSent()
        {
            // A game-server stand-in already listening (started from the README) serves the test as well.
            using (new Play()) LoginAndCreateRole();
        }

        static void LoginAndCreateRole()
        {
            // New names each run, so a game-server stand-in that is already running takes them too.
            string run = (DateTime.Now.Ticks % 100000).ToString();
            const string login = "UI Root/SceneLayer/Scene_Login(Clone)/";
            const string reg = "UI Root/WindowLayer/Window_Reg(Clone)/LoginContent/";
            const string role = "UI Root/WindowLayer/Window_CreateRole(Clone)/";
            Assert.Equal("Local", Text(WaitFor(login + "ServerText")));
            Click(login + "SelectBox");
            Click(login + "StartButton");
            Type(reg + "Input_LoginAccount", "start" + run);
            Type(reg + "Input_LoginPassword", "secret");
            Click(reg + "SimpleButton_Login");

            // The window asks the server for random names first; the field is emptied after they came.
            for (int i = 0; i < 5000 && Text(WaitFor(role + "UserNameInput")) == string.Empty; i++)
            {
                EngineLoop.RunFrame();
                Thread.Sleep(2);
            }
            Frames();
            Frames();
            Type(role + "UserNameInput", string.Empty);
            // The bubble fades after a while, so it is read right after the click.
            Assert.True(UICamera.Click(WaitFor(role + "StartGameButton")));
            Assert.Equal("Please enter a name.", Text(WaitFor("UI Root/TipLayer/CommonBubble/UILabel")));
            Type(role + "UserNameInput", "Guan Ping " + run);
            Click(role + "StartGameButton");

            const string head = "UI Root/FaceLayer/Face_Home(Clone)/content_top/layer_Head/";
            Assert.Equal("Guan Ping " + run, Text(WaitFor(head + "label_name")));
            Assert.Equal("1", Text(WaitFor(head + "label_lvl")));
        }
    }
}
