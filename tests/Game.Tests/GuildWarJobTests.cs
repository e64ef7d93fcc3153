/*
 * Drives the guild granary, guild war and guild tasks through the client's clicks, while the tests
 * read and write the server's guild and role state directly, mostly inside lock (Server). Each
 * test gets a leader from Leader, which passes "408=10" plus its own props to GuildJobTests.Leader
 * with buildings at level 2, and then starts from colliders on the guild map. Other adds a second
 * account and role straight into the server's state to serve as a guild member or an enemy leader.
 * Labels are read from GameObject paths built by joining the path constants.
 */
using System;
using System.Linq;
using GameServer;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>
    /// The guild's granary and guild war as a user reaches them from home: the guild hall of the home map, then a
    /// building of the guild scene. The guild (and the enemy guild with its members, other accounts) stand in the
    /// server's state; the role starts at the level the guild buildings ask for.
    /// </summary>
    [Collection("Game")]
    public class GuildWarJobTests
    {
        /// <summary>
        /// Prefix of every window path. The constants below are joined at compile time into full
        /// GameObject paths under UI Root.
        /// </summary>
        const string W = "UI Root/WindowLayer/";
        const string Granary = W + "Window_FactionGranary(Clone)/";
        /// <summary>
        /// The first field of the granary grid. Its trailing slash lets child names be appended,
        /// and TrimEnd('/') turns it back into the field itself for a click.
        /// </summary>
        const string Field1 = Granary + "Grid/Parent0/ItemGranary(Clone)/";
        const string War = W + "Window_FactionWar(Clone)/PrepareHideObj/";
        /// <summary>
        /// The confirm button of the common alert. It is clicked after actions that ask for
        /// confirmation, such as a buy, a big harvest or a hand-in.
        /// </summary>
        const string Alert = "UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit/Button";
        const string Map = "Game Root/map_gonghui_01(Clone)/collider/";

        /// <summary>
        /// Matches the text only as a whole quoted value in the Screen() output. A longer label
        /// that merely contains the text, such as "x Bought.", does not match.
        /// </summary>
        static void Shows(string text) => Assert.Contains("\"" + text + "\"", Screen());

        /// <summary>A new role (level 10, the props given) leading a new guild whose buildings are at level 2 (and its contribution), in the guild scene.</summary>
        internal static Play Leader(string props, out Guild guild, int contrib = 0) => GuildJobTests.Leader("408=10" + props, out guild, out _, 2, contrib);

        /// <summary>
        /// Clicks the granary building on the guild map, then runs 30 frames before any label of
        /// the window is read.
        /// </summary>
        static void OpenGranary()
        {
            // The collider name under Map picks the building; the other tests use gh_zhandou_01
            // and gh_renwu_01 in the same way.
            Click(Map + "gh_liangcang_01");
            Frames(30);
        }

        [Fact]
        public void CollectingOneFieldThenAllFieldsFillsTheGranaryUntilNoCollectionsAreLeft()
        {
            using (Leader("", out var guild))
            {
                OpenGranary();
                Assert.Equal("3/3", Text(Field1 + "SimpleLabel_CollectTimes/Content"));
                // A single collection from field 1's own window moves the progress bar to 10/100
                // and the field from 3/3 to 2/3.
                Click(Field1.TrimEnd('/'));
                Click(W + "Window_GranaryCollect(Clone)/SimpleButton_Collect");
                Assert.Equal("10/100", Text(W + "Window_GranaryCollect(Clone)/ProgressBar/LabelState"));
                Assert.Equal("2/3", Text(Field1 + "SimpleLabel_CollectTimes/Content"));
                Click(W + "Window_GranaryCollect(Clone)/IconButton_Close");
                // The granary's collect-all spends every field's remaining collections, so field 1
                // falls from 2/3 to 0/3.
                Click(Granary + "SimpleButton_Collect");
                Assert.Equal("0/3", Text(Field1 + "SimpleLabel_CollectTimes/Content"));
                // Fifteen collections give 150 provisions; a level 2 granary holds 20.
                Assert.Equal("20/20", Text(Granary + "SimpleLabel_FactionGranary/Content"));
                // The server's count matches the label: provisions stop at the granary's capacity
                // of 20, not the 150 collected.
                lock (Server) Assert.Equal(20, guild.Provisions);
                // With no collections left, another collect-all is refused with a message.
                Click(Granary + "SimpleButton_Collect");
                Shows("No collections left today.");
            }
        }

        [Fact]
        public void HarvestsAndBoughtCollectionsAddCollectionsWhileTriesLast()
        {
            // The props become "408=10,409=1000,418=3", and the guild's contribution starts at
            // 100.
            using (Leader(",409=1000,418=3", out var guild, 100))
            {
                OpenGranary();
                // Buying a collection lifts field 1 from 3/3 to 4/3, so the count may go past its
                // daily base.
                Click(Granary + "SimpleButton_Buy");
                Click(Alert);
                Assert.Equal("4/3", Text(Field1 + "SimpleLabel_CollectTimes/Content"));
                // A small harvest adds one collection (4/3 to 5/3) and takes 10 contribution from
                // the guild (100 to 90).
                Click(Granary + "IconButton_SmallHarvest");
                Assert.Equal("Small harvests left today: 3", Text(W + "Window_GranaryHarvestSmall(Clone)/LeftTimes_TipLabel"));
                Click(W + "Window_GranaryHarvestSmall(Clone)/SimpleButton_Sure");
                Assert.Equal("5/3", Text(Field1 + "SimpleLabel_CollectTimes/Content"));
                lock (Server) Assert.Equal(100 - 10, guild.Contrib);
                // A big harvest needs the window's Sure and then the alert. It adds three
                // collections (5/3 to 8/3).
                Click(Granary + "IconButton_BigHarvest");
                Click(W + "Window_GranaryHarvestBig(Clone)/SimpleButton_Sure");
                Click(Alert);
                Assert.Equal("8/3", Text(Field1 + "SimpleLabel_CollectTimes/Content"));
                // Prop 409 goes 1000 − 10 (bought collection) − 100 (big harvest) = 890. It is
                // read through Role(...) rather than a lock.
                Assert.Equal(1000 - 10 - 100, Role(guild.Leader.Role.Name).Prop(409));
                // The earlier big harvest spent the last one, so the window now shows 0 left and a
                // further try is refused.
                Click(Granary + "IconButton_BigHarvest");
                Assert.Equal("Big harvests left today: 0", Text(W + "Window_GranaryHarvestBig(Clone)/LeftTimes_TipLabel"));
                Click(W + "Window_GranaryHarvestBig(Clone)/SimpleButton_Sure");
                Click(Alert);
                Shows("No big harvests left today.");
            }
        }

        /// <summary>
        /// Registers a new account under a unique name in Server.Accounts and creates a role on it
        /// through the server, all under one lock. The caller decides whether the role joins this
        /// guild or leads another.
        /// </summary>
        static Role Other(string name)
        {
            lock (Server)
            {
                var account = new Account { Name = NewName("other"), Password = "secret" };
                Server.Accounts[account.Name] = account;
                return Server.CreateRole(account, 0, name);
            }
        }

        [Fact]
        public void TheLeaderGivesOutProvisionsAndAPlainMemberMayNot()
        {
            using (Leader("", out var guild))
            {
                var member = Other(NewName("Zhou "));
                lock (Server)
                {
                    // The guild now has two members, the leader and this role, and 20 provisions
                    // to share.
                    Server.Join(guild, member);
                    guild.Provisions = 20;
                }
                OpenGranary();
                Click(Granary + "IconButton_Dispense");
                const string give = W + "Window_GranaryDistribute(Clone)/";
                // 20 provisions over 2 members gives the "10 each" shown before confirming.
                Assert.Equal("10 each", Text(give + "InfoList/ScrollView/Grid/ItemDistribute(Clone)/CountLabel"));
                Click(give + "SimpleButton_Sure");
                Shows("Provisions given out to every member.");
                // After giving out, the leader's own granary shows 10, the member holds 10 and the
                // guild is left with 0.
                Assert.Equal("10", Text(Granary + "SimpleLabel_MyGranary/Content"));
                lock (Server)
                {
                    Assert.Equal(10, member.Provisions);
                    Assert.Equal(0, guild.Provisions);
                    // The leader hands the guild over and is a plain member when the scene opens again.
                    guild.Member(member).Rank = 1;
                    guild.Members.First(m => m.Role != member).Rank = 5;
                }
                // The rank change is read by the client only after the guild scene is left and
                // entered again. The test closes both windows, clicks the guild hall on the home
                // map and waits 60 frames.
                Click(Granary + "IconButton_Close");
                Click(W + "Window_FactionScene(Clone)/Close");
                Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_gonghui_01_collider");
                Frames(60);
                OpenGranary();
                // As a plain member the role sees no harvest button, and the dispense window
                // offers only Close.
                Assert.False(Shown(Granary + "IconButton_SmallHarvest"));
                Click(Granary + "IconButton_Dispense");
                Assert.True(Shown(give + "SimpleButton_Close"));
                Assert.False(Shown(give + "SimpleButton_Sure"));
            }
        }

        [Fact]
        public void AGuildWarAttackOnACitySpendsAnAttackAndIsRecorded()
        {
            using (Leader(",409=1000", out var guild))
            {
                var defender = Other(NewName("Dong "));
                Guild enemy;
                lock (Server)
                {
                    // The war pairs a guild with the first other guild.
                    Server.Guilds.RemoveAll(g => g != guild);
                    // The new enemy guild is led by defender, so defender is the one shown
                    // guarding its first city.
                    enemy = Server.NewGuild(NewName("Xiliang "), defender);
                }
                Click(Map + "gh_zhandou_01");
                Assert.Equal(enemy.Name, Text(War + "DefenderName"));
                // The war starts with 3 attacks, and the role's WarAttacks falls to 2 after one
                // fight.
                Assert.Equal("3", Text(War + "RestTimesLbl"));
                Click(War + "UICityItem0");
                Assert.Equal(defender.Name, Text(W + "Window_FactionWarDefensive(Clone)/Label_PlayerName"));
                Click(W + "Window_FactionWarDefensive(Clone)/SimpleButton_Challenge");
                Click("UI Root/FaceLayer/Face_Main_Battle(Clone)/SkipButton");
                const string Result = W + "WindowFactionWarBattleResult(Clone)/";
                // The resource label is read while the result window is still open, before it is
                // clicked away at 417.
                string res = Text(Result + "ResorcePrizeValue");
                lock (Server)
                {
                    var me = guild.Leader.Role;
                    Assert.Equal(2, me.WarAttacks);
                    // Exactly one war record exists, against the defender's Uuid. The role's
                    // resources equal the guild's and the label's.
                    var record = Assert.Single(me.WarRecords);
                    Assert.Equal(defender.Uuid, record.defender);
                    Assert.Equal(me.WarRes, guild.WarRes);
                    Assert.Equal(me.WarRes.ToString(), res);
                    // The test holds on a win or a loss, because the win content must be shown
                    // exactly when the record says won.
                    Assert.Equal(record.won, Shown(Result + "Content_Win"));
                }
                Click(Result + "BackGround");
                Assert.Equal("2", Text(War + "RestTimesLbl"));
            }
        }

        [Fact]
        public void ATaskTakenIsDoneByHandingInTheEquipmentItAsksForAndItsRewardDealsANewTask()
        {
            using (Leader("", out var guild))
            {
                const string Tasks = W + "Window_FactionMisson(Clone)/";
                const string Info = Tasks + "BottomInfo/";
                const string Pick = W + "Window_FactionSelectEquipment(Clone)/";
                var me = guild.Leader.Role;
                int swords;
                // Counting swords (template 40001) first lets the hand-in be checked as removing
                // exactly one.
                lock (Server) swords = me.Items.Count(i => i.TemplateId == 40001);
                Click(Map + "gh_renwu_01");
                Assert.Equal("Hand in 1 two-star weapon", Text(Info + "Label_MissionDesValue"));
                Click(Info + "SimpleButton_AcceptMission");
                Assert.Equal("Give up", Text(Info + "SimpleButton_AcceptMission/Label"));
                // One task at a time.
                Click(Tasks + "UIFactionItem1");
                Click(Info + "SimpleButton_AcceptMission");
                Shows("Finish or give up your task first.");
                Click(Tasks + "UIFactionItem0");
                // The add slot opens the equipment picker. Selecting the sword, pressing Sure and
                // then the alert hands it in, so progress reads 1/1.
                Click(Info + "UIFactoionAdd/Add_Bg");
                Assert.Equal("Iron Sword", Text(Pick + "EquipList/ScrollView/Grid/UISaleEquipmentItem(Clone)/Label_Name"));
                Click(Pick + "EquipList/ScrollView/Grid/UISaleEquipmentItem(Clone)/SelectBox");
                Click(Pick + "SimpleButton_Sure");
                Click(Alert);
                Assert.Equal("1/1", Text(Info + "Label_MissonProgress"));
                lock (Server) Assert.Equal(swords - 1, me.Items.Count(i => i.TemplateId == 40001));
                // Once progress is full the same button claims. After the 1000-silver reward, a
                // new task fills slot 0, the finished count reads 2/3 and prop 452 is 20.
                Click(Info + "SimpleButton_AcceptMission");
                Assert.Equal("1000", Text(W + "FactionTaskReward(Clone)/Label_SilverCount"));
                Click(W + "FactionTaskReward(Clone)/GetBtn");
                Assert.Equal("Armour for the Camp", Text(Tasks + "UIFactionItem0/MissionNameLbl"));
                Assert.Equal("2/3", Text(Info + "Label_MissonFinish"));
                lock (Server) Assert.Equal(20, me.Prop(452));
            }
        }

        [Fact]
        public void AFightTaskTakenIsDoneByWinningItsStageFromTheTaskWindow()
        {
            using (Leader("", out var guild))
            {
                const string Tasks = W + "Window_FactionMisson(Clone)/";
                const string Info = Tasks + "BottomInfo/";
                var me = guild.Leader.Role;
                // The tasks dealt start at the table's fifth row, a fight on stage 1-1, which the role has cleared; the
                // client learns its cleared stages from the stage map, looked at on the way back to the guild.
                lock (Server)
                {
                    // QuestNext sets where dealing starts. The StageRecord with 3 stars marks
                    // stage 10101 as cleared.
                    me.QuestNext = 4;
                    me.Stages[10101] = new StageRecord { Star = 3 };
                }
                // This round trip leaves the guild scene, opens the stage map, closes it and
                // reopens the guild, so the client sees the cleared stage.
                Click(W + "Window_FactionScene(Clone)/Close");
                Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_chengmen_01_collider");
                Click(W + "WindowSelectMap(Clone)/Close");
                GuildJobTests.OpenGuild();
                Click(Map + "gh_renwu_01");
                Assert.Equal("Win stage 1-1 once", Text(Info + "Label_MissionDesValue"));
                Click(Info + "SimpleButton_AcceptMission");
                Click(Info + "SimpleButton_Fight");
                // Waits for the battle's win window to appear before it is clicked.
                MissionJobTests.AwaitBattleEnd(W + "WindowBattleWin(Clone)/BackGround");
                Click(W + "WindowBattleWin(Clone)/BackGround");
                Assert.Equal("1/1", Text(Info + "Label_MissonProgress"));
                Assert.Equal("Receive", Text(Info + "SimpleButton_AcceptMission/Label"));
                // Status 2 and Today 1 show the task complete and the win counted on the stage's
                // daily count.
                lock (Server) Assert.Equal((2, 1), (me.Quests[0].Status, me.Stages[10101].Today));
                // The reward is claimed; the map's scene change destroys that reward window, and the next claim, in a new
                // one, answers once and closes it.
                Click(Info + "SimpleButton_AcceptMission");
                Click(W + "FactionTaskReward(Clone)/GetBtn");
                // Putting Status back to 2 makes the task claimable again, so a second claim can
                // be tried in a fresh reward window.
                lock (Server) me.Quests[0].Status = 2;
                Click(Tasks + "IconButton_Close");
                Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_chengmen_01_collider");
                Click(W + "WindowSelectMap(Clone)/Close");
                GuildJobTests.OpenGuild();
                Click(Map + "gh_renwu_01");
                Click(Info + "SimpleButton_AcceptMission");
                // Split gives one more part than there are occurrences, so a single increase means
                // exactly one new "Reward received." message.
                int shown = Screen().Split("\"Reward received.\"").Length;
                Click(W + "FactionTaskReward(Clone)/GetBtn");
                Assert.Equal(shown + 1, Screen().Split("\"Reward received.\"").Length);
                // The reward window is gone after that one answer.
                Assert.False(Shown(W + "FactionTaskReward(Clone)/GetBtn"));
            }
        }
    }
}
