/*
 * Plays the consume activities through the client UI against the game server. The lucky wheel
 * covers free, paid and refused draws, a tile's reward tip and the end-of-activity ranking; the
 * wishing tree covers picks, a free refresh, the bag exchange and its own ranking. Each test
 * starts a freshly named role with Play.Start, moves by clicking object paths under UI Root, and
 * reads labels with Play.Text. Server-side role and activity state is read and changed only under
 * lock (Play.Server). Tests that move the shared activity end time save it first and restore it in
 * finally.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The consume activities reached from home (BtnConsume) and the lucky wheel among them, played by a user.</summary>
    [Collection("Game")]
    public class WheelJobTests
    {
        /// <summary>
        /// The window paths end in "(Clone)/" because Unity names instantiated prefabs that way;
        /// every label path below is appended to one of these roots.
        /// </summary>
        const string Activities = "UI Root/WindowLayer/Window_ConsumeActivities(Clone)/";
        const string Wheel = "UI Root/WindowLayer/Window_RotaryTable(Clone)/";
        const string Bubble = "UI Root/TipLayer/CommonBubble/UILabel";

        /// <summary>The object's text once it reads `expected` (frames run while it does not yet).</summary>
        internal static string Until(string path, string expected)
        {
            string text = Play.Text(path);
            for (int i = 0; i < 60 && text != expected; i++)
            {
                Play.Frames(10);
                text = Play.Text(path);
            }
            return text;
        }

        /// <summary>Home's activity button, the activity list, the wheel (the third row) entered.</summary>
        static void OpenWheel()
        {
            Play.Click(Play.Home + "content_top/BtnConsume");
            // Checks the third row's title before clicking, so a reordered activity list fails
            // here rather than opening a different activity.
            Assert.Equal("Lucky Wheel", Play.Text(Activities + "ScrollView/Wrap Content/2/Title_label"));
            Play.Click(Activities + "ScrollView/Wrap Content/2");
            Play.Click(Activities + "Entry_Btn");
            Play.WaitFor(Wheel + "Label_RotaryTitle");
        }

        [Fact]
        public void OneFreeDrawThenTenPaidDrawsGiveTheWheelsRewardsAndGrowThePool()
        {
            string name = Play.NewName("Wheel ");
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                int pool;
                // The pool is read before any draw so its growth can be compared afterwards.
                lock (Play.Server) pool = Play.Server.WheelPool[1];
                OpenWheel();
                Assert.Equal("1", Play.Text(Wheel + "ActivityObject/OneTip/FreeCost/Label_CostFreeValue"));
                Play.Click(Wheel + "ActivityObject/SimpleButton_One");
                // Points reach 10 after the free draw, the rank shows 1, and one paid draw is
                // priced at 20.
                Assert.Equal("10", Until(Wheel + "Label_PointValue", "10"));
                Assert.Equal("Rank 1", Play.Text(Wheel + "Label_RankValue"));
                Assert.Equal("20", Play.Text(Wheel + "ActivityObject/OneTip/GoldCost/Label_CostGlodValue"));
                lock (Play.Server)
                {
                    Assert.Equal(0, role.WheelFree[1]);
                    // The free draw took no gold; the pool grew by a draw's share unless the draw won half of it.
                    Assert.True(role.Props[409] >= 100);
                    Assert.True(Play.Server.WheelPool[1] == pool + 10 || Play.Server.WheelPool[1] == pool + 10 - (pool + 10) / 2);
                    // Gives 200 of reward currency 1 through the role's session, so the ten draws
                    // priced at 180 can be paid.
                    Play.Server.Online.Single(s => s.Role == role).Give(GameServer.Session.RewardCurrency, 1, 200);
                }

                // The ten draws' gold is taken and ten of the wheel's bonuses are drawn (the buttons wait for the spin, 5 s).
                Play.Frames(600);
                int gold, silver;
                // Gold and silver are captured after the spin wait, so only the ten draws' effect
                // is measured.
                lock (Play.Server) (gold, silver) = (role.Props[409], role.Props[412]);
                Play.Click(Wheel + "ActivityObject/SimpleButton_Ten");
                // Points go from 10 to 110: ten for each of the ten draws.
                Assert.Equal("110", Until(Wheel + "Label_PointValue", "110"));
                Assert.Equal("Ten spins done", Play.Text("UI Root/WindowLayer/Window_BonusResult(Clone)/Label_Tip"));
                lock (Play.Server)
                {
                    // Only a lower bound is checked, the old gold less the 180 cost, because the
                    // drawn bonuses may add gold back.
                    Assert.True(role.Props[409] >= gold - 180);
                    // Either more silver or a 30002 item counts as paid-out bonuses.
                    Assert.True(role.Props[412] > silver || role.Items.Any(it => it.TemplateId == 30002));
                }
            }
        }

        [Fact]
        public void ATileClickedShowsTheRewardItGives()
        {
            using (Play.Start(Play.NewName("Wheel ")))
            {
                OpenWheel();
                // The eighth tile of the normal wheel is LuckyWheel.json row 14: reward 3, 10 energy.
                Play.Click(Wheel + "ActivityObject/Center/Reward_8/ItemRotaryReward(Clone)");
                const string tile = "UI Root/WindowLayer/Window_BonusItemInfo(Clone)/BonusDisplay/Grid/UIRewardItem(Clone)/";
                Assert.Equal("Energy", Play.Text(tile + "Name"));
                Assert.Equal("10", Play.Text(tile + "Count"));
            }
        }

        [Fact]
        public void TenDrawsWithTooLittleGoldAreRefusedAndNothingIsTaken()
        {
            string name = Play.NewName("Wheel ");
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                OpenWheel();
                // Ten draws cost 180, while a new role holds 100 gold.
                Assert.Equal("180", Play.Text(Wheel + "ActivityObject/TenTip/GoldCost/Label_CostGlodValue"));
                Play.Click(Wheel + "ActivityObject/SimpleButton_Ten");
                Assert.Equal("Not enough gold.", Play.Text(Bubble));
                lock (Play.Server)
                {
                    // Gold stays 100 and no points appear under key 3, so the refused request
                    // changed nothing on the server.
                    Assert.Equal(100, role.Props[409]);
                    Assert.False(role.ActivityPoints.ContainsKey(3));
                }
            }
        }

        [Fact]
        public void OnceTheWheelEndsItsWindowShowsThePointRanking()
        {
            string other = Play.NewName("Spinner "), name = Play.NewName("Wheel ");
            // Opening and closing a session creates the other role, so it exists in the ranking.
            using (Play.Start(other)) { }
            using (Play.Start(name))
            {
                long end;
                lock (Play.Server)
                {
                    // The other role has one point more, so the player ranks second.
                    Play.Role(other).ActivityPoints[3] = 900000;
                    Play.Role(name).ActivityPoints[3] = 899999;
                    end = Play.Server.ConsumeActivityEnd;
                    // An end time of 0 puts the activity in the past, so the wheel opens on its
                    // ranking instead of the draw buttons.
                    Play.Server.ConsumeActivityEnd = 0;
                }
                try
                {
                    OpenWheel();
                    const string rank = Wheel + "RewardObject/GetHoleRewardItem(Clone)/";
                    Assert.Equal("Lucky Wheel rewards", Play.Text(Wheel + "Label_RotaryTitle"));
                    Assert.Equal("You are ranked 2", Play.Text(rank + "Label_Talk"));
                    Assert.Equal("Points:899999", Play.Text(rank + "RankPoint"));
                    Assert.Equal(other, Play.Text(rank + "RankList/ScrollView/Grid/HolePointRankItem(Clone)#1/Label_Name"));
                    // The player's screen names the second row "#2" itself.
                    Assert.Contains(rank + "RankList/ScrollView/Grid/HolePointRankItem(Clone)#2/Label_Name \"" + name + "\"", Play.Screen());
                    Assert.False(Play.Shown(Wheel + "ActivityObject"));
                }
                finally
                {
                    lock (Play.Server) Play.Server.ConsumeActivityEnd = end;
                }
            }
        }

        const string Tree = "UI Root/WindowLayer/Window_WishTree(Clone)/";

        /// <summary>Home's activity button, the activity list, the wishing tree (the first row) entered.</summary>
        static void OpenWishTree()
        {
            // Unlike OpenWheel, this opens the first row without checking its title and waits for
            // the pick-all price instead.
            Play.Click(Play.Home + "content_top/BtnConsume");
            Play.Click(Activities + "ScrollView/Wrap Content/0");
            Play.Click(Activities + "Entry_Btn");
            // Six bags on a new tree: picking all costs 6 x 20 gold.
            Assert.Equal("120", Until(Tree + "InfoPanel/OneKeyLabel/Content", "120"));
        }

        [Fact]
        public void PickingOneBagThenAFreeRefreshThenPickingAllWithTooLittleGoldIsRefused()
        {
            string name = Play.NewName("Wisher ");
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                OpenWishTree();
                Play.Click(Tree + "InfoPanel/PickButton");
                // The pick's result is awaited through the coin label. On the server exactly one
                // bag is marked picked and one bag is counted in WishBags.
                Assert.Equal("10", Until(Tree + "SimpleLabel_Coin/Content", "10"));
                Assert.Equal("80", Play.Text(Tree + "EnergyLabel"));
                lock (Play.Server)
                {
                    Assert.Single(role.WishTree, b => b.Picked);
                    Assert.Equal(1, role.WishBags.Values.Sum());
                }

                // The refresh is free: it uses up the only free refresh and clears every picked
                // mark. Gold stays 80, as the single pick already took 20 of the 100, and the
                // label now shows a refresh price of 10.
                Play.Click(Tree + "InfoPanel/RefreshButton");
                Assert.Equal("10", Until(Tree + "InfoPanel/RefreshLabel/Content", "10"));
                lock (Play.Server)
                {
                    Assert.Equal(0, role.WishFreeRefreshes);
                    Assert.DoesNotContain(role.WishTree, b => b.Picked);
                    Assert.Equal(80, role.Props[409]);
                }

                // Picking all six bags costs 120 gold: the window refuses it with 80.
                Play.Click(Tree + "InfoPanel/OneKeyButton");
                Assert.Equal("Not enough gold.", Play.Text("UI Root/TipLayer/UIBubbleItem(Clone)/Text"));
                // Still 80: the refusal happens in the window, so no gold is taken.
                lock (Play.Server) Assert.Equal(80, role.Props[409]);
            }
        }

        [Fact]
        public void PickingAllBagsTakesTheirGoldGivesEveryBagAndShowsThemTogether()
        {
            string name = Play.NewName("Wisher ");
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                // 100 more gold brings the role to 200, enough for the 120 pick-all, leaving 80
                // afterwards.
                lock (Play.Server) Play.Server.Online.Single(s => s.Role == role).Give(GameServer.Session.RewardCurrency, 1, 100);
                OpenWishTree();
                Play.Click(Tree + "InfoPanel/OneKeyButton");
                // Pick-all asks for confirmation in a CommonAlert before it is sent.
                Play.Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit");
                Assert.Equal("60", Until(Tree + "SimpleLabel_Coin/Content", "60"));
                Assert.Equal("Bag rewards", Play.Text("UI Root/WindowLayer/Window_WishTreeOneKeyWard(Clone)/Label_Title"));
                lock (Play.Server)
                {
                    Assert.All(role.WishTree, b => Assert.True(b.Picked));
                    Assert.Equal(6, role.WishBags.Values.Sum());
                    Assert.Equal(80, role.Props[409]);
                }
            }
        }
        [Fact]
        public void TheExchangeTakesTheGoodsPriceInBagsAndRefusesWhatTheBagsDoNotPay()
        {
            string name = Play.NewName("Wisher ");
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                // Sums 40001 counts across all stacks, so the check holds whether a new item is
                // added or an existing stack grows.
                int Swords() => role.Items.Where(it => it.TemplateId == 40001).Sum(it => it.Count);
                int swords;
                lock (Play.Server)
                {
                    // Three bags of colour 22, shown as red x3, and one each of 23 and 24.
                    foreach (var (colour, bags) in new[] { (22, 3), (23, 1), (24, 1) }) role.WishBags[colour] = bags;
                    swords = Swords();
                }
                OpenWishTree();
                Play.Click(Tree + "SimpleButton_Meritorious");
                const string exchange = "UI Root/WindowLayer/Window_WishTreeExchange(Clone)/";
                const string goods = exchange + "ShopList/ScrollView/Grid/Item_WishTreeExchange(Clone)";
                Assert.Equal("x3", Play.Text(exchange + "SimpleLabel_Red"));
                // The Iron Sword costs a bag of each colour, twice a day.
                Assert.Equal("Iron Sword", Play.Text(goods + "#2/Label_Name"));
                Assert.Equal("2/2 left", Play.Text(goods + "#2/Label_BuyCountLimit"));
                Play.Click(goods + "#2/SimpleButton_Buy");
                // The buy goes through a confirmation window whose own button sends it.
                Play.Click("UI Root/WindowLayer/Window_WishTreeShop(Clone)/SimpleButton_Buy/Button");
                Assert.Equal("1/2 left", Until(goods + "#2/Label_BuyCountLimit", "1/2 left"));
                Assert.Equal("x2", Play.Text(exchange + "SimpleLabel_Red"));
                Assert.Equal("x0", Play.Text(exchange + "SimpleLabel_Yellow"));
                lock (Play.Server)
                {
                    // One bag of each colour is taken and exactly one sword is added.
                    Assert.Equal(new[] { 2, 0, 0 }, new[] { 22, 23, 24 }.Select(c => role.WishBags[c]));
                    Assert.Equal(swords + 1, Swords());
                }

                // No gold bag is left for a second sword: the row refuses it and nothing is taken.
                Play.Click(goods + "#2/SimpleButton_Buy");
                Assert.Equal("Not enough gold bags.", Play.Text("UI Root/TipLayer/UIBubbleItem(Clone)/Text"));
                lock (Play.Server) Assert.Equal(2, role.WishBags[22]);
            }
        }
        [Fact]
        public void WhenTheTreeEndsWhileItIsOpenItShowsThePointRanking()
        {
            string name = Play.NewName("Wisher ");
            using (Play.Start(name))
            {
                long end;
                lock (Play.Server)
                {
                    // 900000 points under key 1 put this role at the top of the tree's ranking.
                    Play.Role(name).ActivityPoints[1] = 900000;
                    end = Play.Server.ConsumeActivityEnd;
                    // Ends the activity eight seconds from now, so the end notice arrives while
                    // the window is open; the old value is restored in finally.
                    Play.Server.ConsumeActivityEnd = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 8000;
                }
                try
                {
                    OpenWishTree();
                    // The server tells the open window when the activity ends; it asks again and shows the result.
                    Assert.Equal("You are ranked 1", Play.Text(Tree + "RankPanel/Label_Talk"));
                    Assert.Equal(name, Play.Text(Tree + "RankPanel/RankList/ScrollView/Grid/Item_WishTreePlayerItem(Clone)/Label_rankName"));
                    Assert.Equal("Points:900000", Play.Text(Tree + "RankPanel/Label_Dem"));
                    // The info panel is hidden once the ranking is shown.
                    Assert.False(Play.Shown(Tree + "InfoPanel"));
                }
                finally
                {
                    lock (Play.Server) Play.Server.ConsumeActivityEnd = end;
                }
            }
        }
    }
}
