/*
 * Tests battle message handling: role data plus paged battle records starting a battle, the skip
 * rules chosen by battle kind, drop results, and the arena, cross score war, world boss and rebel
 * results. Every test gets its own Wire, shared by its listeners. The constructor resets raid
 * state and swaps PlayerModelLocator's playerProperty for a fixed dictionary. Dispose restores the
 * saved dictionary, resets every locator it touches, and puts BattleResult.CurBattleStatus back to
 * NONE, so the static battle state does not leak between tests.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class BattleTests : IDisposable
    {
        readonly Wire wire = new Wire();
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the real dictionary
        /// before the constructor replaces it.
        /// </summary>
        readonly Dictionary<int, int> savedProperty = PlayerModelLocator.Singleton.playerProperty;

        public BattleTests()
        {
            RaidModelLocator.Instance.Reset();
            // The drop-info test reads these back as OldLevel 12 (key 408) and OldExp 340 (key
            // 401).
            PlayerModelLocator.Singleton.playerProperty = new Dictionary<int, int> { { 408, 12 }, { 401, 340 } };
        }

        public void Dispose()
        {
            wire.Dispose();
            RaidModelLocator.Instance.Reset();
            ArenaModelLocator.Instance.Reset();
            PanjunModelLocator.Instance.Reset();
            WorldBossLocator.Instance.Reset();
            PlayerModelLocator.Singleton.playerProperty = savedProperty;
            // The record test leaves the status at REPONSE; resetting it keeps the other tests
            // starting from NONE.
            BattleResult.CurBattleStatus = BattleResult.BATTLESTATUS.NONE;
        }

        /// <summary>
        /// Writes one drop record (type, id, count) closed by an empty string; the drop-info and
        /// world boss bodies use it.
        /// </summary>
        static Body Drop(Body b, int type, int id, int count)
        {
            return b.N(type).N(id).N(count).S("");
        }

        [Fact]
        public void RoleDataThenLastRecordPageStartsTheBattleWithTheRounds()
        {
            // Writes one battle role record with the given name and a position byte; the other
            // fields are fixed.
            Func<Body, string, int, Body> role = (b, name, pos) => b.S(name).N(500).N(500).N(0).N(1001).B(pos).N(1).N(0).S("");
            // These seven header values come back unchanged as the first seven elements of the
            // GC_BATTLE_START payload.
            var data = new Body().N(101).N(1001).S("Liu Bei").N(1200).N(2002).S("Zhang Jiao").N(900).N(1).N(1);
            role(data, "Liu Bei", 2).N(1);
            // The defender's role is placed at position 5, which the test later reads from the
            // first round's defending roles.
            role(data, "Zhang Jiao", 5).S("").B(1).B(0).S("");
            Wire.Dispatch(MessageType.GC_BATTLE_ROLE_DATA, data);

            // Builds one record page with a single action whose attacking hero's hp change is hp,
            // for the given round, with a byte telling whether more pages follow.
            Func<int, int, bool, Body> page = (round, hp, more) =>
                new Body().N(1).N(1).B(2).B(0).B(1).N(5).S("").S("").N(hp).N(0).N(0).N(0).N(1).B(0).B(0).S("")
                    .N(0).S("").N(round).B(more ? 1 : 0).S("");
            var start = wire.Listen("GC_BATTLE_START");
            // This page says more pages follow, so the battle must not start yet.
            Wire.Dispatch(MessageType.GC_BATTLE_RECORD, page(0, 40, true));
            Assert.Empty(start);
            // a page past the known rounds is dropped and does not start the battle
            Wire.Dispatch(MessageType.GC_BATTLE_RECORD, page(1, 70, false));
            Assert.Empty(start);
            // The closing page for round 0 starts the battle with the actions of both round-0
            // pages joined in arrival order: 40, then 60.
            Wire.Dispatch(MessageType.GC_BATTLE_RECORD, page(0, 60, false));

            // start[^1] is the most recent GC_BATTLE_START payload.
            object[] v = (object[])start[^1];
            Assert.Equal(new object[] { 101, 1001, "Liu Bei", 1200, 2002, "Zhang Jiao", 900 }, v[..7]);
            var rounds = (List<BattleRecordData>)v[7];
            Assert.Equal(5, rounds[0].defanceBattleRoles[0].position);
            // The 70 from the dropped page does not appear among the joined actions.
            Assert.Equal(new[] { 40, 60 }, rounds[0].battleActionRecords.ConvertAll(r => r.attackHeros[0].changedHp));
            Assert.Equal((byte)1, v[8]);
            Assert.Equal(BattleResult.BATTLESTATUS.REPONSE, BattleResult.CurBattleStatus);
        }

        [Fact]
        public void PvpRequestWritesUuidThenType()
        {
            // length 16, id 5212, uuid, type
            Assert.Equal("0010145C" + "0000000102030405" + "00000003", Wire.Sent(() => BattleCGMessage.CG_START_PVP_BATTLE(0x0102030405L, 3)));
        }

        [Fact]
        public void DropInfoFillsTheResultScreenWithTheLevelBeforeTheBattle()
        {
            // One drop (type 1, template 30003, count 2), then 150 exp.
            Wire.Dispatch(MessageType.GC_RAID_DROP_INFO, Drop(new Body().N(1), 1, 30003, 2).N(150).S(""));
            var need = RaidModelLocator.Instance.BattleResultNeed;
            Assert.Equal(150, need.ExpToAdd);
            // The old level and exp come from the playerProperty set in the constructor, not from
            // the message.
            Assert.Equal(12, need.OldLevel);
            Assert.Equal(340, need.OldExp);
            Assert.Equal(30003, Assert.Single(need.DropInfoDatas).dropTemplateId);
        }

        public static IEnumerable<object[]> SkipCases()
        {
            yield return new object[] { 10101, 3, true };   // cleared with 3 stars
            yield return new object[] { 10101, 2, false };  // fewer stars
            yield return new object[] { 10102, 3, false };  // another stage of the raid is full
        }

        [Theory]
        [MemberData(nameof(SkipCases))]
        public void NormalStageMaySkipOnlyAfterThreeStars(int stageId, int star, bool skip)
        {
            // Raid 101 only knows stage 10101, at the star count of the case; the whole list is
            // replaced, and Dispose resets the raid state.
            RaidModelLocator.Instance.NormalRaidInfos = new List<RaidInfoData>
            {
                new RaidInfoData { raidTemplateId = 101, stageInfo = new List<RaidStageInfoData> { new RaidStageInfoData { stageTempId = 10101, star = (byte)star } } }
            };
            // Looking up raid 101 always gives the Normal type here; only SkipStatus depends on
            // the stage and its stars.
            BattleResult.SetBattleTypeViaRaidId(101, stageId);
            Assert.Equal(RaidConstent.PveBattleType.Normal, BattleResult.CurPveBattleType);
            Assert.Equal(skip, BattleResult.SkipStatus);
        }

        [Theory]
        [InlineData(RaidConstent.PveBattleType.Daily, RaidConstent.PvpBattleType.Arena, false)]
        [InlineData(RaidConstent.PveBattleType.PanJun, RaidConstent.PvpBattleType.Arena, true)]
        [InlineData(RaidConstent.PveBattleType.Lingdi, RaidConstent.PvpBattleType.Arena, false)]
        [InlineData(null, RaidConstent.PvpBattleType.Arena, true)]
        [InlineData(null, RaidConstent.PvpBattleType.Guide, false)]
        public void SkipFollowsTheBattleKind(RaidConstent.PveBattleType? pve, RaidConstent.PvpBattleType pvp, bool skip)
        {
            // When a PvE kind is given, the PvP value of the case is never used.
            if (pve.HasValue)
            {
                BattleResult.SetBattleTypeViaPveType(pve.Value);
            }
            else
            {
                BattleResult.SetBattleTypeViaPvPType((int)pvp);
            }
            Assert.Equal(skip, BattleResult.SkipStatus);
        }

        [Fact]
        public void ArenaInfoSetsTheRankAndListsTheOpponents()
        {
            // Writes one arena fighter: uuid, rank, name, two fixed numbers and a closing empty
            // string.
            Func<Body, long, int, string, Body> fighter = (b, uuid, rank, name) => b.N(uuid).N(rank).S(name).N(1001).N(5000).S("");
            // The header is the player's rank 57, a value 3 and a count of 2 fighters; then comes
            // a second list with a count of 1.
            var body = fighter(fighter(new Body().N(57).N(3).N(2), 9000000001L, 40, "Cao Cao"), 9000000002L, 41, "Sun Quan").N(1);
            fighter(body, 7L, 1, "Lu Bu").S("");
            var msg = wire.Listen(NotificationType.GC_ARENA);
            Wire.Dispatch(MessageType.GC_ARENA, body);
            Assert.Equal(57, ArenaModelLocator.Instance.Rank);
            object[] v = (object[])msg[^1];
            // The second payload element passes the header's 3 through, and elements 2 and 3 are
            // the two fighter lists in order.
            Assert.Equal(3, v[1]);
            var opponents = (List<ArenaFighterData>)v[2];
            Assert.Equal(new[] { 9000000001L, 9000000002L }, opponents.ConvertAll(f => f.uuid));
            Assert.Equal("Sun Quan", opponents[1].name);
            Assert.Equal("Lu Bu", Assert.Single((List<ArenaFighterData>)v[3]).name);
        }

        [Fact]
        public void ScoreWarResultReachesTheResultScreen()
        {
            var msg = wire.Listen("GC_CROSS_SCORE_BATTLE_RESULT");
            // The leading byte 1 arrives as the bool true, and the five ints follow in the order
            // they were sent.
            Wire.Dispatch(MessageType.GC_CROSS_SCORE_BATTLE_RESULT, new Body().B(1).N(2).N(30).N(1230).N(15).N(4).S(""));
            Assert.Equal(new object[] { true, 2, 30, 1230, 15, 4 }, (object[])msg[^1]);
        }

        [Fact]
        public void WorldBossResultIsKeptWithBothBonusLists()
        {
            // Lucky byte 1 and kill byte 0, then damage, gongxun and feat, then a count of 1 and a
            // lucky drop, then a count of 1 and a kill drop of count 500.
            var body = Drop(Drop(new Body().B(1).B(0).N(88000).N(120).N(35).N(1), 1, 30003, 1).N(1), 99, 2, 500).S("");
            Wire.Dispatch(MessageType.GC_WORLD_BOSS_BATTLE_RESULT, body);
            var b = WorldBossLocator.Instance;
            Assert.True(b.lucky);
            Assert.False(b.kill);
            Assert.Equal(new[] { 88000, 120, 35 }, new[] { b.damage, b.gongxun, b.feat });
            Assert.Equal(30003, Assert.Single(b.luckyBonus).dropTemplateId);
            Assert.Equal(500, Assert.Single(b.killBonus).dropCount);
        }

        [Fact]
        public void PanjunResultAndClaimedRewards()
        {
            var msg = wire.Listen(NotificationType.GC_PANJUN_BATTLE_RESULT);
            Wire.Dispatch(MessageType.GC_PANJUN_BATTLE_RESULT, new Body().N(4200).N(12).N(3).S(""));
            var p = PanjunModelLocator.Instance;
            Assert.Equal(new[] { 4200, 12, 3 }, new[] { p.PanJunResultNeedData.Damage, p.PanJunResultNeedData.GongXun, p.PanJunResultNeedData.Feat });
            Assert.Equal(new object[] { 4200, 12, 3 }, (object[])msg[^1]);

            // A reward list, followed by two success messages for the same reward 2.
            Wire.Dispatch(MessageType.GC_PANJUN_RECIEVE_LIST, new Body().N(2).N(1).N(1).S(""));
            Wire.Dispatch(MessageType.GC_PANJUN_RECIEVE_REWARD_SUCC, new Body().N(2).S(""));
            Wire.Dispatch(MessageType.GC_PANJUN_RECIEVE_REWARD_SUCC, new Body().N(2).S(""));
            // Reward 2 appears once although its success came twice, after the 1 from the list.
            Assert.Equal(new[] { 1, 2 }, p.ReceiveRewardTempIds);
        }
    }
}
