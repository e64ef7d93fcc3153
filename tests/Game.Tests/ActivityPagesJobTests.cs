using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The activity window's fixed pages as a user runs them from home: the god of wealth's collects and its bowl, the
    /// server's resource-double activities and its rating link.
    /// </summary>
    [Collection("Game")]
    public class ActivityPagesJobTests
    {
        const string Window = "UI Root/WindowLayer/Window_Activitys(Clone)/";
        const string Menu = Window + "ActivityList/ScrollView/Grid/UIActMenuItem(Clone)";
        const string Silver = Play.Home + "content_top/layer_coin/Label";
        const string Refusal = "UI Root/TipLayer/UIBubbleItem(Clone)/Text";
        const string Prize = "UI Root/TipLayer/Window_PrizeTip(Clone)/Tweener/";

        /// <summary>The silver the prize tip shows, once the collect's animation let go of the buttons.</summary>
        static string PrizeSilver()
        {
            string count = Play.Text(Prize + "Prizes/Grid/UIRewardItem(Clone)/Count");
            Play.Frames(100);
            return count;
        }

        static void OpenGodOfWealth()
        {
            // The server's nine groups, then the fixed entries by type downwards: 107, 105, 104 the 12th entry, in the second
            // view once the sign button has scrolled the menu to its end.
            ActivityJobTests.OpenMenuAtItsEnd();
            Play.Click(Menu + "#2");
        }

        [Fact]
        public void TheGodOfWealthGivesEachCollectsSilverAndTheFullBowlsSumOnce()
        {
            string name = Play.NewName("Mi "), account = Play.NewName("mammon");
            const string Page = Window + "ChildWindows/Window_YingCaiShen(Clone)/";
            const string Bowl = "UI Root/WindowLayer/Window_CaiShenReward(Clone)/";
            using (Play.Start(name, account))
            {
                OpenGodOfWealth();
                Assert.Equal("Collected today: 0/3", Play.Text(Page + "TodayGreetLbl"));
                Play.Click(Page + "SimpleButton_Greet");
                // Engage.json: the level 1 row's first CumulativeSilvers entry, 1000, into the bowl and to the role.
                Assert.Equal("11000", WheelJobTests.Until(Silver, "11000"));
                Assert.Equal("1000", PrizeSilver());
                Assert.Equal("1000 silver in the bowl; collect 2 more times to fill it.", Play.Text(Page + "GreetTipLbl"));
                Assert.Equal("Collected today: 1/3", Play.Text(Page + "TodayGreetLbl"));
                // The 60 s cooldown counts down.
                Assert.StartsWith("00:00:", Play.Text(Page + "NextGreetTimeLbl"));
            }

            // The next day, the bowl full (three collects: MaxCumulativeTime): collecting waits for its claim.
            var role = Play.Role(name);
            lock (Play.Server)
            {
                role.MammonDay = DateTime.UtcNow.Date.AddDays(-1);
                role.MammonTotal = 3;
                role.MammonNext = 0;
            }
            using (Play.Login(account))
            {
                OpenGodOfWealth();
                Assert.Equal("Collected today: 0/3", Play.Text(Page + "TodayGreetLbl"));
                Assert.Equal("The bowl is full: claim its silver.", Play.Text(Page + "GreetTipLbl"));
                Play.Click(Page + "SimpleButton_Greet");
                Assert.Equal("Claim the bowl's silver first.", Play.Text(Refusal));

                // The bowl: 1000 + 2000 + 3000, claimed once.
                Play.Click(Page + "Sprite_MoneyBowl");
                Assert.Equal("6000", Play.Text(Bowl + "Reward/UIRewardItem(Clone)/Count"));
                Play.Click(Bowl + "SimpleButton_Get");
                Assert.Equal("17000", WheelJobTests.Until(Silver, "17000"));
                Assert.Equal("6000", PrizeSilver());
                Assert.Equal(0, role.MammonTotal);
                Assert.Equal(DateTime.UtcNow.Date, role.MammonClaimDay);
                Assert.Equal("Collect the god of wealth's silver.", Play.Text(Page + "SpeakGreetTip/SpeakGreetTipLbl"));
            }
        }

        [Fact]
        public void TheServersResourceDoublesAndRatingLinkShowOnEnteringTheLinkGivesItsGoldOnceAndAStageAndAnArenaWinPayDouble()
        {
            const string Star = "UI Root/WindowLayer/Window_FiveStar(Clone)/";
            const string Page = Window + "ChildWindows/Window_ResDouble(Clone)/";
            Environment.SetEnvironmentVariable("GAMESERVER_RES_DOUBLE", "1,3");
            Environment.SetEnvironmentVariable("GAMESERVER_OUTLINK", "http://127.0.0.1/rate|50");
            try
            {
                string name = Play.NewName("Ding ");
                using (Play.Start(name))
                {
                    Assert.Equal("Enjoying the game? Rate it five stars!", Play.Text(Star + "Label_Title"));
                    Play.Click(Star + "SimpleButton_Go");
                    Assert.Equal("150", WheelJobTests.Until(Play.Home + "content_top/layer_gold/Label", "150"));
                    Assert.True(Play.Role(name).OutlinkClicked);

                    // The mission double (110) follows the server's nine groups.
                    Play.Click(Play.Home + "content_top/Grid/BtnActive");
                    Play.Click(Menu + "#10");
                    Assert.Equal("Double mission rewards", Play.Text(Page + "Label_Title"));
                    Play.Click(Page + "SimpleButton_Jump");
                    // The first stage, marked double, gives twice its 210 silver.
                    Play.Click("UI Root/WindowLayer/WindowSelectMap(Clone)/MapMainHero/ItemList/UIMainMapItem(Clone)");
                    Play.Click("UI Root/WindowLayer/Window_EnterAndFinishMisson(Clone)/TextureBg");
                    Play.Click("UI Root/WindowLayer/WindowSelectMission(Clone)/MapItem/UIRaidItem(Clone)");
                    Assert.True(Play.Shown("UI Root/WindowLayer/WindowMission(Clone)/Label_ResDouble"));
                    Play.Click("UI Root/WindowLayer/WindowMission(Clone)/ChanllengeBtn");
                    MissionJobTests.AwaitBattleEnd("UI Root/WindowLayer/WindowBattleWin(Clone)/MoneyGet/Value");
                    lock (Play.Server) Assert.Equal(10420, Play.Role(name).Props[412]);

                    // The arena's double (108): the win, at level 2, pays twice its 20 honour, and its window marks it.
                    Play.Click("UI Root/WindowLayer/WindowBattleWin(Clone)/BackGround");
                    Play.Click("UI Root/WindowLayer/WindowPlayerLevelUp(Clone)/IconButton_Close");
                    Play.Click("UI Root/WindowLayer/WindowSelectMission(Clone)/Close");
                    Play.Click("UI Root/WindowLayer/WindowSelectMap(Clone)/Close");
                    var foe = ArenaJobTests.OtherRole("Pang De ");
                    lock (Play.Server)
                    {
                        // An older role of one hero: it joins the ladder just above the role and falls to its team.
                        foe.Props[408] = 2;
                        foe.CreateTime = 0;
                        foreach (var h in foe.Heroes.Skip(1)) h.TeamPosition = 255;
                    }
                    ArenaJobTests.OpenArena();
                    Play.Click(ArenaJobTests.ArenaSlot(foe.Name).TrimEnd('/'));
                    MissionJobTests.AwaitBattleEnd("UI Root/WindowLayer/WindowArenaBattleWin(Clone)/RankTo");
                    Assert.True(Play.Shown("UI Root/WindowLayer/WindowArenaBattleWin(Clone)/Label_ResDouble"));
                    lock (Play.Server) Assert.Equal(2 * 20, Play.Role(name).Props[439]);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAMESERVER_RES_DOUBLE", null);
                Environment.SetEnvironmentVariable("GAMESERVER_OUTLINK", null);
            }
        }
    }
}
