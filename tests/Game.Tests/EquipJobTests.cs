using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The equipment jobs from home: the role starts with the kit the server seeds (the lord wears the
    /// Phoenix Spear, the best weapon, which sorts first in the bag).</summary>
    [Collection("Game")]
    public class EquipJobTests
    {
        const string Bag = "UI Root/WindowLayer/Window_Equipment(Clone)/";
        const string First = Bag + "List_Equipment/ScrollView/Grid/UIEquipmentItem(Clone)/";
        const string Upgrade = "UI Root/WindowLayer/Window_EquipmentDetail(Clone)/Content_Upgrade/";
        const string Bubble = "UI Root/TipLayer/CommonBubble/UILabel";
        /// <summary>Where a server's refusal (GC_FAILED_MSG) shows.</summary>
        const string Refusal = "UI Root/TipLayer/UIBubbleItem(Clone)/Text";

        /// <summary>The object's text once it reads `expected` (frames run while it does not yet).</summary>
        static string Until(string path, string expected)
        {
            string text = Play.Text(path);
            for (int i = 0; i < 30 && text != expected; i++)
            {
                Play.Frames(10);
                text = Play.Text(path);
            }
            return text;
        }

        static GameServer.Item Worn(GameServer.Role role, int slot) => role.Items.Single(i => i.WearIndex == 0 && i.WearSlot == slot);

        static Play Open(string name, int tab)
        {
            var play = Play.Start(name);
            Play.Click(Play.Home + "layerBottomRight/Buttons/Equip");
            Play.Click(First + "SimpleButton_Up/Button");
            if (tab > 0) Play.Click(Upgrade + "MenuGroup/Tab" + tab + "/Button");
            return play;
        }

        [Fact]
        public void StrengthenTakesTheLevelsSilverAndAShortPurseIsRefused()
        {
            string name = Play.NewName("Smith ");
            System.Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", "408=2");
            try
            {
                using (Open(name, 0))
                {
                    // The client still shows 10000 silver; the server's purse holds 100.
                    var role = Play.Role(name);
                    lock (Play.Server) role.Props[412] = 100;
                    Play.Click(Upgrade + "Content_LevelUp(Clone)/SimpleButton_LevelUp/Button");
                    Assert.Equal("Not enough silver.", Play.Text(Refusal));
                    Assert.Equal(1, Worn(role, 1).Level);

                    lock (Play.Server) role.Props[412] = 10000;
                    Play.Click(Upgrade + "Content_LevelUp(Clone)/SimpleButton_LevelUp/Button");
                    Assert.Equal("2", Until(Upgrade + "Content_LevelUp(Clone)/Label_CurrentLevel", "2"));
                    // Quality 5 weapon: CostMoneys[0] of EquipEnhanceConfs 5/1 is 500.
                    Assert.Equal("9500", Until(Upgrade + "Content_LevelUp(Clone)/Have_Gold/Label_Value", "9500"));
                    // After the enhance the cost shown is level 2's, CostMoneys[1] (the role's level 2 keeps it under the cap).
                    Assert.Equal("1000", Until(Upgrade + "Content_LevelUp(Clone)/Cost_Gold/Label_Value", "1000"));
                    Assert.Equal(2, Worn(role, 1).Level);
                }
            }
            finally { System.Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", null); }
        }

        [Fact]
        public void RefineFeedsAStoneAndStarUpFollowsFullExp()
        {
            string name = Play.NewName("Forge ");
            using (Open(name, 1))
            {
                Play.Click(Upgrade + "Content_Refine(Clone)/RefineRock0/Sprite_Rock");
                Assert.Equal("10/500", Until(Upgrade + "Content_Refine(Clone)/NormalProgressBar/LabelState", "10/500"));
                Assert.Equal("24", Until(Upgrade + "Content_Refine(Clone)/RefineRock0/Label_RockCount", "24"));

                Play.Click(Upgrade + "MenuGroup/Tab2/Button");
                // Star 0 of the spear: MaxExp 30, 10 a try; the preview lists its stars.
                Play.Click(Upgrade + "Content_StarUp(Clone)/IconButton_View");
                string row = "UI Root/WindowLayer/Window_EquipStarPreview(Clone)/List/ScrollView/Grid/UIEquipStarItem(Clone)";
                Play.WaitFor(row);
                // The screen names the second row "UIEquipStarItem(Clone)#2".
                Assert.Equal(2, Play.Screen().Split('\n').Count(l => System.Text.RegularExpressions.Regex.IsMatch(l.TrimEnd('\r'), "^" + System.Text.RegularExpressions.Regex.Escape(row) + "(#\\d+)?$")));
                Play.Click("UI Root/WindowLayer/Window_EquipStarPreview(Clone)/IconButton_Close");
                for (int i = 0; i < 3; i++)
                {
                    Play.Click(Upgrade + "Content_StarUp(Clone)/AddExp/SimpleButton_Exp/Button");
                    Play.Frames(150);
                }
                Play.Click(Upgrade + "Content_StarUp(Clone)/AddStar/SimpleButton_Up/Button");
                Play.Frames(150);
                Assert.Equal("Star 1", Until(Upgrade + "Content_StarUp(Clone)/Label_CurrentLevel", "Star 1"));
                Assert.Equal(42 - 5, Play.Role(name).EquipChips[40103]);
            }
        }

        [Fact]
        public void SaleNeedsASelectionAndFragmentsCompose()
        {
            string name = Play.NewName("Trader ");
            using (Play.Start(name))
            {
                Play.Click(Play.Home + "layerBottomRight/Buttons/Equip");
                Play.Click(Bag + "IconButton_Sale");
                const string sale = "UI Root/WindowLayer/Window_SaleEquipment(Clone)/";
                Play.Click(sale + "SimpleButton_Sale/Button");
                Assert.Equal("Select the equipment to sell first.", Play.Text(Bubble));
                Play.Click(sale + "EquipList/ScrollView/Grid/UISaleEquipmentItem(Clone)/SelectBox");
                Play.Click(sale + "SimpleButton_Sale/Button");
                Play.Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit");
                Play.Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit");
                Assert.Equal("10200", Until(Play.Home + "content_top/layer_coin/Label", "10200"));
                Play.Click("UI Root/WindowLayer/Window_SaleEquipment(Clone)/IconButton_Close");
                Play.Click(Bag + "MenuGroup/Tab1/Button");
                Play.Click(Bag + "List_EquipFrag/ScrollView/Grid/UIEquipmentFragItem(Clone)/SimpleButton_Combine/Button");
                // Both rows can compose, so the star-5 spear's 42/30 row sorts before the star-2 cap's 10/10.
                Assert.Equal(2, Play.Role(name).Items.Count(i => i.TemplateId == 40103));
                // The spear is left at 12/30: the cap's row now sorts first.
                Play.Click(Bag + "List_EquipFrag/ScrollView/Grid/UIEquipmentFragItem(Clone)/SimpleButton_Combine/Button");
                Assert.Equal("12/30", Until(Bag + "List_EquipFrag/ScrollView/Grid/UIEquipmentFragItem(Clone)/FragCount/SimpleLabel_FragCount/Content", "12/30"));
                lock (Play.Server) Assert.Equal(2, Play.Role(name).Items.Count(i => i.TemplateId == 40002));
            }
        }


        /// <summary>From the line-up: the lord's strengthen master window, then the bare second member's weapon slot is
        /// filled from the picker, changed from the detail and taken off; a treasure slot below level 10 is refused.</summary>
        [Fact]
        public void TheLineUpPutsOnChangesAndTakesOffEquipmentAndShowsTheStrengthenMaster()
        {
            string name = Play.NewName("Wearer ");
            using (Play.Start(name))
            {
                const string lineUp = "UI Root/WindowLayer/Window_Formation(Clone)/";
                const string master = "UI Root/WindowLayer/Window_StrengthenMaster(Clone)/";
                const string weapon = lineUp + "FormationEquipTable/Equip1/";
                const string picker = "UI Root/WindowLayer/Window_EquipmentSelect(Clone)/List_Equipment/ScrollView/Grid/";
                const string detail = "UI Root/WindowLayer/Window_EquipmentDetail(Clone)/Content_Attribute/";
                Play.Click(Play.Home + "layerBottomRight/Buttons/Formation");
                Play.Click(lineUp + "LayerButtons/Btn-Strength");
                Assert.Equal("1/10", Play.Text(master + "MasterItem0/NormalProgressBar/LabelState"));
                Assert.Equal("All four pieces at level 10", Play.Text(master + "Label_NeedTotalLevel"));
                Assert.Equal("+20", Play.Text(master + "StrengthItem0/Target/Label_NextItemValue"));
                Play.Click(master + "IconButton_Close");

                Play.Click(lineUp + "FormationHeadListAndSwap/HeadList/ScrollView/Grid/FormationHeadItem(Clone)#2");
                Play.Click(lineUp + "FormationEquipTable/Equip4/Bg");
                Assert.Equal("Opens at level 10.", Play.Text(Refusal));
                var role = Play.Role(name);
                GameServer.Item Weapon() => role.Items.SingleOrDefault(i => i.WearIndex == 1 && i.WearSlot == 1);
                Play.Click(weapon + "Bg");
                Play.Click(picker + "UISelectEquipmentItem(Clone)/SimpleButton_Select/Button");
                Assert.Equal("Dragon Blade", Until(weapon + "Name", "Dragon Blade"));
                Play.Click(weapon + "Bg");
                Play.Click(detail + "SimpleButton_Change/Button");
                Play.Click(picker + "UISelectEquipmentItem(Clone)#2/SimpleButton_Select/Button");
                Assert.Equal("Iron Sword", Until(weapon + "Name", "Iron Sword"));
                Assert.Equal(40001, Weapon().TemplateId);
                Assert.Equal(255, role.Items.Single(i => i.TemplateId == 40101).WearIndex);
                Play.Click(weapon + "Bg");
                Play.Click(detail + "SimpleButton_Unload/Button");
                Assert.Equal("", Until(weapon + "Name", ""));
                Assert.Null(Weapon());
            }
        }
        /// <summary>A piece's attribute shows by the client's property name, and put on it adds its stat to the wearer: the
        /// Recruit's attack (InitAtk 140) in the line-up rises by the Dragon Blade's 150.</summary>
        [Fact]
        public void APiecePutOnShowsItsAttributeNameAndAddsItsStatToTheWearer()
        {
            string name = Play.NewName("Armed ");
            using (Play.Start(name))
            {
                const string lineUp = "UI Root/WindowLayer/Window_Formation(Clone)/";
                const string choice = "UI Root/WindowLayer/Window_EquipmentSelect(Clone)/List_Equipment/ScrollView/Grid/UISelectEquipmentItem(Clone)/";
                Play.Click(Play.Home + "layerBottomRight/Buttons/Formation");
                Play.Click(lineUp + "FormationHeadListAndSwap/HeadList/ScrollView/Grid/FormationHeadItem(Clone)#2");
                Assert.Equal("140", Until(lineUp + "HeroPropInfo/AtkValue", "140"));
                Play.Click(lineUp + "FormationEquipTable/Equip1/Bg");
                Assert.Equal("Attack:", Play.Text(choice + "Label_AttLeft"));
                Play.Click(choice + "SimpleButton_Select/Button");
                Assert.Equal("290", Until(lineUp + "HeroPropInfo/AtkValue", "290"));
            }
        }

        /// <summary>Each treasure slot of a level-10 line-up offers the treasures of its kind (Formation IndexSubTypePairs:
        /// Equip4 attack, 5; Equip5 defence, 6), never the exp scrolls, and wears the one chosen.</summary>
        [Fact]
        public void EachTreasureSlotOffersTheTreasuresOfItsKind()
        {
            System.Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", "408=10");
            try
            {
                using (Play.Start(Play.NewName("Keeper ")))
                {
                    const string lineUp = "UI Root/WindowLayer/Window_Formation(Clone)/FormationEquipTable/";
                    const string second = "UI Root/WindowLayer/Window_SelectTreasure(Clone)/TreatureList/ScrollView/Grid/UISelectTreasureItem(Clone)#2/";
                    Play.Click(Play.Home + "layerBottomRight/Buttons/Formation");
                    Play.Click(lineUp + "Equip4/Bg");
                    Assert.Equal("Art of War", Play.Text(second + "Label_Name"));
                    Assert.Equal("【Attack】", Play.Text(second + "Label_EquipType"));
                    Assert.DoesNotContain("Exp Scroll", Play.Screen());
                    Play.Click(second + "SimpleButton_Select/Button");
                    Play.Click(lineUp + "Equip5/Bg");
                    Assert.Equal("Jade Horse", Play.Text(second + "Label_Name"));
                    Assert.Equal("【Defence】", Play.Text(second + "Label_EquipType"));
                    Play.Click(second + "SimpleButton_Select/Button");
                    Assert.Equal("Art of War", Until(lineUp + "Equip4/Name", "Art of War"));
                    Assert.Equal("Jade Horse", Until(lineUp + "Equip5/Name", "Jade Horse"));
                }
            }
            finally { System.Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", null); }
        }

        const string Treasures = "UI Root/WindowLayer/Window_Treasure(Clone)/";
        const string TreasureUp = "UI Root/WindowLayer/Window_TreasureDetail(Clone)/Content_Upgrade/";

        [Fact]
        public void TreasureRefinesForStoneAndSilverIsRebornWashedAndSells()
        {
            string name = Play.NewName("Jeweler ");
            using (Play.Start(name))
            {
                Play.Click(Play.Home + "layerBottomRight/Buttons/Treasure");
                Play.Click(Treasures + "TreasureList/ScrollView/Grid/UITreasureItem(Clone)/SimpleButton_Up/Button");
                Play.Click(TreasureUp + "MenuGroup/Tab1/Button");
                Play.Click(TreasureUp + "Content_Refine(Clone)/SimpleButton_Refine/Button");
                // TreasureJLConfs 1: one refine stone and 1000 silver.
                Assert.Equal("Refine 1", Until(TreasureUp + "Content_Refine(Clone)/Label_CurrentTitle", "Refine 1"));
                Assert.Equal("9000", Until(Play.Home + "content_top/layer_coin/Label", "9000"));

                // A washed treasure is offered for rebirth (at level 1), and the rebirth gives the wash back.
                Play.Click("UI Root/WindowLayer/Window_TreasureDetail(Clone)/IconButton_Close");
                Play.Click(Treasures + "IconButton_Break");
                Play.Click(Refinery + "MenuGroup/Tab1/Button");
                const string picker = "UI Root/WindowLayer/Window_AddRefineItem(Clone)/";
                Play.Click(Refinery + "Content_Reborn/CostItem0");
                Play.Click(picker + "MenuGroup/SimpleButton_2/Button");
                Assert.Equal("Tiger Tally", Play.Text(picker + "Content_Item/ItemList/ScrollView/Grid/UIRefineSelTreasureItem(Clone)/Label_Name"));
                Play.Click(picker + "Content_Item/ItemList/ScrollView/Grid/UIRefineSelTreasureItem(Clone)/SelectBox");
                Play.Click(picker + "Content_Item/OkButton/Button");
                Play.Click(Refinery + "Content_Reborn/OkButton");
                Assert.Equal("Reborn: what it cost is back.", Until(Bubble, "Reborn: what it cost is back."));
                lock (Play.Server)
                {
                    Assert.Equal(0, Play.Role(name).Items.Single(i => i.TemplateId == 50005).WashLevel);
                    Assert.Equal(10000, Play.Role(name).Props[412]);
                }
                Play.Click(Refinery + "IconButton_Close");
                Play.Click(Treasures + "IconButton_Sale");
                const string sale = "UI Root/WindowLayer/Window_SaleTreasure(Clone)/";
                Play.Click(sale + "TreatureList/ScrollView/Grid/UISaleTreasureItem(Clone)/SelectBox");
                Play.Click(sale + "SimpleButton_Sale/Button");
                Play.Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit");
                // Art of War sells for 300.
                Assert.Equal("10300", Until(Play.Home + "content_top/layer_coin/Label", "10300"));
            }
        }

        /// <summary>The 5-star Tiger Tally casts into its CastingOutPut, the Dragon Tally, for 1000 gold; the cast result
        /// window shows the new treasure.</summary>
        [Fact]
        public void ATreasureCastsIntoItsCastingOutPutForGold()
        {
            string name = Play.NewName("Caster ");
            System.Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", "409=2000");
            try
            {
                using (Play.Start(name))
                {
                    Play.Click(Play.Home + "layerBottomRight/Buttons/Treasure");
                    Play.Click(Treasures + "TreasureList/ScrollView/Grid/UITreasureItem(Clone)/SimpleButton_Up/Button");
                    Play.Click(TreasureUp + "MenuGroup/Tab2/Button");
                    Play.Click(TreasureUp + "Content_Cast(Clone)/SimpleButton_Cast/Button");
                    Play.Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit");
                    Assert.Equal("Dragon Tally", Play.Text("UI Root/WindowLayer/Window_CastSuccess(Clone)/Label_EquipName"));
                    Assert.Equal("1000", Until(Play.Home + "content_top/layer_gold/Label", "1000"));
                    // The kit's Dragon Tally and the cast one.
                    lock (Play.Server) Assert.Equal(2, Play.Role(name).Items.Count(i => i.TemplateId == 50006));
                }
            }
            finally { System.Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", null); }
        }

        const string Refinery = "UI Root/WindowLayer/Window_Refine(Clone)/";

        [Fact]
        public void RefineryBreaksDownTheUnwornEquipmentAndNothingSelectedIsRefused()
        {
            string name = Play.NewName("Alchemist ");
            using (Play.Start(name))
            {
                Play.Click(Play.Home + "layerBottomRight/Buttons/Equip");
                Play.Click(Bag + "IconButton_Break");
                Play.Click(Refinery + "Content_Refine/OkButton/Button");
                Assert.Equal("Select what to break down first.", Play.Text(Bubble));

                Play.Click(Refinery + "Content_Refine/EquipButton/Button");
                // The preview: the pieces' sale prices in silver, then their fragments.
                Assert.Equal("1000", Play.Text(Refinery + "Content_Refine/ItemList/ScrollView/Grid/UIGetItem(Clone)/Label_Num"));
                Play.Click(Refinery + "Content_Refine/OkButton/Button");
                Assert.Equal("The equipment were broken down.", Play.Text(Bubble));
                var role = Play.Role(name);
                Assert.Equal(11000, role.Props[412]);
                Assert.Equal(4, role.EquipChips[40001]);
                Assert.DoesNotContain(role.Items, i => i.TemplateId == 40001);
            }
        }

        /// <summary>A treasure levels up on the treasures fed to it (none fed is refused); its rebirth gives the exp
        /// back as scrolls, after which nothing is selected.</summary>
        [Fact]
        public void TreasureLevelsUpOnFedTreasuresAndRebirthGivesTheExpBackAsScrolls()
        {
            string name = Play.NewName("Phoenix ");
            using (Play.Start(name))
            {
                Play.Click(Play.Home + "layerBottomRight/Buttons/Treasure");
                // The 5-star Tiger Tally sorts first.
                Play.Click(Treasures + "TreasureList/ScrollView/Grid/UITreasureItem(Clone)/SimpleButton_Up/Button");
                Play.Click(TreasureUp + "Content_LevelUp(Clone)/SimpleButton_Level/Button");
                Assert.Equal("Select the treasures to feed first.", Play.Text(Refusal));
                Play.Click(TreasureUp + "Content_LevelUp(Clone)/SimpleButton_AutoAdd/Button");
                Play.Click(TreasureUp + "Content_LevelUp(Clone)/SimpleButton_Level/Button");
                // Three treasures of InitExp 100 each: levels 1→2 (100) and 2→3 (200); 300 exp cost 30 silver.
                Assert.Equal("3", Until(TreasureUp + "Content_LevelUp(Clone)/Label_CurrentLevel", "3"));
                Assert.Equal("9970", Until(TreasureUp + "Content_LevelUp(Clone)/Have_Gold/Label_Value", "9970"));
                var role = Play.Role(name);
                // Left: the Tiger Tally, the Dragon Tally and the Jade Horse (5 and 4 stars are not fed).
                Assert.Equal(3, role.Items.Count(i => i.BagId == 3));
                Play.Click("UI Root/WindowLayer/Window_TreasureDetail(Clone)/IconButton_Close");
                Play.Click(Treasures + "IconButton_Break");
                Play.Click(Refinery + "MenuGroup/Tab1/Button");

                const string picker = "UI Root/WindowLayer/Window_AddRefineItem(Clone)/";
                Play.Click(Refinery + "Content_Reborn/CostItem0");
                Play.Click(picker + "MenuGroup/SimpleButton_2/Button");
                Play.Click(picker + "Content_Item/ItemList/ScrollView/Grid/UIRefineSelTreasureItem(Clone)/SelectBox");
                Play.Click(picker + "Content_Item/OkButton/Button");
                // 300 exp spent on the Tiger Tally: three Exp Scrolls of InitExp 100.
                Assert.Equal("3", Play.Text(Refinery + "Content_Reborn/ItemList/ScrollView/Grid/UIGetItem(Clone)/Label_Num"));
                Play.Click(Refinery + "Content_Reborn/OkButton");
                Play.Frames();
                // Nothing is selected after the rebirth.
                Play.Click(Refinery + "Content_Reborn/OkButton");
                Assert.Equal("Select what to rebirth first.", Play.Text(Bubble));
                Assert.Equal(1, role.Items.Single(i => i.TemplateId == 50005).Level);
                Assert.Equal(3, role.Items.Count(i => i.TemplateId == 50004));
            }
        }

        /// <summary>A new role of level 5 (GAMESERVER_START_PROPS, read by the server), at home.</summary>
        static Play StartAtLevel5(string name)
        {
            System.Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", "408=5");
            try { return Play.Start(name); }
            finally { System.Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", null); }
        }

        [Fact]
        public void AFedHeroIsRebornToItsExpSpiritsAndBenchHeroesBreakDownForSilverAndSouls()
        {
            string name = Play.NewName("Sage ");
            using (StartAtLevel5(name))
            {
                const string heroes = "UI Root/WindowLayer/Window_Hero(Clone)/";
                const string levelUp = "UI Root/WindowLayer/Window_HeroDetail(Clone)/Content_UpgradeEnergy/Content_LevelUp(Clone)/";
                const string picker = "UI Root/WindowLayer/Window_AddRefineItem(Clone)/Content_Hero/";
                Play.Click(Play.Home + "layerBottomRight/Buttons/Hero");
                // The fourth row is the bench's Xu Chu; it eats the two exp spirits (1000 exp, 1000 silver).
                Play.Click(heroes + "HeroList/ScrollView/Grid/UIHeroItem(Clone)#4/SimpleButton_LevelUp");
                Play.Click(levelUp + "SimpleButton_AutoAdd");
                Play.Click(levelUp + "SimpleButton_Level");
                Assert.Equal("4", Until(levelUp + "Label_CurrentLevel", "4"));
                Play.Click("UI Root/WindowLayer/Window_HeroDetail(Clone)/IconButton_Close");
                Play.Click(heroes + "IconButton_Close");
                Play.Click(Play.Home + "layerBottomRight/Buttons/Equip");
                Play.Click(Bag + "IconButton_Break");
                Play.Click(Refinery + "MenuGroup/Tab1/Button");
                Play.Click(Refinery + "Content_Reborn/OkButton");
                Assert.Equal("Select what to rebirth first.", Play.Text(Bubble));
                Play.Click(Refinery + "Content_Reborn/CostItem0");
                Play.Click(picker + "HeroList/ScrollView/Grid/UIRefineSelHeroItem(Clone)/SelectBox");
                Play.Click(picker + "OkButton/Button");
                // The preview: the silver and the exp back as two Exp Spirits of 500.
                Assert.Equal("2", Play.Text(Refinery + "Content_Reborn/ItemList/ScrollView/Grid/UIGetItem(Clone)#2/Label_Num"));
                Play.Click(Refinery + "Content_Reborn/OkButton");
                Assert.Equal("Reborn: what it cost is back.", Until(Bubble, "Reborn: what it cost is back."));
                var role = Play.Role(name);
                lock (Play.Server)
                {
                    Assert.Equal(1, role.Heroes.Single(h => h.TemplateId == 11006).Level);
                    Assert.Equal(2, role.Heroes.Count(h => h.TemplateId == 11901));
                    Assert.Equal(10000, role.Props[412]);
                }

                // Breaking the bench down: sale prices 200 + 200 + 300 in silver, their fragments' worth in hero souls.
                Play.Click(Refinery + "MenuGroup/Tab0/Button");
                Play.Click(Refinery + "Content_Refine/HeroButton/Button");
                Assert.Equal("700", Play.Text(Refinery + "Content_Refine/ItemList/ScrollView/Grid/UIGetItem(Clone)/Label_Num"));
                Play.Click(Refinery + "Content_Refine/OkButton/Button");
                Assert.Equal("The heroes were broken down.", Until(Bubble, "The heroes were broken down."));
                lock (Play.Server)
                {
                    Assert.Equal(10700, role.Props[412]);
                    Assert.Equal(70, role.Props[432]);
                    Assert.DoesNotContain(role.Heroes, h => h.TeamPosition == 255);
                }
            }
        }

        const string Plunder = "UI Root/WindowLayer/Window_Plunder(Clone)/";
        const string Holders = "UI Root/WindowLayer/Window_PlunderList(Clone)/PlayerList/ScrollView/Grid/UIPlayerItem(Clone)/";

        /// <summary>A new level-5 role (plunder opens at 5) holding the second Phoenix Seal fragment, and another
        /// account's role holding the first (melting gives it) with only its lord in the team; the player opens the
        /// plunder window from the arena stage's challenge window, on the Phoenix Seal (after the exp scroll).</summary>
        static Play OpenPlunder(string name, out GameServer.Role holder)
        {
            var play = StartAtLevel5(name);
            string other = Play.NewName("acct");
            lock (Play.Server)
            {
                Play.Role(name).TreasureChips[51014] = 1;
                holder = Play.Server.CreateRole(Play.Server.Accounts[other] = new GameServer.Account { Name = other, Password = "secret" }, 1, Play.NewName("Holder "));
                holder.TreasureChips[51013] = 1;
                foreach (var h in holder.Heroes.Skip(1)) h.TeamPosition = 255;
            }
            Play.Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_leitai_01_collider");
            Play.Click("UI Root/WindowLayer/Window_Challenge(Clone)/Plunder");
            Play.Click(Plunder + "PlunderList/ScrollView/Grid/UIPlunderItem(Clone)#2");
            Assert.Equal("Phoenix Seal", Play.Text(Plunder + "ContentPlunder/Label_ComposeName"));
            return play;
        }

        [Fact]
        public void PlunderWonTakesTheHoldersFragmentAndTheTreasureComposes()
        {
            string name = Play.NewName("Raider ");
            using (OpenPlunder(name, out var holder))
            {
                // No first fragment yet: its slot lists the roles holding it.
                Play.Click(Plunder + "ContentPlunder/UIComposeItem0");
                Assert.Equal(holder.Name, Play.Text(Holders + "Label_PlayerName"));
                Play.Click(Holders + "SimpleButton_Plunder/Button");
                Play.Click("UI Root/FaceLayer/Face_Main_Battle(Clone)/SkipButton");
                const string result = "UI Root/WindowLayer/Window_PlunderBattleResult(Clone)/";
                Assert.Contains("Phoenix Seal Fragment 1", Play.Text(result + "Content_Win/Label_ResultSuccess"));
                var me = Play.Role(name);
                lock (Play.Server)
                {
                    Assert.Equal(0, holder.TreasureChips[51013]);
                    Assert.Equal(1, me.TreasureChips[51013]);
                    Assert.Equal(20 - 2, me.Props[406]);
                }
                Play.Click(result + "Content_Win/ChooseItems/Card0");
                Play.Frames(100);
                Play.Click(result + "BackGround");
                // Back on the plunder window both fragments are held; composing takes them for the treasure.
                Assert.Equal("1", Until(Plunder + "ContentPlunder/UIComposeItem0/Label_Count", "1"));
                Play.Click(Plunder + "ContentPlunder/SimpleButton_Compose/Button");
                for (int i = 0; i < 20 && !me.Items.Any(it => it.TemplateId == 50007); i++) Play.Frames(10);
                lock (Play.Server)
                {
                    Assert.Single(me.Items, it => it.TemplateId == 50007);
                    Assert.Equal(0, me.TreasureChips[51013] + me.TreasureChips[51014]);
                }
            }
        }

        /// <summary>Composing short is refused. A small truce flag (one hour) bought and used from the plunder's truce window shows
        /// its time and the server keeps the deadline. A holder under a truce is not listed, and plundering a fragment
        /// the holder no longer holds is refused (the role's own truce stays).</summary>
        [Fact]
        public void ATruceFlagShowsItsTimeAHolderUnderATruceIsNotListedAndAFragmentGoneIsRefused()
        {
            string name = Play.NewName("Raider ");
            using (OpenPlunder(name, out var holder))
            {
                Play.Click(Plunder + "ContentPlunder/SimpleButton_Compose/Button");
                Assert.Equal("Not enough fragments to compose.", Play.Text(Bubble));

                var me = Play.Role(name);
                // No flag held: the small flag's entry opens its shop, and buying one takes 20 gold.
                Play.Click(Plunder + "ContentPlunder/IconButton_OpenProtect");
                Play.Click("UI Root/WindowLayer/Window_Protect(Clone)/Item2");
                Play.Click("UI Root/WindowLayer/Window_BuyItem(Clone)/SimpleButton_Buy");
                Play.Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit");
                Assert.Equal("1", Until("UI Root/WindowLayer/Window_Protect(Clone)/Item2/Label_ItemCount", "1"));
                Assert.Equal("80", Until(Play.Home + "content_top/layer_gold/Label", "80"));
                Play.Click("UI Root/WindowLayer/Window_BuyItem(Clone)/Sprite_Exit");
                Play.Click("UI Root/WindowLayer/Window_Protect(Clone)/Item2");
                Assert.StartsWith("00:59:", Until(Plunder + "ContentPlunder/SimpleLabel_ProtectTime/Content", "00:59:59"));
                Assert.False(Play.Shown(Plunder + "ContentPlunder/IconButton_OpenProtect"));
                long now = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                lock (Play.Server)
                {
                    Assert.InRange(me.TruceUntil, now + 3500000, now + 3600000);
                    Assert.DoesNotContain(me.Items, i => i.TemplateId == 31022);
                }

                // A holder under a truce is not listed; once it is over, Change lists it again.
                lock (Play.Server) holder.TruceUntil = now + 3600000;
                Play.Click(Plunder + "ContentPlunder/UIComposeItem0");
                Play.WaitFor("UI Root/WindowLayer/Window_PlunderList(Clone)/PlayerList/ScrollView/Grid");
                Assert.False(Play.Shown(Holders.TrimEnd('/')));
                lock (Play.Server) holder.TruceUntil = 0;
                Play.Click("UI Root/WindowLayer/Window_PlunderList(Clone)/SimpleButton_Change/Button");
                Assert.Equal(holder.Name, Play.Text(Holders + "Label_PlayerName"));
                // Meanwhile someone else took the fragment.
                lock (Play.Server) holder.TreasureChips[51013] = 0;
                Play.Click(Holders + "SimpleButton_Plunder/Button");
                Assert.Equal("That role no longer holds the fragment.", Until(Refusal, "That role no longer holds the fragment."));
                lock (Play.Server)
                {
                    Assert.True(me.TruceUntil > now);
                    Assert.Equal(20, me.Props[406]);
                }
            }
        }
    }
}
