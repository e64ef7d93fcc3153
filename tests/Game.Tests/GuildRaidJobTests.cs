using System.Collections.Generic;
using System.Linq;
using GameServer;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>
    /// The guild raid as a user reaches it from home: the guild hall of the home map, the raid building of the guild
    /// scene, a map of the raid's 3D map, its stages. The guild's monsters stand in the server's state.
    /// </summary>
    [Collection("Game")]
    public class GuildRaidJobTests
    {
        const string W = "UI Root/WindowLayer/";
        const string Stages = W + "Window_FactionSelectMission(Clone)/";
        const string Stage1 = Stages + "MapItem/UIFactionRaidItem(Clone)";
        const string Detail = W + "Window_FactionMissionDetail(Clone)/";
        const string Result = W + "Window_FactionBattleResult(Clone)/";

        static void Shows(string text) => Assert.Contains("\"" + text + "\"", Screen());

        /// <summary>From the guild scene to the stages of the raid's first map.</summary>
        static void OpenFirstMap()
        {
            Click("Game Root/map_gonghui_01(Clone)/collider/gh_junjichu_01");
            Assert.Equal("3", Text(W + "Window_FactionSelectMap(Clone)/MapFactionHero/TodayCount"));
            Click("Game Root/map_fuben_02(Clone)/collider/fuben_01");
            Assert.Equal("Chapter 1   Guild: Black Mountain", Text(Stages + "MapNameLbl"));
        }

        static void Fight()
        {
            Click(Stage1);
            Click(Detail + "ChanllengeBtn");
            Click("UI Root/FaceLayer/Face_Main_Battle(Clone)/SkipButton");
        }

        [Fact]
        public void AnAttackTakesTheMonstersHealthAndMeetsAnEventAndTheKillerOpensABoxOfTheClearedStage()
        {
            using (GuildWarJobTests.Leader(",409=100", out var guild))
            {
                var me = guild.Leader.Role;
                // Without the lord's kit, so that the first attack leaves the monsters standing.
                lock (Server) foreach (var it in me.Items) it.WearIndex = 255;
                OpenFirstMap();
                Assert.Equal("0%", Text(Stage1 + "/ProgressLabel"));
                Fight();
                Assert.Equal("5", Text(Result + "Damage/DamageValue"));
                Assert.False(Shown(Result + "Kill"));
                Click(Result + "BackGround");
                Assert.Equal("2", Text(Stages + "TodayCountValue"));
                int hp, total;
                lock (Server) { hp = guild.RaidMonsters.Sum(m => m.Hp); total = guild.RaidMonsters.Sum(m => m.TotalHp); }
                Assert.InRange(hp, 1, total - 1);
                Assert.Equal((total - hp) * 100 / total + "%", Text(Stage1 + "/ProgressLabel"));

                // The attack met a random event: its item for the event's gold.
                int gold, price;
                lock (Server)
                {
                    gold = me.Prop(409);
                    price = Server.Row("Raid", "GuildRandomEventTmpls", me.RaidEvent).Value.GetProperty("ExchangeCost")[1].GetProperty("Count").GetInt32();
                }
                Click(Stages + "IconButton_Event");
                Click(W + "Window_FactionBuyEventItem(Clone)/SimpleButton_OnGoldBuy");
                Shows("Bought.");
                lock (Server) Assert.Equal((0, gold - price), (me.RaidEvent, me.Prop(409)));

                // The monsters nearly down: this attack fells them, the raid goes on to the next stage.
                lock (Server) guild.RaidMonsters = guild.RaidMonsters.Select(m => (m.TemplateId, m.TotalHp, 1)).ToList();
                Fight();
                Assert.Equal("50", Text(Result + "Kill/KillValue"));
                Click(Result + "BackGround");
                lock (Server) Assert.Equal(70102, guild.RaidStage);
                Assert.Equal("100%", Text(Stage1 + "/ProgressLabel"));

                Click(Stage1 + "/TreasureChest");
                const string Box = W + "Window_FactionBoxReward(Clone)/BoxRewardList/ScrollView/Grid/UIFactionBoxItem(Clone)";
                Click(Box);
                Assert.Equal(me.Name, Text(Box + "/Label_Name"));
                Click(Box + "#2");
                Shows("You have opened a box of this stage already.");
            }
        }

        [Fact]
        public void AttacksAreBoughtWhileTheTableHasRowsAndWithNoneLeftTheStageIsNotFought()
        {
            using (GuildWarJobTests.Leader(",409=100", out var guild))
            {
                var me = guild.Leader.Role;
                OpenFirstMap();
                Click(Stages + "ExtendBtn");
                Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit/Button");
                Shows("Bought an attack.");
                Click(Stages + "ExtendBtn");
                Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit/Button");
                Assert.Equal("5", Text(Stages + "TodayCountValue"));
                lock (Server) Assert.Equal(100 - 20 - 40, me.Prop(409));
                Click(Stages + "ExtendBtn");
                Shows("No more to buy.");
                // The attacks used up elsewhere: the server refuses the fight.
                lock (Server) me.Props[468] = 0;
                Click(Stage1);
                Click(Detail + "ChanllengeBtn");
                Shows("No attacks left today.");
                lock (Server) Assert.Equal(guild.RaidMonsters.Sum(m => m.TotalHp), guild.RaidMonsters.Sum(m => m.Hp));
            }
        }

        [Fact]
        public void AtTheDayTurnTheRaidRestartsAsTheLeaderChoseAndSpentAttacksComeBackOverTime()
        {
            using (GuildWarJobTests.Leader("", out var guild))
            {
                var me = guild.Leader.Role;
                const string Maps = W + "Window_FactionSelectMap(Clone)/MapFactionHero/";
                lock (Server)
                {
                    // Yesterday the guild reached map 2's second stage, and the leader chose to start again from the map
                    // before; today's attacks are spent but for one that came back, and the next is ten seconds on.
                    guild.RaidStage = 70202;
                    guild.RaidMonsters = new List<(int, int, int)> { (90003, 1000, 1000) };
                    guild.RaidDay = System.DateTime.UtcNow.Date.AddDays(-1);
                    guild.RaidResetType = 1;
                    me.GuildRaidDay = System.DateTime.UtcNow.Date;
                    me.Props[469] = 3;
                    me.Props[468] = 0;
                    me.RaidHitFrom = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - (3600 + 10) * 1000L;
                }
                Click("Game Root/map_gonghui_01(Clone)/collider/gh_junjichu_01");
                Assert.Equal("0%", Text(Maps + "ItemList/UIFactionMapItem(Clone)/ProgressLabel"));
                Assert.True(Shown(Maps + "ItemList/UIFactionMapItem(Clone)#2/Lock"));
                lock (Server)
                {
                    Assert.Equal(70101, guild.RaidStage);
                    Assert.All(guild.RaidMonsters, m => Assert.Equal(m.TotalHp, m.Hp));
                }
                BossJobTests.WaitUntil(() => Text(Maps + "TodayCount") == "1");
                BossJobTests.WaitUntil(() => Text(Maps + "ResetTitle").StartsWith("Next attack in 00:59:"));
            }
        }

        [Fact]
        public void AClearedMapsFirstRewardIsTakenFromTheRewardWindow()
        {
            using (GuildWarJobTests.Leader("", out var guild))
            {
                var me = guild.Leader.Role;
                int silver;
                lock (Server)
                {
                    // The guild is at the second map: the first is cleared.
                    guild.RaidStage = 70201;
                    guild.RaidMonsters = new List<(int, int, int)> { (90003, 1000, 1000) };
                    silver = me.Prop(412);
                }
                const string Rewards = W + "Window_FactionNormalReward(Clone)/PrizesTypeList/ScrollView/Grid/";
                Click("Game Root/map_gonghui_01(Clone)/collider/gh_junjichu_01");
                Click(W + "Window_FactionSelectMap(Clone)/IconButton_Reward");
                // Maps not cleared first, then those to take, then those taken.
                Assert.Equal("Chapter 2  Guild: Nanman Woods", Text(Rewards + "FactionRewardItem(Clone)/Label_TypeName"));
                Assert.Equal("Not cleared", Text(Rewards + "FactionRewardItem(Clone)/Sprite_UnDone/Label_UnDone"));
                Assert.Equal("Chapter 1  Guild: Black Mountain", Text(Rewards + "FactionRewardItem(Clone)#3/Label_TypeName"));
                Click(Rewards + "FactionRewardItem(Clone)#3/SimpleButton_Get");
                Text(Rewards + "FactionRewardItem(Clone)#3/Sprite_Finished");
                Assert.False(Shown(Rewards + "FactionRewardItem(Clone)#3/SimpleButton_Get"));
                lock (Server)
                {
                    Assert.Contains(701, me.RaidFirstRewards);
                    Assert.Equal(silver + 5000, me.Prop(412));
                }
            }
        }
    }
}
