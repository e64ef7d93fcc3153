using System;
using System.Linq;
using GameServer;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>
    /// The guild jobs as a user does them from home: a tap on the guild hall of the home map, then the guild list or
    /// the guild scene and its windows. Other members and applicants are roles of other accounts on the same server.
    /// </summary>
    [Collection("Game")]
    public class GuildJobTests
    {
        const string W = "UI Root/WindowLayer/";
        const string List = W + "Window_FactionList(Clone)/";
        const string Item = List + "FactionItemList/ScrollView/Grid/FactionItem(Clone)/";
        const string Scene = W + "Window_FactionScene(Clone)/";
        const string Members = W + "Window_Faction_members(Clone)/";
        const string Alert = "UI Root/TipLayer/CommonAlert(Clone)/";
        const string Map = "Game Root/map_gonghui_01(Clone)/collider/";

        static void OpenGuild()
        {
            Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_gonghui_01_collider");
            Frames(60);
        }

        /// <summary>A bubble (either kind the game shows) with this text is on the screen.</summary>
        static void Shows(string text) => Assert.Contains("\"" + text + "\"", Screen());

        /// <summary>Opens the guild list and searches it for one guild.</summary>
        static void Search(string guild)
        {
            OpenGuild();
            Type(List + "Input", guild);
            Click(List + "IconButton_Search");
        }

        /// <summary>A role of another account (a second player) in the server's state.</summary>
        static Role Other(string name)
        {
            lock (Server)
            {
                var account = new Account { Name = NewName("other"), Password = "secret" };
                Server.Accounts[account.Name] = account;
                return Server.CreateRole(account, 0, name);
            }
        }

        /// <summary>A guild in the server's state led by leader; the members join it.</summary>
        static Guild NewGuild(string name, Role leader, params Role[] members)
        {
            lock (Server)
            {
                var g = Server.NewGuild(name, leader);
                foreach (var m in members) Server.Join(g, m);
                foreach (var r in members.Append(leader)) Server.Online.FirstOrDefault(s => s.Role == r)?.SetGuildState(r);
                return g;
            }
        }

        /// <summary>Runs body with new roles starting with the properties given (as GAMESERVER_START_PROPS does).</summary>
        static Play StartWith(string props, string name)
        {
            Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", props);
            try { return Start(name); }
            finally { Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", null); }
        }

        [Fact]
        public void GuildListShowsEveryGuildAndTheSearchKeepsTheMatchingOnes()
        {
            using (Start())
            {
                string clan = NewName("Clan "), red = clan + " Red", blue = clan + " Blue";
                NewGuild(red, Other(NewName("Sun ")));
                NewGuild(blue, Other(NewName("Cao ")), Other(NewName("Xu ")));
                Search(clan);
                string screen = Screen();
                Assert.Contains("Label_FactionName \"" + red + "\"", screen);
                Assert.Contains("Label_FactionName \"" + blue + "\"", screen);
                // The list sorts by power: the guild of two members comes first.
                Assert.Equal(blue, Text(Item + "Label_FactionName"));
                Type(List + "Input", blue);
                Click(List + "IconButton_Search");
                screen = Screen();
                Assert.Contains("Label_FactionName \"" + blue + "\"", screen);
                Assert.DoesNotContain(red, screen);
                Assert.Equal("(2/10)", Text(Item + "Label_FactionMemeber"));
            }
        }

        [Fact]
        public void CreatingAGuildTakesItsGoldAndRefusesAnEmptyOrTakenName()
        {
            string taken = NewName("Taken ");
            NewGuild(taken, Other(NewName("Ma ")));
            string name = NewName("Lu ");
            using (StartWith("408=10,409=1000", name))
            {
                OpenGuild();
                Click(List + "SimpleButton_Create");
                const string create = W + "Window_CreateFaction(Clone)/";
                Click(create + "SimpleButton_GoldCreate");
                Shows("Enter a guild name");
                Type(create + "Input_CreateAccount", taken);
                Click(create + "SimpleButton_GoldCreate");
                Shows("This guild name is already taken.");
                string guild = NewName("Peach ");
                Type(create + "Input_CreateAccount", guild);
                Click(create + "SimpleButton_GoldCreate");
                Click(Alert + "Btn_Submit/Button");
                Assert.Equal(guild, Text(Scene + "Label_FactionName"));
                Assert.Equal("1/10", Text(Scene + "Label_FactionMemebers"));
                Assert.Equal(1000 - 500, Role(name).Prop(409));
            }
        }

        [Fact]
        public void AJoinRequestWaitsAndCanBeCancelled()
        {
            string name = NewName("Ma Chao ");
            var guild = NewGuild(NewName("Wei "), Other(NewName("Cao ")));
            using (Start(name))
            {
                Search(guild.Name);
                Click(Item + "SimpleButton_Request");
                Assert.Equal("Cancel", Text(Item + "SimpleButton_Request/Label"));
                lock (Server) Assert.Contains(Role(name), guild.Applicants.Keys);
                Click(List + "SimpleButton_Create");
                Shows("You have a request waiting.");
                Click(Item + "SimpleButton_Request");
                Assert.Equal("Ask to join", Text(Item + "SimpleButton_Request/Label"));
                lock (Server) Assert.Empty(guild.Applicants);
            }
        }

        [Fact]
        public void TheLeaderAcceptsOneApplicantDeclinesTheOthersAndTheDynamicTellsIt()
        {
            string name = NewName("Liu ");
            using (Start(name))
            {
                Role guan = Other(NewName("Guan ")), zhang = Other(NewName("Zhang ")), zhao = Other(NewName("Zhao "));
                var guild = NewGuild(NewName("Shu "), Role(name));
                lock (Server) foreach (var r in new[] { guan, zhang, zhao }) guild.Applicants[r] = DateTime.UtcNow.Ticks;
                OpenGuild();
                Click(Scene + "MemebersBtn");
                Click(Members + "MenuGroup/Tab2/Button");
                Assert.Equal(guan.Name, Text(Members + "VerifyListObj/VerifyList/ScrollView/Grid/FactionVerifyItem(Clone)/player_nameLabel"));
                Click(Members + "VerifyListObj/VerifyList/ScrollView/Grid/FactionVerifyItem(Clone)/SimpleButton_agree");
                Click(Members + "VerifyListObj/VerifyList/ScrollView/Grid/FactionVerifyItem(Clone)/SimpleButton_refuse");
                lock (Server) Assert.Equal(new[] { name, guan.Name }, guild.Members.Select(m => m.Role.Name));
                lock (Server) Assert.Equal(new[] { zhao }, guild.Applicants.Keys);
                Click(Members + "VerifyListObj/Btn_refuse");
                lock (Server) Assert.Empty(guild.Applicants);
                Click(Members + "VerifyListObj/Btn_refuse");
                Shows("No one has asked to join.");
                Click(Members + "MenuGroup/Tab1/Button");
                Assert.Contains("player_nameLabel \"" + guan.Name + "\"", Screen());
                Assert.Equal(1, guan.Prop(454));
                Click(Members + "CloseBtn");
                Click(Scene + "DynamicBtn");
                Assert.Contains(guan.Name, Screen());
            }
        }
    }
}
