using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>
    /// The world boss from home as a user reaches it (the boss button of the home's top row): the boss window with
    /// the health all roles share, a hit on it, inspires, bought hits, the rankings and their rewards, achievements
    /// and the battle records. The boss is the in-process server's one boss; each test puts it as it needs.
    /// </summary>
    [Collection("Game")]
    public class BossJobTests : System.IDisposable
    {
        /// <summary>The server's clock goes back to the real time after each test.</summary>
        public void Dispose() => ClockBack();

        internal static void ClockBack()
        {
            lock (Server) Server.Shift = default;
        }

        const string Boss = "UI Root/WindowLayer/Window_Boss(Clone)/";
        const string Alert = "UI Root/TipLayer/CommonAlert(Clone)/";
        const string Bubble = "UI Root/TipLayer/UIBubbleItem(Clone)/Text";

        static GameServer.WorldBossFight Fight => Server.WorldBoss;

        /// <summary>Puts the server's clock at an hour of today.</summary>
        internal static void At(int hour, int minute)
        {
            lock (Server) Server.Shift = System.DateTime.Today.AddHours(hour).AddMinutes(minute) - System.DateTime.Now;
        }

        /// <summary>The fight on by the server's clock (it opens at 20:00 and runs to the activity row's GainTime, 20:30),
        /// the boss back alive at full health, no one ranked.</summary>
        static void FreshBoss()
        {
            At(20, 10);
            lock (Server)
            {
                Assert.Equal(2, Server.BossState);
                Fight.Finished = false;
                Fight.Hp = Fight.MaxHp;
                Fight.Scores.Clear();
            }
        }

        static void OpenBoss() => Click(Home + "content_top/Grid/BtnWorldBoss");

        /// <summary>A role set up in the server's state (VIP level, hits) as it comes home: made once, then entered again.</summary>
        internal static Play StartWith(System.Action<GameServer.Role> setUp)
        {
            string account = NewName("boss"), name = NewName("Boss ");
            using (Start(name, account)) { }
            lock (Server) setUp(Role(name));
            var play = Login(account);
            WaitFor(Home + "content_top/layer_Head/label_name");
            return play;
        }

        internal static void WaitUntil(System.Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) Frames(10);
            Assert.True(done());
        }

        [Fact]
        public void AHitTakesTheBattlesDamageOffTheBossForEveryRole()
        {
            string name = NewName("Boss ");
            long max;
            using (Start(name))
            {
                FreshBoss();
                max = Fight.MaxHp;
                OpenBoss();
                Assert.Equal(max + "/" + max, Text(Boss + "Label_Progress"));
                Assert.Equal("3/3", Text(Boss + "MiddleButtom/Label_ResumeTime/Content"));
                Click(Boss + "UIEffect");
                Click("UI Root/FaceLayer/Face_Main_Battle(Clone)/SkipButton");
                const string result = "UI Root/WindowLayer/Window_WorldBossResult(Clone)/";
                long damage = long.Parse(Text(result + "DamageValue"));
                Assert.True(damage > 0);
                Click(result + "BackGround");
                Assert.Equal((max - damage) + "/" + max, Text(Boss + "Label_Progress"));
                Assert.Equal("2/3", Text(Boss + "MiddleButtom/Label_ResumeTime/Content"));
            }
            long left;
            lock (Server) left = Fight.Hp;
            Assert.Equal(max - left, Fight.Score(Role(name).Uuid)[0]);
            // Another role sees the boss as the first left it.
            using (Start())
            {
                OpenBoss();
                Assert.Equal(left + "/" + max, Text(Boss + "Label_Progress"));
            }
        }

        [Fact]
        public void NoHitsLeftStopsTheFight()
        {
            using (StartWith(r => { r.Props[461] = 0; r.Props[462] = 3; }))
            {
                FreshBoss();
                OpenBoss();
                Assert.Equal("0/3", Text(Boss + "MiddleButtom/Label_ResumeTime/Content"));
                Click(Boss + "UIEffect");
                Assert.Equal("No hits left.", Text(Bubble));
            }
            Assert.Equal(Fight.MaxHp, Fight.Hp);
        }

        [Fact]
        public void InspiresCostGoldAndAddTheirBonusUntilTheGoldRunsOut()
        {
            string name = NewName("Boss ");
            using (Start(name))
            {
                FreshBoss();
                OpenBoss();
                Assert.Equal("20", Text(Boss + "InfoPanel/InspireContentLabel"));
                Click(Boss + "InfoPanel/InspireButton");
                Click(Alert + "Btn_Submit");
                Assert.Equal("Inspired!", Text(Bubble));
                Assert.Equal("40", Text(Boss + "InfoPanel/InspireContentLabel"));
                Assert.Equal("+5.0%", Text(Boss + "InfoPanel/Attack1/Content"));
                Assert.Equal("80", Text(Home + "content_top/layer_gold/Label"));

                // The second inspire (40) is the last of its kind; with 10 gold left the lucky one (30) is refused.
                Click(Boss + "InfoPanel/InspireButton");
                Click(Alert + "Btn_Submit");
                Assert.Equal("Max", Text(Boss + "InfoPanel/InspireContentLabel"));
                lock (Server) Role(name).Props[409] = 10;
                Click(Boss + "InfoPanel/LuckButton");
                Click(Alert + "Btn_Submit");
                Assert.Equal("Not enough gold.", Text(Bubble));
                Assert.False(Shown(Boss + "InfoPanel/Damage"));
            }
            Assert.Equal(new[] { 2, 0 }, new[] { 1, 2 }.Select(t => Role(name).BossInspires.GetValueOrDefault(t)));
        }

        [Fact]
        public void TwoInspiresRaiseTheRolesDamageOnTheBoss()
        {
            static int Hit()
            {
                Click(Boss + "UIEffect");
                Click("UI Root/FaceLayer/Face_Main_Battle(Clone)/SkipButton");
                return int.Parse(Text("UI Root/WindowLayer/Window_WorldBossResult(Clone)/DamageValue"));
            }
            int plain, inspired;
            using (Start())
            {
                FreshBoss();
                OpenBoss();
                plain = Hit();
            }
            using (Start())
            {
                FreshBoss();
                OpenBoss();
                for (int i = 0; i < 2; i++)
                {
                    Click(Boss + "InfoPanel/InspireButton");
                    Click(Alert + "Btn_Submit");
                }
                Assert.Equal("+10.0%", Text(Boss + "InfoPanel/Attack1/Content"));
                inspired = Hit();
            }
            Assert.True(inspired > plain, inspired + " after two inspires, " + plain + " without");
        }

        [Fact]
        public void BuyingAHitCostsTheNextBuysGoldUpToTheVipLevelsBuys()
        {
            GameServer.Role role = null;
            using (StartWith(r => { role = r; r.Props[418] = 1; r.Props[461] = 1; r.Props[462] = 3; }))
            {
                FreshBoss();
                OpenBoss();
                Click(Boss + "MiddleButtom/EnergyExtend");
                Click(Alert + "Btn_Submit");
                Assert.Equal("2/3", Text(Boss + "MiddleButtom/Label_ResumeTime/Content"));
                Assert.Equal("90", Text(Home + "content_top/layer_gold/Label"));
                // VIP 1 buys one hit: the second offers a higher VIP level instead, and nothing is bought.
                Click(Boss + "MiddleButtom/EnergyExtend");
                Frames();
                Assert.Equal("90", Text(Home + "content_top/layer_gold/Label"));
            }
            Assert.Equal(1, role.BossBuys);
        }

        [Fact]
        public void RankingsPlaceTheRolesAndPayTheirRewardsOnceTheFightIsOver()
        {
            const string rank = "UI Root/WindowLayer/Window_BossRank(Clone)/";
            string name = NewName("Boss ");
            using (Start(name))
            {
                FreshBoss();
                var me = Role(name);
                lock (Server)
                {
                    var other = Server.CreateRole(Server.Accounts[NewName("rival")] = new GameServer.Account(), 1, NewName("Rival "));
                    Fight.Scores[me.Uuid] = new long[] { 500, 500, 0 };
                    Fight.Scores[other.Uuid] = new long[] { 900, 300, 1 };
                }
                OpenBoss();
                Click(Boss + "SimpleButton_Rank");
                Assert.Equal("2", Text(rank + "RankValue"));
                Assert.Equal("500", Text(rank + "MyKillCountLabel"));
                Click(rank + "MenuGroup/SimpleButton_DamageRank");
                Assert.Equal("1", Text(rank + "RankValue"));
                Click(rank + "Sprite_Exit");

                // At the activity row's GainTime (20:30) the fight is over by the server's clock: a hit is refused and
                // the window shows the ranking and its rewards: the total damage place 2 (energy and an item) and the
                // best hit place 1 (silver); no kill, no kill reward.
                At(20, 40);
                WaitFor(Boss + "RankPanel/SimpleButton_Award");
                Assert.StartsWith("Boss returns in 23:", Text(Boss + "Label_BossEndTime"));
                Click(Boss + "IconButton_Close");
                OpenBoss();
                Click(Boss + "RankPanel/SimpleButton_Award");
                // A row's own Claim: the best hit row shows its silver and takes it; Take all takes the rest.
                const string best = "UI Root/WindowLayer/Window_BossAward(Clone)/RankList/ScrollView/Grid/BossAwardItem(Clone)#2/";
                Assert.Equal("2000", Text(best + "Reward/UIRewardItem(Clone)/Count"));
                Click(best + "SimpleButton_Get");
                WaitUntil(() => { lock (Server) return me.BossRankTaken.Contains(2); });
                Click("UI Root/WindowLayer/Window_BossAward(Clone)/AwardButton");
                WaitUntil(() => { lock (Server) return me.BossRankTaken.Count == 2; });
                Assert.Equal(12000, me.Props[412]);
                Click("UI Root/WindowLayer/Window_BossAward(Clone)/Sprite_Exit");

                // At the row's StopTime (22:00) the boss closes: its window and the home's button go.
                At(22, 5);
                WaitUntil(() => !Shown(Home + "content_top/Grid/BtnWorldBoss"));
                Assert.False(Shown(Boss + "RankPanel"));
            }
        }

        [Fact]
        public void AnAchievementReachedGivesItsBonusOnce()
        {
            string name = NewName("Boss ");
            using (Start(name))
            {
                FreshBoss();
                var me = Role(name);
                lock (Server) Fight.Scores[me.Uuid] = new long[] { 1000, 1000, 0 };
                OpenBoss();
                Click(Boss + "SimpleButton_Meritorious");
                // The rows not taken come first, the lowest value first: 1000 damage (reached), then 100000.
                const string row = "UI Root/WindowLayer/Window_BossAchieve(Clone)/RankList/ScrollView/Grid/BossAchieveItem(Clone)/";
                Assert.Equal("1000/1000", Text(row + "ProgressLabel/Content"));
                Click(row + "SimpleButton_Get");
                WaitUntil(() => { lock (Server) return me.BossAchievements.Contains(2); });
                Assert.Equal(11000, me.Props[412]);
            }
        }

        [Fact]
        public void TheHelpAndTheBattleRecordsTellEveryRolesFights()
        {
            using (Start())
            {
                FreshBoss();
                lock (Server) Fight.Records.Add(("Zhang Fei", 1, "Dong Zhuo", 2, new List<(int, int, int)>()));
                OpenBoss();
                Click(Boss + "Button_Help");
                Assert.Equal("World Boss", Text("UI Root/WindowLayer/Window_CommonHelp(Clone)/Label_Title"));
                Click("UI Root/WindowLayer/Window_CommonHelp(Clone)/IconButton_Close");
                Click(Boss + "Button_Battlefield");
                Assert.Contains("Zhang Fei killed [FFAB3B]Dong Zhuo(Lv1)", Text("UI Root/WindowLayer/Window_BossFightingResult(Clone)/Label_Content"));
            }
        }
    }

    /// <summary>
    /// The rebels from home (the rebels button of the home's top row, shown from level 5 while the rebels' welfare prompt is on):
    /// the band the role found, attacked in both kinds through the battle, and no orders left; a friend's band; the help.
    /// </summary>
    [Collection("Game")]
    public class PanJunJobTests : System.IDisposable
    {
        public void Dispose() => BossJobTests.ClockBack();

        const string PanJun = "UI Root/WindowLayer/Window_PanJun(Clone)/";
        const string Band = PanJun + "PanjunSwapList/ScrollView/WrapContent/Page0/Items/PanjunItem0/";
        const string Mission = "UI Root/WindowLayer/Window_PanJunMission(Clone)/";
        const string Other = Mission + "PanJunMissionOtherInfo/";
        const string Result = "UI Root/WindowLayer/Window_PanJunResult(Clone)/";

        /// <summary>The path of the band of a rebel now on the screen (the pages turn as the list comes back).</summary>
        static string BandOf(GameServer.Rebel rebel)
        {
            WaitFor(PanJun + "PlayerInfo/FeatValue");
            for (int i = 0; i < 100; i++)
            {
                string line = Screen().Split('\n').FirstOrDefault(l => l.StartsWith(PanJun) && l.EndsWith("/MonsterName \"" + rebel.Name + "\""));
                if (line != null) return line.Substring(0, line.IndexOf("/MonsterName"));
                Frames(10);
            }
            throw new Xunit.Sdk.XunitException("no band of " + rebel.Name);
        }

        static void WaitUntil(System.Func<bool> done) => BossJobTests.WaitUntil(done);

        static GameServer.Rebel Alive(GameServer.Role role)
        {
            lock (Server) return Server.Rebels.Last(x => x.Finder == role.Uuid && x.Status == 0);
        }

        /// <summary>A role from level 5 set up as it comes home in the rebels' welfare hours (12:00 to 14:00 by the server's
        /// clock), when the home shows the rebels' button.</summary>
        static Play InWelfare(System.Action<GameServer.Role> setUp) => BossJobTests.StartWith(r =>
        {
            BossJobTests.At(12, 30);
            r.Props[408] = 5;
            setUp(r);
        });

        [Fact]
        public void TheRoleAttacksTheRebelsItFoundInBothKindsUntilItsOrdersRunOut()
        {
            GameServer.Role role = null;
            using (InWelfare(r => { role = r; r.Props[442] = 2; r.Props[443] = 10; }))
            {
                Click(Home + "content_top/Grid/BtnPanjun");
                var rebel = Alive(role);
                Assert.Equal("Rebels of 1-1", rebel.Name);
                string band = BandOf(rebel);
                Assert.Equal(role.Name, Text(band + "/DiscoverName"));
                Click(band);
                Assert.Equal(rebel.MaxHp + "/" + rebel.MaxHp, Text(Other + "HpLbl"));
                Assert.Equal("2/10", Text(Other + "ZhengtaolingValue"));

                // In the welfare hours a full attack takes one order, not two; the battle's damage comes off the band.
                Click(Mission + "LargeAtkBtn");
                Click("UI Root/FaceLayer/Face_Main_Battle(Clone)/SkipButton");
                int full = int.Parse(Text(Result + "DamageValue"));
                Assert.Equal(rebel.MaxHp - full, rebel.Hp);
                Assert.Equal(1, role.Props[442]);
                Click(Result + "BackGround");

                // A normal attack (on the band alive now, the next found once the first fell) takes one order.
                rebel = Alive(role);
                Click(BandOf(rebel));
                Click(Mission + "NormalAtkBtn");
                Click("UI Root/FaceLayer/Face_Main_Battle(Clone)/SkipButton");
                int damage = int.Parse(Text(Result + "DamageValue"));
                Assert.Equal(0, role.Props[442]);
                Assert.Equal(damage + full, role.PanjunDamage);
                Click(Result + "BackGround");

                // No order left: the attack is refused.
                Click(BandOf(Alive(role)));
                Click(Mission + "NormalAtkBtn");
                Assert.Equal("Not enough attack orders.", Text("UI Root/TipLayer/UIBubbleItem(Clone)/Text"));
            }
        }

        [Fact]
        public void AFriendsRebelsAreSharedToFightAndTheHelpTellsTheRules()
        {
            GameServer.Rebel theirs = null, stranger = null;
            GameServer.Rebel Found(GameServer.Role by, int stage) => new GameServer.Rebel
            {
                Uuid = Server.NewId(), Finder = by.Uuid, FinderName = by.Name, StageId = stage, Level = 5, Name = "Rebels of 1-" + (stage % 10),
                Model = "monster_2", Hp = 100000, MaxHp = 100000, EscapeAt = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 3600000,
            };
            using (InWelfare(r =>
            {
                var friend = Server.CreateRole(Server.Accounts[NewName("pal")] = new GameServer.Account(), 1, NewName("Pal "));
                var other = Server.CreateRole(Server.Accounts[NewName("pal")] = new GameServer.Account(), 1, NewName("Stranger "));
                friend.Friends.Add(r);
                r.Friends.Add(friend);
                Server.Rebels.Add(theirs = Found(friend, 10102));
                Server.Rebels.Add(stranger = Found(other, 10103));
            }))
            {
                Click(Home + "content_top/Grid/BtnPanjun");
                string band = BandOf(theirs);
                Assert.Equal(theirs.FinderName, Text(band + "/DiscoverName"));
                Assert.DoesNotContain(stranger.FinderName, Screen());
                Click(band);
                Click(Mission + "NormalAtkBtn");
                Click("UI Root/FaceLayer/Face_Main_Battle(Clone)/SkipButton");
                int damage = int.Parse(Text(Result + "DamageValue"));
                Assert.Equal(100000 - damage, theirs.Hp);
                Click(Result + "BackGround");

                Click(PanJun + "SimpleButton_Help");
                const string help = "UI Root/WindowLayer/Window_PanJunHelp(Clone)/";
                Assert.Equal("Rebels", Text(help + "Label_Title"));
                Assert.Equal("Merit", Text(help + "ScrollView/Table/Help2/Label_ChildTitle"));
            }
        }

        [Fact]
        public void AMeritRewardReachedIsTakenOnceAndAHigherOneWaits()
        {
            GameServer.Role role = null;
            using (InWelfare(r => { role = r; r.PanjunMerit = 150; }))
            {
                Click(Home + "content_top/Grid/BtnPanjun");
                WaitFor(PanJun + "PlayerInfo/FeatValue");
                Click(PanJun + "SimpleButton_Meritorious");
                const string row = "UI Root/WindowLayer/Window_PanJunReward(Clone)/RewardList/ScrollView/Grid/UIPanjunRewardItem(Clone)";
                Assert.Equal("150/100", Text(row + "/Label_Progress"));
                Assert.Equal("150/300", Text(row + "#2/Label_Progress"));
                Assert.False(Shown(row + "#2/IconButton_Receive"));
                Click(row + "/IconButton_Receive");
                WaitUntil(() => { lock (Server) return role.PanjunRewards.Contains(1); });
                Assert.Equal(15000, role.Props[412]);
                WaitFor(row + "#2/Label_Finish");
            }
        }

        [Fact]
        public void TheMeritRankingPlacesTheRolesByTheirMeritAndShowsALineUp()
        {
            GameServer.Role role = null;
            using (InWelfare(r => { role = r; r.PanjunMerit = 150; }))
            {
                string rivalName = NewName("Rival ");
                lock (Server)
                {
                    var rival = Server.CreateRole(Server.Accounts[NewName("rival")] = new GameServer.Account(), 1, rivalName);
                    rival.PanjunMerit = 1000000;
                }
                Click(Home + "content_top/Grid/BtnPanjun");
                WaitFor(PanJun + "PlayerInfo/FeatValue");
                Click(PanJun + "SimpleButton_Rank");
                const string rank = "UI Root/WindowLayer/Window_PanJunRank(Clone)/";
                int place = Server.Accounts.Values.SelectMany(a => a.Roles).Count(x => x.PanjunMerit > 150) + 1;
                Assert.Equal(place.ToString(), Text(rank + "CurRank/RankValue"));
                Assert.Equal((place - 1).ToString(), Text(rank + "NextRank/RankValue"));
                Assert.Equal("1000000", Text(rank + "RankList/ScrollView/Grid/UIPanJunRankItem(Clone)/ValueLbl"));
                // The first's line-up (CG_OTHER_CHARACTER_INFO) opens in the line-up window, read only.
                Click(rank + "RankList/ScrollView/Grid/UIPanJunRankItem(Clone)/IconButton_View");
                Assert.Equal(rivalName, Text("UI Root/WindowLayer/Window_Formation(Clone)/FormationBaseInfo/Name"));
            }
        }
    }
}
