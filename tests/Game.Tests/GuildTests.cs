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
        public void Dispose()
        {
            GuildModelLocator.Singleton.Reset();
            PlayerModelLocator.Singleton.Reset();
        }

        static void Guild(SocialGcBody b, long uuid, string name, int level)
        {
            b.Long(uuid); b.Int((int)uuid); b.Str(name); b.Short(level); b.Int(500); b.Str("Boss"); b.Short(8); b.Short(20);
            b.Str("join us"); b.Long(9000); b.Int(30); b.Int(1); b.Str("");
        }

        static void Info(SocialGcBody b, string extra)
        {
            b.Str(""); Guild(b, 77, "Mine", 2);
            b.Int(120); b.Int(4);
            b.Short(2); b.Short(1); b.Short(2); b.Str(""); b.Short(3); b.Short(1); b.Str("");
            b.Str(extra);
        }

        [Fact]
        public void GuildPanelRequestIsAnsweredWithTheGuildList()
        {
            using var wire = new SocialWire();
            var opened = wire.Listen("GC_OPEN_GUILD_PANEL");
            GuildCGMessage.CG_OPEN_GUILD_PANEL();
            var ask = wire.Read();
            Assert.Equal(15232, ask.Id);
            Assert.Equal(0, ask.Body.Left);

            wire.Send(15233, b => { b.Bool(false); b.Short(2); Guild(b, 5, "Red", 3); Guild(b, 6, "Blue", 1); b.Str(""); });
            wire.Flush();
            var args = (object[])Assert.Single(opened);
            Assert.Equal(false, args[0]);
            var guilds = GuildModelLocator.Singleton.guildDatas;
            Assert.Same(guilds, args[1]);
            Assert.Equal(new[] { "Red", "Blue" }, guilds.ConvertAll(g => g.name));
            Assert.Equal(3, guilds[0].level);
            Assert.Equal(9000, guilds[1].totalZhanli);
            Assert.False(GuildModelLocator.Singleton.isGuidMemeber);
        }

        [Fact]
        public void GuildInformationSetsSwitchesAndBuildingLevelsFollowTheNewestLevelUp()
        {
            using var wire = new SocialWire();
            var info = wire.Listen("GC_GUILD_INFORMATION");
            wire.Send(15235, b => Info(b, "{\"g\":true,\"gb\":true,\"gc\":12}"));
            wire.Flush();
            var model = GuildModelLocator.Singleton;
            Assert.Single(info);
            Assert.Equal("Mine", model.guidData.name);
            Assert.Equal(120, model.curSelfContirb);
            Assert.Equal(4, model.GuildRank);
            Assert.True(model.OpenGranary);
            Assert.False(model.OpenSkill);
            Assert.True(model.OpenFactionWar);
            Assert.Equal(12, model.curWeekContrib);

            wire.Send(15263, b => { b.Byte(0); b.Str(""); b.Int(1); b.Byte(3); b.Str(""); });
            wire.Send(15235, b => Info(b, ""));
            wire.Flush();
            Assert.True(model.OpenGranary);
            Assert.Equal(12, model.curWeekContrib);
            Assert.Equal(3, GuildManager.Singleton.GetBuildingCurLevelByBuildingId(1));
            Assert.Equal(1, GuildManager.Singleton.GetBuildingCurLevelByBuildingId(3));
            Assert.Equal(0, GuildManager.Singleton.GetBuildingCurLevelByBuildingId(5));
        }

        [Fact]
        public void GuildQuestBoardLeavesTheDailyCapMinusFinishedQuests()
        {
            using var wire = new SocialWire();
            wire.Send(15269, b =>
            {
                b.Int(1); b.Short(1);
                b.Int(301); b.Int(0); b.Int(20); b.Str("m1"); b.Int(5); b.Int(3); b.Str("Escort"); b.Str("Go");
                b.Short(1); b.Short(2); b.Str("win"); b.Long(3); b.Long(1); b.Int(0); b.Str("");
                b.Short(1); b.Int(1); b.Int(2); b.Int(50); b.Str("");
                b.Str(""); b.Str("");
            });
            wire.Flush();
            var model = GuildModelLocator.Singleton;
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
            guilds.Sort(GuildManager.FactionListCompare);
            Assert.Equal(new[] { 3, 4, 2, 0, 1 }, guilds.ConvertAll(g => g.sn));

            PlayerModelLocator.Singleton.character = new CharacterData { roleUUID = 9 };
            var members = new List<GuildMemberData>
            {
                new GuildMemberData { roleUUID = 1, curContrib = 10, contribRank = 2 },
                new GuildMemberData { roleUUID = 2, curContrib = 10, contribRank = 1 },
                new GuildMemberData { roleUUID = 9, curContrib = 1 },
                new GuildMemberData { roleUUID = 3, curContrib = 50 },
            };
            members.Sort(GuildManager.FactionMemebersListCompare);
            Assert.Equal(new long[] { 9, 3, 2, 1 }, members.ConvertAll(m => m.roleUUID));
        }

        [Fact]
        public void FactionWarBattlingStateAndBoughtAttacksReachTheModel()
        {
            using var wire = new SocialWire();
            var battling = wire.Listen("GC_GUILD_BATTLE_BATTLING");
            GuildbattleCGMessage.CG_GUILD_BATTLE_RANK(2);
            var ask = wire.Read();
            Assert.Equal(16291, ask.Id);
            Assert.Equal(2, ask.Body.Int());

            wire.Send(16287, b =>
            {
                b.Bool(true); b.Bool(true); b.Bool(false); b.Str("Mine"); b.Int(100); b.Str("Them"); b.Int(80); b.Int(7);
                b.Int(2); b.Int(3); b.Int(1); b.Int(40);
                b.Short(1); b.Long(55); b.Int(9); b.Str("Gate"); b.Int(1200);
                b.Short(1); b.Int(30); b.Int(4); b.Int(0); b.Str(""); b.Str("");
                b.Str("{\"t\":123456}");
            });
            wire.Flush();
            var model = GuildModelLocator.Singleton;
            Assert.Equal(3, model.FactionWarCurrentState);
            Assert.Equal(2, model.FactionWarCurrentStar);
            Assert.Equal(3, model.FactionWarAttackTimes);
            var args = (object[])Assert.Single(battling);
            var city = Assert.Single((List<GuildBattleCityData>)args[12]);
            Assert.Equal("Gate", city.name);
            Assert.Equal(30, Assert.Single(city.defendHero).level);
            Assert.Equal(123456L, args[13]);

            wire.Send(16289, b => { b.Byte(0); b.Int(5); b.Int(0); b.Int(60); b.Str(""); });
            wire.Send(16285, b => { b.Bool(false); b.Long(0); b.Bool(true); b.Bool(false); b.Str(""); });
            wire.Flush();
            Assert.Equal(5, model.FactionWarAttackTimes);
            Assert.Equal(60, model.FactionWarBuyCost);
            Assert.Equal(1, model.FactionWarCurrentState);
        }
    }
}
