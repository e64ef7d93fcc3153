/*
 * Plays the bag, shop, prize, pub, market, awakening, camp and month card jobs from the home scene
 * of a new role. Each test checks both the labels the client shows and the role the shared server
 * keeps. OpenShop and BuyFirst are the common route into the VIP pack's shop and its buy flow;
 * other tests begin from the starters in BossJobTests, GuildWarJobTests and ActivityJobTests.
 * Server state is read and changed under lock(Play.Server), often before a click, so the client
 * then meets a state it did not build itself. Refusals sent by the server are read from the
 * Refusal path, and client-side tips from Bubble.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The bag, shop, recharge and month card jobs, played from home as a user does.</summary>
    [Collection("Game")]
    public class ShopJobTests
    {
        /// <summary>
        /// Paths that end in a slash take a child's name appended; Row and BagRow point at the
        /// first row of the shop list and of the bag list.
        /// </summary>
        const string Recharge = "UI Root/WindowLayer/Window_Recharge(Clone)/";
        const string Shop = "UI Root/WindowLayer/Window_Shop(Clone)/";
        const string Row = Shop + "ShopList/ScrollView/Grid/Item_Shop(Clone)/";
        const string Buy = "UI Root/WindowLayer/Window_Buy(Clone)/";
        const string Alert = "UI Root/TipLayer/CommonAlert(Clone)/";
        const string Bubble = "UI Root/TipLayer/CommonBubble/UILabel";
        /// <summary>The server's failure message, shown by BubbleManager.</summary>
        const string Refusal = "UI Root/TipLayer/UIBubbleItem(Clone)/Text";
        /// <summary>
        /// Gold and Silver are the home's top labels, and the tests compare their text, so the
        /// amounts are written as strings.
        /// </summary>
        const string Gold = Play.Home + "content_top/layer_gold/Label";
        const string Silver = Play.Home + "content_top/layer_coin/Label";
        const string BagRow = "UI Root/WindowLayer/Window_Bag(Clone)/List_Bag/ScrollView/Grid/Item_Bag(Clone)/";

        /// <summary>Home → recharge → VIP perks → the VIP pack's shop, on the goods tab (0) or the VIP tab (1).</summary>
        static void OpenShop(int tab)
        {
            // Needs the home scene in front; each click opens the next window along the route.
            Play.Click(Play.Home + "content_top/RechargeButton");
            Play.Click(Recharge + "ChargeContent/SimpleButton_View/Button");
            Play.Click(Recharge + "VipContent/ScrollView/Table/BagContent/SimpleButton_Buy/Button");
            // Tabs are named from 1, so tab 0 clicks Tab1.
            Play.Click(Shop + "MenuGroup/Tab" + (tab + 1) + "/Button");
        }

        /// <summary>Buys the first row of the tab shown, count times over.</summary>
        static void BuyFirst(int count)
        {
            Play.Click(Row + "SimpleButton_Buy/Button");
            // The buy window starts at one, so count - 1 clicks on the plus give count; a count of
            // 0 or 1 buys one.
            for (int i = 1; i < count; i++) Play.Click(Buy + "Sprite_Add");
            Play.Click(Buy + "SimpleButton_Buy/Button");
            // The purchase is sent only after the confirming alert.
            Play.Click(Alert + "Btn_Submit/Button");
        }

        [Fact]
        public void BuyingTakesTheGoldGivesTheItemAndCountsTheDailyLimit()
        {
            string name = Play.NewName("Buyer ");
            using (Play.Start(name))
            {
                OpenShop(0);
                // The goods tab's first row is the item of template 30001 that the asserts below
                // count.
                Assert.Equal("Exp Potion", Play.Text(Row + "Label_Name"));
                BuyFirst(2);
                // Worked through: after two buys, 3 are left today, so the daily limit is 5.
                Assert.Equal("3 left today", Play.Text(Row + "Label_BuyCountLimit"));
                // A new role shows 100 gold (see the charge list test), and two buys leave 60, so
                // each costs 20.
                Assert.Equal("60", Play.Text(Gold));
                // The count is summed over every entry of the template, since the role may hold
                // one item in several stacks.
                Assert.Equal(2, Play.Role(name).Items.Where(i => i.TemplateId == 30001).Sum(i => i.Count));
            }
        }

        [Fact]
        public void TheServerRefusesABuyOverTheLimitOrThePurse()
        {
            string name = Play.NewName("Refused ");
            using (Play.Start(name))
            {
                OpenShop(0);
                var role = Play.Role(name);
                // Today's count for shop entry (1, 1) is set to 5 with the current time; 5 is the
                // limit the first test derives, so the first buy is refused on the limit.
                lock (Play.Server) role.ShopBuys[(1, 1)] = (5, System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                BuyFirst(1);
                Assert.Equal("The buy limit of this item is reached.", Play.Text(Refusal));
                // With the count cleared, setting property 409 to zero leaves only the price to
                // refuse the second buy.
                lock (Play.Server) { role.ShopBuys.Clear(); role.Props[409] = 0; }
                BuyFirst(1);
                Assert.Equal("Not enough to pay for this.", Play.Text(Refusal));
                // Neither refused buy gave the item.
                Assert.DoesNotContain(role.Items, i => i.TemplateId == 30001);
            }
        }

        [Fact]
        public void UsingThePackGivesItsRewardsAndTheChosenBoxGivesTheHero()
        {
            string name = Play.NewName("Opener ");
            using (Play.Start(name))
            {
                // Tab 1 is the VIP tab, whose first row is the VIP pack.
                OpenShop(1);
                BuyFirst(1);
                // The shop is closed so the home's bag button can be reached.
                Play.Click(Shop + "IconButton_Close");
                Play.Click(Play.Home + "layerBottomRight/Buttons/Bag");
                Assert.Equal("VIP Pack", Play.Text(BagRow + "Label_Name"));
                Play.Click(BagRow + "SimpleButton_Use/Button");
                // Using the pack pays silver and puts a Hero Chest at the top of the bag.
                Assert.Equal("12000", Play.Text(Silver));
                Assert.Equal("Hero Chest", Play.Text(BagRow + "Label_Name"));
                Play.Click(BagRow + "SimpleButton_Use/Button");
                // The first reward in the choice list is taken, and confirming it gives hero 11003
                // and uses up the chest.
                Play.Click("UI Root/WindowLayer/Window_SelectItemReward(Clone)/RewardList/ScrollView/UISelectRewardItem(Clone)");
                Play.Click("UI Root/WindowLayer/Window_SelectItemReward(Clone)/SimpleButton_Ok/Button");
                Assert.NotEqual("Hero Chest", Play.Text(BagRow + "Label_Name"));
                Assert.Contains(Play.Role(name).Heroes, h => h.TemplateId == 11003);
            }
        }

        [Fact]
        public void TheChargeListShowsTheCardsAndPackagesAndChoosingOneAddsNoGold()
        {
            using (Play.Start())
            {
                Play.Click(Play.Home + "content_top/RechargeButton");
                string item = Recharge + "ChargeContent/ItemList/ScrollView/Grid/UIReChargeItem(Clone)";
                Assert.Equal("Month card 1", Play.Text(item + "/money_Label"));
                Assert.Equal("60", Play.Text(Recharge + "TopContent/VipLevelContent/GlodValueLabel"));
                // The dev platform asks no order: the game says so (an SDK's order and unpaid billing: PlatformJobTests).
                Play.Click(item);
                Assert.Equal("Recharging is not available on this device.", Play.Text(Bubble));
                // No gold is added: the home label keeps the 100 a new role starts with.
                Assert.Equal("100", Play.Text(Gold));
            }
        }

        [Fact]
        public void AReceivedPrizeGivesItsRewardsAndLeavesTheBox()
        {
            string name = Play.NewName("Prized ");
            using (Play.Start(name))
            {
                // The prize is added to the role's live session under the lock, so the home shows
                // its button without a new login.
                lock (Play.Server) Play.Server.Online.First(s => s.Role?.Name == name).AddPrize(2, "Arena", "Rank 3 reward", (99, 3, 500), (1, 30002, 1));
                Play.Click(Play.Home + "content_top/Grid/BtnPrizes");
                string row = "UI Root/WindowLayer/Window_Prizes(Clone)/PrizesTypeList/ScrollView/Grid/PrizesTypeItem(Clone)/";
                Assert.Equal("Rank 3 reward", Play.Text(row + "Label_TypeDes"));
                Play.Click(row + "SimpleButton_Get/Button");
                // Worked through: a new role holds 10000 silver (the 3000 compose in the awakening
                // test leaves 7000), so receiving this prize paid 500.
                Assert.Equal("10500", Play.Text(Silver));
                // Once received, the prize leaves the role's box and the home's prize button
                // hides.
                Assert.Empty(Play.Role(name).Prizes);
                Assert.False(Play.Shown(Play.Home + "content_top/Grid/BtnPrizes"));
            }
        }

        /// <summary>A prize posted to every role (GAMESERVER_PRIZES) is in the box of a role entering after it: received
        /// once, its reward paid; a second player on the same role, still showing it, is refused.</summary>
        [Fact]
        public void APostedPrizeIsReceivedOnceAndASecondReceiveIsRefused()
        {
            const string Row = "UI Root/WindowLayer/Window_Prizes(Clone)/PrizesTypeList/ScrollView/Grid/PrizesTypeItem(Clone)/";
            string name = Play.NewName("Posted "), account = Play.NewName("post");
            // The same tuple is kept so the finally removes exactly the entry added here.
            var posted = ("Compensation", "Sorry for the maintenance.", 2);
            // The role is started under a named account so the extra players below can log in to
            // it.
            using (Play.Start(name, account))
            {
                // The prize is posted after the role exists, so it reaches the players that log in
                // next.
                lock (Play.Server) Play.Server.PostedPrizes.Add(posted);
                try
                {
                    // The first extra player opens the box and keeps it showing while a second
                    // player receives the prize.
                    using (var showing = Play.Login(account))
                    {
                        Play.Click(Play.Home + "content_top/Grid/BtnPrizes");
                        Assert.Equal("Sorry for the maintenance.", Play.Text(Row + "Label_TypeDes"));
                        using (Play.Login(account))
                        {
                            Play.Click(Play.Home + "content_top/Grid/BtnPrizes");
                            Play.Click(Row + "SimpleButton_Get/Button");
                            Assert.Equal("15000", Play.Text(Silver));
                        }
                        // Play.Use switches back to the first extra player, whose window still
                        // offers the prize.
                        Play.Use(showing);
                        Play.Click(Row + "SimpleButton_Get/Button");
                        Assert.Equal("This prize was already received.", Play.Text(Refusal));
                        // Property 412 stays at the 15000 the first receive left, so the refused
                        // receive paid nothing.
                        lock (Play.Server) Assert.Equal(15000, Play.Role(name).Prop(412));
                    }
                }
                finally
                {
                    // The prize is removed in the finally, even when an assert fails, so roles
                    // entering in later tests do not find it.
                    lock (Play.Server) Play.Server.PostedPrizes.Remove(posted);
                }
            }
        }

        [Fact]
        public void ThePubDrawsFreeThenRefusesAPaidDrawWithoutGold()
        {
            string name = Play.NewName("Recruiter ");
            using (Play.Start(name))
            {
                // The route is the same as the pack test's up to using the Hero Chest; what then
                // tops the bag is a Recruit Order.
                OpenShop(1);
                BuyFirst(1);
                Play.Click(Shop + "IconButton_Close");
                Play.Click(Play.Home + "layerBottomRight/Buttons/Bag");
                Play.Click(BagRow + "SimpleButton_Use/Button");
                Play.Click(BagRow + "SimpleButton_Use/Button");
                Play.Click("UI Root/WindowLayer/Window_SelectItemReward(Clone)/RewardList/ScrollView/UISelectRewardItem(Clone)");
                Play.Click("UI Root/WindowLayer/Window_SelectItemReward(Clone)/SimpleButton_Ok/Button");
                Assert.Equal("Recruit Order", Play.Text(BagRow + "Label_Name"));
                // Using the Recruit Order opens the pub with its draw shown as free.
                Play.Click(BagRow + "SimpleButton_Use/Button");
                const string pub = "UI Root/WindowLayer/Window_Pub(Clone)/IconButtonObj/IconButton_Shenjiang/";
                Assert.Equal("Free now", Play.Text(pub + "Label_Time"));
                int heroes = Play.Role(name).Heroes.Count;
                // The constant ends in a slash for its children, so the slash is trimmed to click
                // the button itself.
                Play.Click(pub.TrimEnd('/'));
                Play.Click("UI Root/WindowLayer/Window_PubInfo(Clone)/IconButton_One");
                // Waiting for the result window makes the hero count below read after the draw has
                // reached the server.
                Play.WaitFor("UI Root/WindowLayer/Window_PubCalling(Clone)/Label_HeroName");
                Assert.Equal(heroes + 1, Play.Role(name).Heroes.Count);
                Assert.Equal(17000, Play.Role(name).Props[412]);
                Play.Click("UI Root/WindowLayer/Window_PubCalling(Clone)/IconButton_Close");
                Play.Click(pub.TrimEnd('/'));
                Play.Click("UI Root/WindowLayer/Window_PubInfo(Clone)/IconButton_One");
                // The second draw is paid, so it passes through a confirming alert before the
                // server refuses it, and the hero count stays where the free draw left it.
                Play.Click(Alert + "Btn_Submit/Button");
                Assert.Equal("Not enough gold to recruit.", Play.Text(Refusal));
                Assert.Equal(heroes + 1, Play.Role(name).Heroes.Count);
            }
        }

        /// <summary>The session of a role in play, to give it things as another job would.</summary>
        static GameServer.Session SessionOf(string name) => Play.Server.Online.First(s => s.Role?.Name == name);

        /// <summary>The normal pub's ten draws paid by ten of its cost item (the free draws used up), then a draw with none
        /// left refused.</summary>
        [Fact]
        public void TenNormalDrawsTakeTenCostItemsAndADrawWithoutOneIsRefused()
        {
            const string Info = "UI Root/WindowLayer/Window_PubInfo(Clone)/";
            string name = Play.NewName("Tokens ");
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                lock (Play.Server)
                {
                    // The free draws under key 1 are set to 5 for today's UTC date, so the draws
                    // below have none free and must be paid with the cost item.
                    role.FreeDraws[1] = (5, System.DateTime.UtcNow.Date);
                    // Ten of template 30001 are given through the live session, so the window sees
                    // them when it opens.
                    Play.Server.Online.First(s => s.Role == role).Give(1, 30001, 10);
                }
                int heroes = role.Heroes.Count;
                Play.Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_jiuguan_01_collider");
                Play.Click("UI Root/WindowLayer/Window_Pub(Clone)/IconButtonObj/IconButton_Zhanjiang");
                // The window shows the ten tokens held as its cost money.
                Assert.Equal("10", Play.Text(Info + "SimpleLabel_Money1/Content"));
                Play.Click(Info + "IconButton_Ten");
                Assert.Equal("0", Play.Text("UI Root/WindowLayer/Window_PubCalling(Clone)/SimpleLabel_Money2/Content"));
                // One ten-draw adds ten heroes; both values are read under one lock as a single
                // tuple.
                lock (Play.Server) Assert.Equal((heroes + 10, 20000), (role.Heroes.Count, role.Prop(412)));
                Play.Click("UI Root/WindowLayer/Window_PubCalling(Clone)/IconButton_Close");
                Play.Click("UI Root/WindowLayer/Window_Pub(Clone)/IconButtonObj/IconButton_Zhanjiang");
                // With no tokens left, the ten-draw button is hidden, so only the single draw can
                // be tried.
                Assert.False(Play.Shown(Info + "IconButton_Ten"));
                Play.Click(Info + "IconButton_One");
                Assert.Equal("Not enough recruiting tokens.", Play.Text(Refusal));
            }
        }

        [Fact]
        public void TheMarketOpensFromTheRefineryAndARefreshTakesTheTokenFirstThenGold()
        {
            string name = Play.NewName("Marketer ");
            const string market = "UI Root/WindowLayer/Window_SpecialShop(Clone)/";
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                // One item 30001 is given; the market takes it for the first refresh before any
                // gold.
                lock (Play.Server) SessionOf(name).Give(GameServer.Session.RewardItem, 30001, 1);
                Play.Click(Play.Home + "layerBottomRight/Buttons/Equip");
                Play.Click("UI Root/WindowLayer/Window_Equipment(Clone)/IconButton_Break");
                Play.Click("UI Root/WindowLayer/Window_Refine(Clone)/Content_Refine/IconButton_HeroShop");
                Assert.Equal("Zhou Yu", Play.Text(market + "Element0/Label_Name"));
                // Worked through: 10 refreshes remain and 1 of 1 token is held. The first refresh
                // takes the token, leaving 9 refreshes, 100 gold and no item, and the cost label
                // then shows 20.
                Assert.Equal("10", Play.Text(market + "SimpleLabel_RefreshTimes/Content"));
                Assert.Equal("1/1", Play.Text(market + "SimpleLabel_RefreshCount/Content"));
                Play.Click(market + "SimpleButton_Refresh/Button");
                // One frame lets the answer update the labels before they are read.
                Play.Frames();
                Assert.Equal("9", Play.Text(market + "SimpleLabel_RefreshTimes/Content"));
                Assert.Equal("100", Play.Text(market + "SimpleLabel_Gold/Content"));
                Assert.DoesNotContain(role.Items, i => i.TemplateId == 30001);
                Assert.Equal("20", Play.Text(market + "SimpleLabel_RefreshCount/Content"));
                Play.Click(market + "SimpleButton_Refresh/Button");
                // The gold refresh needs the confirming alert; it leaves 8 refreshes and 100 - 20
                // = 80 gold.
                Play.Click(Alert + "Btn_Submit/Button");
                Play.Frames();
                Assert.Equal("8", Play.Text(market + "SimpleLabel_RefreshTimes/Content"));
                Assert.Equal("80", Play.Text(market + "SimpleLabel_Gold/Content"));
            }
        }

        [Fact]
        public void AwakeningItemsComposeInTheComposeWindowAndBreakDownFromTheBag()
        {
            string name = Play.NewName("Awaker ");
            const string bag = "UI Root/WindowLayer/Window_Bag(Clone)/";
            const string compose = "UI Root/WindowLayer/Window_WakeItemCompose(Clone)/";
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                lock (Play.Server)
                {
                    // Only the items given here: the lord's starting awakening items are taken first.
                    foreach (var held in role.AwakeItems.ToList()) SessionOf(name).Take(GameServer.Session.RewardAwakeItem, held.Key, held.Value);
                    // Two of 60001 and one of 60002 are given; the compose window counts the first
                    // as 2/2.
                    SessionOf(name).Give(GameServer.Session.RewardAwakeItem, 60001, 2);
                    SessionOf(name).Give(GameServer.Session.RewardAwakeItem, 60002, 1);
                }
                Play.Click(Play.Home + "layerBottomRight/Buttons/Bag");
                Play.Click(bag + "MenuGroup/Tab2/Button");
                Play.Click(bag + "IconButton_Check");
                Play.Click("UI Root/WindowLayer/Window_WakeItemCheck(Clone)/ScrollView/UITable/UIWakeCheckItem3/Grid/UICheckItem(Clone)#3");
                Assert.Equal("Awake Gem", Play.Text("UI Root/WindowLayer/Window_WakeItemInfo(Clone)/Label_Name"));
                Play.Click("UI Root/WindowLayer/Window_WakeItemInfo(Clone)/SimpleButton_Compose/Button");
                Assert.Equal("2/2", Play.Text(compose + "TreeItem1/Count"));
                // Worked through: 3000 silver taken from the 10000 a new role holds leaves the
                // 7000 asserted after composing, and one 60003 is made.
                Assert.Equal("3000", Play.Text(compose + "SimpleLabel_CostSilver/Content"));
                Play.Click(compose + "SimpleButton_Compose/Button");
                Assert.Equal("Composed.", Play.Text(Refusal));
                Assert.Equal("7000", Play.Text(Silver));
                Assert.Equal(1, role.AwakeItems[60003]);
                Play.Click(compose + "SimpleButton_Compose/Button");
                // The materials were used up, so a second compose is refused.
                Assert.Equal("Not enough materials to compose.", Play.Text(Refusal));
                // The windows are closed in the reverse of their opening order to get back to the
                // bag.
                Play.Click(compose + "IconButton_Close");
                Play.Click("UI Root/WindowLayer/Window_WakeItemInfo(Clone)/IconButton_Close");
                Play.Click("UI Root/WindowLayer/Window_WakeItemCheck(Clone)/IconButton_Close");
                Assert.Equal("Awake Gem", Play.Text(bag + "List_Awake/ScrollView/Grid/Item_Bag(Clone)/Label_Name"));
                Play.Click(bag + "List_Awake/ScrollView/Grid/Item_Bag(Clone)/SimpleButton_Use/Button");
                Play.Click("UI Root/WindowLayer/Window_WakeItemBreak(Clone)/SimpleButton_Ok/Button");
                Play.Frames();
                // Breaking the item down removes the 60003 and leaves property 433 at 50.
                Assert.False(role.AwakeItems.ContainsKey(60003));
                Assert.Equal(50, role.Props[433]);
            }
        }
    

        [Fact]
        public void TheCampDrawGivesLuckAndCountsDrawsAndTheLuckyBuyWaitsForFullLuck()
        {
            string name = Play.NewName("Camper ");
            const string camp = "UI Root/WindowLayer/Window_Jiangxing(Clone)/";
            const string pick = "UI Root/WindowLayer/Window_SelectItemReward(Clone)/";
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                Play.Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_jiuguan_01_collider");
                Play.Click("UI Root/WindowLayer/Window_Pub(Clone)/IconButtonObj/IconButton_Zhenying");
                // A new role has 10 camp draws.
                Assert.Equal("10 draws left", Play.Text(camp + "Label_CallTimes"));
                Play.Click(camp + "IconButton_xy");
                Play.Click(pick + "RewardList/ScrollView/UISelectRewardItem(Clone)");
                Play.Click(pick + "SimpleButton_Ok/Button");
                Assert.Equal("Needs 100 luck.", Play.Text(Refusal));
                // Hero and fragment totals are taken before the draw, so the changes below are
                // measured from here.
                int heroes = role.Heroes.Count, fragments = role.Spirits.Values.Sum();
                Play.Click(camp + "IconButton_One");
                // The bar fills once the wheel has turned to the drawn hero.
                for (int i = 0; i < 20 && Play.Text(camp + "Label_Progress") != "Luck 10/100"; i++) Play.Frames();
                // The assert repeats the loop's check, so a wait that ran out after 20 frames
                // fails here.
                Assert.Equal("Luck 10/100", Play.Text(camp + "Label_Progress"));
                Assert.Equal("9 draws left", Play.Text(camp + "Label_CallTimes"));
                // The draw gives one fragment and no hero; the hero count rises only after the
                // lucky buy below.
                Assert.Equal(fragments + 1, role.Spirits.Values.Sum());
                lock (Play.Server)
                {
                    // Property 465 is set to 100 on the server, and SendProps pushes it to the
                    // client, so the lucky buy is tried with the 100 luck it asks for.
                    role.Props[465] = 100;
                    SessionOf(name).SendProps(465);
                }
                Play.Click(camp + "IconButton_xy");
                Play.Click(pick + "RewardList/ScrollView/UISelectRewardItem(Clone)");
                Play.Click(pick + "SimpleButton_Ok/Button");
                Play.Frames();
                // The lucky buy spends all 100 and gives one hero.
                Assert.Equal(0, role.Props[465]);
                Assert.Equal(heroes + 1, role.Heroes.Count);
            }
        }

        /// <summary>The merit shop, reached from the rebels window (the tower's Supress, then its shop button), prices in merit
        /// (currency 12, property 441) through the shops' buy window, as the treasure hole's shop does.</summary>
        [Fact]
        public void TheMeritShopFromTheRebelsWindowTakesMeritAndCountsTheDailyLimit()
        {
            const string Merit = "UI Root/WindowLayer/Window_ZhanGongShop(Clone)/";
            const string Stone = Merit + "ShopList/ScrollView/Grid/Item_ZhanGongShop(Clone)/";
            // role is caught by StartWith's setup callback so the merit can be read on the server
            // afterwards.
            GameServer.Role role = null;
            // The setup sets property 408 to 30 and merit to 500 before the role enters.
            using (BossJobTests.StartWith(r => { role = r; r.Props[408] = 30; r.Props[441] = 500; }))
            {
                Play.Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_qiancengta_01_collider");
                Play.Click("UI Root/WindowLayer/Window_ChallengeTower(Clone)/Supress");
                Play.Click("UI Root/WindowLayer/Window_PanJun(Clone)/SimpleButton_ZhanGongShop");
                Assert.Equal("Break Stone", Play.Text(Stone + "Label_Name"));
                Play.Click(Stone + "SimpleButton_Buy/Button");
                // One plus click buys two, and this buy window needs no confirming alert, unlike
                // BuyFirst.
                Play.Click(Buy + "Sprite_Add");
                Play.Click(Buy + "SimpleButton_Buy/Button");
                Play.Frames();
                Assert.Equal("3/5 left today", Play.Text(Stone + "Label_BuyCountLimit"));
                // Worked through: two buys from 500 merit leave 300, so each costs 100, and 3 of 5
                // are left today.
                Assert.Equal("300", Play.Text(Merit + "SimpleLabel_ZG/Content"));
                lock (Play.Server) Assert.Equal(300, role.Prop(441));
            }
        }

        /// <summary>The granary shop, reached from the guild granary's exchange button, prices in the member's own provisions
        /// or honour (not a role property); the server refuses when they fall short of what the window last showed.</summary>
        [Fact]
        public void TheGranaryShopTakesTheMembersProvisionsOrHonourAndRefusesWhenShort()
        {
            const string GranaryShop = "UI Root/WindowLayer/Window_GranaryShop(Clone)/";
            const string Pill = GranaryShop + "ShopList/ScrollView/Grid/Item_GranaryShop(Clone)#3/", Stone = GranaryShop + "ShopList/ScrollView/Grid/Item_GranaryShop(Clone)#4/";
            // Leader gives a guild led by a new role, and that leader's role gets the provisions
            // and honour below.
            using (GuildWarJobTests.Leader("", out var guild))
            {
                var role = guild.Leader.Role;
                int stones;
                // Provisions 20 and honour 40 are set on the member, and the stones held are
                // counted before buying.
                lock (Play.Server) { role.Provisions = 20; role.Honor = 40; stones = role.Items.Where(i => i.TemplateId == 30005).Sum(i => i.Count); }
                Play.Click("Game Root/map_gonghui_01(Clone)/collider/gh_liangcang_01");
                Play.Click("UI Root/WindowLayer/Window_FactionGranary(Clone)/IconButton_Exchange");
                Assert.Equal("Refine Stone", Play.Text(Stone + "Label_Name"));
                Play.Click(Stone + "SimpleButton_Buy/Button");
                // Stone and Pill are the fourth and third rows, and one of each is bought.
                Play.Click(Pill + "SimpleButton_Buy/Button");
                Play.Frames();
                // Worked through: from 20 provisions and 40 honour, the two buys leave 10 and 10,
                // and the stone row shows 2 left today.
                Assert.Equal("10", Play.Text(GranaryShop + "SimpleLabel_food/Content"));
                Assert.Equal("10", Play.Text(GranaryShop + "SimpleLabel_gongxun/Content"));
                Assert.Equal("2 left today", Play.Text(Stone + "Label_BuyCountLimit"));
                // Provisions drop to 0 only on the server. The window still shows 10, so the
                // client sends the buy and the server refuses it.
                lock (Play.Server) role.Provisions = 0;
                Play.Click(Stone + "SimpleButton_Buy/Button");
                Assert.Equal("Not enough to pay for this.", Play.Text(Refusal));
                // Only the first stone was added.
                lock (Play.Server) Assert.Equal(stones + 1, role.Items.Where(i => i.TemplateId == 30005).Sum(i => i.Count));
            }
        }
    

        /// <summary>The month card page (home → activities → month card): a card not bought offers Buy, which leads to the
        /// recharge page; a card granted here on the server gives its daily gold once.</summary>
        [Fact]
        public void AMonthCardNotBoughtLeadsToRechargeAndABoughtOneGivesItsDailyGoldOnce()
        {
            const string Card = "UI Root/WindowLayer/Window_Activitys(Clone)/ChildWindows/Window_MonthCard(Clone)/";
            string name = Play.NewName("Picker ");
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                int gold;
                // Card 2 is granted from today's UTC date with its second field left at default,
                // and the gold held is read first.
                lock (Play.Server) { role.MonthCards[2] = (System.DateTime.UtcNow.Date, default); gold = role.Prop(409); }
                // The month card is the menu's 13th entry, in the third view once the sign button has scrolled to the end.
                const string Menu = "UI Root/WindowLayer/Window_Activitys(Clone)/ActivityList/ScrollView/Grid/UIActMenuItem(Clone)";
                ActivityJobTests.OpenMenuAtItsEnd();
                Play.Click(Menu + "#3");
                Assert.Equal("Gold every day for 30 days", Play.Text(Card + "MonthCard_25/Label_Tip"));
                Assert.Equal("30 days left", Play.Text(Card + "MonthCard_50/Label_Tip"));
                // Getting the granted card's daily gold marks the card finished and hides its Get
                // button.
                Play.Click(Card + "MonthCard_50/SimpleButton_Get/Button");
                Play.Frames();
                Assert.True(Play.Shown(Card + "MonthCard_50/Finish"));
                Assert.False(Play.Shown(Card + "MonthCard_50/SimpleButton_Get"));
                // The card pays 200 once.
                lock (Play.Server) Assert.Equal(gold + 200, role.Prop(409));
                // The card not bought leads to the recharge page, where a new role is VIP0.
                Play.Click(Card + "MonthCard_25/SimpleButton_Buy/Button");
                Assert.Equal("VIP0", Play.Text(Recharge + "TopContent/VipLevelLabel"));
            }
        }
    }
}
