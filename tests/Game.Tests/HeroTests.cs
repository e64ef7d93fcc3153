/*
 * Tests the hero, team and fashion models of the client. Each test builds a message body in the
 * order the handler for that message id reads it, dispatches it, and checks what the handler left
 * in PlayerModelLocator or ItemModelLocator and which notices it raised. The tests of outgoing
 * messages check the exact hex bytes a CG call writes. Every test shares the same singletons, so
 * Dispose resets them after each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one at a time, which these tests need because they all
    /// write the same singletons.
    /// </summary>
    [Collection("Game")]
    public class HeroTests : IDisposable
    {
        /// <summary>
        /// xUnit calls Dispose after each test, so the heroes, spirits, template ids and bag items
        /// one test seeds never reach the next test.
        /// </summary>
        public void Dispose()
        {
            PlayerModelLocator.Singleton.Reset();
            ItemModelLocator.Singleton.Reset();
        }

        /// <summary>
        /// Appends one hero record to b and returns b, so records can be chained after a single
        /// count. A teamPosition of 0 puts the hero in team slot 0, and 255 leaves it out of the
        /// team. Every record has one awake flag set and one int property, 601 = 30, which the
        /// roster test reads back.
        /// </summary>
        private static Body Hero(Body b, long uuid, int tid, byte teamPosition, string extra)
        {
            // uuid, template, improve, level, exp, fate, locked, position, awake flags, int properties, extraInfo
            return b.N(uuid).N(tid).N(1).N(30).N(5).N(0).B(0).B(teamPosition)
                .N(1).B(1).N(1).N(601).N(30).S("").S(extra);
        }

        [Fact]
        public void RosterFromServerFillsHeroesAndSpirits()
        {
            // The leading 2 is the record count, and it has to match the two Hero calls that
            // follow.
            Body body = new Body().N(2);
            Hero(body, 1, 10001, 0, "lord");
            Hero(body, 300, 11002, 255, "h2");
            // After the heroes comes one spirit record, template 11005 with count 12.
            Wire.Dispatch(1977, body.N(1).N(11005).N(12).S("").S(""));

            List<HeroData> heros = PlayerModelLocator.Singleton.heros;
            // The heroes stay in the order they were sent, with the lord first.
            Assert.Equal(new long[] { 1, 300 }, heros.Select(h => h.uuid));
            Assert.Equal(11002, heros[1].templateId);
            Assert.Equal(255, heros[1].teamPosition);
            Assert.True(heros[1].awakeAbility.Single());
            // Property 601 is found by the hero's uuid (300) and returns the 30 that Hero wrote.
            Assert.Equal(30, HeroManager.Singleton.GetHeroProperty(300, 601));
            Assert.Equal("h2", heros[1].extraInfo);
            Assert.Equal(12, PlayerModelLocator.Singleton.heroSpirits.Single(s => s.templateId == 11005).count);
        }

        [Fact]
        public void AddedHeroesKeepAtlasIdsUniqueAndDeleteRemovesByUuid()
        {
            // The atlas list already holds 11002, so adding that template again must not duplicate
            // it.
            PlayerModelLocator.Singleton.templateIds = new List<int> { 11002 };
            using (Wire wire = new Wire())
            {
                List<object> notices = wire.Listen("GC_HERO_BREAK_FLAG_CHANGE");
                Body add = new Body().N(3);
                Hero(add, 7, 11002, 255, "");
                Hero(add, 8, 11003, 255, "");
                Hero(add, 9, 11003, 255, "");
                Wire.Dispatch(1984, add.S(""));
                // The delete body has a count of 2 and then the uuids 8 and 99. No hero has uuid
                // 99, so only hero 8 is removed.
                Wire.Dispatch(1985, new Body().N(2).N(8).N(99).S(""));

                // 11002 was already in the list and 11003 arrives twice, so each id appears only
                // once.
                Assert.Equal(new[] { 11002, 11003 }, PlayerModelLocator.Singleton.templateIds);
                Assert.Equal(new long[] { 7, 9 }, PlayerModelLocator.Singleton.heros.Select(h => h.uuid));
                // The two dispatches together raise two break-flag notices.
                Assert.Equal(2, notices.Count);
            }
        }

        [Fact]
        public void ComposeSetsTheRestCountAndDropsTheFragmentAtZero()
        {
            PlayerModelLocator.Singleton.heroSpirits = new List<HeroSpiritInfoData>
            {
                new HeroSpiritInfoData { templateId = 11005, count = 60 }, new HeroSpiritInfoData { templateId = 11006, count = 50 }
            };
            using (Wire wire = new Wire())
            {
                List<object> notices = wire.Listen("GC_HERO_COMPOSE_SUCC");
                // The count is set to the rest count, not reduced by it: 60 becomes 10, not 50.
                Wire.Dispatch(1987, new Body().N(20).N(11005).N(10).S(""));
                // A rest count of 0 removes the 11006 fragment entirely, so only 11005 is left.
                Wire.Dispatch(1987, new Body().N(21).N(11006).N(0).S(""));
                Assert.Equal(10, PlayerModelLocator.Singleton.heroSpirits.Single().count);
                Assert.Equal(2, notices.Count);
            }
            // The frame has an 8-byte length (the 4-byte header plus the 4-byte template id), then
            // the message id, then 11005 written as 2AFD.
            Assert.Equal("000807C2" + "00002AFD", Wire.Sent(() => HeroCGMessage.CG_HERO_COMPOSE(11005)));
        }

        [Fact]
        public void StrengthenRequestWritesHeroTypeCardsAndTimes()
        {
            // Length 32 = 4 header + 8 uuid + 1 type + 2 count + 2 × 8 card uuids + 1 times.
            string sent = Wire.Sent(() => HeroCGMessage.CG_HERO_STRENGTH(5, 1, new List<long> { 7, 8 }, 2));
            // length 32, id 1978, uuid, type, count 2, the two card uuids, times
            Assert.Equal("002007BA" + "0000000000000005" + "01" + "0002" + "0000000000000007" + "0000000000000008" + "02", sent);
        }

        [Theory]
        [InlineData(0, 11005, 30, 255, 10002, 30, -1)]   // a hero in the team comes before a higher star outside it
        [InlineData(255, 11002, 30, 255, 11001, 30, 1)]  // then the higher star first
        [InlineData(255, 11003, 40, 255, 11002, 20, -1)] // same star and quality: the higher level first
        public void HeroSortOrder(int leftPos, int leftTid, int leftLevel, int rightPos, int rightTid, int rightLevel, int expected)
        {
            // Only the team position, the template id and the LEVEL property are set, so these are
            // the only inputs the comparer sees.
            Func<int, int, int, long, HeroData> hero = (pos, tid, level, uuid) => new HeroData
            {
                uuid = uuid, templateId = tid, teamPosition = (byte)pos,
                intProperties = new List<KeyValuePairIntData> { new KeyValuePairIntData { key = (int)HeroProperty.LEVEL, value = level } }
            };
            // Math.Sign is used because the test depends only on the sign of the comparer's
            // result, not its size.
            Assert.Equal(expected, Math.Sign(HeroManager.HeroCompare(hero(leftPos, leftTid, leftLevel, 1), hero(rightPos, rightTid, rightLevel, 2))));
        }

        [Fact]
        public void FormationSnapshotThenHeroChangeMovesTeamPositions()
        {
            PlayerModelLocator.Singleton.heros = new List<HeroData>
            {
                new HeroData { uuid = 1, teamPosition = 0 }, new HeroData { uuid = 2, teamPosition = 1 }, new HeroData { uuid = 3, teamPosition = 255 }
            };
            // hero uuids, one member gear block (2 equip uuids, 1 zhanhun), view order, result
            Wire.Dispatch(10068, new Body().N(2).N(1).N(2).N(1).N(2).S("e1").S("").N(1).N(0).S("").N(2).B(1).B(0).S(""));
            Assert.Equal(new long[] { 1, 2 }, PlayerModelLocator.Singleton.teamHeroUuids);
            // The one gear block keeps both equip slots, including the empty second one.
            Assert.Equal(new[] { "e1", "" }, PlayerModelLocator.Singleton.equips.Single().equipUuid);
            Assert.Equal(new byte[] { 1, 0 }, PlayerModelLocator.Singleton.teamView);

            using (Wire wire = new Wire())
            {
                List<object> notices = wire.Listen("GC_TEAM_CHANGE_HERO_SUCC");
                // This puts hero 3 into team slot 1, the slot hero 2 held.
                Wire.Dispatch(10072, new Body().B(1).N(3).S(""));
                Assert.Equal(new long[] { 1, 3 }, PlayerModelLocator.Singleton.teamHeroUuids);
                // Hero 2 leaves the team (255) and hero 3 takes position 1. Hero 1 stays at 0.
                Assert.Equal(new byte[] { 0, 255, 1 }, PlayerModelLocator.Singleton.heros.Select(h => h.teamPosition));
                // The notice carries the slot as a byte and the hero uuid as a long.
                Assert.Equal(new object[] { (byte)1, 3L }, (object[])notices.Single());
            }
            // The length is 13 = 4 header + 1 slot byte + 8 uuid bytes.
            Assert.Equal("000D2757" + "01" + "0000000000000003", Wire.Sent(() => TeamCGMessage.CG_TEAM_CHANGE_HERO(1, 3)));
        }

        [Fact]
        public void FashionEnhanceSetsTheLevelOfTheFashionWithThatUuid()
        {
            // Two fashions at level 1. Only the one whose uuid matches should change.
            ItemModelLocator.Singleton.UpdateBag((byte)ItemManager.BagType.Fashion, new List<CommonItemData>
            {
                new CommonItemData { uuid = "a1", level = 1 }, new CommonItemData { uuid = "a2", level = 1 }
            });
            using (Wire wire = new Wire())
            {
                List<object> notices = wire.Listen("GC_ENHANCE_AVATAR");
                Wire.Dispatch(3030, new Body().S("a2").N(3).S(""));
                // a1 stays at 1 and a2 takes the level 3 from the message.
                Assert.Equal(new short[] { 1, 3 }, ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Fashion).Select(i => i.level));
                Assert.Equal(new object[] { "a2", (short)3 }, (object[])notices.Single());
            }
            // length 8, id 3029, the uuid as a 2-byte length and its UTF-8 bytes
            Assert.Equal("00080BD5" + "0002" + "6132", Wire.Sent(() => ItemCGMessage.CG_ENHANCE_AVATAR("a2")));
        }
    }
}
