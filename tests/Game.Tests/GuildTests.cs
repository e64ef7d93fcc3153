/*
 * Unit tests of the client's guild message handling and GuildManager's rules, with no server.
 * Wire(true) captures what the client sends and replays bodies as if they came from the server.
 * Listen records the events raised by name, and Body writes fields in the exact order the client
 * reads them. Guild and Info build the guild record that several messages repeat. Dispose resets
 * both model singletons after each test so one test's model never leaks into the next.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class GuildTests : IDisposable
    {
        /// <summary>
        /// xUnit calls Dispose after every test, so both model singletons are reset each time.
        /// </summary>
        public void Dispose()
        {
            GuildModelLocator.Singleton.Reset();
            PlayerModelLocator.Singleton.Reset();
        }

        /// <summary>
        /// Writes one guild record: the uuid twice (as a long, then as an int), the name and the
        /// level, then fixed fields. The 9000 in it is what the panel test reads back as
        /// totalZhanli.
        /// </summary>
        static Body Guild(Body b, long uuid, string name, int level)
        {
            return b.N(uuid).N((int)uuid).S(name).N(level).N(500).S("Boss").N(8).N(20)
                .S("join us").N(9000).N(30).N(1).S("");
        }

        static Body Info(string extra)
        {
            // Wraps guild 77, "Mine", level 2, in the information message; 120 and 4 come back as
            // curSelfContirb and GuildRank, and the final string is the JSON of extra switches.
            return Guild(new Body().S(""), 77, "Mine", 2).N(120).N(4)
                .N(2).N(1).N(2).S("").N(3).N(1).S("")
                .S(extra);
        }

        [Fact]
        public void GuildPanelRequestIsAnsweredWithTheGuildList()
        {
            using var wire = new Wire(true);
            var opened = wire.Listen("GC_OPEN_GUILD_PANEL");
            GuildCGMessage.CG_OPEN_GUILD_PANEL();
            var ask = wire.Read();
            // The panel request carries nothing beyond its message id.
            Assert.Equal(15232, ask.Id);
            Assert.Empty(ask.Body);

            // The answer holds a leading byte, a count of 2, then the Red and Blue records and a
            // trailing string; the model keeps the server's order.
            wire.Send(15233, Guild(Guild(new Body().B(0).N(2), 5, "Red", 3), 6, "Blue", 1).S(""));
            var args = (object[])Assert.Single(opened);
            Assert.Equal(false, args[0]);
            var guilds = GuildModelLocator.Singleton.guildDatas;
            // The event hands out the model's own list, not a copy.
            Assert.Same(guilds, args[1]);
            Assert.Equal(new[] { "Red", "Blue" }, guilds.ConvertAll(g => g.name));
            Assert.Equal(3, guilds[0].level);
            Assert.Equal(9000, guilds[1].totalZhanli);
            Assert.False(GuildModelLocator.Singleton.isGuidMemeber);
        }

        [Fact]
        public void GuildInformationSetsSwitchesAndBuildingLevelsFollowTheNewestLevelUp()
        {
            using var wire = new Wire(true);
            var info = wire.Listen("GC_GUILD_INFORMATION");
            // The extra JSON sets the switches and a weekly contribution of 12 that are checked
            // below.
            wire.Send(15235, Info("{\"g\":true,\"gb\":true,\"gc\":12}"));
            var model = GuildModelLocator.Singleton;
            Assert.Single(info);
            Assert.Equal("Mine", model.guidData.name);
            Assert.Equal(120, model.curSelfContirb);
            Assert.Equal(4, model.GuildRank);
            Assert.True(model.OpenGranary);
            Assert.False(model.OpenSkill);
            Assert.True(model.OpenFactionWar);
            Assert.Equal(12, model.curWeekContrib);

            // A building level-up message arrives before a second information message.
            wire.Send(15263, new Body().B(0).S("").N(1).B(3).S(""));
            // The second information has an empty extra string, which leaves the earlier switches
            // and weekly contribution in place.
            wire.Send(15235, Info(""));
            Assert.True(model.OpenGranary);
            Assert.Equal(12, model.curWeekContrib);
            // Building 1 reads 3 from the level-up, not the level Info carries; building 3 reads
            // 1, and building 5, which neither message names, reads 0.
            Assert.Equal(3, GuildManager.Singleton.GetBuildingCurLevelByBuildingId(1));
            Assert.Equal(1, GuildManager.Singleton.GetBuildingCurLevelByBuildingId(3));
            Assert.Equal(0, GuildManager.Singleton.GetBuildingCurLevelByBuildingId(5));
        }

        [Fact]
        public void GuildQuestBoardLeavesTheDailyCapMinusFinishedQuests()
        {
            using var wire = new Wire(true);
            wire.Send(15269, new Body()
                .N(1).N(1)
                .N(301).N(0).N(20).S("m1").N(5).N(3).S("Escort").S("Go")
                .N(1).N(2).S("win").N(3).N(1).N(0).S("")
                .N(1).N(1).N(2).N(50).S("")
                .S("").S(""));
            var model = GuildModelLocator.Singleton;
            // The number of quests still allowed is checked as 3 - 1.
            Assert.Equal(3 - 1, model.canFinishCount);
            var quest = Assert.Single(model.guildQuestInfoMsgs);
            Assert.Equal("Escort", quest.name);
            Assert.Equal(3, Assert.Single(quest.destInfos).destReqNum);
            Assert.Equal(50, Assert.Single(quest.dropInfos).dropCount);
        }

        [Fact]
        public void GranaryAndHarvestCostsComeFromTheGuildTable()
        {
            var gm = GuildManager.Singleton;
            Assert.Equal(10, gm.GetGranaryBuyCollectionCostByTimes(0));
            Assert.Equal(30, gm.GetGranaryBuyCollectionCostByTimes(2));
            // Counts past the table's last row keep the last cost: both 2 and 7 give 30.
            Assert.Equal(30, gm.GetGranaryBuyCollectionCostByTimes(7));
            Assert.Equal(10, gm.GetHarvestSmallCostByTimes(1));
            Assert.Equal(30, gm.GetHarvestSmallCostByTimes(9));
            Assert.Equal(3, gm.LevelUpLimit());
            Assert.Equal(new[] { 1, 2, 3 }, gm.GetGuanGongRewardItemDatas().ConvertAll(r => r.titleLv));
        }

        [Fact]
        public void GuildAndMemberListsSortByTheirRankingRules()
        {
            var guilds = new List<GuildData>
            {
                new GuildData { sn = 1, totalZhanli = 100, level = 5 },
                new GuildData { sn = 2, totalZhanli = 100, level = 6 },
                new GuildData { sn = 3, totalZhanli = 50, extraInfo = "{\"s\":true}" },
                new GuildData { sn = 4, totalZhanli = 200 },
                new GuildData { sn = 0, totalZhanli = 100, level = 5 },
            };
            // Ordering, as the expected result shows: the guild whose extraInfo sets "s" comes
            // first despite the lowest power; then power falls; at equal power the higher level
            // leads; at equal power and level the lower sn comes first.
            guilds.Sort(GuildManager.FactionListCompare);
            Assert.Equal(new[] { 3, 4, 2, 0, 1 }, guilds.ConvertAll(g => g.sn));

            // The player's own uuid is 9, which the member ordering puts first.
            PlayerModelLocator.Singleton.character = new CharacterData { roleUUID = 9 };
            var members = new List<GuildMemberData>
            {
                new GuildMemberData { roleUUID = 1, curContrib = 10, contribRank = 2 },
                new GuildMemberData { roleUUID = 2, curContrib = 10, contribRank = 1 },
                new GuildMemberData { roleUUID = 9, curContrib = 1 },
                new GuildMemberData { roleUUID = 3, curContrib = 50 },
            };
            members.Sort(GuildManager.FactionMemebersListCompare);
            // The player's own row leads despite the least contribution, then contribution falls;
            // at 10 and 10, contribRank 1 comes before 2.
            Assert.Equal(new long[] { 9, 3, 2, 1 }, members.ConvertAll(m => m.roleUUID));
        }

        [Fact]
        public void FactionWarBattlingStateAndBoughtAttacksReachTheModel()
        {
            using var wire = new Wire(true);
            var battling = wire.Listen("GC_GUILD_BATTLE_BATTLING");
            GuildbattleCGMessage.CG_GUILD_BATTLE_RANK(2);
            var ask = wire.Read();
            Assert.Equal(16291, ask.Id);
            // The rank request writes its argument 2 as a four-byte big-endian int at the start of
            // the body.
            Assert.Equal(new byte[] { 0, 0, 0, 2 }, ask.Body[..4]);

            // A battling state message: the model fields checked below come from it, and the event
            // carries the city list at index 12.
            wire.Send(16287, new Body()

                .B(1).B(1).B(0).S("Mine").N(100).S("Them").N(80).N(7)

                .N(2).N(3).N(1).N(40)

                .N(1).N(55).N(9).S("Gate").N(1200)

                .N(1).N(30).N(4).N(0).S("").S("")

                .S("{\"t\":123456}"));
            var model = GuildModelLocator.Singleton;
            Assert.Equal(3, model.FactionWarCurrentState);
            Assert.Equal(2, model.FactionWarCurrentStar);
            Assert.Equal(3, model.FactionWarAttackTimes);
            var args = (object[])Assert.Single(battling);
            var city = Assert.Single((List<GuildBattleCityData>)args[12]);
            Assert.Equal("Gate", city.name);
            Assert.Equal(30, Assert.Single(city.defendHero).level);
            // The event's index 13 is the "t" value of the closing JSON, read as a long.
            Assert.Equal(123456L, args[13]);

            // A buy reply and then a state message update the attack count, buy cost and state
            // already held by the model.
            wire.Send(16289, new Body().B(0).N(5).N(0).N(60).S(""));
            wire.Send(16285, new Body().B(0).N(0).B(1).B(0).S(""));
            Assert.Equal(5, model.FactionWarAttackTimes);
            Assert.Equal(60, model.FactionWarBuyCost);
            Assert.Equal(1, model.FactionWarCurrentState);
        }
    }
}
