/*
 * Drives the game client through the activity window and the pages beside it (sign-in, carnival,
 * growth fund, VIP packs, spread, share) against the server, checking both the labels shown and
 * the server's role state. Each test starts a freshly named role with Play.Start, taps UI paths
 * built from the constants below, and waits for the client to take in the server's answers. Server
 * state is changed under lock(Play.Server) between what the client shows and what it sends, to
 * play an action done elsewhere, so that the server's refusal reaches the Refusal label. In a
 * path, "#n" picks the nth clone of a repeated item, and no suffix picks the first. The tests sit
 * in the "Game" collection, so xUnit never runs them in parallel with others that share the static
 * Play and its server.
 */
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The activity window's jobs as a user runs them from home: the top bar's buttons open the window, its menu
    /// comes from the server's activity groups, and each page asks the server and shows its answers.
    /// </summary>
    [Collection("Game")]
    public class ActivityJobTests
    {
        /// <summary>
        /// The activity window's root; every page it opens sits under its ChildWindows node.
        /// </summary>
        const string Window = "UI Root/WindowLayer/Window_Activitys(Clone)/";
        /// <summary>
        /// The menu's list views. The list reuses ten views, so Menu + "#n" names the nth view, not
        /// the nth entry: after scrolling, a view holds a later entry.
        /// </summary>
        const string Menu = Window + "ActivityList/ScrollView/Grid/UIActMenuItem(Clone)";
        const string Common = Window + "ChildWindows/Window_CommonActivity(Clone)/";
        /// <summary>
        /// The target rows of the common activity page, which several menu entries share.
        /// </summary>
        const string Target = Common + "TaskList/ScrollView/Grid/UIActivityCommonItem(Clone)";
        /// <summary>
        /// The day rows of the sign-in page; each has its own Ok button, NoOpen and Finish marks.
        /// </summary>
        const string Day = Window + "ChildWindows/Window_Daily(Clone)/Content_Day/List/ScrollView/Grid/UIDayItem(Clone)";
        /// <summary>
        /// Home's silver label. New roles show 10000 silver, so a 5000 reward reads 15000 and a
        /// 2000 reward reads 12000.
        /// </summary>
        const string Silver = Play.Home + "content_top/layer_coin/Label";
        /// <summary>Where a server's refusal (GC_FAILED_MSG) shows.</summary>
        const string Refusal = "UI Root/TipLayer/UIBubbleItem(Clone)/Text";

        /// <summary>
        /// Reuses WheelJobTests' helper. The tests pass it the text they then assert, wherever a
        /// label changes only after a server answer.
        /// </summary>
        static string Until(string path, string expected) => WheelJobTests.Until(path, expected);

        /// <summary>The sign button opens the menu on sign-in, its 15th and last entry, and scrolls the ten views there: they are
        /// reused in turn, so the 11th to 15th entries are then in the first to fifth views (sign-in's shows it selected).</summary>
        internal static void OpenMenuAtItsEnd()
        {
            // The sign button opens the window with the sign-in entry selected.
            Play.Click(Play.Home + "content_top/Grid/BtnSign");
            // With 15 entries in ten reused views, entry 15 lands in view 5. Its selection mark
            // there shows the scroll has ended, so callers can tap Menu for entry 11 and Menu +
            // "#4" for entry 14.
            Play.WaitFor(Menu + "#5/Sprite_Select");
        }

        [Fact]
        public void ActivityButtonOpensTheMenuOfTheServersGroupsOnTheFirstWithAReward()
        {
            // Play.Start gives a disposable run for the named role; the using block ends it
            // whatever the asserts do.
            using (Play.Start(Play.NewName("Lu Su ")))
            {
                Play.Click(Play.Home + "content_top/Grid/BtnActive");
                // Six fixed entries and the server's nine groups with an entry in a list of ten views; power rewards (one target reached) lead.
                Play.WaitFor(Menu + "#10/Image_Icon");
                // No eleventh view, though fifteen entries exist; the views are reused as the list
                // scrolls.
                Assert.False(Play.Shown(Menu + "#11"));
                // The leading entry carries the remind flag because its first target is reached
                // and waits to be received.
                Play.WaitFor(Menu + "/RemindFlag");
                Assert.Equal("Power rewards", Play.Text(Common + "Label_Title"));
                Assert.Equal("Team power 100", Play.Text(Target + "/Label_ItemName"));
                // The second target stands at 1500 of 100000, so its button reads Go rather than
                // Receive.
                Assert.Equal("Progress:(1500/100000)", Play.Text(Target + "#2/Label_Progress"));
                Assert.Equal("Go", Play.Text(Target + "#2/SimpleButton_Get/Label"));

                // The third view holds the level rewards.
                Play.Click(Menu + "#3");
                // The page title changes only after the server answers for the new group, hence
                // the wait.
                Assert.Equal("Level rewards", Until(Common + "Label_Title", "Level rewards"));
                Assert.Equal("Progress:(1/2)", Until(Target + "/Label_Progress", "Progress:(1/2)"));
            }
        }

        [Fact]
        public void SignButtonShowsTheDaysAndSigningTodayGivesItsRewardOnce()
        {
            // The name is kept to look up the role's server state with Play.Role.
            string name = Play.NewName("Zhou ");
            using (Play.Start(name))
            {
                Play.Click(Play.Home + "content_top/Grid/BtnSign");
                Assert.Equal("Day 1", Play.Text(Day + "/Label_Times"));
                Assert.Equal("5000", Play.Text(Day + "/Item/UIRewardItem(Clone)/Count"));
                // Only day 1 can be signed; day 2 carries the NoOpen mark.
                Play.WaitFor(Day + "#2/NoOpen");
                Play.Click(Day + "/SimpleButton_Ok");
                // 10000 starting silver plus the 5000 reward gives 15000.
                Assert.Equal("15000", Until(Silver, "15000"));
                Play.WaitFor(Day + "/Finish");
                var role = Play.Role(name);
                // Play.Role returns the server's own role object, so its fields show what the
                // server recorded.
                Assert.Equal(1, role.SignedDays);

                // A day later the second day opens; signed meanwhile on another device, it is refused and nothing given.
                lock (Play.Server) role.SignedOn = DateTime.UtcNow.Date.AddDays(-1);
                // Closing and reopening makes the client fetch the sign state again, now with
                // yesterday's date.
                Play.Click(Window + "IconButton_Close");
                Play.Click(Play.Home + "content_top/Grid/BtnSign");
                // Day 2's Ok button appears because the last signing is now a day old.
                Play.WaitFor(Day + "#2/SimpleButton_Ok");
                // Today's date is put back before the tap, so the server sees the role as already
                // signed today.
                lock (Play.Server) role.SignedOn = DateTime.UtcNow.Date;
                Play.Click(Day + "#2/SimpleButton_Ok");
                Assert.Equal("You have signed in today.", Play.Text(Refusal));
                Assert.Equal(1, role.SignedDays);
                // Property 412 stays at 15000: the refused signing gave no second reward.
                Assert.Equal(15000, role.Props[412]);
            }
        }

        [Fact]
        public void AReachedTargetGivesItsRewardAndAReceivedOneIsRefused()
        {
            string name = Play.NewName("Ling ");
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                Play.Click(Play.Home + "content_top/Grid/BtnActive");
                Assert.Equal("Receive", Play.Text(Target + "/SimpleButton_Get/Label"));
                // Energy (property 404) is read before receiving, so the check holds whatever
                // amount the role starts with.
                int energy = role.Props[404];
                Play.Click(Target + "/SimpleButton_Get");
                // The row's state switches to Received once the server accepts.
                Assert.Equal("Received", Play.Text(Target + "/State/Label_State"));
                // Reward row 3: 10 energy.
                Assert.Equal(energy + 10, role.Props[404]);

                // The level target shows reached once the role levels up; received meanwhile elsewhere, it is refused.
                lock (Play.Server) role.Props[408] = 2;
                Play.Click(Window + "IconButton_Close");
                // Reopening makes the client ask again; the level group now has a reward waiting.
                Play.Click(Play.Home + "content_top/Grid/BtnActive");
                // Now the level page has the reward to receive, so it leads the menu.
                Assert.Equal("Level rewards", Until(Common + "Label_Title", "Level rewards"));
                Assert.Equal("Receive", Until(Target + "/SimpleButton_Get/Label", "Receive"));
                // Adding this pair to the role's received set makes the server treat the level
                // target as already taken.
                lock (Play.Server) role.ReceivedDests.Add((11, 1));
                Play.Click(Target + "/SimpleButton_Get");
                Assert.Equal("This reward was already received.", Play.Text(Refusal));
                // Energy is still the first reward's total; the refusal gave nothing.
                Assert.Equal(energy + 10, role.Props[404]);
            }
        }

        [Fact]
        public void FirstRechargeGiftIsRefusedWhileNothingWasChargedAndGivenOnceAfter()
        {
            string name = Play.NewName("Ding ");
            const string Page = Window + "ChildWindows/Window_FirstRecharge(Clone)/";
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                Play.Click(Play.Home + "content_top/Grid/BtnActive");
                // The fourth view holds the first-recharge page.
                Play.Click(Menu + "#4");
                // Nothing charged: the button leads to recharging.
                Assert.Equal("Recharge", Play.Text(Page + "SimpleButton_Recharge/Label"));

                // Any nonzero property 427 lets the page offer Receive once it is opened again.
                lock (Play.Server) role.Props[427] = 60;
                Play.Click(Window + "IconButton_Close");
                Play.Click(Play.Home + "content_top/Grid/BtnActive");
                Play.Click(Menu + "#4");
                // The label changes only after the reopened page gets the server's answer.
                Assert.Equal("Receive", Until(Page + "SimpleButton_Recharge/Label", "Receive"));
                // The charge taken back before the tap: refused.
                lock (Play.Server) role.Props[427] = 0;
                Play.Click(Page + "SimpleButton_Recharge");
                Assert.Equal("Recharge first to receive the first-recharge gift.", Play.Text(Refusal));

                // Restored, the same open page sends again and is accepted.
                lock (Play.Server) role.Props[427] = 60;
                Play.Click(Page + "SimpleButton_Recharge");
                Play.WaitFor(Page + "Finish");
                // Reward row 1: 10000 silver among three rewards.
                Assert.Equal("20000", Until(Silver, "20000"));
                // The role now records the gift as picked, which rules out a second one.
                Assert.True(role.FirstChargePicked);
            }
        }

        [Fact]
        public void GiftCodeGivesItsRewardOnceAndRefusesAnEmptyOrUnknownCode()
        {
            string name = Play.NewName("Xu ");
            const string Page = Window + "ChildWindows/WindowCdKey(Clone)/";
            using (Play.Start(name))
            {
                // The gift code is the 11th entry.
                OpenMenuAtItsEnd();
                // After OpenMenuAtItsEnd the first view holds the 11th entry, the gift code page.
                Play.Click(Menu);
                // Ok with nothing typed gives the empty-code refusal.
                Play.Click(Page + "SimpleButton_Ok");
                Assert.Equal("Enter a gift code.", Play.Text(Refusal));
                Play.Type(Page + "Input", "NOPE");
                Play.Click(Page + "SimpleButton_Ok");
                // The unknown code waits for the server's answer.
                Assert.Equal("Unknown gift code.", Until(Refusal, "Unknown gift code."));

                Play.Type(Page + "Input", "welcome");
                Play.Click(Page + "SimpleButton_Ok");
                // Reward row 5: 2000 silver and two break stones.
                Assert.Equal("12000", Until(Silver, "12000"));
                // The used code is still in the input, so this tap sends it again.
                Play.Click(Page + "SimpleButton_Ok");
                Assert.Equal("This gift code was already used.", Until(Refusal, "This gift code was already used."));
                // Property 412 stays at 12000: the code paid once.
                Assert.Equal(12000, Play.Role(name).Props[412]);
            }
        }

        [Fact]
        public void SevenDayCarnivalShowsTheDaysKindsAndGivesAReachedTargetOnce()
        {
            string name = Play.NewName("Jiang ");
            const string Seven = "UI Root/WindowLayer/Window_SevenDay(Clone)/";
            const string Task = Seven + "TaskList/ScrollView/Grid/UISevenActivitiesItem(Clone)";
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                // Level 3 is set before the window opens, so the level target shows as reached.
                lock (Play.Server) role.Props[408] = 3;
                Play.Click(Play.Home + "content_top/BtnSeven");
                // The day list holds all seven carnival days.
                Assert.Equal("Day 7", Play.Text(Seven + "DayList/ScrollView/Grid/UISevenDayItem(Clone)#7/Label_ItemName"));
                // Day 1's kinds, then the half-price goods.
                Assert.Equal("Level up", Play.Text(Seven + "MenuGroup/Tab1/Label"));
                Assert.Equal("Half price", Play.Text(Seven + "MenuGroup/Tab3/Label"));
                // Day 1's login target is already complete as 1/1, so it can be received at once.
                Assert.Equal("Log in on day 1(1/1)", Play.Text(Task + "/Label_ItemName"));
                Play.Click(Task + "/SimpleButton_Get");
                Assert.Equal("Received", Play.Text(Task + "/State/Label_State"));
                // Reward row 2: 5000 silver.
                Assert.Equal("15000", Until(Silver, "15000"));

                // Level 3 reached the level target; received meanwhile elsewhere, it is refused.
                Play.Click(Seven + "MenuGroup/Tab1/Button");
                // Tab 1's level target shows 3/3 since the role is level 3.
                Assert.Equal("Reach level 3(3/3)", Until(Task + "/Label_ItemName", "Reach level 3(3/3)"));
                // Recording 102 as received makes the server refuse this level target, so 102 is
                // the id it checks for it here.
                lock (Play.Server) role.ReceivedCarnivals.Add(102);
                Play.Click(Task + "/SimpleButton_Get");
                Assert.Equal("This reward was already received.", Play.Text(Refusal));
                // Silver stays at 15000 after the refusal.
                Assert.Equal(15000, role.Props[412]);

                // The help: the carnival's parts from the help data, the first two with their heroes.
                Play.Click(Seven + "IconButton_Help");
                const string Help = "UI Root/WindowLayer/Window_SevenHelp(Clone)/ScrollView/Table/";
                Assert.Equal("Daily targets", Play.Text(Help + "Child1/Label_ChildTitle"));
                // The first help part shows at least two reward items.
                Assert.True(Play.Shown(Help + "Rewards1/Grid/UIRewardItem(Clone)#2"));
            }
        }

        /// <summary>A carnival day's half-price goods (shop 7, Shop.json 701 on day 1, 702 on day 2) sell once a role at half
        /// their price from a stock of two the whole server shares: the next role sees one fewer, and one bought out meanwhile
        /// the server refuses.</summary>
        [Fact]
        public void TheCarnivalsHalfPriceGoodsSellOnceARoleFromTheServersStock()
        {
            const string Seven = "UI Root/WindowLayer/Window_SevenDay(Clone)/";
            const string Half = Seven + "Content_HalfPrice/";
            // Two roles in turn: the second sees the stock the first left.
            string first = Play.NewName("Lu Meng "), second = Play.NewName("Lu Xun ");
            using (Play.Start(first))
            {
                var role = Play.Role(first);
                // HalfPriceSold is server-wide and outlives any one role, so the count for 701 is
                // cleared to start from zero sold.
                lock (Play.Server) Play.Server.HalfPriceSold.Remove(701);
                // Jades are summed over all stacks of template 30003, because a purchase may add
                // to an existing stack or start a new one.
                int jades = role.Items.Where(i => i.TemplateId == 30003).Sum(i => i.Count);
                Play.Click(Play.Home + "content_top/BtnSeven");
                Play.Click(Seven + "MenuGroup/Tab3/Button");
                Assert.Equal("Fate Jade", Play.Text(Half + "ProductItem/UIRewardItem(Clone)/Name"));
                // 100 is the full price and 50 the half price the role pays.
                Assert.Equal(("100", "50"), (Play.Text(Half + "SimpleLabel_PrePrice/Content"), Play.Text(Half + "SimpleLabel_NowPrice/Content")));
                Play.Click(Half + "SimpleButton_Buy");
                // The purchase is sent only after the confirmation alert.
                Play.Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit/Button");
                // One of the server's two is now sold.
                Assert.Equal("The server may buy 2; 1 left.", Until(Half + "Label_ProductTip", "The server may buy 2; 1 left."));
                // Play.Click throws DoesNotContainException when the path is absent: after one
                // purchase the role's Buy button is gone.
                Assert.Throws<Xunit.Sdk.DoesNotContainException>(() => Play.Click(Half + "SimpleButton_Buy"));
                // Read under the lock so the server cannot change them between the two reads: gold
                // went 100 to 50 and one jade was added.
                lock (Play.Server) Assert.Equal((50, jades + 1), (role.Props[409], role.Items.Where(i => i.TemplateId == 30003).Sum(i => i.Count)));
            }
            using (Play.Start(second))
            {
                var role = Play.Role(second);
                // Made a day ago, the role is on the carnival's day 2, which the window opens on.
                lock (Play.Server) role.CreateTime -= 24L * 3600 * 1000;
                Play.Click(Play.Home + "content_top/BtnSeven");
                Play.Click(Seven + "MenuGroup/Tab3/Button");
                Assert.Equal("Train Pill", Play.Text(Half + "ProductItem/UIRewardItem(Clone)/Name"));
                // Day 2's goods show their own half price.
                Assert.Equal("40", Play.Text(Half + "SimpleLabel_NowPrice/Content"));
                // Selecting day 1 shows the 701 goods, with the one the first role bought already
                // gone.
                Play.Click(Seven + "DayList/ScrollView/Grid/UISevenDayItem(Clone)");
                Assert.Equal("The server may buy 2; 1 left.", Until(Half + "Label_ProductTip", "The server may buy 2; 1 left."));
                // Setting the sold count to the stock of two plays a buyout between showing and
                // buying.
                lock (Play.Server) Play.Server.HalfPriceSold[701] = 2;
                Play.Click(Half + "SimpleButton_Buy");
                Play.Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit/Button");
                Assert.Equal("None of these are left on the server.", Play.Text(Refusal));
                // Gold stays at the starting 100, since the refused purchase took nothing.
                lock (Play.Server) Assert.Equal(100, role.Props[409]);
            }
        }

        [Fact]
        public void RestGivesEnergyOnceInAnOpenWindowAndShowsTheDaysState()
        {
            string name = Play.NewName("Cheng ");
            const string Page = Window + "ChildWindows/Window_TongQueTai(Clone)/";
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                // The rest is the 14th entry.
                OpenMenuAtItsEnd();
                // The fourth view now holds the 14th entry, the rest page.
                Play.Click(Menu + "#4");
                // The page's state follows the hour (UTC): the windows are 12:00-14:00 and 18:00-20:00.
                int hour = DateTime.UtcNow.Hour;
                bool open = hour == 12 || hour == 13 || hour == 18 || hour == 19;
                // For example, at hour 15 the rest is shut, the hour is not below 12 but below 18,
                // so the noon-over tip shows.
                string tip = open ? "Rest now for energy" : hour < 12 ? "Rest well" : hour < 18 ? "Noon rest is over; the evening rest opens at 18:00" : "Today's rests are over";
                Assert.Equal(tip, Play.Text(Page + "Label_Tip"));
                // The Eat button shows only inside a rest window.
                Assert.Equal(open, Play.Shown(Page + "SimpleButton_Eat"));
                // Outside the windows only the state is checked; receiving can be tested only
                // while one is open.
                if (!open) return;

                int energy = role.Props[404];
                Play.Click(Page + "SimpleButton_Eat");
                Play.WaitFor(Page + "Label_Finish");
                // Reward row 3: 10 energy.
                Assert.Equal(energy + 10, role.Props[404]);

                // Shown again as not rested, the server still knows the rest: refused.
                long rested = role.LastRest;
                // Cleared, the reopened page shows the Eat button again.
                lock (Play.Server) role.LastRest = 0;
                Play.Click(Window + "IconButton_Close");
                OpenMenuAtItsEnd();
                Play.Click(Menu + "#4");
                Play.WaitFor(Page + "SimpleButton_Eat");
                // Restored before the tap, so the server knows the rest already happened in this
                // window.
                lock (Play.Server) role.LastRest = rested;
                Play.Click(Page + "SimpleButton_Eat");
                Assert.Equal("You have rested in this window.", Play.Text(Refusal));
                // Energy stays at the single reward's total.
                Assert.Equal(energy + 10, role.Props[404]);
            }
        }

        [Fact]
        public void AVipPicksItsLevelsDailyPackOnceAndBuysAWeeklyPackForGoldButNotAHigherLevels()
        {
            const string Pack = Window + "ChildWindows/Window_VipGiftPack(Clone)/";
            const string Daily = Pack + "DailyInfo/ItemList/ScrollView/Grid/UIVipPackageDailyItem(Clone)";
            string name = Play.NewName("Mi Zhu ");
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                lock (Play.Server)
                {
                    role.Props[418] = 1;
                    role.Props[409] = 150;
                    // SendProps pushes the changed properties to the online session, so the client
                    // shows VIP 1 and 150 gold without signing in again.
                    Play.Server.Online.First(s => s.Role == role).SendProps(418, 409);
                }
                Play.Click(Play.Home + "content_top/Grid/BtnActive");
                // The tenth view holds the VIP pack page.
                Play.Click(Menu + "#10");
                Assert.Equal("VIP 1 daily pack", Play.Text(Daily + "/TipLbl"));
                // The second daily row is for the next VIP level, which is not reached yet.
                Assert.Equal("Recharge 300 gold more to reach it.", Play.Text(Daily + "#2/NextNeedMoneyLbl"));
                Play.Click(Daily + "/SimpleButton_Receive");
                Play.WaitFor(Daily + "/Received");
                // 10000 plus the 5000 silver of the VIP 1 pack gives 15000.
                Assert.Equal(15000, role.Props[412]);
                Assert.Equal(new[] { 1 }, role.VipPicked);

                Play.Click(Pack + "MenuGroup/Tab1/Button");
                // The third VIP button is a level the role lacks, so Buy only offers recharging;
                // Cancel sends nothing.
                Play.Click(Pack + "WeekInfo/VipList/ScrollView/Grid/UIVipBtn(Clone)#3");
                Play.Click(Pack + "WeekInfo/SimpleButton_Buy");
                Assert.Equal("This pack needs VIP 2. Recharge now?", Play.Text("UI Root/TipLayer/GameAlert(Clone)/Label_Content"));
                Play.Click("UI Root/TipLayer/GameAlert(Clone)/Btn_Cancle");
                // The second VIP button is the role's own level, whose weekly pack can be bought.
                Play.Click(Pack + "WeekInfo/VipList/ScrollView/Grid/UIVipBtn(Clone)#2");
                Play.Click(Pack + "WeekInfo/SimpleButton_Buy");
                Play.Click("UI Root/TipLayer/GameAlert(Clone)/Btn_Submit");
                Play.WaitFor(Pack + "WeekInfo/Bought");
                // 150 gold minus the pack's 100 leaves 50.
                Assert.Equal(50, role.Props[409]);
                Assert.Equal(new[] { 1 }, role.VipBought);
            }
        }

        [Fact]
        public void LuckyMoneyIsBoughtOnceForGoldAndGivesBackUpToItsMost()
        {
            const string Page = Window + "ChildWindows/Window_LuckyMoney(Clone)/";
            string name = Play.NewName("Lu Meng ");
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                lock (Play.Server)
                {
                    // 50 gold is less than the 100 the page asks.
                    role.Props[409] = 50;
                    Play.Server.Online.First(s => s.Role == role).SendProps(409);
                }
                Play.Click(Play.Home + "content_top/Grid/BtnActive");
                Play.Click(Menu + "#5");
                Assert.Equal("100:", Play.Text(Page + "BeforeBuyObject/SimpleLabel_Cost/Title"));
                Assert.Equal("300:", Play.Text(Page + "BeforeBuyObject/SimpleLabel_Get/Title"));
                // Too little gold: the page offers recharging and sends nothing.
                Play.Click(Page + "BeforeBuyObject/SimpleButton_Buy");
                Assert.Equal("Not enough gold. Recharge now?", Play.Text("UI Root/TipLayer/GameAlert(Clone)/Label_Content"));
                Play.Click("UI Root/TipLayer/GameAlert(Clone)/Btn_Cancle/Button");
                // The client stopped before sending, so the server has no purchase.
                Assert.False(role.LuckyMoneyBought);
                lock (Play.Server)
                {
                    role.Props[409] = 150;
                    Play.Server.Online.First(s => s.Role == role).SendProps(409);
                }
                // A few frames let the client take in the pushed gold before the next tap.
                Play.Frames(10);
                Play.Click(Page + "BeforeBuyObject/SimpleButton_Buy");
                Assert.Equal("You have bought the lucky money.", Play.Text(Page + "AfterBuyObject/Label_Tip"));
                // 150 minus the 100 cost is 50, so a final 150 to 350 means 100 to 300 came back.
                Assert.InRange(role.Props[409], 150, 350);
                Assert.True(role.LuckyMoneyBought);
            }
        }

        [Fact]
        public void NewPlayerGiftIsGivenOnceAfterAnInvitersIdAndAnUnknownIdIsRefused()
        {
            const string Page = Window + "ChildWindows/Window_NewPerson(Clone)/";
            const string Write = "UI Root/WindowLayer/Window_WriteID(Clone)/";
            string inviter = Play.NewName("Sun Ce "), name = Play.NewName("Sun Quan ");
            // Starting and ending at once only creates the inviter's role.
            using (Play.Start(inviter)) { }
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                Play.Click(Play.Home + "content_top/Grid/BtnActive");
                Play.Click(Menu + "#6");
                Assert.Equal("2000", Play.Text(Page + "RewardsDisplay/Grid/UIRewardItem(Clone)#4/Count"));
                // The Get button stays hidden until an inviter id is accepted.
                Assert.False(Play.Shown(Page + "SimpleButton_Get"));

                Play.Click(Page + "SimpleButton_Write");
                // An id no role is given, which the server refuses.
                Play.Type(Write + "Input", "12345");
                Play.Click(Write + "SimpleButton_Ok");
                Play.Click("UI Root/TipLayer/GameAlert(Clone)/Btn_Submit/Button");
                Assert.Equal("No player has this id.", Play.Text(Refusal));

                Play.Click(Page + "SimpleButton_Write");
                // The inviter's Uuid, written as text, is the id the server accepts.
                Play.Type(Write + "Input", Play.Role(inviter).Uuid.ToString());
                Play.Click(Write + "SimpleButton_Ok");
                Play.Click("UI Root/TipLayer/GameAlert(Clone)/Btn_Submit/Button");
                Play.Click(Page + "SimpleButton_Get");
                Play.WaitFor(Page + "State");
                // 10000 plus the 2000 silver reward gives 12000.
                Assert.Equal(12000, role.Props[412]);
                // Once received, Get is hidden again, so the gift cannot be taken twice.
                Assert.False(Play.Shown(Page + "SimpleButton_Get"));
            }
        }

        [Fact]
        public void TheGrowthFundIsBoughtForGoldAtItsVipLevelAndGivesGoldAsTheRoleLevels()
        {
            const string Page = Window + "ChildWindows/Window_OpenServer(Clone)/";
            const string Fund = Page + "ServerContent/";
            const string Alert = "UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit/Button";
            string name = Play.NewName("Cao Ren ");
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                lock (Play.Server)
                {
                    role.Props[418] = 2;
                    role.Props[409] = 500;
                    role.Props[408] = 3;
                    // VIP 2, 500 gold and level 3 are pushed together before the fund page opens.
                    Play.Server.Online.First(s => s.Role == role).SendProps(418, 409, 408);
                }
                Play.Click(Play.Home + "content_top/Grid/BtnOpenServer");
                Assert.Equal("Reach level 3", Play.Text(Fund + "ItemList/ScrollView/Grid/UIOpenServerItem(Clone)/Label_Desc"));
                // The level 3 item shows Not reached before the fund is bought, though the role is
                // level 3.
                Assert.Equal("Not reached", Play.Text(Fund + "ItemList/ScrollView/Grid/UIOpenServerItem(Clone)/State/Label_State"));
                Assert.Equal("1000 gold", Play.Text(Fund + "GlodValueLabel"));
                // The client checks the VIP level only; the server finds the gold short.
                Play.Click(Fund + "SimpleButton_Buy");
                Play.Click(Alert);
                Assert.Equal("Not enough gold.", Play.Text(Refusal));
                Assert.False(role.FundBought);

                lock (Play.Server)
                {
                    role.Props[409] = 1500;
                    Play.Server.Online.First(s => s.Role == role).SendProps(409);
                }
                Play.Click(Fund + "SimpleButton_Buy");
                Play.Click(Alert);
                Assert.Equal("Bought", Play.Text(Fund + "StausBar/Label_BuyState"));
                // 1500 minus the 1000 price leaves 500.
                Assert.Equal(500, role.Props[409]);
                // Level 3 reached: its 200 gold (Reward.json 2201).
                Play.Click(Fund + "ItemList/ScrollView/Grid/UIOpenServerItem(Clone)/SimpleButton_Get");
                Assert.Equal("Received", Until(Fund + "ItemList/ScrollView/Grid/UIOpenServerItem(Clone)/State/Label_State", "Received"));
                // 500 plus the 200 gold of the level 3 reward gives 700.
                Assert.Equal(700, role.Props[409]);
                // The welfare of one buyer or more is now the buyer's to receive.
                Play.Click(Page + "MenuGroup/Tab1/Button");
                // The welfare tab's first item can now be received by this buyer.
                Assert.Equal("Receive", Play.Text(Page + "WelfareContent/ItemList/ScrollView/Grid/UIOpenServerItem(Clone)/SimpleButton_Get/Label"));
            }
        }

        [Fact]
        public void AnExchangeTakesItsPriceForItsRewardUpToItsMostAndIsRefusedWithoutThePrice()
        {
            string name = Play.NewName("Xun Yu ");
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                // The session is kept to give items and count them on the server.
                var session = Play.Server.Online.First(s => s.Role == role);
                lock (Play.Server)
                {
                    role.Props[409] = 200;
                    // SendProps lets the client show 200 gold.
                    session.SendProps(409);
                }
                Play.Click(Play.Home + "content_top/Grid/BtnActive");
                Play.Click(Menu + "#2");
                Assert.Equal("Gold for silver", Play.Text(Target + "/Label_ItemName"));
                Assert.Equal("Exchanged:(0/3)", Play.Text(Target + "/Label_Progress"));
                Play.Click(Target + "/SimpleButton_Get");
                // An exchange is sent after the confirmation alert.
                Play.Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit/Button");
                // The count rises to 1 of at most 3 once the server answers.
                Assert.Equal("Exchanged:(1/3)", Until(Target + "/Label_Progress", "Exchanged:(1/3)"));
                // 50 gold for reward row 2 (5000 silver).
                Assert.Equal(150, role.Props[409]);
                // 10000 plus 5000 silver gives 15000.
                Assert.Equal(15000, role.Props[412]);

                // Without three exp potions the page still sends; the server refuses.
                Play.Click(Target + "#2/SimpleButton_Get");
                // The second row's price is three of item 30001, which the role lacks.
                Assert.Equal("Not enough items to exchange.", Play.Text(Refusal));
                // Gives exactly the three the exchange takes.
                lock (Play.Server) session.Give(GameServer.Session.RewardItem, 30001, 3);
                Play.Click(Target + "#2/SimpleButton_Get");
                Assert.Equal("Exchanged:(1/2)", Until(Target + "#2/Label_Progress", "Exchanged:(1/2)"));
                // All three were taken, leaving none.
                Assert.Equal(0, session.Has(GameServer.Session.RewardItem, 30001));
            }
        }

        /// <summary>A role writing another's id as its inviter brings that one 100 spread points to collect.</summary>
        [Fact]
        public void TheSpreadPageShowsTheRolesIdAndInviteesAndItsCollectedPointsReachItsTargets()
        {
            const string Page = Window + "ChildWindows/Window_SpreadWelfare(Clone)/";
            const string Score = "UI Root/WindowLayer/Window_SpreadGetScore(Clone)/";
            const string Goal = Page + "SpreadObj/SpreadList/ScrollView/Grid/UISpreadItem(Clone)";
            const string Write = "UI Root/WindowLayer/Window_WriteID(Clone)/";
            string invitee = Play.NewName("Fa Zheng "), name = Play.NewName("Zhang Song ");
            // The first run is kept so the client can be switched back to it after the invitee's
            // run.
            using (var play = Play.Start(name))
            {
                var role = Play.Role(name);
                // The invitee's run, nested inside, writes the first role's Uuid as its inviter.
                using (Play.Start(invitee))
                {
                    Play.Click(Play.Home + "content_top/Grid/BtnActive");
                    Play.Click(Menu + "#6");
                    Play.Click(Window + "ChildWindows/Window_NewPerson(Clone)/SimpleButton_Write");
                    Play.Type(Write + "Input", role.Uuid.ToString());
                    Play.Click(Write + "SimpleButton_Ok");
                    Play.Click("UI Root/TipLayer/GameAlert(Clone)/Btn_Submit/Button");
                    // Get appears only once the server has accepted the inviter id.
                    Play.WaitFor(Window + "ChildWindows/Window_NewPerson(Clone)/SimpleButton_Get");
                }
                // Play.Use returns the client to the first role's run.
                Play.Use(play);
                Play.Click(Play.Home + "content_top/Grid/BtnActive");
                Play.Click(Menu + "#7");
                // The invitee's write counts one player joined with this id.
                Assert.Equal("Players who joined with your id: 1", Play.Text(Page + "SpreadObj/Label_PersonNum"));
                Assert.Equal("0/100", Play.Text(Goal + "/SimpleLabel_Progress/Content"));
                Play.Click(Page + "SpreadObj/SimpleButton_Spread");
                // The spread text holds the role's own Uuid, with a space after it.
                Assert.Contains("my id " + role.Uuid + " ", Play.Text("UI Root/WindowLayer/Window_SpreadPartner(Clone)/Label_Desc"));
                Play.Click("UI Root/WindowLayer/Window_SpreadPartner(Clone)/IconButton_Close");

                Play.Click(Page + "IconButton_AddScore");
                Assert.Equal("100", Play.Text(Score + "RewardItem/UIRewardItem(Clone)/Count"));
                Play.Click(Score + "SimpleButton_Get");
                // Collecting moves the 100 waiting points into property 450.
                Assert.Equal("Points collected so far: 100", Until(Score + "Label_TotalScore", "Points collected so far: 100"));
                Assert.Equal(100, role.Props[450]);
                // None wait now: Receive takes no tap.
                Assert.Throws<Xunit.Sdk.DoesNotContainException>(() => Play.Click(Score + "SimpleButton_Get"));
                Play.Click(Score + "IconButton_Close");
                Assert.Equal("100", Play.Text(Page + "SimpleLabel_Score/Content"));
                // 100 points reach the first target: its reward row 2 (5000 silver).
                Assert.Equal("100/100", Until(Goal + "/SimpleLabel_Progress/Content", "100/100"));
                Play.Click(Goal + "/SimpleButton_Get");
                Play.WaitFor(Goal + "/State");
                // 10000 plus 5000 silver gives 15000.
                Assert.Equal(15000, role.Props[412]);
            }
        }

        /// <summary>The spread page's points shop (mall 10, Shop.json 1001 and 1002) prices in the spread points (property 450).</summary>
        [Fact]
        public void ThePointsShopTakesTheSpreadPointsAndRefusesABuyTheyDoNotCover()
        {
            const string Page = Window + "ChildWindows/Window_SpreadWelfare(Clone)/";
            const string Row = Page + "ShopObj/ShopList/ScrollView/Grid/UIScoreShopItem(Clone)/";
            string name = Play.NewName("Peng Yang ");
            using (Play.Start(name))
            {
                var role = Play.Role(name);
                // Stones are summed over all stacks of template 30002 before buying.
                int stones = role.Items.Where(i => i.TemplateId == 30002).Sum(i => i.Count);
                lock (Play.Server)
                {
                    role.Props[450] = 100;
                    // Pushed so the shop page shows the 100 points.
                    Play.Server.Online.First(s => s.Role == role).SendProps(450);
                }
                Play.Click(Play.Home + "content_top/Grid/BtnActive");
                Play.Click(Menu + "#7");
                Play.Click(Page + "MenuGroup/Tab1/Button");
                // One stone costs 60 points and can be bought three times.
                Assert.Equal(("Break Stone", "60", "3 left"), (Play.Text(Row + "Label_ItemName"), Play.Text(Row + "SimpleLabel_Price/Content"), Play.Text(Row + "Label_BuyCount")));
                Play.Click(Row + "SimpleButton_Buy");
                Assert.Equal("2 left", Until(Row + "Label_BuyCount", "2 left"));
                // 100 minus 60 leaves 40 points.
                Assert.Equal("40", Play.Text(Page + "SimpleLabel_Score/Content"));
                Play.Click(Row + "SimpleButton_Buy");
                // 40 points do not cover another 60, and the server refuses.
                Assert.Equal("Not enough to pay for this.", Play.Text(Refusal));
                // Points stay at 40 and exactly one stone was added.
                lock (Play.Server) Assert.Equal((40, stones + 1), (role.Props[450], role.Items.Where(i => i.TemplateId == 30002).Sum(i => i.Count)));
            }
        }

        [Fact]
        public void AShareTaskOpensItsConfirmationAndAReportedShareGivesItsReward()
        {
            const string Task = Window + "ChildWindows/Window_Share(Clone)/ShareList/ScrollView/Grid/UIShareItem(Clone)";
            const string Confirm = "UI Root/WindowLayer/Window_ShareGetReward(Clone)/";
            // The platform account and the role get separate fresh names.
            string account = Play.NewName("share"), role = Play.NewName("Jian Yong ");
            // Only the qq and xiaomi builds share; on xiaomi the share SDK's stand-in answers Fail, and the install check
            // right after the request reports the share all the same (CG_CLIENT_EVENT).
            using (new PlatformJobTests.Device("xiaomi", "Android", account))
            using (PlatformJobTests.SignIn(account, role))
            {
                // The Device block sets the platform before SignIn signs the account in, and the
                // using order disposes them in reverse.
                Play.Click(Play.Home + "content_top/Grid/BtnActive");
                Play.Click(Menu + "#8");
                Assert.Equal("Share the game once", Play.Text(Task + "/Label_ItemName"));
                // Reward row 2201: 200 gold.
                Assert.Equal("x200", Play.Text(Task + "/SimpleLabel_Reward/Content"));
                // Tapping Share opens the confirmation first, which names the task.
                Play.Click(Task + "/SimpleButton_Share");
                Assert.Equal("Share to finish: Share the game once", Play.Text(Confirm + "Label_Desc"));
                Play.Click(Confirm + "SimpleButton_Share");
                // After the confirmation's share is reported, the task's Get button sends the
                // claim.
                Play.Click(Task + "/SimpleButton_Get");
                // Starting gold of 100 plus the task's 200 gives 300.
                Assert.Equal("300", WheelJobTests.Until(Play.Home + "content_top/layer_gold/Label", "300"));
                Assert.True(Play.Shown(Task + "/State"));
                // A received task hides its Share button and shows its State mark.
                Assert.False(Play.Shown(Task + "/SimpleButton_Share"));
            }
        }
    }
}
