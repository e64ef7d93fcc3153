/*
 * Drives the guild features end to end through the client UI. Each test starts a player and seeds
 * guilds, roles and properties straight into the server's state, then clicks and types along
 * scene-graph paths and asserts both on screen text and on server objects. The path constants
 * below name those windows. OpenGuild must come before any guild window is touched, because the
 * guild hall tap is what loads the guild list, for a role outside a guild, or the guild scene, for
 * a member. Every read or write of server objects holds lock(Server). Leader and Other are shared
 * with GuildWarJobTests.
 */
using System;
using System.Linq;
using GameServer;
using Xunit;
using static Assets.Scripts.Game.Message.MessageType;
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
        /// <summary>
        /// Path of a guild row of the list; the list-sorting test reads it as the first row, so
        /// assertions through it see the top guild only.
        /// </summary>
        const string Item = List + "FactionItemList/ScrollView/Grid/FactionItem(Clone)/";
        const string Scene = W + "Window_FactionScene(Clone)/";
        const string Members = W + "Window_Faction_members(Clone)/";
        const string Alert = "UI Root/TipLayer/CommonAlert(Clone)/";
        /// <summary>
        /// Colliders of the guild map's buildings; they exist only once OpenGuild has loaded the
        /// guild scene.
        /// </summary>
        const string Map = "Game Root/map_gonghui_01(Clone)/collider/";

        internal static void OpenGuild()
        {
            // The tap on the home map's guild hall; which window opens depends on whether the role
            // is in a guild.
            Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_gonghui_01_collider");
            // Waits 60 frames so the list or scene has loaded before the next click looks for its
            // paths.
            Frames(60);
        }

        /// <summary>A bubble (either kind the game shows) with this text is on the screen.</summary>
        internal static void Shows(string text) => Assert.Contains("\"" + text + "\"", Screen());

        /// <summary>Opens the guild list and searches it for one guild.</summary>
        static void Search(string guild)
        {
            // Needs a role outside any guild, or OpenGuild opens the guild scene and the list
            // input does not exist.
            OpenGuild();
            Type(List + "Input", guild);
            Click(List + "IconButton_Search");
        }

        /// <summary>A role of another account (a second player) in the server's state.</summary>
        internal static Role Other(string name)
        {
            // Builds an offline role: a fresh account, uniquely named, is registered in
            // Server.Accounts before CreateRole so the role has an owning account.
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
                // The leader is passed to NewGuild, and only the members are joined here.
                var g = Server.NewGuild(name, leader);
                foreach (var m in members) Server.Join(g, m);
                // For each role, leader included, an online session holding it gets SetGuildState
                // so its client learns the guild; offline roles have no session and are skipped by
                // the null-conditional call.
                foreach (var r in members.Append(leader)) Server.Online.FirstOrDefault(s => s.Role == r)?.SetGuildState(r);
                return g;
            }
        }

        /// <summary>Starts a player whose new role has the properties given (GAMESERVER_START_PROPS, read by the server).</summary>
        static Play StartWith(string props, string name)
        {
            // The variable holds "id=value" pairs joined by commas, such as "408=10,409=1000"; it
            // must be set before Start creates the role.
            Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", props);
            // The finally block clears the variable even if Start throws, so later starts in the
            // same process do not inherit these properties.
            try { return Start(name); }
            finally { Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", null); }
        }

        /// <summary>Starts a player whose new role (the start properties given) leads a new guild of the server's state
        /// with the members given, its buildings at the level given and its construction; the guild scene is open.
        /// GuildWarJobTests starts its guilds with it too.</summary>
        internal static Play Leader(string props, out Guild guild, out Role me, int level = 1, int contrib = 0, params Role[] members)
        {
            // NewName gives a unique name, so Role(name) finds exactly the role this start
            // created.
            string name = NewName("Sun ");
            var play = StartWith(props, name);
            me = Role(name);
            guild = NewGuild(NewName("Wu "), me, members);
            lock (Server)
            {
                // The keys are copied first so the dictionary is not written while its own key
                // collection is being enumerated; every building gets the same level, level 1 by
                // default.
                foreach (var b in guild.Buildings.Keys.ToList()) guild.Buildings[b] = level;
                guild.Contrib = contrib;
            }
            // The role now belongs to a guild, so this tap opens the guild scene rather than the
            // list.
            OpenGuild();
            return play;
        }

        [Fact]
        public void GuildListShowsEveryGuildAndTheSearchKeepsTheMatchingOnes()
        {
            using (Start())
            {
                // A unique prefix lets the search match only these two guilds, whatever guilds
                // other tests left on the server.
                string clan = NewName("Clan "), red = clan + " Red", blue = clan + " Blue";
                // Red has only its leader; Blue below has a leader and one member, which is what
                // puts Blue first in the power ordering.
                NewGuild(red, Other(NewName("Sun ")));
                NewGuild(blue, Other(NewName("Cao ")), Other(NewName("Xu ")));
                Search(clan);
                string screen = Screen();
                Assert.Contains("Label_FactionName \"" + red + "\"", screen);
                Assert.Contains("Label_FactionName \"" + blue + "\"", screen);
                // The list sorts by power: the guild of two members comes first.
                Assert.Equal(blue, Text(Item + "Label_FactionName"));
                // A second search on the full name of Blue must drop Red, which shares only the
                // prefix.
                Type(List + "Input", blue);
                Click(List + "IconButton_Search");
                screen = Screen();
                Assert.Contains("Label_FactionName \"" + blue + "\"", screen);
                Assert.DoesNotContain(red, screen);
                // Two members out of a cap of ten: Blue's leader and its one joined member.
                Assert.Equal("(2/10)", Text(Item + "Label_FactionMemeber"));
            }
        }

        [Fact]
        public void CreatingAGuildTakesItsGoldAndRefusesAnEmptyOrTakenName()
        {
            // The taken guild is made before the player starts, so the name clash is decided by
            // the server.
            string taken = NewName("Taken ");
            NewGuild(taken, Other(NewName("Ma ")));
            string name = NewName("Lu ");
            using (StartWith("408=10,409=1000", name))
            {
                OpenGuild();
                Click(List + "SimpleButton_Create");
                const string create = W + "Window_CreateFaction(Clone)/";
                // A create with the name field still empty is refused before anything is spent.
                Click(create + "SimpleButton_GoldCreate");
                Shows("Enter a guild name");
                Type(create + "Input_CreateAccount", taken);
                Click(create + "SimpleButton_GoldCreate");
                Shows("This guild name is already taken.");
                string guild = NewName("Peach ");
                Type(create + "Input_CreateAccount", guild);
                Click(create + "SimpleButton_GoldCreate");
                // Confirming the alert spends the cost; the scene then opens on the new guild with
                // the creator as its only member.
                Click(Alert + "Btn_Submit/Button");
                Assert.Equal(guild, Text(Scene + "Label_FactionName"));
                Assert.Equal("1/10", Text(Scene + "Label_FactionMemebers"));
                // Property 409 starts at 1000 from the start properties, so a single successful
                // create costs 500 and the two refused attempts cost nothing.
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
                // Applying flips the row's button to Cancel and records the role in the guild's
                // Applicants on the server.
                Click(Item + "SimpleButton_Request");
                Assert.Equal("Cancel", Text(Item + "SimpleButton_Request/Label"));
                lock (Server) Assert.Contains(Role(name), guild.Applicants.Keys);
                // A role with a pending request is refused when it tries to create a guild.
                Click(List + "SimpleButton_Create");
                Shows("You have a request waiting.");
                // The same button now cancels, and the server drops the application.
                Click(Item + "SimpleButton_Request");
                Assert.Equal("Ask to join", Text(Item + "SimpleButton_Request/Label"));
                lock (Server) Assert.Empty(guild.Applicants);
            }
        }

        [Fact]
        public void TheLeaderAcceptsOneApplicantDeclinesTheOthersAndTheDynamicTellsIt()
        {
            using (Leader("", out var guild, out var me))
            {
                Role guan = Other(NewName("Guan ")), zhang = Other(NewName("Zhang ")), zhao = Other(NewName("Zhao "));
                // The applicants are written straight into the server's map, each with the current
                // tick count as its value.
                lock (Server) foreach (var r in new[] { guan, zhang, zhao }) guild.Applicants[r] = DateTime.UtcNow.Ticks;
                Click(Scene + "MemebersBtn");
                Click(Members + "MenuGroup/Tab2/Button");
                // The first verify row shows Guan; accepting it removes that row, so the refuse
                // click below lands on the row that moves up, Zhang, leaving only Zhao.
                Assert.Equal(guan.Name, Text(Members + "VerifyListObj/VerifyList/ScrollView/Grid/FactionVerifyItem(Clone)/player_nameLabel"));
                Click(Members + "VerifyListObj/VerifyList/ScrollView/Grid/FactionVerifyItem(Clone)/SimpleButton_agree");
                Click(Members + "VerifyListObj/VerifyList/ScrollView/Grid/FactionVerifyItem(Clone)/SimpleButton_refuse");
                // Members keep join order: the leader first, then the accepted applicant.
                lock (Server) Assert.Equal(new[] { me, guan }, guild.Members.Select(m => m.Role));
                lock (Server) Assert.Equal(new[] { zhao }, guild.Applicants.Keys);
                // Btn_refuse clears every remaining applicant at once; clicked again with none
                // left, it only shows a message.
                Click(Members + "VerifyListObj/Btn_refuse");
                lock (Server) Assert.Empty(guild.Applicants);
                Click(Members + "VerifyListObj/Btn_refuse");
                Shows("No one has asked to join.");
                Click(Members + "MenuGroup/Tab1/Button");
                Assert.Contains("player_nameLabel \"" + guan.Name + "\"", Screen());
                // Property 454 of Guan is 1 once he has joined; the tests that remove a role from
                // its guild check it falls back to 0.
                Assert.Equal(1, guan.Prop(454));
                Click(Members + "CloseBtn");
                // The dynamic feed records the accepted join under Guan's name.
                Click(Scene + "DynamicBtn");
                Assert.Contains(guan.Name, Screen());
            }
        }

        const string MemberItem = Members + "MemberListObj/MemberList/ScrollView/Grid/FactionMemberItem(Clone)/";
        const string Affairs = W + "Window_Affairs(Clone)/";
        const string Dissolve = W + "Window_FactionDissolve(Clone)/";

        [Fact]
        public void TheLeaderMakesADeputyExpelsAMemberAndHandsTheLeadOverWithThePassword()
        {
            Role guan = Other(NewName("Guan ")), zhang = Other(NewName("Zhang "));
            using (Leader("", out var guild, out var me, members: new[] { guan, zhang }))
            {
                // The password is set on the server because handing over the lead asks for it.
                lock (Server) guild.Password = "peach";
                Click(Scene + "MemebersBtn");
                Click(MemberItem + "SimpleButton_Affairs");
                Click(Affairs + "PromoteDeputyBtn");
                Click(Alert + "Btn_Submit/Button");
                // Rank 2 is the deputy rank here; after the handover below, the new leader holds
                // rank 1 and the old leader rank 5.
                lock (Server) Assert.Equal(2, guild.Member(guan).Rank);
                Click(MemberItem + "SimpleButton_Affairs");
                Click(Affairs + "OutBtn");
                Click(Alert + "Btn_Submit/Button");
                // Expelling removes Guan's membership and resets his property 454.
                lock (Server) Assert.Null(guild.Member(guan));
                Assert.Equal(0, guan.Prop(454));
                Click(MemberItem + "SimpleButton_Affairs");
                Click(Affairs + "PromoteBtn");
                // A wrong password is refused with a message and changes no rank.
                Type(Dissolve + "Input", "plum");
                Click(Dissolve + "Btn_sure");
                Shows("Wrong guild password.");
                Type(Dissolve + "Input", "peach");
                Click(Dissolve + "Btn_sure");
                Click(Alert + "Btn_Submit/Button");
                // The handover goes to Zhang, the only member left after Guan's expulsion, with
                // the leader falling to rank 5.
                lock (Server) Assert.Equal(new[] { 5, 1 }, new[] { guild.Member(me).Rank, guild.Member(zhang).Rank });
            }
        }

        [Fact]
        public void AMemberImpeachesALeaderAwayForAWeekForGold()
        {
            string name = NewName("Jiang ");
            var leader = Other(NewName("Liu Shan "));
            using (StartWith("409=1000", name))
            {
                var guild = NewGuild(NewName("Han "), leader, Role(name));
                // Two days away is too short: the impeachment is refused.
                lock (Server) leader.LastLoginTime = DateTimeOffset.UtcNow.AddDays(-2).ToUnixTimeMilliseconds();
                OpenGuild();
                Click(Scene + "MemebersBtn");
                Click(MemberItem + "SimpleButton_Affairs");
                Click(Affairs + "ImpeachBtn");
                Click(Alert + "Btn_Submit/Button");
                Shows("The impeachment failed.");
                // Eight days away passes the check, so the impeaching member takes rank 1 and the
                // leader drops to 5.
                lock (Server) leader.LastLoginTime = DateTimeOffset.UtcNow.AddDays(-8).ToUnixTimeMilliseconds();
                Click(MemberItem + "SimpleButton_Affairs");
                Click(Affairs + "ImpeachBtn");
                Click(Alert + "Btn_Submit/Button");
                lock (Server) Assert.Equal(new[] { 1, 5 }, new[] { guild.Member(Role(name)).Rank, guild.Member(leader).Rank });
                // Only 200 of property 409 is gone in total, so the refused attempt charged
                // nothing.
                Assert.Equal(1000 - 200, Role(name).Prop(409));
            }
        }

        [Fact]
        public void TheLeaderChangesTheAnnouncementNamePasswordAndFlagThenDissolvesTheGuild()
        {
            using (Leader("409=1000", out var guild, out var me, members: Other(NewName("Zhou "))))
            {
                Click(Scene + "Sprite_Edit");
                Type(W + "Window_Faction_Announce(Clone)/Input", "Hold the river");
                Click(W + "Window_Faction_Announce(Clone)/Btn_sure");
                Assert.Equal("Hold the river", Text(Scene + "Label_Voice"));
                const string manage = W + "Window_FactionManage(Clone)/";
                Click(Scene + "ManagerBtn");
                Click(manage + "SimpleButton_4");
                string renamed = NewName("Eastern Wu ");
                Type(W + "Window_CorrectFactionName(Clone)/Input", renamed);
                Click(W + "Window_CorrectFactionName(Clone)/Btn_sure");
                Assert.Equal(renamed, Text(Scene + "Label_FactionName"));
                // The rename costs 100 of property 409, which started at 1000.
                Assert.Equal(1000 - 100, me.Prop(409));
                Click(Scene + "ManagerBtn");
                Click(manage + "SimpleButton_2");
                // Both password fields must hold the same text; the server then stores it, and the
                // dissolve at the end has to use it.
                Type(W + "Window_FactionPassword(Clone)/CurrentPassword", "river");
                Type(W + "Window_FactionPassword(Clone)/ResurePassword", "river");
                Click(W + "Window_FactionPassword(Clone)/Btn_sure");
                lock (Server) Assert.Equal("river", guild.Password);
                Click(Scene + "ManagerBtn");
                Click(manage + "SimpleButton_1");
                // Flag 3 asks a level 2 hall: refused; flag 2 is chosen.
                Click(W + "Window_FactionFlag(Clone)/Grid/FlagItem(Clone)#3");
                Shows("Level too low.");
                Click(W + "Window_FactionFlag(Clone)/Grid/FlagItem(Clone)#2");
                Shows("Flag changed.");
                lock (Server) Assert.Equal(2, guild.FlagId);
                Click(Scene + "MemebersBtn");
                // The leader's own exit is refused while the guild has other members.
                Click(MemberItem + "SimpleButton_Exit");
                Click(Alert + "Btn_Submit/Button");
                Shows("The leader must hand over the lead or dissolve the guild first.");
                Click(Members + "CloseBtn");
                Click(Scene + "ManagerBtn");
                Click(manage + "SimpleButton_5");
                Type(Dissolve + "Input", "river");
                Click(Dissolve + "Btn_sure");
                // Dissolving returns the client to the guild list; waiting for its title keeps the
                // server checks below from running before the dissolve is done.
                WaitFor(List + "Label_Title");
                lock (Server) Assert.DoesNotContain(guild, Server.Guilds);
                Assert.Equal(0, me.Prop(454));
            }
        }

        [Fact]
        public void AMemberQuitsAndMayNotAskToJoinUntilTheCooldownEnds()
        {
            string name = NewName("Ma Dai ");
            using (Start(name))
            {
                // The guild is made after Start, so the player's role already exists to be joined
                // as a member.
                var guild = NewGuild(NewName("Liang "), Other(NewName("Ma Teng ")), Role(name));
                OpenGuild();
                Click(Scene + "MemebersBtn");
                Click(MemberItem + "SimpleButton_Exit");
                Click(Alert + "Btn_Submit/Button");
                WaitFor(List + "Label_Title");
                lock (Server) Assert.Null(guild.Member(Role(name)));
                Assert.Equal(0, Role(name).Prop(454));
                // The cooldown starts at 24 hours; a second may pass before the label is read, so
                // 23:59 with any seconds is accepted too.
                Assert.Matches("^(24:00:00|23:59:..)$", Text(List + "ColdTime/Label_ColdValue"));
                Type(List + "Input", guild.Name);
                Click(List + "IconButton_Search");
                Click(Item + "SimpleButton_Request");
                Shows("You cannot ask to join during the cooldown.");
                // The refused request never reaches the guild's Applicants.
                lock (Server) Assert.Empty(guild.Applicants);
            }
        }

        [Fact]
        public void ADonationRaisesTheGuildsConstructionOnceADayAndTheHallLevelsUpWithIt()
        {
            // Property 408 is set to 10 at start; the donation below takes 10000 of property 412,
            // so the role starts with that much.
            using (Leader("408=10", out var guild, out var me))
            {
                Click(Map + "gh_dating_01");
                const string hall = W + "Window_FactionHall(Clone)/";
                Click(hall + "ScrollView/Level1/CreateBtn");
                // Confirming the donation adds 10 to the guild's construction.
                Click(Alert + "Btn_Submit/Button");
                Assert.Equal("10", Text(hall + "Label_Construction"));
                Assert.Equal("Donated", Text(hall + "ScrollView/Level1/CreateBtn/Label"));
                Assert.Equal(10000 - 10000, me.Prop(412));
                // Once a day: every donation button is off until tomorrow.
                Assert.Equal("Donated", Text(hall + "ScrollView/Level2/CreateBtn/Label"));
                Click(hall + "Close");
                // The contribution is set straight on the server; the scene is closed and reopened
                // so the client loads the new value before the level-up.
                lock (Server) guild.Contrib = 1500;
                Click(Scene + "Close");
                OpenGuild();
                Click(Scene + "FactionItem0/BtnLevelUp");
                Click(Alert + "Btn_Submit/Button");
                Assert.Equal("2", Text(Scene + "FactionItem0/Label_Lv"));
                // Levelling the hall to 2 spends 1000 of the 1500, leaving 500.
                lock (Server) Assert.Equal((2, 500), (guild.Level, guild.Contrib));
            }
        }

        [Fact]
        public void WorshipAtGuanGongsHallTakesContributionAndGivesTheHallsReward()
        {
            string name = NewName("Guan Ping ");
            using (StartWith("408=10", name))
            {
                NewGuild(NewName("Jing "), Other(NewName("Guan Yu ")), Role(name));
                // With property 452 at 5 the worship is refused; at 25 it passes and leaves 15, so
                // one worship costs 10.
                lock (Server) Role(name).Props[452] = 5;
                OpenGuild();
                const string temple = W + "Window_GuanGongDian(Clone)/";
                Click(Map + "gh_guangongdian_01");
                Click(temple + "SimpleButton_CanBai");
                Shows("Not enough contribution.");
                Click(temple + "IconButton_Close");
                lock (Server) Role(name).Props[452] = 25;
                Click(Scene + "Close");
                OpenGuild();
                Click(Map + "gh_guangongdian_01");
                Click(temple + "SimpleButton_CanBai");
                // After a worship the button shows the price of the next one.
                Assert.Equal("Worship (10 gold)", Text(temple + "SimpleButton_CanBai/Label"));
                Assert.Equal("15", Text(temple + "Label_GXValue"));
                // The hall's reward adds 5000 to property 412.
                Assert.Equal(10000 + 5000, Role(name).Prop(412));
            }
        }

        [Fact]
        public void OfficersResearchASkillMembersLearnItAndAResetGivesTheContributionBack()
        {
            // Buildings at level 2 allow a second skill level; the guild starts with 150
            // contribution and the role with 80 of property 452.
            using (Leader("452=80", out var guild, out var me, level: 2, contrib: 150))
            {
                Click(Scene + "SkillBtn");
                const string skill = W + "Window_FactionSkill(Clone)/SkillList/ScrollView/Grid/ItemFactionSkill(Clone)/";
                // The label reads learned level over researched level.
                Assert.Equal("1/1", Text(skill + "Label_Level"));
                Click(skill + "Other/IconButton_Research");
                Click(Alert + "Btn_Submit/Button");
                Assert.Equal("1/2", Text(skill + "Label_Level"));
                // Research raises the guild's cap from 1 to 2 and costs the guild 100 of its 150.
                lock (Server) Assert.Equal(50, guild.Contrib);
                Click(skill + "Other/SimpleButton_Up");
                Assert.Equal("2/2", Text(skill + "Label_Level"));
                // Learning the new level costs the role 50 of property 452, from 80 to 30.
                Assert.Equal(30, me.Prop(452));
                Click(W + "Window_FactionSkill(Clone)/Reset/SimpleButton_Reset");
                Click(Alert + "Btn_Submit/Button");
                Assert.Equal("1/2", Text(skill + "Label_Level"));
                // The reset returns the learned level to 1, gives back the 50, and leaves property
                // 409 at 0.
                Assert.Equal((80, 0), (me.Prop(452), me.Prop(409)));
            }
        }

        [Fact]
        public void AMemberLearnsASkillTheGuildResearchedButMayNotResearchIt()
        {
            string name = NewName("Zhou Tai ");
            using (StartWith("452=80", name))
            {
                var guild = NewGuild(NewName("Wu "), Other(NewName("Sun Quan ")), Role(name));
                lock (Server)
                {
                    foreach (var b in guild.Buildings.Keys.ToList()) guild.Buildings[b] = 2;
                    // Skill 1 is already researched to level 2, so the member can learn it without
                    // any research.
                    guild.Skills[1] = 2;
                }
                OpenGuild();
                Click(Scene + "SkillBtn");
                const string skill = W + "Window_FactionSkill(Clone)/SkillList/ScrollView/Grid/ItemFactionSkill(Clone)/";
                Assert.Equal("1/2", Text(skill + "Label_Level"));
                // Research is offered to the leader and deputies only, and the server refuses it to a member.
                Assert.False(Shown(skill + "Other/IconButton_Research"));
                Click(skill + "Other/SimpleButton_Up");
                Assert.Equal("2/2", Text(skill + "Label_Level"));
                Assert.Equal(30, Role(name).Prop(452));
                // A second role that talks to the server directly, bypassing the client UI, so the
                // server's own refusal can be seen.
                var s = new MissionJobTests.Server(Server);
                lock (Server)
                {
                    // It joins as a plain member, and the raw research request is sent while the
                    // lock is still held.
                    Server.Join(guild, s.Role);
                    s.Send(CG_GUILD_SKILL_RESEARCH, w => { w.WriteInt(1); w.WriteInt(1); });
                }
                Assert.Equal("Only the leader and deputies can research.", s.Refusal());
                // The refusal leaves the researched level at 2.
                lock (Server) Assert.Equal(2, guild.Skills[1]);
            }
        }

        [Fact]
        public void GuildRankingShowsARoleWithoutAGuildTheGuildsAndNoPower()
        {
            const string Rank = W + "Window_FactionRank(Clone)/";
            // The guild is made before the player starts, so the ranking list has at least one row
            // to show.
            NewGuild(NewName("Shu "), Other(NewName("Liu Bei ")));
            using (Start())
            {
                OpenGuild();
                Click(List + "SimpleButton_Rank");
                Assert.Equal("Not in a guild", Text(Rank + "RankValue"));
                // With no guild, the player's own power row is hidden.
                Assert.False(Shown(Rank + "MyPower"));
                Assert.NotEmpty(Text(Rank + "RankList/ScrollView/Grid/UIFacitonRankItem(Clone)/Label_Name"));
            }
        }

        [Fact]
        public void TheGuildShopSellsForContribution()
        {
            // Property 452 starts at 30.
            using (Leader("408=10,452=30", out _, out var me))
            {
                Click(Map + "gh_shangcheng_01");
                const string shop = W + "Window_FactionShop(Clone)/";
                Click(shop + "MenuGroup/Tab2/Button");
                // Tab 2 is the shop page that shows property 452 as its balance.
                Assert.Equal("30", Text(shop + "SimpleLabel_SW/Content"));
                const string goods = shop + "ShopList/ScrollView/Grid/Item_FactionShop(Clone)/";
                Click(goods + "SimpleButton_Buy");
                // One purchase costs 20 and gives one item of template 30001.
                Assert.Equal(30 - 20, me.Prop(452));
                Assert.Contains(me.Items, i => i.TemplateId == 30001);
                Assert.Equal("10", Text(shop + "SimpleLabel_SW/Content"));
                // The second costs more contribution than is left: refused, nothing taken or given.
                Click(goods + "SimpleButton_Buy");
                Assert.Equal(10, me.Prop(452));
                Assert.Equal(1, me.Items.Where(i => i.TemplateId == 30001).Sum(i => i.Count));
            }
        }
    }
}
