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
        public void Dispose()
        {
            ItemModelLocator.Singleton.Reset();
            PlunderModelLocator.Singleton.Reset();
        }

        /// <summary>One item record as GC_BAG_UPDATE and GC_ITEM_UPDATE read it: no attribute lists.</summary>
        private static HeroBagGc Item(HeroBagGc b, string uuid, int index, int tid, int count, string extra)
        {
            // uuid, index, template, type, count, level, exp, refine level/exp, enhance cost, wash level, wear, lock
            return b.Str(uuid).Int(index).Int(tid).Byte(1).Int(count).Int(1).Int(0).Int(0).Int(0).Int(0).Int(0).Byte(0).Byte(0)
                .Int(0).Int(0).Int(0).Str(extra);
        }

        private static List<CommonItemData> Bag(ItemManager.BagType bag)
        {
            return ItemModelLocator.Singleton.GetBagItemData(bag);
        }

        [Fact]
        public void BagUpdateThenItemUpdateAndRemoveBySlotIndex()
        {
            using (HeroBagNotices notices = new HeroBagNotices("GC_BAG_UPDATE", "GC_REMOVE_ITEM"))
            {
                HeroBagGc bag = new HeroBagGc().Byte(1).Int(2);
                Item(bag, "u1", 0, 30001, 5, "x");
                Item(bag, "u2", 1, 30002, 1, "y");
                bag.Str("").Dispatch(2959);
                Assert.Equal(new[] { "x", "y" }, Bag(ItemManager.BagType.Item).Select(i => i.extraInfo));
                Assert.Equal((byte)1, ((object[])notices.Got["GC_BAG_UPDATE"].Single())[0]);

                Item(new HeroBagGc().Byte(1), "u1", 0, 30001, 9, "").Str("").Dispatch(2951);   // same slot: replaced
                Item(new HeroBagGc().Byte(1), "u3", 4, 30003, 2, "").Str("").Dispatch(2951);   // new slot: appended
                new HeroBagGc().Byte(1).Int(1).Str("").Dispatch(2961);                       // slot 1 removed

                Assert.Equal(new[] { "u1", "u3" }, Bag(ItemManager.BagType.Item).Select(i => i.uuid));
                Assert.Equal(9, Bag(ItemManager.BagType.Item)[0].count);
                Assert.Single(notices.Got["GC_REMOVE_ITEM"]);
            }
        }

        [Fact]
        public void ItemCountAddsEveryStackOfTheTemplateInTheTypesBag()
        {
            ItemModelLocator.Singleton.UpdateBag(1, new List<CommonItemData>
            {
                new CommonItemData { templateId = 30001, count = 3 }, new CommonItemData { templateId = 30002, count = 8 },
                new CommonItemData { templateId = 30001, count = 4 }
            });
            ItemModelLocator.Singleton.UpdateBag(2, new List<CommonItemData> { new CommonItemData { templateId = 30001, count = 1 } });
            Assert.Equal(7, ItemManager.Singleton.GetItemCountByTemplateId(30001, ItemManager.ItemType.NormalItem));
            Assert.Equal(1, ItemManager.Singleton.GetItemCountByTemplateId(30001, ItemManager.ItemType.Equipment));
            // use: length 9, id 2962, bag 1, slot 3, count 2
            Assert.Equal("00090B92" + "01" + "0003" + "0002", HeroBagGc.Sent(() => ItemCGMessage.CG_USE_ITEM(1, 3, 2)));
        }

        [Fact]
        public void AwakeItemUpdateReplacesRemovesAtZeroAndAppendsNewOnes()
        {
            using (HeroBagNotices notices = new HeroBagNotices("GC_AWAKE_ITEM_ADD", "GC_AWAKE_ITEM_UPDATE", "GC_AWAKE_ITEM_REMOVE"))
            {
                new HeroBagGc().Int(2).Int(60001).Int(2).Str("").Int(60002).Int(1).Str("").Str("").Dispatch(3025);
                new HeroBagGc().Int(3).Int(60001).Int(5).Str("").Int(60002).Int(0).Str("").Int(60003).Int(1).Str("").Str("").Dispatch(3026);
                Assert.Equal(new[] { 60001, 60003 }, ItemModelLocator.Singleton.AwakeItemList.Select(a => a.templateId));
                Assert.Equal(5, ItemModelLocator.Singleton.AwakeItemList[0].count);
                Assert.Equal(new[] { 1, 1, 1 }, new[] { "GC_AWAKE_ITEM_ADD", "GC_AWAKE_ITEM_UPDATE", "GC_AWAKE_ITEM_REMOVE" }.Select(n => notices.Got[n].Count));
            }
        }

        [Fact]
        public void EquipEnhanceSetsTheLevelOfThatSlotAndAttrsGrowPerLevel()
        {
            ItemModelLocator.Singleton.UpdateBag(2, new List<CommonItemData>
            {
                new CommonItemData { index = 1, templateId = 40001, level = 1 }, new CommonItemData { index = 2, templateId = 40001, level = 1 }
            });
            using (HeroBagNotices notices = new HeroBagNotices("GC_ENHANCE_EQUIP_SUCC"))
            {
                new HeroBagGc().Int(2).Int(5).Int(1).Int(4).Str("").Dispatch(3001);
                Assert.Equal(new short[] { 1, 5 }, Bag(ItemManager.BagType.Equipment).Select(i => i.level));
                Assert.Single(notices.Got["GC_ENHANCE_EQUIP_SUCC"]);
            }
            // Iron Sword: BaseVal 50 at level 1, +5 a level
            Dictionary<int, double> attrs = EquipManager.Singleton.GetEquipLevelAttrs(5, ItemManager.Singleton.GetEquipItemTemplateById(40001));
            Assert.Equal(70, attrs[1]);
            Assert.Equal("00080BB8" + "0002" + "0005", HeroBagGc.Sent(() => ItemCGMessage.CG_ENHANCE_EQUIP(2, 5)));
        }

        [Fact]
        public void TreasureEnhanceAddsLevelsAndRefineRaisesWashLevel()
        {
            ItemModelLocator.Singleton.UpdateBag(3, new List<CommonItemData> { new CommonItemData { index = 3, templateId = 50001, level = 2, washLevel = 0 } });
            new HeroBagGc().Int(3).Int(2).Int(150).Str("").Dispatch(2991);
            new HeroBagGc().Int(3).Str("").Dispatch(2992);
            CommonItemData treasure = Bag(ItemManager.BagType.Treasure).Single();
            Assert.Equal(4, treasure.level);
            Assert.Equal(150, treasure.curExp);
            Assert.Equal(1, treasure.washLevel);
            // length 12, id 2989, target slot 3, two cost slots 4 and 5
            Assert.Equal("000C0BAD" + "0003" + "0002" + "0004" + "0005", HeroBagGc.Sent(() => ItemCGMessage.CG_ENHANCE_TREASURE(3, new List<short> { 4, 5 })));
        }

        [Fact]
        public void HeroResolveRewardsLeaveOutZeroCurrencies()
        {
            using (HeroBagNotices notices = new HeroBagNotices("GC_RESOVLE_HERO_GETS"))
            {
                // silver 500, hero spirit 0, god spirit 2, one item, one hero
                new HeroBagGc().Int(500).Int(0).Int(2).Int(1).Int(30001).Int(3).Str("").Int(1).Int(11005).Int(1).Str("").Str("")
                    .Dispatch(10133);
                List<GetItemData> got = (List<GetItemData>)notices.Got["GC_RESOVLE_HERO_GETS"].Single();
                Assert.Equal(new[] { GetItemType.SILVER, GetItemType.HEROGODSPIRIT, GetItemType.ITEM, GetItemType.HERO }, got.Select(g => g.Type));
                Assert.Equal(new[] { 500, 2, 3, 1 }, got.Select(g => g.Num));
                Assert.Equal(11005, got[3].TemplateId);
            }
            // length 14, id 10125, count 1, the hero uuid
            Assert.Equal("000E278D" + "0001" + "0000000000000009", HeroBagGc.Sent(() => LianhuaCGMessage.CG_RESOVLE_HEROS(new List<long> { 9 })));
        }

        [Fact]
        public void PlunderInfoThenComposeUsesOneOfEachFragment()
        {
            using (HeroBagNotices notices = new HeroBagNotices("GC_GENERATE_RESULT"))
            {
                // fragments 51001 x1, 51002 x2, 51003 x1; initial treasures [50001]
                new HeroBagGc().Int(3).Int(51001).Int(1).Str("").Int(51002).Int(2).Str("").Int(51003).Int(1).Str("").Int(1).Int(50001).Str("")
                    .Dispatch(MessageType.GC_REQ_PLUNDER_INFO);
                Assert.Equal(new[] { 50001 }, PlunderModelLocator.Singleton.InitDebris);

                new HeroBagGc().Int(50001).Str("").Dispatch(MessageType.GC_GENERATE_RESULT);   // Art of War: fragments 51001, 51002
                Assert.Equal(new[] { 51002, 51003 }, PlunderModelLocator.Singleton.TreasureDebris.Select(d => d.templateId));
                Assert.Equal(1, PlunderModelLocator.Singleton.TreasureDebris[0].count);
                Assert.Equal(50001, notices.Got["GC_GENERATE_RESULT"].Single());
            }
            // length 8, id 11329, treasure id
            Assert.Equal("00082C41" + "0000C351", HeroBagGc.Sent(() => PlunderCGMessage.CG_GENERATE_TREASURE(50001)));
        }
    }
}
