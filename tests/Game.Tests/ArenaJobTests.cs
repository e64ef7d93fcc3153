using System.Linq;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>
    /// The arena, challenge, score war, famous generals and unique trial jobs as a user runs them from home:
    /// a building of the home scene is tapped, its window asks the server, and the answers show. Other roles
    /// of the server are made in its state beforehand.
    /// </summary>
    [Collection("Game")]
    public class ArenaJobTests
    {
        const string Map = "Game Root/map_zhucheng_01(Clone)/collider/";
        const string Bubble = "UI Root/TipLayer/UIBubbleItem(Clone)/Text";

        /// <summary>Another role on the server, as a second player's account would hold it.</summary>
        static GameServer.Role OtherRole(string name)
        {
            lock (Server)
            {
                var account = Server.Accounts[NewName("other")] = new GameServer.Account { Name = "other", Password = "secret" };
                return Server.CreateRole(account, 1, NewName(name));
            }
        }

        /// <summary>Logs in as the user does to an account the server already holds a role of the level given
        /// (the role enters at once), and waits for home.</summary>
        static Play StartAt(string name, int level)
        {
            var play = new Play();
            string account = NewName("acct");
            lock (Server)
            {
                var a = Server.Accounts[account] = new GameServer.Account { Name = account, Password = "secret" };
                var role = Server.CreateRole(a, 0, name);
                role.Props[408] = level;
                role.Props[449] = Server.Power(role);
            }
            const string login = "UI Root/SceneLayer/Scene_Login(Clone)/";
            const string reg = "UI Root/WindowLayer/Window_Reg(Clone)/LoginContent/";
            Click(login + "SelectBox");
            Click(login + "StartButton");
            Type(reg + "Input_LoginAccount", account);
            Type(reg + "Input_LoginPassword", "secret");
            Click(reg + "SimpleButton_Login");
            WaitFor(Home + "content_top/layer_Head/label_name");
            return play;
        }

        /// <summary>Runs frames until a bubble with the text shows.</summary>
        static void WaitBubble(string text)
        {
            for (int i = 0; i < 50 && !Screen().Contains(Bubble + " \"" + text + "\""); i++) Frames(10);
            Assert.Contains(Bubble + " \"" + text + "\"", Screen());
        }

        /// <summary>Opens the famous window from home on its level board and finds the slot of a role there.</summary>
        static string FamousSlot(string name)
        {
            Click(Map + "Pb_gonggaobang_01_collider");
            Click("UI Root/WindowLayer/Window_Famous(Clone)/MenuGroup/LevelTab/Button");
            const string board = "UI Root/WindowLayer/Window_Famous(Clone)/MemberParents/";
            WaitFor(board + "Parent0/UIFamousMemberItem(Clone)/NameLbl");
            return Enumerable.Range(0, 5).Select(i => board + "Parent" + i + "/UIFamousMemberItem(Clone)/")
                .First(s => Shown(s + "NameLbl") && Text(s + "NameLbl") == name);
        }

        [Fact]
        public void FamousBoardLikesAnotherRoleUntilNoLikesAreLeft()
        {
            using (Start())
            {
                var other = OtherRole("Zhao Yun ");
                lock (Server) other.Props[408] = 60;
                string slot = FamousSlot(other.Name);
                Assert.Equal("2", Text("UI Root/WindowLayer/Window_Famous(Clone)/ClickPriseCount"));
                Click(slot + "ClickPrize");
                Click(slot + "ClickPrize");
                WaitBubble("Liked! You got 200 silver.");
                Assert.Equal("2", Text(slot + "ClickPrize/ClickPrizeLbl"));
                Click(slot + "ClickPrize");
                WaitBubble("No likes left today.");
                Assert.Equal(2, other.FamousLikes);
            }
        }

        [Fact]
        public void FamousSignRefusesAnEmptySignAndKeepsAWrittenOne()
        {
            string name = NewName("Ma Chao ");
            using (Start(name))
            {
                lock (Server) Role(name).Props[408] = 61;
                string mine = FamousSlot(name);
                Click(mine + "ModifySignBtn");
                const string dialog = "UI Root/WindowLayer/Window_AddFriendStyle(Clone)/";
                Type(dialog + "Input", "");
                Click(dialog + "SimpleButton_Add");
                WaitBubble("Please enter a sign.");
                Type(dialog + "Input", "Loyal to the end");
                Click(dialog + "SimpleButton_Add");
                Frames();
                Assert.False(Shown("UI Root/WindowLayer/Window_AddFriendStyle(Clone)"));
                Assert.Equal("Loyal to the end", Role(name).FamousSign);
            }
        }
    
        [Fact]
        public void Scratch()
        {
            using (StartAt(NewName("Lu Bu "), 2))
            {
                OtherRole("Diao Chan ").Props[408] = 2;
                Click(Map + "Pb_leitai_01_collider");
                Click("UI Root/WindowLayer/Window_Challenge(Clone)/Arena");
                Frames(60);
                System.IO.File.WriteAllText("/tmp/i18/scratch.txt", Screen());
            }
        }
    }
}
