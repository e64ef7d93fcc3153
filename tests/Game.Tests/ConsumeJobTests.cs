/*
 * Runs end-to-end tests against a live game server (Play.Server): the client is driven by clicking
 * UI paths and the results are read from label texts. They cover the treasure hole dice board, lap
 * rewards, refusals, hole shop purchases, the end-of-activity mailed rewards and the ranking
 * window. Server-side role state is set and read only inside lock(Play.Server), and changed
 * properties are pushed to the client session before a window reads them. Until waits for a label
 * to reach a text because server replies arrive later, and SendAs sends requests straight to the
 * session so the server's own refusals can be checked apart from the window's.
 */
using System.Linq;
using Assets.Scripts.Game.Net;
using Xunit;
using static Assets.Scripts.Game.Message.MessageType;

namespace Game.Tests
{
    /// <summary>The treasure hole (the dice board) reached from home through the consume activities, played by a user.</summary>
    [Collection("Game")]
    public class ConsumeJobTests
    {
        const string Activities = "UI Root/WindowLayer/Window_ConsumeActivities(Clone)/";
        const string Hole = "UI Root/WindowLayer/Window_TreasureHole(Clone)/";
        /// <summary>
        /// Client-side checks show their text here, while server refusals show at Refusal; the
        /// no-gold test reads the same text from both.
        /// </summary>
        const string Bubble = "UI Root/TipLayer/CommonBubble/UILabel";
        const string Refusal = "UI Root/TipLayer/UIBubbleItem(Clone)/Text";

        /// <summary>
        /// Delegates to WheelJobTests.Until, which waits for the label at path to show the expected
        /// text.
        /// </summary>
        static string Until(string path, string expected) => WheelJobTests.Until(path, expected);

        /// <summary>A level 30 role (the hole's open level) with its board and purse set up, the hole entered from home.</summary>
        static GameServer.Role OpenHole(string name, System.Action<GameServer.Role> setUp)
        {
            var role = Play.Role(name);
            lock (Play.Server)
            {
                // Key 408 set to 30 is the level at which the hole opens.
                role.Props[408] = 30;
                setUp(role);
                // Pushes the listed properties to the role's live session so the window opens with
                // the values setUp wrote.
                Play.Server.Online.Single(s => s.Role == role).SendProps(408, 409, 410, 412, 474, 475);
            }
            Play.Click(Play.Home + "content_top/BtnConsume");
            // Confirms that entry 1 of the activity list is the hole before clicking it, so the
            // test enters the right window.
            Assert.Equal("Treasure Hole", Play.Text(Activities + "ScrollView/Wrap Content/1/Title_label"));
            Play.Click(Activities + "ScrollView/Wrap Content/1");
            Play.Click(Activities + "Entry_Btn");
            Play.WaitFor(Hole + "Label_HoleTitle");
            return role;
        }

        [Fact]
        public void OneDieMovesThePieceAndGivesTheSquaresRewardAndPoints()
        {
            string name = Play.NewName("Hole ");
            using (Play.Start(name))
            {
                // From square 23 a die reaches squares 24 to 28 or, past the start, square 1: each a reward square
                // (26 moves the piece on to square 1).
                var role = OpenHole(name, r => { r.RichPos = 23; r.Props[474] = 2; });
                // Shows the dice held (2) over the dice one roll costs (1); after the roll it
                // reads 1/1.
                Assert.Equal("2/1", Play.Text(Hole + "HideObject/OneTip/DiceCost/Label_CostDiceValue"));
                Assert.Equal("0", Play.Text(Hole + "HideObject/Label_RoundValue"));
                int silver, energy, items;
                // Snapshot of silver (412), energy (404) and the total item count, taken before
                // the roll to tell whether a reward arrived.
                lock (Play.Server) (silver, energy, items) = (role.Props[412], role.Props[404], role.Items.Sum(i => i.Count));
                Play.Click(Hole + "HideObject/SimpleButton_One");
                // One roll from a reward square gives 10 hole points.
                Assert.Equal("10", Until(Hole + "Label_PointValue", "10"));
                Assert.Equal("Rank 1", Play.Text(Hole + "Label_RankValue"));
                Assert.Equal("1/1", Play.Text(Hole + "HideObject/OneTip/DiceCost/Label_CostDiceValue"));
                Play.WaitFor("UI Root/TipLayer/Window_PrizeTip(Clone)/Tweener/Prizes/Grid/UIRewardItem(Clone)/Name");
                lock (Play.Server)
                {
                    Assert.Equal(1, role.Props[474]);
                    Assert.Contains(role.RichPos, new[] { 24, 25, 27, 28, 1 });
                    // Only a landing on square 1 has passed the start, so the laps are 1 there and
                    // 0 anywhere else.
                    Assert.Equal(role.RichPos == 1 ? 1 : 0, role.RichCycles);
                    // The square's reward may be silver, items or energy, so any one of them
                    // growing is enough.
                    Assert.True(role.Props[412] > silver || role.Items.Sum(i => i.Count) > items || role.Props[404] > energy);
                }
                Assert.Equal(role.RichCycles.ToString(), Play.Text(Hole + "HideObject/Label_RoundValue"));
            }
        }

        /// <summary>Sends a CG body through the role's live session, as the client would, past the window's own checks.</summary>
        static void SendAs(GameServer.Role role, int id, int value)
        {
            // Writes a single int, then wraps a copy of its bytes in a new ByteArray for Handle to
            // read from the start; callers hold the server lock.
            var b = new ByteArray(8);
            b.WriteInt(value);
            Play.Server.Online.Single(s => s.Role == role).Handle(id, new ByteArray(b.GetBytes()));
        }

        [Fact]
        public void ALapRewardIsTakenOnceAndOnlyWhenTheLapsReachIt()
        {
            string name = Play.NewName("Hole ");
            using (Play.Start(name))
            {
                // One finished lap makes reward 1 claimable, which the reward flag on the board
                // shows.
                var role = OpenHole(name, r => r.RichCycles = 1);
                Assert.True(Play.Shown(Hole + "HideObject/RewardGetFlag"));
                Play.Click(Hole + "HideObject/IconButton_RoundReward");
                const string row = "UI Root/WindowLayer/Window_RoundReward(Clone)/RewardList/ScrollView/Grid/UIRoundRewardItem(Clone)";
                Assert.Equal("1/1", Play.Text(row + "/Label_Progress"));
                Assert.Equal("Finish 2 laps", Play.Text(row + "#2/Label_Condition"));
                // Reward 2 needs two laps, so its row has no receive button.
                Assert.False(Play.Shown(row + "#2/IconButton_Receive"));
                int silver;
                lock (Play.Server) silver = role.Props[412];
                Play.Click(row + "/IconButton_Receive");
                // The claim is done once the third row's finish mark appears.
                Play.WaitFor(row + "#3/Label_Finish");
                lock (Play.Server)
                {
                    // Reward 2: 5000 silver.
                    Assert.Equal(silver + 5000, role.Props[412]);
                    Assert.Equal(new[] { 1 }, role.RichCycleTaken);
                    // Resending the claim for reward 1 straight to the server must be refused as
                    // already taken.
                    SendAs(role, CG_RICH_RECIEVE_CYCLE_REWARD, 1);
                }
                Assert.Equal("This lap reward was taken already.", Play.Text(Refusal));
                // Claiming reward 2 with only one lap must be refused by the server as well.
                lock (Play.Server) SendAs(role, CG_RICH_RECIEVE_CYCLE_REWARD, 2);
                Assert.Equal("Not enough laps for this reward.", Until(Refusal, "Not enough laps for this reward."));
                lock (Play.Server)
                {
                    // Neither refusal changed the silver or the taken list.
                    Assert.Equal(silver + 5000, role.Props[412]);
                    Assert.Equal(new[] { 1 }, role.RichCycleTaken);
                }
            }
        }

        [Fact]
        public void ADieWithNoDiceAndTooLittleGoldIsRefusedAndNothingMoves()
        {
            string name = Play.NewName("Hole ");
            using (Play.Start(name))
            {
                // No dice, 10 gold and 0 under key 410, which is below the 20 gold the first
                // bought die costs.
                var role = OpenHole(name, r => { r.Props[474] = 0; r.Props[409] = 10; r.Props[410] = 0; });
                // The first die bought costs BuydiceTmpls' 20 gold.
                Assert.Equal("20", Play.Text(Hole + "HideObject/OneTip/GoldCost/Label_CostGlodValue"));
                Play.Click(Hole + "HideObject/SimpleButton_One");
                Assert.Equal("Not enough gold.", Play.Text(Bubble));
                // The same roll sent straight to the server, past the window's gold check.
                lock (Play.Server) SendAs(role, CG_RICH_ROLL_DICE, 0);
                Assert.Equal("Not enough gold.", Play.Text(Refusal));
                lock (Play.Server)
                {
                    // The piece stays on square 1, the gold stays at 10, and no die counts as
                    // bought.
                    Assert.Equal((1, 10, 0), (role.RichPos, role.Props[409], role.RichBought));
                    // A refused roll does not even create the hole's point entry (activity 2).
                    Assert.False(role.ActivityPoints.ContainsKey(2));
                }
            }
        }

        /// <summary>A lucky die of 1 reaches square 2, a shop square: its shop opens, and each goods bought adds the points its
        /// row shows (ShopParams[0]) to the hole's; a goods the silver does not pay is refused by the row.</summary>
        [Fact]
        public void AHoleShopPurchaseAddsItsPointsAndOneTheSilverDoesNotPayIsRefused()
        {
            const string Goods = "UI Root/WindowLayer/Window_TreasureHoleShop(Clone)/ShopList/ScrollView/Grid/Item_TresureHoleShop(Clone)";
            const string Buy = "UI Root/WindowLayer/Window_Buy(Clone)/";
            string name = Play.NewName("Hole ");
            using (Play.Start(name))
            {
                // One lucky die and 500 silver.
                var role = OpenHole(name, r => { r.Props[475] = 1; r.Props[412] = 500; });
                Play.Click(Hole + "HideObject/IconButton_LuckyDice");
                Play.Click("UI Root/WindowLayer/Window_LuckyDice(Clone)/SelectPoint_1");
                Assert.Equal("+15 points", Play.Text(Goods + "/Label_Desc"));
                // Landing on the shop square gives 10 points, and the shop opens with its goods
                // rows.
                Assert.Equal("10", Until(Hole + "Label_PointValue", "10"));
                Play.Click(Goods + "/SimpleButton_Buy/Button");
                // Sprite_Add raises the quantity to 2, so the purchase adds 2 × 15 = 30 points,
                // from 10 to 40.
                Play.Click(Buy + "Sprite_Add");
                Play.Click(Buy + "SimpleButton_Buy/Button");
                Play.Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit/Button");
                Assert.Equal("40", Until(Hole + "Label_PointValue", "40"));
                // The two bought leave 1 of that goods for today.
                Assert.Equal("1 left today", Play.Text(Goods + "/Label_BuyCountLimit"));
                Play.Click(Goods + "#2/SimpleButton_Buy/Button");
                // The second row's goods cost more silver than the role holds, so the row refuses
                // it.
                Assert.Equal("Not enough Silver.", Play.Text(Refusal));
                lock (Play.Server)
                {
                    // The points stand at 40 and the silver at 500, so the first goods did not
                    // spend silver.
                    Assert.Equal((40, 500), (role.ActivityPoints[2], role.Props[412]));
                    // The other tests count their ranks from a board without these points.
                    role.ActivityPoints.Remove(2);
                }
            }
        }

        [Fact]
        public void AtTheEndEachRankedRoleIsMailedItsPlacesReward()
        {
            // The callback below assigns these roles, and the assertions read them after entering.
            GameServer.Role me = null, second = null, idle = null;
            long end = 0;
            bool paid = false;
            // The first place enters the game once the activities have ended: the rewards go out, its own by mail.
            using (BossJobTests.StartWith(r =>
            {
                // Two extra roles on new accounts: one to place second and one with no points.
                second = Play.Server.CreateRole(Play.Server.Accounts[Play.NewName("spin")] = new GameServer.Account(), 1, Play.NewName("Spinner "));
                idle = Play.Server.CreateRole(Play.Server.Accounts[Play.NewName("idle")] = new GameServer.Account(), 1, Play.NewName("Idle "));
                (me = r).ActivityPoints[3] = 9000000;
                second.ActivityPoints[3] = 8999999;
                (end, paid, Play.Server.ConsumeActivityEnd, Play.Server.ConsumeActivitiesPaid) = (Play.Server.ConsumeActivityEnd, Play.Server.ConsumeActivitiesPaid, 0, false);
            }))
            {
                try
                {
                    Play.Click(Play.Home + "layerRight/Mail");
                    const string mail = "UI Root/WindowLayer/Window_Mail(Clone)/MailList/ScrollView/Grid/UIMailItem(Clone)/";
                    Assert.Equal("The Lucky Wheel is over. You placed 1 by points.", Play.Text(mail + "ContentLbl"));
                    // Reward 1 of the wheel's places 1 to 3: two kinds of items and 10000 silver, taken as the mail is read.
                    Assert.Equal("10000", Play.Text(mail + "RightItems/Grid/UIRewardItem(Clone)#2/Count"));
                    lock (Play.Server)
                    {
                        // Reading the mail paid its reward into the role's silver.
                        Assert.Equal(20000, me.Props[412]);
                        // The second place gets a mail of its own with reward 1, which covers
                        // places 1 to 3.
                        Assert.Equal(("The Lucky Wheel is over. You placed 2 by points.", 1), (second.Mails.Single().Content, second.Mails.Single().Reward));
                        // A role with no points is not ranked and gets no mail.
                        Assert.Empty(idle.Mails);
                    }
                }
                finally
                {
                    // Restores the real end time and paid flag even when an assertion fails, so
                    // later tests see the activities as before.
                    lock (Play.Server) (Play.Server.ConsumeActivityEnd, Play.Server.ConsumeActivitiesPaid) = (end, paid);
                }
            }
        }

        [Fact]
        public void TheHolesRankingWindowListsTheRolesByPointsAndByGoldSpent()
        {
            string other = Play.NewName("Digger "), name = Play.NewName("Hole ");
            // Starting and leaving a session is enough to create the other role on the server.
            using (Play.Start(other)) { }
            using (Play.Start(name))
            {
                lock (Play.Server)
                {
                    // The other role leads by one point but has spent less gold (10 against 20).
                    Play.Role(other).ActivityPoints[2] = 900000;
                    Play.Role(other).ActivitySpent[2] = 10;
                }
                OpenHole(name, r => { r.ActivityPoints[2] = 899999; r.ActivitySpent[2] = 20; });
                Play.Click(Hole + "IconButton_Rank");
                const string rank = "UI Root/WindowLayer/Window_TreasureRank(Clone)/";
                const string row = rank + "RankList/ScrollView/Grid/UINormalRankItem(Clone)";
                Assert.Equal(other, Play.Text(row + "/Label_Name"));
                Assert.Equal("900000", Play.Text(row + "/PointLabel/Content"));
                // By points, this role is second, behind the other role.
                Assert.Equal("2", Play.Text(rank + "CurRank/MyRankLabel/Content"));
                Assert.Equal("899999", Play.Text(rank + "CurRank/MyPointLabel/Content"));
                // The second tab orders by gold spent, so this role's 20 puts it first.
                Play.Click(rank + "MenuGroup/SimpleButton_1/Button");
                Assert.Equal(name, Until(row + "/Label_Name", name));
                Assert.Equal("20", Play.Text(row + "/PointLabel/Content"));
            }
        }
    }
}
