/*
 * Drives the running game client by UI object paths, using Click, Type, Text, Shown, Frames and
 * Screen from Play, and checks what shows against the server's state. Each test seeds accounts and
 * roles on the shared Server under a lock, then logs in and opens a window from a home building's
 * collider. Screen is a listing with one line per object, made of its path followed by its quoted
 * text, so the waits search that text. WaitBubble and RowNamed poll it up to 50 times, every ten
 * frames. Tests that change server-wide values put them back in a finally block.
 */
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
        /// <summary>
        /// Prefix of the home map's colliders. Tapping one opens that building's window.
        /// </summary>
        const string Map = "Game Root/map_zhucheng_01(Clone)/collider/";
        /// <summary>
        /// WaitBubble matches this path followed by a space and the quoted text, as Screen lists
        /// it.
        /// </summary>
        const string Bubble = "UI Root/TipLayer/UIBubbleItem(Clone)/Text";

        /// <summary>Another role on the server, as a second player's account would hold it.</summary>
        internal static GameServer.Role OtherRole(string name)
        {
            // Every read and write of Server state in these tests holds this lock, because the
            // game uses the same server object while it runs.
            lock (Server)
            {
                // The account is keyed by a fresh name so repeated calls never replace one
                // another. No test logs in with it, because only the role is needed.
                var account = Server.Accounts[NewName("other")] = new GameServer.Account { Name = "other", Password = "secret" };
                // The role's name is NewName of the text given, so callers must use the returned
                // role's Name, not the text they passed in.
                return Server.CreateRole(account, 1, NewName(name));
            }
        }

        /// <summary>Logs in as the user does to an account the server already holds a role of the level given
        /// (the role enters at once), and waits for home.</summary>
        static Play StartAt(string name, int level, System.Action<GameServer.Role> setUp = null)
        {
            // The Play is returned so that the caller's using block disposes it when the test
            // ends.
            var play = new Play();
            string account = NewName("acct");
            lock (Server)
            {
                var a = Server.Accounts[account] = new GameServer.Account { Name = account, Password = "secret" };
                // Property 408 is set straight after creation, before the client first asks for
                // the role.
                var role = Server.CreateRole(a, 0, name);
                role.Props[408] = level;
                // setUp runs inside the same lock and before login, so the client sees the seeded
                // state from its first request.
                setUp?.Invoke(role);
            }
            const string login = "UI Root/SceneLayer/Scene_Login(Clone)/";
            const string reg = "UI Root/WindowLayer/Window_Reg(Clone)/LoginContent/";
            // These clicks and inputs are the user's own login steps: pick the server, start, then
            // enter the account and the shared password.
            Click(login + "SelectBox");
            Click(login + "StartButton");
            Type(reg + "Input_LoginAccount", account);
            Type(reg + "Input_LoginPassword", "secret");
            Click(reg + "SimpleButton_Login");
            // The head name label shows only once home has loaded, so this marks the end of login.
            WaitFor(Home + "content_top/layer_Head/label_name");
            return play;
        }

        /// <summary>Runs frames until a bubble with the text shows.</summary>
        static void WaitBubble(string text)
        {
            // Polls up to 50 rounds of 10 frames, 500 frames in all. The assertion below then
            // fails with the screen's contents if the bubble never came.
            for (int i = 0; i < 50 && !Screen().Contains(Bubble + " \"" + text + "\""); i++) Frames(10);
            Assert.Contains(Bubble + " \"" + text + "\"", Screen());
        }

        /// <summary>The row of a list under prefix whose name label shows the name (waits for it).</summary>
        internal static string RowNamed(string prefix, string name, string label = "Label_Name")
        {
            // Frames(10) sits in the loop's step, so the screen is read again after each wait.
            // After 50 misses the method throws.
            for (int i = 0; i < 50; i++, Frames(10))
            {
                // TrimEnd('\r') lets the match work when the listing uses CRLF line ends. The
                // label may span several path parts, such as "Content/Name".
                string line = Screen().Split('\n').FirstOrDefault(l => l.StartsWith(prefix) && l.TrimEnd('\r').EndsWith("/" + label + " \"" + name + "\""));
                // Cuts the line just after the slash before the label. For example,
                // "P/Item(Clone)/Content/Name \"X\"" with the label "Content/Name" gives
                // "P/Item(Clone)/".
                if (line != null) return line.Substring(0, line.LastIndexOf("/" + label) + 1);
            }
            throw new Xunit.Sdk.XunitException("no row of " + name);
        }

        /// <summary>
        /// Reuses the polling helper of WheelJobTests. Callers compare its result with the value
        /// they expect.
        /// </summary>
        static string Until(string path, string expected) => WheelJobTests.Until(path, expected);

        /// <summary>Opens the famous window from home on its level board and finds the slot of a role there.</summary>
        static string FamousSlot(string name)
        {
            Click(Map + "Pb_gonggaobang_01_collider");
            Click("UI Root/WindowLayer/Window_Famous(Clone)/MenuGroup/LevelTab/Button");
            const string board = "UI Root/WindowLayer/Window_Famous(Clone)/MemberParents/";
            // The first slot's title reads "Level:" only once the level tab's data has arrived, so
            // this waits for that data before looking for names.
            for (int i = 0; i < 50 && Text(board + "Parent0/UIFamousMemberItem(Clone)/InfoTitleLbl") != "Level:"; i++) Frames(10);
            // Only the five slots Parent0 to Parent4 are searched. First throws when the role is
            // not among them, which is why callers give the role a high level beforehand.
            return Enumerable.Range(0, 5).Select(i => board + "Parent" + i + "/UIFamousMemberItem(Clone)/")
                .First(s => Shown(s + "NameLbl") && Text(s + "NameLbl") == name);
        }

        [Fact]
        public void FamousBoardLikesAnotherRoleUntilNoLikesAreLeft()
        {
            using (Start())
            {
                var other = OtherRole("Zhao Yun ");
                // A level of 60 puts the other role on the level board.
                lock (Server) other.Props[408] = 60;
                string slot = FamousSlot(other.Name);
                // The window starts with two likes left for the day.
                Assert.Equal("2", Text("UI Root/WindowLayer/Window_Famous(Clone)/ClickPriseCount"));
                Click(slot + "ClickPrize");
                Click(slot + "ClickPrize");
                // Both likes pass. A third like is refused below, and the server holds exactly two
                // on the other role.
                WaitBubble("Liked! You got 200 silver.");
                Click(slot + "ClickPrize");
                WaitBubble("No likes left today.");
                Assert.Equal(2, other.FamousLikes);
                // The board opened again shows the likes the server counted.
                Click("UI Root/WindowLayer/Window_Famous(Clone)/IconButton_Close");
                // Closing and reopening the board makes the client ask again, so the slot shows
                // the server's count, not a local one.
                Assert.Equal("2", Text(FamousSlot(other.Name) + "ClickPrize/ClickPrizeLbl"));
            }
        }

        [Fact]
        public void FamousSignRefusesAnEmptySignAndKeepsAWrittenOne()
        {
            string name = NewName("Ma Chao ");
            using (Start(name))
            {
                // Level 61 puts the user's own role on the board, so its slot offers the sign
                // button.
                lock (Server) Role(name).Props[408] = 61;
                string mine = FamousSlot(name);
                Click(mine + "ModifySignBtn");
                const string dialog = "UI Root/WindowLayer/Window_AddFriendStyle(Clone)/";
                // An empty sign is refused with a bubble, and the dialog stays open for a second
                // try.
                Type(dialog + "Input", "");
                Click(dialog + "SimpleButton_Add");
                WaitBubble("Please enter a sign.");
                Type(dialog + "Input", "Loyal to the end");
                Click(dialog + "SimpleButton_Add");
                // One frame is enough for the dialog to close after a sign is accepted.
                Frames();
                Assert.False(Shown("UI Root/WindowLayer/Window_AddFriendStyle(Clone)"));
                // The server keeps the text exactly as typed.
                Assert.Equal("Loyal to the end", Role(name).FamousSign);
            }
        }
    
        const string Arena = "UI Root/WindowLayer/Window_Arena(Clone)/";

        /// <summary>From home: the arena stage opens the challenge window, its arena item the arena.</summary>
        internal static void OpenArena()
        {
            Click(Map + "Pb_leitai_01_collider");
            Click("UI Root/WindowLayer/Window_Challenge(Clone)/Arena");
            // The rank label is waited for, because it fills in only when the arena's answer
            // arrives.
            WaitFor(Arena + "LeftContent/Label_RankNum");
        }

        /// <summary>The opponent slot showing a role's name.</summary>
        internal static string ArenaSlot(string name) => RowNamed(Arena + "ArenaScrollView/Items/", name, "Content/Name");

        [Fact]
        public void ArenaShowsTheRoleRankAndItsOpponentsAndTheRanking()
        {
            string name = NewName("Lu Bu ");
            using (StartAt(name, 2))
            {
                var other = OtherRole("Diao Chan ");
                // Both roles are at level 2, the same as the user's role.
                lock (Server) other.Props[408] = 2;
                OpenArena();
                int rank, otherRank;
                // Ranks are read from the server only after the arena is open, and both under one
                // lock so they belong to the same ladder.
                lock (Server) { rank = Server.ArenaRank(Role(name)); otherRank = Server.ArenaRank(other); }
                Assert.Equal(rank.ToString(), Text(Arena + "LeftContent/Label_RankNum"));
                Assert.Equal(otherRank.ToString(), Text(ArenaSlot(other.Name) + "Content/FlagContent/RankValue"));

                Click(Arena + "IconButton_Rank");
                const string ranking = "UI Root/WindowLayer/Window_ArenaRank(Clone)/";
                // A target rank of 0 shows as "Top of the board". Any other value shows as its
                // number.
                Assert.Equal(GameServer.State.ArenaTargetRank(rank) == 0 ? "Top of the board" : GameServer.State.ArenaTargetRank(rank).ToString(),
                    Text(ranking + "NextRank/RankValue"));
                // It is enough that the ranking list holds at least one row with a name.
                Assert.Contains(ranking + "RankList/ScrollView/Grid/Item_BattleRank(Clone)/Label_Name", Screen());
            }
        }

        [Fact]
        public void ArenaFiveFightsPayEachFightUntilTheEnduranceRunsOut()
        {
            string name = NewName("Gan Ning ");
            // With property 406 at 5, only two of the five fights run before the client reports
            // that endurance is short.
            using (StartAt(name, 2, role => role.Props[406] = 5))
            {
                var other = OtherRole("Ling Tong ");
                lock (Server) other.Props[408] = 2;
                OpenArena();
                Click(ArenaSlot(other.Name) + "Content/FightFiveTimes/Button");
                const string record = "UI Root/WindowLayer/Window_ArenaRecord(Clone)/RecordList/ScrollView/Grid/UIArenaClearRecordItem(Clone)";
                WaitBubble("Not enough endurance.");
                // Counts the record rows whose title reads "Fight …", which should be one row per
                // fight that ran.
                Assert.Equal(2, Screen().Split('\n').Count(l => l.StartsWith(record) && l.Contains("/Title/TimesLbl \"Fight ")));
                // Only the part before the slash is checked.
                Assert.Equal("1", Text(Arena + "LeftContent/Label_HonourOwnNum").Split('/')[0]);
                // Property 439 is the currency the shop cases call Renown. Each fight pays 20, so
                // two fights give 40.
                lock (Server) Assert.Equal(2 * 20, Role(name).Props[439]);
            }
        }

        [Fact]
        public void ArenaChallengeWonSwapsTheRanksAndGoesBackAfterACardIsFlipped()
        {
            string name = NewName("Zhang Fei ");
            using (StartAt(name, 2))
            {
                var other = OtherRole("Yan Liang ");
                lock (Server)
                {
                    // An older role of one hero: it joins the ladder above the role and falls to its team.
                    other.Props[408] = 2;
                    other.CreateTime = 0;
                    // TeamPosition 255 takes every hero but the first off the team.
                    foreach (var h in other.Heroes.Skip(1)) h.TeamPosition = 255;
                }
                OpenArena();
                int rank, otherRank;
                lock (Server) { rank = Server.ArenaRank(Role(name)); otherRank = Server.ArenaRank(other); }
                // TrimEnd('/') turns the row prefix into the slot object itself, so the tap lands
                // on the slot.
                Click(ArenaSlot(other.Name).TrimEnd('/'));
                const string win = "UI Root/WindowLayer/WindowArenaBattleWin(Clone)/";
                MissionJobTests.AwaitBattleEnd(win + "RankTo");
                // The win window shows the old rank as the starting rank and the opponent's rank
                // as the new one.
                Assert.Equal(rank.ToString(), Text(win + "RankFrom"));
                Assert.Equal(otherRank.ToString(), Text(win + "RankTo"));
                Click(win + "ChooseItems/Card0");
                // A hundred frames let the card flip finish before the background tap.
                Frames(100);
                Click(win + "BackGround");
                // A new best rank: the prizes window tells the rise and the gold it paid.
                const string prizes = "UI Root/WindowLayer/Window_ArenaPrizes(Clone)/";
                Assert.Equal(otherRank.ToString(), Text(prizes + "Label_RankNum"));
                // The rise is the old rank minus the new one. For example, moving from 120 to 80
                // shows 40.
                Assert.Equal((rank - otherRank).ToString(), Text(prizes + "Label_RankUpNum"));
                Click(prizes + "Mask");
                // The arena's own label waits until the new rank comes back from the server.
                Assert.Equal(otherRank.ToString(), Until(Arena + "LeftContent/Label_RankNum", otherRank.ToString()));
            }
        }

        const string Trial = "UI Root/WindowLayer/Window_Unique(Clone)/";

        /// <summary>From home: the tower opens the challenge tower, its WuShuang item the unique trial.</summary>
        static void OpenTrial()
        {
            Click(Map + "Pb_qiancengta_01_collider");
            Click("UI Root/WindowLayer/Window_ChallengeTower(Clone)/WuShuang");
            WaitFor(Trial + "Label_CurrentValue");
        }

        [Fact]
        public void UniqueTrialFloorWonGivesItsRewardAndABonusForStars()
        {
            string name = NewName("Xu Huang ");
            // The run stands at the floor's third stage with a star from each of the first two.
            using (StartAt(name, 2, role => role.Unique = new GameServer.UniqueRun
                { Stage = 50103, Total = 2, Left = 2, Top = 2, Stars = { [50101] = 1, [50102] = 1 } }))
            {
                OpenTrial();
                // The third stage's model slot, ModelContent2, shows the stage the run stands at.
                Assert.Equal("Bandit Chief", Text(Trial + "ModelContent2/LevelName"));
                // A sweep needs the power of the floor's hardest difficulty.
                Click(Trial + "SimpleButton_Star");
                WaitBubble("Your power is too low to sweep.");
                Click(Trial + "ModelContent2");
                // Opens the stage's select window and challenges its first difficulty.
                Click("UI Root/WindowLayer/Window_UniqueSelectLevel(Clone)/Level1/ChanllengeBtn");
                const string win = "UI Root/WindowLayer/WindowUniqueBattleWin(Clone)/";
                MissionJobTests.AwaitBattleEnd(win + "SilverCount");
                // The first difficulty pays 1000 silver.
                Assert.Equal("1000", Text(win + "SilverCount"));
                Click(win + "BackGround");
                const string reward = "UI Root/WindowLayer/Window_UniqueGetReward(Clone)/";
                Assert.Equal("3", Text(reward + "StarLbl"));
                Click(reward + "SimpleButton_Add");
                const string buff = "UI Root/WindowLayer/Window_UniqueSelectBuff(Clone)/";
                // The first bonus costs 3 stars. Buying it leaves the run with none, as the left
                // value below shows.
                Assert.Equal("3", Text(buff + "Buff0/Label_CostValue"));
                Click(buff + "Buff0");
                Click(buff + "SimpleButton_Battle");
                Assert.Equal("0", Until(Trial + "Label_LeftValue", "0"));
                // After the floor's last stage the run moves to the next floor, whose first stage
                // fills slot 0.
                Assert.Equal("Rebel Guard", Text(Trial + "ModelContent0/LevelName"));
                // The bonus bought shows in the attribute list as +5%.
                Assert.Contains(Trial + "AttrList/ScrollView/Grid/Label_AttContent(Clone)/Label_AttContent \"+5%\"", Screen());
                lock (Server) Assert.Equal(50201, Role(name).Unique.Stage);
            }
        }

        [Fact]
        public void UniqueTrialResetIsRefusedWithoutGoldAndPaidWithIt()
        {
            string name = NewName("Yue Jin ");
            // A lost run whose free reset of the day is used; the next costs ResetCost[1] gold.
            using (StartAt(name, 2, role => { role.Unique = new GameServer.UniqueRun { Stage = 50102, Total = 1, Top = 1, Failed = true, Resets = 1 }; role.Props[409] = 0; role.Props[410] = 0; }))
            {
                OpenTrial();
                const string alert = "UI Root/TipLayer/CommonAlert(Clone)/";
                // A failed run turns the star button into a reset button.
                Assert.Equal("Reset", Text(Trial + "SimpleButton_Star/Label"));
                Click(Trial + "SimpleButton_Star");
                // Each reset asks for confirmation before the request is sent.
                Click(alert + "Btn_Submit");
                WaitBubble("Not enough gold.");
                // With 150 gold the reset goes through and 100 is taken, leaving 50. Resets rises
                // from 1 to 2.
                lock (Server) Role(name).Props[409] = 150;
                Click(Trial + "SimpleButton_Star");
                Click(alert + "Btn_Submit");
                // The reset run starts again at the first stage of its floor.
                Assert.Equal("Bandit Scout", Until(Trial + "ModelContent0/LevelName", "Bandit Scout"));
                lock (Server)
                {
                    Assert.Equal(50, Role(name).Props[409]);
                    Assert.Equal(2, Role(name).Unique.Resets);
                }
            }
        }

        /// <summary>From home: the arena stage opens the challenge window, its score war item the war.</summary>
        static void OpenScoreWar()
        {
            Click(Map + "Pb_leitai_01_collider");
            // Callers wait through Text or Until, because this does not wait for the window.
            Click("UI Root/WindowLayer/Window_Challenge(Clone)/ScoreWar");
        }

        [Fact]
        public void ScoreWarWonOverAnOpponentGivesItsScoreAndCountsAChallenge()
        {
            string name = NewName("Pang De ");
            using (StartAt(name, 2))
            {
                var other = OtherRole("Guan Ping ");
                // An opponent of one hero, shown first in the role's score war.
                lock (Server)
                {
                    foreach (var h in other.Heroes.Skip(1)) h.TeamPosition = 255;
                    // Seeding the foe list makes the other role the first opponent shown.
                    Role(name).ScoreWar = new GameServer.ScoreWarRecord { Foes = { (other.Uuid, false) } };
                }
                OpenScoreWar();
                const string war = "UI Root/WindowLayer/Window_ScoreWar(Clone)/";
                Assert.Equal(other.Name, Text(war + "Top1/ScoreWarItem(Clone)/Label_Name"));
                // The win bonus is read from the item, so the test does not depend on its number.
                string bonus = Text(war + "Top1/ScoreWarItem(Clone)/SimpleLabel_SuccHonor/Content");
                Assert.Equal("Challenges left today: 5", Text(war + "EndHide/Label_ChallengeCount"));
                Click(war + "Top1/ScoreWarItem(Clone)");
                const string result = "UI Root/WindowLayer/WindowScoreWarBattleResult(Clone)/";
                MissionJobTests.AwaitBattleEnd(result + "ResorcePrizeValue");
                Assert.Equal(bonus, Text(result + "ResorcePrizeValue"));
                Click(result + "BackGround");
                // A fresh record's score becomes just this win's bonus.
                Assert.Equal(bonus, Until(war + "SimpleLabel_Score/Content", bonus));
                Assert.Equal("Challenges left today: 4", Text(war + "EndHide/Label_ChallengeCount"));
                // The beaten opponent's item shows the success mark.
                Assert.True(Shown(war + "Top1/ScoreWarItem(Clone)/Sprite_Success"));
                // The score board holds the role with its score and its win.
                Click(war + "IconButton_Rank");
                const string board = "UI Root/WindowLayer/Window_ScoreWarRank(Clone)/ContentRank/";
                Assert.Equal(bonus, Text(board + "SimpleLabel_MyScore/Content"));
                string row = RowNamed(board + "RankList/", name);
                Assert.Equal(bonus, Text(row + "SimpleLabel_Score/Content"));
                Assert.Equal("Wins: 1", Text(row + "Label_SuccCount"));
            }
        }

        [Fact]
        public void ScoreWarEndMailsTheRewardOfTheRolesRank()
        {
            string name = NewName("Wen Pin ");
            // A score above any other test's: the role ranks first.
            using (StartAt(name, 2, role => role.ScoreWar = new GameServer.ScoreWarRecord { Score = 1000000 }))
            {
                OpenScoreWar();
                Click("UI Root/WindowLayer/Window_ScoreWar(Clone)/IconButton_Rank");
                const string rank = "UI Root/WindowLayer/Window_ScoreWarRank(Clone)/";
                Click(rank + "MenuGroup/SimpleButton_Reward/Button");
                const string tiers = rank + "ContentReward/RewardInfosList/ScrollView/Grid/UIRewardInfoItem(Clone)";
                // The second tier covers ranks 2 to 10.
                Assert.Equal("2-10", Text(tiers + "#2/Label_Rank"));
                // The first tier has no "#" in its path, so this checks the count of its second
                // reward, which is 10000.
                Assert.Equal("10000", Text(tiers + "/DropRewards/Grid/UIRewardItem(Clone)#2/Count"));
                Click(rank + "IconButton_Close");
                Click("UI Root/WindowLayer/Window_ScoreWar(Clone)/IconButton_Close");
                long end;
                bool paid;
                // Saves the end time and paid flag and sets them to 0 and false under one lock.
                // The war then counts as ended and unpaid, so the next ask pays out by mail.
                lock (Server) (end, paid, Server.ConsumeActivityEnd, Server.ScoreWarPaid) = (Server.ConsumeActivityEnd, Server.ScoreWarPaid, 0, false);
                // The finally block puts both values back, so other tests see the war running even
                // if an assertion fails.
                try
                {
                    // The war is asked after its end: the first rank's reward comes by mail.
                    Click("UI Root/WindowLayer/Window_Challenge(Clone)/ScoreWar");
                    // The text is read only to wait until the mail's new flag shows.
                    Text(Home + "layerRight/Mail/NewFlag");
                    int silver;
                    // Silver, property 412, is read after the mail arrives and checked after the
                    // mail window opens. It must rise by exactly the 10000 the mail lists.
                    lock (Server) silver = Role(name).Props[412];
                    Click(Home + "layerRight/Mail");
                    const string mail = "UI Root/WindowLayer/Window_Mail(Clone)/MailList/ScrollView/Grid/UIMailItem(Clone)/";
                    Assert.Equal("The score war is over. You placed 1 with 1000000 points.", Text(mail + "ContentLbl"));
                    Assert.Equal("10000", Text(mail + "RightItems/Grid/UIRewardItem(Clone)#2/Count"));
                    lock (Server) Assert.Equal(silver + 10000, Role(name).Props[412]);
                }
                finally
                {
                    lock (Server) (Server.ConsumeActivityEnd, Server.ScoreWarPaid) = (end, paid);
                }
            }
        }

        const string Card = "UI Root/WindowLayer/Window_FriendInfo(Clone)/";

        /// <summary>From home: the famous window's level ranking, a role's row there opens its card; the row is returned.</summary>
        static string FamousCard(string name)
        {
            // The slot is ignored. The call only opens the famous window and waits for its board.
            FamousSlot(name);
            Click("UI Root/WindowLayer/Window_Famous(Clone)/IconButton_Rank");
            Click("UI Root/WindowLayer/Window_FamousRank(Clone)/MenuGroup/LevelTab/Button");
            string row = RowNamed("UI Root/WindowLayer/Window_FamousRank(Clone)/RankList/ScrollView/Grid/", name);
            // Tapping a row's image opens that role's card, which the assertion below checks by
            // name.
            Click(row + "ItemImage");
            Assert.Equal(name, Text(Card + "Label_Name"));
            return row;
        }

        [Fact]
        public void ChallengeFromALordsCardIsWonOverAWeakerTeam()
        {
            using (StartAt(NewName("Gan Ning "), 2))
            {
                var other = OtherRole("Su Fei ");
                lock (Server)
                {
                    // Level 63 puts the other role on the level ranking, and the single hero makes
                    // its team weaker.
                    other.Props[408] = 63;
                    foreach (var h in other.Heroes.Skip(1)) h.TeamPosition = 255;
                }
                FamousCard(other.Name);
                // The card's fight is a challenge (PvpBattleType.Challenge): its own result windows.
                Click(Card + "SimpleButton_Fight");
                const string win = "UI Root/WindowLayer/WindowChallengeBattleWin(Clone)/";
                MissionJobTests.AwaitBattleEnd(win + "Result");
                Click(win + "BackGround");
                // After the result window the client returns home, and the win window is gone.
                WaitFor(Home + "content_top/layer_Head/label_name");
                Assert.False(Shown(win.TrimEnd('/')));
            }
        }

        [Fact]
        public void FamousRankingAsksAnotherRoleToBeFriendsOnce()
        {
            string name = NewName("Zhou Tai ");
            using (StartAt(name, 2))
            {
                var other = OtherRole("Jiang Qin ");
                // Level 62 puts the other role on the famous board and the ranking.
                lock (Server) other.Props[408] = 62;
                string row = FamousCard(other.Name);
                Click(Card + "SimpleButton_Add");
                WaitBubble("You asked " + other.Name + " to be friends.");
                // The request lands in the other role's applicant list on the server.
                lock (Server) Assert.Contains(Role(name), other.Applicants);
                // The card is opened again to ask a second time, which is refused.
                Click(row + "ItemImage");
                Click(Card + "SimpleButton_Add");
                WaitBubble("You have asked already.");
            }
        }

        [Fact]
        public void UniqueTrialTreasureOfALostRunIsBoughtOnceForGold()
        {
            string name = NewName("Li Dian ");
            // Property 409 is gold. Starting at 120 and paying the new price of 50 leaves 70.
            using (StartAt(name, 2, role => { role.Unique = new GameServer.UniqueRun { Stage = 50102, Total = 2, Top = 2, Failed = true }; role.Props[409] = 120; role.Props[410] = 0; }))
            {
                OpenTrial();
                Click(Trial + "ItemIcon1");
                const string goods = "UI Root/WindowLayer/Window_UniqueGoods(Clone)/Tweener/";
                Assert.Equal("Iron Sword", Text(goods + "Label_Name"));
                Assert.Equal("100", Text(goods + "oldCount"));
                Assert.Equal("50", Text(goods + "newCount"));
                int swords;
                // Swords are counted beforehand, so the check below holds whatever items the role
                // already has.
                lock (Server) swords = Role(name).Items.Count(i => i.TemplateId == 40001);
                Click(goods + "SimpleButton_Buy");
                Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit");
                int Gold() { lock (Server) return Role(name).Props[409]; }
                // Polls up to 20 rounds of 30 frames until the gold shows the purchase.
                for (int i = 0; i < 20 && Gold() != 70; i++) Frames(30);
                lock (Server)
                {
                    Assert.Equal(70, Role(name).Props[409]);
                    Assert.Equal(swords + 1, Role(name).Items.Count(i => i.TemplateId == 40001));
                }
                // Bought once: the window shows it bought and the button is off.
                Click(Trial + "ItemIcon1");
                // Opening the goods again shows it already bought.
                Assert.Equal("Bought", Text(goods + "SimpleButton_Buy/Label"));
            }
        }

        [Fact]
        public void UniqueTrialSweepsAFloorAtThreeStarsForAStrongRole()
        {
            string name = NewName("Cao Ren ");
            // Property 449 is set high to make the role strong, as the test's name says.
            using (StartAt(name, 2, role => role.Props[449] = 20000))
            {
                OpenTrial();
                Assert.Equal("Three-star sweep", Text(Trial + "SimpleButton_Star/Label"));
                Click(Trial + "SimpleButton_Star");
                const string sweep = "UI Root/WindowLayer/Window_UniqueStar(Clone)/";
                // Three stages at three stars each make 9 stars.
                Assert.Equal("Stages 1-3 swept: 9 stars", Text(sweep + "Label_LevelTitle"));
                // The third stage pays 3000 silver.
                Assert.Equal("3000", Text(sweep + "LevelList/ScrollView/LevelGrid/UILevelItem(Clone)#3/SilverCount"));
                Click(sweep + "SimpleButton_Finish");
                // The floor is done: its bonuses are offered for the nine stars.
                Assert.Equal("9", Text("UI Root/WindowLayer/Window_UniqueSelectBuff(Clone)/Label_LeftValue"));
                lock (Server)
                {
                    Assert.Equal(50201, Role(name).Unique.Stage);
                    // Property 440 ends at 90.
                    Assert.Equal(90, Role(name).Props[440]);
                }
            }
        }

        [Fact]
        public void ScoreWarBuysAChallengeAsTheVipAllowsAndTakesAWinBonus()
        {
            string name = NewName("Han Dang ");
            // VIP level 1 through property 418, 100 gold, and one win already counted toward the
            // win bonuses.
            using (StartAt(name, 2, role => { role.Props[418] = 1; role.Props[409] = 100; role.Props[410] = 0; role.ScoreWar = new GameServer.ScoreWarRecord { Wins = 1 }; }))
            {
                OpenScoreWar();
                const string war = "UI Root/WindowLayer/Window_ScoreWar(Clone)/";
                Assert.Equal("Challenges left today: 5", Text(war + "EndHide/Label_ChallengeCount"));
                Click(war + "EndHide/Sprite_Challenge");
                const string buy = "UI Root/WindowLayer/Window_BuyChallengeCount(Clone)/";
                // A bought challenge costs 20 gold, so 100 falls to 80 and the day's challenges go
                // from 5 to 6.
                Assert.Equal("20", Text(buy + "Label_CostGold"));
                Click(buy + "SimpleButton_Ok");
                Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit");
                Assert.Equal("Challenges left today: 6", Until(war + "EndHide/Label_ChallengeCount", "Challenges left today: 6"));
                lock (Server) Assert.Equal(80, Role(name).Props[409]);
                // VIP 1 buys one a day.
                Click(war + "EndHide/Sprite_Challenge");
                WaitBubble("No more challenges to buy today.");

                Click(war + "IconButton_Reward");
                // The second row of the reward list is the one-win bonus that the seeded record
                // qualifies for.
                const string bonus = "UI Root/WindowLayer/Window_ScoreReward(Clone)/RewardList/ScrollView/Grid/UIScoreRewardItem(Clone)#2/";
                Assert.Equal("Win 1 time(s)", Text(bonus + "Label_SuccCount"));
                int silver;
                lock (Server) silver = Role(name).Props[412];
                Click(bonus + "SimpleButton_Get");
                // Waits until the row shows its finished mark, then checks that 1000 silver was
                // paid.
                for (int i = 0; i < 20 && !Shown(bonus + "Sprite_Finish"); i++) Frames(30);
                lock (Server) Assert.Equal(silver + 1000, Role(name).Props[412]);
            }
        }

        /// <summary>The arena's, the score war's and the unique trial's shops, each opened from its window by the
        /// clicks given (separated by |, from the home scene's colliders), sell for their currency (a role property):
        /// a purchase takes the price, gives the goods and counts against the day's limit; short of the currency, the
        /// client refuses before the buy window.</summary>
        [Theory]
        [InlineData(Map + "Pb_leitai_01_collider|W/Window_Challenge(Clone)/Arena|W/Window_Arena(Clone)/Button_AreaShop",
            "Window_ArenaShop(Clone)/ShopList/ScrollView/Grid/Item_ArenaShop(Clone)/", 439, 15, "Exp Potion", 30001, 10, "4/5 left today", "Renown")]
        [InlineData(Map + "Pb_leitai_01_collider|W/Window_Challenge(Clone)/ScoreWar|W/Window_ScoreWar(Clone)/IconButton_Shop",
            "Window_ScoreWarShop(Clone)/ShopList/ScrollView/Grid/ScoreWarShopItem(Clone)/", 476, 30, "Exp Potion", 30001, 20, "2/3 left today", "War honour")]
        [InlineData(Map + "Pb_qiancengta_01_collider|W/Window_ChallengeTower(Clone)/WuShuang|W/Window_Unique(Clone)/IconButton_MysteryShop",
            "Window_UniqueShop(Clone)/ShopList/ScrollView/Grid/Item_UniqueShop(Clone)/", 439, 40, "Refine Stone", 30005, 30, "9/10 left today", "Renown")]
        public void ShopSellsForItsCurrencyUntilItRunsShort(string way, string shopRow, int currency, int held, string goods, int item, int price, string left, string currencyName)
        {
            string name = NewName("Xu Sheng ");
            // The role starts with exactly the held amount of the shop's currency.
            using (StartAt(name, 2, role => role.Props[currency] = held))
            {
                // Sums the stack counts of the item, so the check works whether the goods stack or
                // add a new item.
                int Owned() { lock (Server) return Role(name).Items.Where(i => i.TemplateId == item).Sum(i => i.Count); }
                int owned = Owned();
                // "W/" stands for the window layer in the paths given.
                foreach (string path in way.Split('|')) Click(path.Replace("W/", "UI Root/WindowLayer/"));
                string row = "UI Root/WindowLayer/" + shopRow;
                Assert.Equal(goods, Text(row + "Label_Name"));
                Assert.Equal(price.ToString(), Text(row + "SimpleLabel_Price/Content"));
                Click(row + "SimpleButton_Buy");
                Click("UI Root/WindowLayer/Window_Buy(Clone)/SimpleButton_Buy");
                // After one buy the held amount is below the price in every case: 15-10=5,
                // 30-20=10 and 40-30=10. The second tap is therefore refused.
                Assert.Equal(left, Until(row + "Label_BuyCountLimit", left));
                lock (Server) Assert.Equal(held - price, Role(name).Props[currency]);
                Assert.Equal(owned + 1, Owned());
                Click(row + "SimpleButton_Buy");
                WaitBubble("Not enough " + currencyName + ".");
                // The refusal comes before the buy window opens.
                Assert.False(Shown("UI Root/WindowLayer/Window_Buy(Clone)"));
            }
        }

        [Fact]
        public void UniqueTrialStarRankingPlacesRolesByTheirBestRun()
        {
            string name = NewName("Yu Jin ");
            // The role's best run has 5 stars and the other role's has 9, so the other role ranks
            // above.
            using (StartAt(name, 2, role => role.Unique = new GameServer.UniqueRun { Stage = 50201, Total = 4, Top = 5 }))
            {
                var other = OtherRole("Zang Ba ");
                lock (Server) other.Unique = new GameServer.UniqueRun { Stage = 50101, Top = 9 };
                OpenTrial();
                Click(Trial + "IconButton_Rank");
                const string ranking = "UI Root/WindowLayer/WindowStarRanking(Clone)/";
                string top = RowNamed(ranking + "OtherRankList/", other.Name, "Name"),
                    mine = RowNamed(ranking + "OtherRankList/", name, "Name");
                Assert.Equal("9", Text(top + "StarCount"));
                Assert.Equal("5", Text(mine + "StarCount"));
                string screen = Screen();
                // The row paths are compared by their place in the screen listing, so the row
                // listed first is the higher rank.
                Assert.True(screen.IndexOf(top) < screen.IndexOf(mine));
                // The role's own row below the list shows the best run from the trial's info.
                Assert.Equal(name, Text(ranking + "SelfRankParent/UIStarRankingItem(Clone)/Name"));
                // The own row shows the same 5 stars as the role's list row.
                Assert.Equal("5", Text(ranking + "SelfRankParent/UIStarRankingItem(Clone)/StarCount"));
            }
        }

        [Fact]
        public void UniqueShopGiftsOpenAtTheStarsOfTheBestRun()
        {
            string name = NewName("Ling Tong ");
            // A best run of 9 stars opens the pack, which needs 9, but not the chest, which needs
            // 18. Renown starts at 100.
            using (StartAt(name, 2, role => { role.Unique = new GameServer.UniqueRun { Stage = 50201, Top = 9 }; role.Props[439] = 100; }))
            {
                int Packs() { lock (Server) return Role(name).Items.Where(i => i.TemplateId == 31001).Sum(i => i.Count); }
                int packs = Packs();
                OpenTrial();
                Click(Trial + "IconButton_MysteryShop");
                const string shop = "UI Root/WindowLayer/Window_UniqueShop(Clone)/", buy = "UI Root/WindowLayer/Window_Buy(Clone)/SimpleButton_Buy";
                Click(shop + "MenuGroup/Tab4/Button");
                string pack = RowNamed(shop + "ShopList/", "Starter Pack"), chest = RowNamed(shop + "ShopList/", "Hero Chest");
                Assert.Equal(("Needs 9 stars", "Needs 18 stars"), (Text(pack + "Label_BuyCountLimit"), Text(chest + "Label_BuyCountLimit")));
                // Below its stars a gift's button takes no tap; the server refuses one all the same (a best run lowered meanwhile).
                Assert.Throws<Xunit.Sdk.DoesNotContainException>(() => Click(chest + "SimpleButton_Buy"));
                // Lowering the best run after the window has shown the pack as open lets the
                // client send the buy, and the server then refuses it.
                lock (Server) Role(name).Unique.Top = 8;
                Click(pack + "SimpleButton_Buy");
                Click(buy);
                WaitBubble("Your best trial run has too few stars for this.");
                lock (Server) Role(name).Unique.Top = 9;
                Click(pack + "SimpleButton_Buy");
                Click(buy);
                Assert.Equal("Bought", Until(pack + "SimpleButton_Buy/Label", "Bought"));
                // The pack costs 30 renown, so 100 falls to 70, and one more pack is held.
                lock (Server) Assert.Equal(70, Role(name).Props[439]);
                Assert.Equal(packs + 1, Packs());
            }
        }
    }
}
