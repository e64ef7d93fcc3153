/*
 * Drives the client through its hero screens by clicking UI paths and reading their labels, then
 * checks each result both on screen and in the role that the in-process Server keeps. Each test
 * opens a session with Start under a name from NewName, walks a path from Home, and reads or edits
 * server state only inside lock (Server), the lock the server holds while it handles a message.
 * SetLevel is the shared helper that edits a role and pushes the change to its session. LordTab
 * opens the lord's detail window at a given tab. The tests all use the one Server, so they share
 * one xUnit collection, which keeps them from running in parallel.
 */
using System.Linq;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>
    /// The hero, line-up and player-info jobs as a user runs them from home, against the game-server stand-in.
    /// </summary>
    [Collection("Game")]
    public class HeroJobTests
    {
        /// <summary>
        /// Prefix of the hero window's list rows, addressed by appending "UIHeroItem(Clone)#n": #1
        /// is the lord's row, as LordTab uses it, and #2 is the next row.
        /// </summary>
        const string HeroList = "UI Root/WindowLayer/Window_Hero(Clone)/HeroList/ScrollView/Grid/";
        /// <summary>
        /// Prefix of the level-up panel in the hero detail window, which the feeding test reaches
        /// by first clicking a row's SimpleButton_LevelUp.
        /// </summary>
        const string LevelUp = "UI Root/WindowLayer/Window_HeroDetail(Clone)/Content_UpgradeEnergy/Content_LevelUp(Clone)/";

        /// <summary>Raises the role's level (and its lord's, which follows it) in the server and tells the player, as a
        /// won battle would.</summary>
        static void SetLevel(string roleName, int level)
        {
            // The edit and both sends run under the server's lock, so no message handler can see
            // the role with the hero raised but Props[408] not yet written.
            lock (Server)
            {
                var role = Role(roleName);
                // The chained assignment writes the level to the first hero and then the same
                // value to Props[408], so the two always agree; SetLevel(name, 10) leaves both at
                // 10.
                role.Props[408] = role.Heroes[0].Level = level;
                // First throws if no online session belongs to the role, so SetLevel can only be
                // called inside a Start block while the player is connected.
                var session = Server.Online.First(s => s.Role == role);
                // The edit above only touched server state, so the client learns of the new level
                // only through these two pushes: one for the prop and one for the hero.
                session.SendProps(408);
                session.SendHeroProps(role.Heroes[0]);
            }
            // Frames runs after the lock is released, giving the client frames to take in the
            // pushes before the caller's next click.
            Frames();
        }

        /// <summary>
        /// The first attempt runs at lord level 1 and is refused in the common bubble. After
        /// SetLevel(name, 10) the same two clicks succeed, and the fed exp carries the hero to
        /// exactly 5, well under the new cap of 10.
        /// </summary>
        [Fact]
        public void FeedingBenchHeroesRaisesTheHeroByTheLevelTableAndTakesThem()
        {
            string name = NewName("Feeder ");
            using (Start(name))
            {
                Click(Home + "layerBottomRight/Buttons/Hero");
                // The second row is the team's two-star hero; the lord comes first.
                Click(HeroList + "UIHeroItem(Clone)#2/SimpleButton_LevelUp");
                // AutoAdd fills the feed slots and Level sends them. The pair is clicked again
                // after SetLevel because the first attempt was refused.
                Click(LevelUp + "SimpleButton_AutoAdd");
                Click(LevelUp + "SimpleButton_Level");
                // The hero may not pass the lord's level: at level 1 nothing is fed.
                Assert.Equal("The hero is already at the lord's level.", Text("UI Root/TipLayer/CommonBubble/UILabel"));

                // Raising the lord to 10 lifts the level the hero may not pass, leaving room for
                // the five levels the fed exp buys.
                SetLevel(name, 10);
                Click(LevelUp + "SimpleButton_AutoAdd");
                Click(LevelUp + "SimpleButton_Level");
                // Sixty frames give the server's answer time to reach the labels before
                // Label_CurrentLevel is read.
                Frames(60);
                // Two exp heroes of 500 each: 100 + 200 + 300 + 400 for a two-star hero's levels 1 to 5.
                Assert.Equal("5", Text(LevelUp + "Label_CurrentLevel"));
                lock (Server)
                {
                    var role = Role(name);
                    // The fed heroes are gone from the role: none of template 11901 is left, and
                    // the Props[412] balance has fallen by 1000 from the starting 10000.
                    Assert.DoesNotContain(role.Heroes, h => h.TemplateId == 11901);
                    Assert.Equal(10000 - 1000, role.Props[412]);
                }
            }
        }
        /// <summary>
        /// Tapping the already-chosen lord head unselects it, so OK is refused in the server
        /// bubble. Choosing the third country's first head then writes 11005 into Props[447].
        /// </summary>
        [Fact]
        public void ChangingTheHeadSetsTheIconToAnOwnedHero()
        {
            string name = NewName("Header ");
            const string info = "UI Root/WindowLayer/WindowMainPlayerInfo(Clone)/";
            const string heads = "UI Root/WindowLayer/WindowChangeCharHead(Clone)/";
            using (Start(name))
            {
                Click(Home + "content_top/layer_Head/head_image");
                // The info panel's SliverCount shows 10000, the same starting value that the other
                // tests subtract from in Props[412].
                Assert.Equal("10000", Text(info + "LayerProperties/SliverCount"));
                Click(info + "HeadChangeBtn");
                // The lord's own head (first of the first country) is chosen; tapping it again leaves nothing chosen.
                Click(heads + "Scroll View/Table/Heads1/HeadItems/head0");
                Click(heads + "OkBtn");
                Assert.Equal("Choose a head first.", Text(ServerBubble));
                // The third country's first hero (Hua Tuo) is in the team.
                Click(heads + "Scroll View/Table/Heads3/HeadItems/head0");
                Click(heads + "OkBtn");
                // The check takes the lock because the role object is the one the server's
                // handlers write.
                lock (Server) Assert.Equal(11005, Role(name).Props[447]);
            }
        }
        /// <summary>
        /// Detail is the tab area of the hero detail window. Bubble is the common tip bubble read
        /// by several checks, a different node from ServerBubble.
        /// </summary>
        const string Detail = "UI Root/WindowLayer/Window_HeroDetail(Clone)/Content_UpgradeEnergy/";
        const string Bubble = "UI Root/TipLayer/CommonBubble/UILabel";
        /// <summary>Where the bubbles of the server's refusals (GC_FAILED_MSG) and of BubbleManager show.</summary>
        const string ServerBubble = "UI Root/TipLayer/UIBubbleItem(Clone)/Text";

        /// <summary>Opens the lord's detail and its tab (2 train, 3 break, 4 fate).</summary>
        static void LordTab(int tab)
        {
            Click(Home + "layerBottomRight/Buttons/Hero");
            // Row #1 is the lord's row, so the tab opened is the lord's. The awakening test also
            // passes 5.
            Click(HeroList + "UIHeroItem(Clone)#1/SimpleButton_LevelUp");
            // The tab node and its background share the tab number, so tab 3 is clicked at
            // Tab3/Background3.
            Click(Detail + "MenuGroup/Tab" + tab + "/Background" + tab);
        }

        /// <summary>
        /// A soul row showing 40/40 offers Fire, which composes template 11002 and shows both the
        /// recruit window and a server bubble. Afterwards the list's first row is the other hero at
        /// 20/40, so its Get button opens the where-to-get window with the held count of 20.
        /// </summary>
        [Fact]
        public void AWholeSetOfFragmentsComposesTheHeroAndAPartSetShowsWhereToGetMore()
        {
            string name = NewName("Composer ");
            const string souls = "UI Root/WindowLayer/Window_Hero(Clone)/SoulList/ScrollView/Grid/";
            using (Start(name))
            {
                Click(Home + "layerBottomRight/Buttons/Hero");
                Click("UI Root/WindowLayer/Window_Hero(Clone)/MenuGroup/Tab_Soul/Button");
                // The count label reads held over needed, so 40/40 is a whole set.
                Assert.Equal("40/40", Text(souls + "UISoulItem(Clone)#1/SimpleLabel_Count/Content"));
                Click(souls + "UISoulItem(Clone)#1/SimpleButton_Fire");
                Assert.Equal("Zhang Fei", Text("UI Root/WindowLayer/Window_RecruitHeroSuccess(Clone)/Label_HeroName"));
                Assert.Equal("Hero composed.", Text(ServerBubble));
                lock (Server) Assert.Contains(Role(name).Heroes, h => h.TemplateId == 11002);

                // The other hero's fragments fall short: its row offers where to get them instead.
                Assert.Equal("20/40", Text(souls + "UISoulItem(Clone)#1/SimpleLabel_Count/Content"));
                Click(souls + "UISoulItem(Clone)#1/SimpleButton_Get");
                Assert.Equal("Zhao Yun Fragment", Text("UI Root/WindowLayer/Window_FromWay(Clone)/Label_Name"));
                Assert.Equal("20", Text("UI Root/WindowLayer/Window_FromWay(Clone)/SimpleLabel_Have/Content"));
            }
        }

        /// <summary>
        /// Breaking through costs 2000, as the tab shows, and at level 1 WakeUp shows "Needs level
        /// 5". After SetLevel(10) and re-showing the tab, the break sets the lord's Improve to 1,
        /// takes 2000 from Props[412] (10000 to 8000) and takes two items of template 30002 (10 to
        /// 8).
        /// </summary>
        [Fact]
        public void BreakingThroughNeedsTheLevelOfTheNextRowAndTakesItsCosts()
        {
            string name = NewName("Breaker ");
            using (Start(name))
            {
                LordTab(3);
                Assert.Equal("Cost:", Text(Detail + "Content_Break(Clone)/Cost_Gold/Label_Title"));
                Assert.Equal("2000", Text(Detail + "Content_Break(Clone)/Cost_Gold/Label_Value"));
                Click(Detail + "Content_Break(Clone)/SimpleButton_WakeUp");
                Assert.Equal("Needs level 5", Text(Bubble));

                SetLevel(name, 10);
                // The tab reads the level when it is shown.
                Click(Detail + "MenuGroup/Tab4/Background4");
                Click(Detail + "MenuGroup/Tab3/Background3");
                Click(Detail + "Content_Break(Clone)/SimpleButton_WakeUp");
                Frames(60);
                lock (Server)
                {
                    var role = Role(name);
                    Assert.Equal(1, role.Heroes[0].Improve);
                    Assert.Equal(10000 - 2000, role.Props[412]);
                    // Single also proves there is exactly one entry of that template, not only its
                    // count.
                    Assert.Equal(10 - 2, role.Items.Single(i => i.TemplateId == 30002).Count);
                }
            }
        }

        /// <summary>
        /// One Up adds 10 to a bar of 100 and leaves 9 in Have_Gold. Train leaves 9 in HaveTrain
        /// and the HP label at 2200. Only Change saves the result, after which HP is 2200 plus the
        /// amount the server stored in Trained[301].
        /// </summary>
        [Fact]
        public void FateJadeFillsTheFateBarAndTrainingIsKeptOnlyWhenSaved()
        {
            string name = NewName("Fated ");
            using (Start(name))
            {
                LordTab(4);
                Click(Detail + "Content_Destiny(Clone)/SimpleButton_Up");
                Assert.Equal("Fate +10", Text(Bubble));
                Assert.Equal("10/100", Text(Detail + "Content_Destiny(Clone)/NormalProgressBar/LabelState"));
                Assert.Equal("9", Text(Detail + "Content_Destiny(Clone)/Have_Gold/Label_Value"));

                Click(Detail + "MenuGroup/Tab2/Background2");
                Click(Detail + "Content_Train(Clone)/SimpleButton_Train");
                Assert.Equal("9", Text(Detail + "Content_Train(Clone)/SimpleLabel_HaveTrain/Content"));
                // HP 2000, and 150 and 50 of the Tiger Helm and Jade Necklace the lord wears.
                Assert.Equal("2200", Text(Detail + "Content_Train(Clone)/Attr0_Hp/Label_CurrentValue"));
                Click(Detail + "Content_Train(Clone)/SimpleButton_Change");
                Frames(30);
                int hp;
                // The expected HP is built from server state because the trained amount is not
                // fixed. It is read under the lock and compared outside it, where the label is
                // read.
                lock (Server) hp = 2200 + Role(name).Heroes[0].Trained[301];
                Assert.Equal(hp.ToString(), Text(Detail + "Content_Train(Clone)/Attr0_Hp/Label_CurrentValue"));
            }
        }
        /// <summary>
        /// Star box 0 is refused because the bench has no one-star hero. Box 1 picks two heroes,
        /// the confirmation offers 400, and Props[412] rises from 10000 to 10400 with template
        /// 11901 gone. The atlas, opened from the player info, then counts 1/3 for the first
        /// country.
        /// </summary>
        [Fact]
        public void SellingByStarPaysTheBenchHeroesPricesAndTheAtlasCountsOwnedHeroes()
        {
            string name = NewName("Seller ");
            const string sale = "UI Root/WindowLayer/Window_SaleHero(Clone)/";
            const string stars = "UI Root/WindowLayer/Window_SelectSaleStar(Clone)/";
            using (Start(name))
            {
                Click(Home + "layerBottomRight/Buttons/Hero");
                Click("UI Root/WindowLayer/Window_Hero(Clone)/IconButton_Sale");
                // Select opens the star picker. Both boxes are tried in turn, and Ok carries the
                // second choice back to the sale window.
                Click(sale + "SimpleButton_Select");
                // No one-star hero is on the bench.
                Click(stars + "SelectBox0");
                Assert.Equal("No hero to sell.", Text(Bubble));
                Click(stars + "SelectBox1");
                Click(stars + "SimpleButton_Ok");
                Click(sale + "SimpleButton_Sale");
                Assert.Equal("Sell 2 heroes for 400 silver?", Text("UI Root/TipLayer/CommonAlert(Clone)/Label_Content"));
                Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit");
                // Thirty frames after Submit let the sale's answer arrive before the role is
                // checked.
                Frames(30);
                lock (Server)
                {
                    Assert.Equal(10000 + 400, Role(name).Props[412]);
                    Assert.DoesNotContain(Role(name).Heroes, h => h.TemplateId == 11901);
                }
                // Both windows are closed so that the Home head image can be clicked to open the
                // info window.
                Click(sale + "IconButton_Close");
                Click("UI Root/WindowLayer/Window_Hero(Clone)/IconButton_Close");

                Click(Home + "content_top/layer_Head/head_image");
                Click("UI Root/WindowLayer/WindowMainPlayerInfo(Clone)/HeroAtlasBtn");
                // The first country: the lord of the three five-star heroes.
                Assert.Equal("1/3", Text("UI Root/WindowLayer/Window_HeroAtlas(Clone)/ScrollView/UITable/UIheroAtlasItem(Clone)#1/LabelNum"));
            }
        }
        /// <summary>
        /// The cost label goes from 10/1 to 9/2 after one light: one of ten is spent, and the next
        /// star needs two. The count of template 30003 is then set to 1 under the lock, below the 2
        /// needed, so the second light is refused and DestinyId stays 1.
        /// </summary>
        [Fact]
        public void LightingDestinyStarsTakesEachStarsCostAndRefusesWithoutJade()
        {
            string name = NewName("Starry ");
            const string destiny = "UI Root/WindowLayer/Window_Destiny(Clone)/";
            using (Start(name))
            {
                Click(Home + "layerBottomRight/Buttons/Destiny");
                Assert.Equal("10/1", Text(destiny + "CanLight/Label_CostTipValue"));
                Click(destiny + "CanLight/SimpleButton_Light");
                Frames(30);
                Assert.Equal("Destiny 2", Text(destiny + "CanLight/SimpleLabel_AttrAdd/Content"));
                Assert.Equal("+10", Text(destiny + "Label_AttackValue"));
                Assert.Equal("9/2", Text(destiny + "CanLight/Label_CostTipValue"));
                lock (Server)
                {
                    Assert.Equal(1, Role(name).DestinyId);
                    Role(name).Items.Single(i => i.TemplateId == 30003).Count = 1;
                }
                Click(destiny + "CanLight/SimpleButton_Light");
                Assert.Equal("Not enough fate jade.", Text(ServerBubble));
                lock (Server) Assert.Equal(1, Role(name).DestinyId);
                // The lit star's Attack +10 is in the lord's stats: 450 with the worn Phoenix Spear, 460 now.
                Click(destiny + "IconButton_Close");
                Click(Home + "layerBottomRight/Buttons/Formation");
                // Until is given the label and the expected text, and its result is compared with
                // the same text, so the check holds once the formation window shows 460.
                Assert.Equal("460", WheelJobTests.Until("UI Root/WindowLayer/Window_Formation(Clone)/HeroPropInfo/AtkValue", "460"));
            }
        }
        /// <summary>
        /// Three lights finish the chapter and raise the lord to Star 6. Picking reward row #2 adds
        /// two of template 30002 to the ten held. A hand-built CG_DESTINY_RECIEVE is then handed to
        /// the session's Handle as a second receive. It is refused, and no item of template 30001
        /// appears.
        /// </summary>
        [Fact]
        public void TheLastStarOfAChapterRaisesTheLordAStarAndGivesThePickedRewardOnce()
        {
            string name = NewName("Chapter ");
            const string destiny = "UI Root/WindowLayer/Window_Destiny(Clone)/";
            const string success = "UI Root/WindowLayer/Window_StarLevelSuccess(Clone)/";
            const string picker = "UI Root/WindowLayer/Window_SelectItemReward(Clone)/";
            using (Start(name))
            {
                Click(Home + "layerBottomRight/Buttons/Destiny");
                // Three passes light the chapter's three stars. The last pass differs only in
                // taking the lock around its click.
                for (int i = 0; i < 3; i++)
                {
                    // The client handles the server's answers on its socket thread; the last star is tapped while the server
                    // (which handles each message under this lock) waits, so the tap's snapshot of the lord comes first.
                    if (i < 2) Click(destiny + "CanLight/SimpleButton_Light");
                    else lock (Server) Click(destiny + "CanLight/SimpleButton_Light");
                    Frames(30);
                }
                // The five-star lord's attack as the last star was tapped, the six-star row's after, each with the worn Phoenix
                // Spear's 250 and the stars lit: +10 +20 before, all three (+60) after.
                Assert.Equal("480", Text(success + "Attr1_Atk/Label_LastValue"));
                Assert.Equal("550", Text(success + "Attr1_Atk/Label_CurrentValue"));
                // Star 6, read under the lock, shows that the last star raised the five-star lord
                // one star.
                lock (Server) Assert.Equal(6, Role(name).Heroes[0].Star);
                Click(picker + "RewardList/ScrollView/UISelectRewardItem(Clone)#2");
                Click(picker + "SimpleButton_Ok");
                Frames();
                var role = Role(name);
                // Where and Sum add the count over every entry of the template, so the check holds
                // whether the reward joined an existing entry or made a new one.
                lock (Server) Assert.Equal(10 + 2, role.Items.Where(i => i.TemplateId == 30002).Sum(i => i.Count));
                // A second receive for the chapter is refused.
                var b = new Assets.Scripts.Game.Net.ByteArray(8);
                b.WriteInt(7);
                b.WriteInt(0);
                // Handle is called on the server-side session directly rather than through a
                // client click, so the refusal bubble read next comes from this call.
                Server.Online.Single(s => s.Role == role).Handle(Assets.Scripts.Game.Message.MessageType.CG_DESTINY_RECIEVE, new Assets.Scripts.Game.Net.ByteArray(b.GetBytes()));
                Assert.Equal("No destiny reward to receive.", Text(ServerBubble));
                lock (Server) Assert.DoesNotContain(role.Items, i => i.TemplateId == 30001);
            }
        }
            /// <summary>
            /// Head #2 is the recruit. Sending the bench's first hero in its place puts template
            /// 11006 at TeamPosition 1 and gives the recruit 11007 the value 255. Head #4 is
            /// refused until level 3. Head #5 opens the cheer positions, where Partner0's pick
            /// lands at TeamPosition 6.
            /// </summary>
            [Fact]
        public void TheLineUpPutsBenchHeroesIntoATeamAndACheerPositionAndShowsTheLevelOfALockedOne()
        {
            string name = NewName("Lineup ");
            const string formation = "UI Root/WindowLayer/Window_Formation(Clone)/";
            // Clicking a head item here selects the team member whose name FormationBaseInfo then
            // shows.
            const string heads = formation + "FormationHeadListAndSwap/HeadList/ScrollView/Grid/";
            using (Start(name))
            {
                Click(Home + "layerBottomRight/Buttons/Formation");
                Assert.Equal(name, Text(formation + "FormationBaseInfo/Name"));
                Click(heads + "FormationHeadItem(Clone)#2");
                Assert.Equal("Recruit", Text(formation + "FormationBaseInfo/Name"));
                Click(formation + "LayerButtons/SimpleButton_SelHero/Button");
                // The bench's first hero takes the second position; the recruit leaves the team.
                Click("UI Root/WindowLayer/Window_SelectHero(Clone)/HeroList/ScrollView/Grid/UISelHeroItem(Clone)/SimpleButton_GotoTeam/Button");
                Frames(30);
                Assert.Equal("Xu Chu", Text(formation + "FormationBaseInfo/Name"));
                lock (Server)
                {
                    var heroes = Role(name).Heroes;
                    Assert.Equal(1, heroes.Single(h => h.TemplateId == 11006).TeamPosition);
                    Assert.Equal(255, heroes.Single(h => h.TemplateId == 11007).TeamPosition);
                }
                // The fourth position opens at level 3 (Hero TeamPositionTmpls).
                Click(heads + "FormationHeadItem(Clone)#4");
                Assert.Equal("This position opens at level 3.", Text(ServerBubble));

                // The partner head opens the cheer positions (open with the Troops1Open function at level 1).
                Click(heads + "FormationHeadItem(Clone)#5");
                Click(formation + "Layer-Fatters/Layer-Gays/Partner0");
                const string first = "UI Root/WindowLayer/Window_SelectHero(Clone)/HeroList/ScrollView/Grid/UISelHeroItem(Clone)/";
                // The cheer hero's name is read from the picker before choosing, so the check does
                // not depend on which bench hero is listed first.
                string cheer = Text(first + "Label_Name");
                Click(first + "SimpleButton_GotoTeam/Button");
                Frames(30);
                Assert.Equal(cheer, Text(formation + "Layer-Fatters/Layer-Gays/Partner0/NameLbl"));
                lock (Server) Assert.Contains(Role(name).Heroes, h => h.TeamPosition == 6);
            }
        }
        /// <summary>
        /// At level 20 the awakening tab shows level 0, and waking is refused before any items are
        /// put on. Props[412] is set to 1500 so the cost shows as a difference: afterwards it is
        /// 500, so 1000 was taken, along with one of template 30002 (10 to 9). AwakeId becomes 22
        /// and the worn list is empty. The next wake is then refused by level.
        /// </summary>
        [Fact]
        public void AwakeningNeedsLevelTwentyAndTheWornItemsAndTakesTheMaterialAndSilver()
        {
            string name = NewName("Awaken ");
            const string wake = Detail + "Content_WakeUp(Clone)/";
            using (Start(name))
            {
                // Awakening opens at hero level 20 (Hero ConfigTmpls AwakeStartLevel).
                SetLevel(name, 20);
                LordTab(5);
                Assert.Equal("Awakening 0", Text(wake + "NormalRoot/Label_CurrentLevel"));
                Assert.Equal("Can wear", Text(wake + "EquipItem1/Label_State"));
                Click(wake + "SimpleButton_WakeUp/Button");
                Assert.Equal("Put on all four awakening items first.", Text(ServerBubble));
                lock (Server) Role(name).Props[412] = 1500;
                // The second place's item put on first shows in the second place (the answer is by place).
                Click(wake + "EquipItem2");
                Click("UI Root/WindowLayer/Window_WakeItemInfo(Clone)/SimpleButton_Ok/Button");
                Assert.Equal("", WheelJobTests.Until(wake + "EquipItem2/Label_State", ""));
                Assert.Equal("Can wear", Text(wake + "EquipItem1/Label_State"));
                Click(wake + "EquipItem1");
                Click("UI Root/WindowLayer/Window_WakeItemInfo(Clone)/SimpleButton_Ok/Button");
                Assert.Equal("", WheelJobTests.Until(wake + "EquipItem1/Label_State", ""));
                Click(wake + "SimpleButton_WakeUp/Button");
                Assert.Equal("Awakening 1", Text(wake + "NormalRoot/Label_CurrentLevel"));
                lock (Server)
                {
                    var role = Role(name);
                    // The lord's second row (Awake HeroAwakeTmpls 22), its first row's stone and 1000 silver taken.
                    Assert.Equal(22, role.Heroes[0].AwakeId);
                    Assert.Empty(role.Heroes[0].WornAwakeItems);
                    Assert.Equal(500, role.Props[412]);
                    Assert.Equal(9, role.Items.Where(i => i.TemplateId == 30002).Sum(i => i.Count));
                }
                // The next awakening needs level 25.
                Click(wake + "SimpleButton_WakeUp/Button");
                Assert.Equal("The hero's level is too low.", Text(ServerBubble));
            }
        }
        /// <summary>
        /// Save wears template 70002 (WearIndex 0). Enhancing takes it to level 2 and Props[412]
        /// from 10000 to 9000. Recasting is refused while the fashion is worn. After Save with the
        /// own look, recast offers a prize of 1000 and returns level 1, Props[412] back to 10000,
        /// and Props[409] down by 100 to 0.
        /// </summary>
        [Fact]
        public void AFashionIsWornEnhancedByTheCostTableAndRecastOnlyWhenTakenOff()
        {
            string name = NewName("Dandy ");
            const string fashion = "UI Root/WindowLayer/Window_Fashion(Clone)/";
            // The recast button path is kept in a const because it is clicked twice, before and
            // after the fashion is taken off.
            const string recast = fashion + "Content_Recast(Clone)/SimpleButton_Up/Button";
            using (Start(name))
            {
                Click(Home + "layerBottomRight/Buttons/Formation");
                Click("UI Root/WindowLayer/Window_Formation(Clone)/LayerButtons/SimpleButton_Fashion/Button");
                // The first owned fashion is chosen; Save wears it.
                Assert.Equal("Azure Robe", Text(fashion + "Content_CharInfo(Clone)/Label_Name"));
                Click(fashion + "Content_Fashion(Clone)/IconButton_Save");
                Frames(20);
                lock (Server) Assert.Equal(0, Role(name).Items.Single(i => i.TemplateId == 70002).WearIndex);

                // Level 1 to 2 costs the star-4 row of level 1: 1000 silver and a break stone.
                Click(fashion + "MenuGroup/Tab1/Button");
                Click(fashion + "Content_LevelUp(Clone)/SimpleButton_Up/Button");
                Assert.Equal("Enhanced to +2", Text(Bubble));
                lock (Server)
                {
                    Assert.Equal(2, Role(name).Items.Single(i => i.TemplateId == 70002).Level);
                    Assert.Equal(9000, Role(name).Props[412]);
                }

                Click(fashion + "MenuGroup/Tab2/Button");
                Click(recast);
                Assert.Equal("Take the fashion off before recasting.", Text(ServerBubble));
                // The own look (the list's first row) takes the fashion off.
                Click(fashion + "MenuGroup/Tab0/Button");
                // The own look is the list's first row, addressed without a #n suffix.
                Click(fashion + "Content_Fashion(Clone)/EquipList/ScrollView/Grid/FashionEquipItem(Clone)");
                Click(fashion + "Content_Fashion(Clone)/IconButton_Save");
                Click(fashion + "MenuGroup/Tab2/Button");
                Click(recast);
                Assert.Equal("1000", Text("UI Root/WindowLayer/Window_RecastView(Clone)/Prizes/Grid/UIRewardItem(Clone)/Count"));
                Click("UI Root/WindowLayer/Window_RecastView(Clone)/SimpleButton_Ok/Button");
                Frames(20);
                lock (Server)
                {
                    var role = Role(name);
                    Assert.Equal(1, role.Items.Single(i => i.TemplateId == 70002).Level);
                    Assert.Equal(10000, role.Props[412]);
                    Assert.Equal(100 - 100, role.Props[409]);
                }
            }
        }
        /// <summary>
        /// The lord is refused with nothing better to put on. For head #2, one tap puts on template
        /// 40101 with WearIndex 1, the second member's index, and the weapon slot's Name reads
        /// Dragon Blade.
        /// </summary>
        [Fact]
        public void OneTapPutsTheBestUnwornEquipmentOnAMemberAndRefusesWhenNothingIsBetter()
        {
            string name = NewName("Kitted ");
            const string formation = "UI Root/WindowLayer/Window_Formation(Clone)/";
            using (Start(name))
            {
                Click(Home + "layerBottomRight/Buttons/Formation");
                // The lord already wears the best of each kind.
                Click(formation + "LayerButtons/SimpleButton_OneKey/Button");
                Assert.Equal("Nothing better to put on.", Text(ServerBubble));
                Click(formation + "FormationHeadListAndSwap/HeadList/ScrollView/Grid/FormationHeadItem(Clone)#2");
                Click(formation + "LayerButtons/SimpleButton_OneKey/Button");
                Frames(20);
                // The best weapon off the team is the four-star Dragon Blade (slot 1 holds SubType 1).
                Assert.Equal("Dragon Blade", Text(formation + "FormationEquipTable/Equip1/Name"));
                lock (Server) Assert.Equal(1, Role(name).Items.Single(i => i.TemplateId == 40101).WearIndex);
            }
        }
        /// <summary>
        /// At level 1 each of the lord's four worn pieces goes from 1 to 2. The cost is 400 + 500 +
        /// 200 + 200 = 1300, so Props[412] falls from 10000 to 8700. A second tap is refused at the
        /// cap.
        /// </summary>
        [Fact]
        public void OneTapStrengthensEachWornPieceUpToTheCapForItsSilverAndThenRefuses()
        {
            string name = NewName("Anvil ");
            const string formation = "UI Root/WindowLayer/Window_Formation(Clone)/";
            using (Start(name))
            {
                Click(Home + "layerBottomRight/Buttons/Formation");
                Click(formation + "LayerButtons/Btn-LvlUp");
                Frames(20);
                // At level 1 the cap is 2: the four pieces each go up once, for 400 + 500 + 200 + 200 silver (by quality).
                Assert.Equal("2", Text(formation + "FormationEquipTable/Equip1/Lvl/Value"));
                lock (Server)
                {
                    var role = Role(name);
                    // Assert.All over WearIndex 0 and WearSlot below 4 checks every one of the
                    // lord's four pieces, not only the Equip1 label read above.
                    Assert.All(role.Items.Where(i => i.WearIndex == 0 && i.WearSlot < 4), i => Assert.Equal(2, i.Level));
                    Assert.Equal(8700, role.Props[412]);
                }
                Click(formation + "LayerButtons/Btn-LvlUp");
                Assert.Equal("The equipment has reached its level cap.", Text(ServerBubble));
            }
        }
        /// <summary>
        /// Dragging block0 onto place 1 gives TeamView {1, 0, 2, 3, 4, 5}, with the first two
        /// entries swapped. A second session on the same account then shows the recruit in block0,
        /// so the order outlived the first session.
        /// </summary>
        [Fact]
        public void DraggingAHeroOntoAnotherPlaceSwapsTheirBattlePlacesAndTheSwapIsKept()
        {
            // The account name is kept so that Login can re-enter the same role after the first
            // Start session is disposed.
            string name = NewName("Tactician "), account = NewName("acct");
            const string set = "UI Root/WindowLayer/Window_SetFormation(Clone)/";
            // The local function serves both sessions, since each must reopen the set-formation
            // window from Home.
            void OpenSetFormation()
            {
                Click(Home + "layerBottomRight/Buttons/Formation");
                Click("UI Root/WindowLayer/Window_Formation(Clone)/Btn-SetFormation");
            }
            using (Start(name, account))
            {
                OpenSetFormation();
                Assert.Equal(name, Text(set + "Blocks/block0/Name"));
                Drag(set + "Blocks/block0", set + "Places/Bg1");
                Frames(20);
                lock (Server) Assert.Equal(new byte[] { 1, 0, 2, 3, 4, 5 }, Role(name).TeamView);
            }
            // Entering again, the team snapshot brings the order: the first place shows the second position's hero.
            using (Login(account))
            {
                // Waiting for the home name label makes sure Home is shown before OpenSetFormation
                // clicks in it.
                WaitFor(Home + "content_top/layer_Head/label_name");
                OpenSetFormation();
                Assert.Equal("Recruit", Text(set + "Blocks/block0/Name"));
            }
        }
}
}
