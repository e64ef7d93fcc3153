/*
 * Tests how the client handles item, awake-item, equipment, treasure, hero-resolve and plunder
 * messages. Each test builds a server message body with Body, dispatches it through Wire by
 * message id, then checks the ItemModelLocator and PlunderModelLocator state and the notifications
 * Wire recorded. Outgoing requests are checked as hex strings of the bytes that Wire.Sent
 * captures. The "Game" collection keeps these tests from running in parallel with others that use
 * the same singletons, and Dispose resets both locators so each test starts from empty bags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Refine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class BagTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test and disposes it afterwards, so this cleanup
        /// runs after every fact.
        /// </summary>
        public void Dispose()
        {
            // Bags filled directly through UpdateBag would otherwise carry over into the next
            // test, because the locator is a process-wide singleton.
            ItemModelLocator.Singleton.Reset();
            PlunderModelLocator.Singleton.Reset();
        }

        /// <summary>One item record as GC_BAG_UPDATE and GC_ITEM_UPDATE read it: no attribute lists.</summary>
        private static Body Item(Body b, string uuid, int index, int tid, int count, string extra)
        {
            // uuid, index, template, type, count, level, exp, refine level/exp, enhance cost, wash level, wear, lock
            return b.S(uuid).N(index).N(tid).B(1).N(count).N(1).N(0).N(0).N(0).N(0).N(0).B(0).B(0)
                .N(0).N(0).N(0).S(extra);
        }

        /// <summary>
        /// Reads the bag live from the locator on every call, so an assertion always sees the state
        /// left by the dispatches before it.
        /// </summary>
        private static List<CommonItemData> Bag(ItemManager.BagType bag)
        {
            return ItemModelLocator.Singleton.GetBagItemData(bag);
        }

        [Fact]
        public void BagUpdateThenItemUpdateAndRemoveBySlotIndex()
        {
            using (Wire wire = new Wire())
            {
                // Listen returns a list that collects the payload of each notification of that
                // name while the Wire is in use.
                List<object> updated = wire.Listen("GC_BAG_UPDATE"), removed = wire.Listen("GC_REMOVE_ITEM");
                // Bag type byte 1, then a record count of 2, followed by the two records that Item
                // appends.
                Body bag = new Body().B(1).N(2);
                Item(bag, "u1", 0, 30001, 5, "x");
                Item(bag, "u2", 1, 30002, 1, "y");
                Wire.Dispatch(2959, bag.S(""));
                // Bag type 1 lands in BagType.Item, and the records keep the order they were sent
                // in.
                Assert.Equal(new[] { "x", "y" }, Bag(ItemManager.BagType.Item).Select(i => i.extraInfo));
                // The GC_BAG_UPDATE payload is an object array whose first element is the bag type
                // byte.
                Assert.Equal((byte)1, ((object[])updated.Single())[0]);

                Wire.Dispatch(2951, Item(new Body().B(1), "u1", 0, 30001, 9, "").S(""));   // same slot: replaced
                Wire.Dispatch(2951, Item(new Body().B(1), "u3", 4, 30003, 2, "").S(""));   // new slot: appended
                Wire.Dispatch(2961, new Body().B(1).N(1).S(""));                       // slot 1 removed

                // Removal goes by slot index, not by list position: u3 sits at position 1 but in
                // slot 4, so it survives, while u2 in slot 1 is dropped.
                Assert.Equal(new[] { "u1", "u3" }, Bag(ItemManager.BagType.Item).Select(i => i.uuid));
                // The count is 9, not 5 plus 9, which shows that an update for an occupied slot
                // replaces the record instead of adding to it.
                Assert.Equal(9, Bag(ItemManager.BagType.Item)[0].count);
                Assert.Single(removed);
            }
        }

        [Fact]
        public void ItemCountAddsEveryStackOfTheTemplateInTheTypesBag()
        {
            // Bag 1 holds two stacks of template 30001 (3 and 4), and they sum to 7, while the
            // 30002 stack is ignored.
            ItemModelLocator.Singleton.UpdateBag(1, new List<CommonItemData>
            {
                new CommonItemData { templateId = 30001, count = 3 }, new CommonItemData { templateId = 30002, count = 8 },
                new CommonItemData { templateId = 30001, count = 4 }
            });
            // The single 30001 in bag 2 only counts when the Equipment type is asked for, so the
            // item type selects which bag is summed.
            ItemModelLocator.Singleton.UpdateBag(2, new List<CommonItemData> { new CommonItemData { templateId = 30001, count = 1 } });
            Assert.Equal(7, ItemManager.Singleton.GetItemCountByTemplateId(30001, ItemManager.ItemType.NormalItem));
            Assert.Equal(1, ItemManager.Singleton.GetItemCountByTemplateId(30001, ItemManager.ItemType.Equipment));
            // use: length 9, id 2962, bag 1, slot 3, count 2
            Assert.Equal("00090B92" + "01" + "0003" + "0002", Wire.Sent(() => ItemCGMessage.CG_USE_ITEM(1, 3, 2)));
        }

        [Fact]
        public void AwakeItemUpdateReplacesRemovesAtZeroAndAppendsNewOnes()
        {
            using (Wire wire = new Wire())
            {
                List<object>[] notices = { wire.Listen("GC_AWAKE_ITEM_ADD"), wire.Listen("GC_AWAKE_ITEM_UPDATE"), wire.Listen("GC_AWAKE_ITEM_REMOVE") };
                // The initial awake list is a count of 2, then a template id, a count and an empty
                // string for each entry.
                Wire.Dispatch(3025, new Body().N(2).N(60001).N(2).S("").N(60002).N(1).S("").S(""));
                // The update carries three entries: 60001 goes to count 5 in place, 60002 at count
                // 0 is removed, and 60003 is new, so it is appended after 60001.
                Wire.Dispatch(3026, new Body().N(3).N(60001).N(5).S("").N(60002).N(0).S("").N(60003).N(1).S("").S(""));
                Assert.Equal(new[] { 60001, 60003 }, ItemModelLocator.Singleton.AwakeItemList.Select(a => a.templateId));
                Assert.Equal(5, ItemModelLocator.Singleton.AwakeItemList[0].count);
                // Across both dispatches, the add, update and remove notifications are each posted
                // exactly once.
                Assert.Equal(new[] { 1, 1, 1 }, notices.Select(n => n.Count));
            }
        }

        [Fact]
        public void EquipEnhanceSetsTheLevelOfThatSlotAndAttrsGrowPerLevel()
        {
            // Two equipment slots share template 40001 at level 1, so the update below must be
            // keyed by slot rather than by template.
            ItemModelLocator.Singleton.UpdateBag(2, new List<CommonItemData>
            {
                new CommonItemData { index = 1, templateId = 40001, level = 1 }, new CommonItemData { index = 2, templateId = 40001, level = 1 }
            });
            using (Wire wire = new Wire())
            {
                List<object> notices = wire.Listen("GC_ENHANCE_EQUIP_SUCC");
                Wire.Dispatch(3001, new Body().N(2).N(5).N(1).N(4).S(""));
                // Only slot 2 moves to level 5; slot 1, which has the same template, stays at
                // level 1.
                Assert.Equal(new short[] { 1, 5 }, Bag(ItemManager.BagType.Equipment).Select(i => i.level));
                Assert.Single(notices);
            }
            // Iron Sword: attack (302) BaseVal 50 at level 1, +5 a level
            Dictionary<int, double> attrs = EquipManager.Singleton.GetEquipLevelAttrs(5, ItemManager.Singleton.GetEquipItemTemplateById(40001));
            // Worked value: a base of 50 at level 1 plus 5 for each of the 4 levels gained makes
            // 70 at level 5.
            Assert.Equal(70, attrs[302]);
            // After the header, the slot and the level are each written as two bytes (four hex
            // digits).
            Assert.Equal("00080BB8" + "0002" + "0005", Wire.Sent(() => ItemCGMessage.CG_ENHANCE_EQUIP(2, 5)));
        }

        [Fact]
        public void TreasureEnhanceAddsLevelsAndRefineRaisesWashLevel()
        {
            // A treasure in bag 3, slot 3, at level 2 with wash level 0.
            ItemModelLocator.Singleton.UpdateBag(3, new List<CommonItemData> { new CommonItemData { index = 3, templateId = 50001, level = 2, washLevel = 0 } });
            // Slot 3 gains 2 levels (2 to 4) and its current exp is set to 150.
            Wire.Dispatch(2991, new Body().N(3).N(2).N(150).S(""));
            // The refine message for slot 3 raises the wash level by one, from 0 to 1.
            Wire.Dispatch(2992, new Body().N(3).S(""));
            CommonItemData treasure = Bag(ItemManager.BagType.Treasure).Single();
            Assert.Equal(4, treasure.level);
            Assert.Equal(150, treasure.curExp);
            Assert.Equal(1, treasure.washLevel);
            // length 12, id 2989, target slot 3, two cost slots 4 and 5
            Assert.Equal("000C0BAD" + "0003" + "0002" + "0004" + "0005", Wire.Sent(() => ItemCGMessage.CG_ENHANCE_TREASURE(3, new List<short> { 4, 5 })));
        }

        [Fact]
        public void HeroResolveRewardsLeaveOutZeroCurrencies()
        {
            using (Wire wire = new Wire())
            {
                List<object> notices = wire.Listen("GC_RESOVLE_HERO_GETS");
                // silver 500, hero spirit 0, god spirit 2, one item, one hero
                Wire.Dispatch(10133, new Body().N(500).N(0).N(2).N(1).N(30001).N(3).S("").N(1).N(11005).N(1).S("").S(""));
                // The notification payload is the reward list itself, not an object array.
                List<GetItemData> got = (List<GetItemData>)notices.Single();
                // The zero hero spirit yields no entry, so five inputs give four rewards:
                // currencies first, then items, then heroes.
                Assert.Equal(new[] { GetItemType.SILVER, GetItemType.HEROGODSPIRIT, GetItemType.ITEM, GetItemType.HERO }, got.Select(g => g.Type));
                Assert.Equal(new[] { 500, 2, 3, 1 }, got.Select(g => g.Num));
                Assert.Equal(11005, got[3].TemplateId);
            }
            // length 14, id 10125, count 1, the hero uuid
            Assert.Equal("000E278D" + "0001" + "0000000000000009", Wire.Sent(() => LianhuaCGMessage.CG_RESOVLE_HEROS(new List<long> { 9 })));
        }

        [Fact]
        public void PlunderInfoThenComposeUsesOneOfEachFragment()
        {
            using (Wire wire = new Wire())
            {
                List<object> notices = wire.Listen("GC_GENERATE_RESULT");
                // fragments 51001 x1, 51002 x2, 51003 x1; initial treasures [50001]
                Wire.Dispatch(MessageType.GC_REQ_PLUNDER_INFO, new Body().N(3).N(51001).N(1).S("").N(51002).N(2).S("").N(51003).N(1).S("").N(1).N(50001).S(""));
                // The trailing list of the plunder info (one treasure, 50001) is kept as
                // InitDebris.
                Assert.Equal(new[] { 50001 }, PlunderModelLocator.Singleton.InitDebris);

                Wire.Dispatch(MessageType.GC_GENERATE_RESULT, new Body().N(50001).S(""));   // Art of War: fragments 51001, 51002
                // Composing takes one of each fragment: 51001 drops from 1 to 0 and disappears,
                // 51002 drops from 2 to 1 and keeps its place, and 51003 is untouched.
                Assert.Equal(new[] { 51002, 51003 }, PlunderModelLocator.Singleton.TreasureDebris.Select(d => d.templateId));
                Assert.Equal(1, PlunderModelLocator.Singleton.TreasureDebris[0].count);
                // The compose notification carries only the treasure's template id.
                Assert.Equal(50001, notices.Single());
            }
            // length 8, id 11329, treasure id
            Assert.Equal("00082C41" + "0000C351", Wire.Sent(() => PlunderCGMessage.CG_GENERATE_TREASURE(50001)));
        }
    }
}
