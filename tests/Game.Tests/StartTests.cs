using Xunit;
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
            string name = NewName("Guan Ping ");
            const string login = "UI Root/SceneLayer/Scene_Login(Clone)/";
            const string reg = "UI Root/WindowLayer/Window_Reg(Clone)/LoginContent/";
            const string role = "UI Root/WindowLayer/Window_CreateRole(Clone)/";
            Assert.Equal("Local", Text(login + "ServerText"));
            Click(login + "SelectBox");
            Click(login + "StartButton");
            Type(reg + "Input_LoginAccount", NewName("start"));
            Type(reg + "Input_LoginPassword", "secret");
            Click(reg + "SimpleButton_Login");

            // The window asks the server for random names first; the field is emptied after they came.
            for (int i = 0; i < 100 && Text(role + "UserNameInput") == string.Empty; i++) Frames(10);
            Type(role + "UserNameInput", string.Empty);
            Click(role + "StartGameButton");
            Assert.Equal("Please enter a name.", Text("UI Root/TipLayer/CommonBubble/UILabel"));
            Type(role + "UserNameInput", name);
            Click(role + "StartGameButton");

            const string head = Home + "content_top/layer_Head/label_name";
            Assert.Equal(name, Text(head));
            Assert.Equal("1", Text(Home + "content_top/layer_Head/label_lvl"));
        }
    }
}
