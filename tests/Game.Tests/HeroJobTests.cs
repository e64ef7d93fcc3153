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
        const string HeroList = "UI Root/WindowLayer/Window_Hero(Clone)/HeroList/ScrollView/Grid/";
        const string LevelUp = "UI Root/WindowLayer/Window_HeroDetail(Clone)/Content_UpgradeEnergy/Content_LevelUp(Clone)/";

        /// <summary>Raises the role's level in the server and tells the player, as a won battle would.</summary>
        static void SetLevel(string roleName, int level)
        {
            lock (Server)
            {
                var role = Role(roleName);
                role.Props[408] = level;
                Server.Online.First(s => s.Role == role).SendProps(408);
            }
            Frames();
        }

        [Fact]
        public void FeedingBenchHeroesRaisesTheHeroByTheLevelTableAndTakesThem()
        {
            string name = NewName("Feeder ");
            using (Start(name))
            {
                Click(Home + "layerBottomRight/Buttons/Hero");
                // The second row is the team's two-star hero; the lord comes first.
                Click(HeroList + "UIHeroItem(Clone)#2/SimpleButton_LevelUp");
                Click(LevelUp + "SimpleButton_AutoAdd");
                Click(LevelUp + "SimpleButton_Level");
                // The hero may not pass the lord's level: at level 1 nothing is fed.
                Assert.Equal("The hero is already at the lord's level.", Text("UI Root/TipLayer/CommonBubble/UILabel"));

                SetLevel(name, 10);
                Click(LevelUp + "SimpleButton_AutoAdd");
                Click(LevelUp + "SimpleButton_Level");
                Frames(60);
                // Two exp heroes of 500 each: 100 + 200 + 300 + 400 for a two-star hero's levels 1 to 5.
                Assert.Equal("5", Text(LevelUp + "Label_CurrentLevel"));
                lock (Server)
                {
                    var role = Role(name);
                    Assert.DoesNotContain(role.Heroes, h => h.TemplateId == 11901);
                    Assert.Equal(10000 - 1000, role.Props[412]);
                }
            }
        }
        [Fact]
        public void ChangingTheHeadSetsTheIconToAnOwnedHero()
        {
            string name = NewName("Header ");
            const string info = "UI Root/WindowLayer/WindowMainPlayerInfo(Clone)/";
            const string heads = "UI Root/WindowLayer/WindowChangeCharHead(Clone)/";
            using (Start(name))
            {
                Click(Home + "content_top/layer_Head/head_image");
                Assert.Equal("10000", Text(info + "LayerProperties/SliverCount"));
                Click(info + "HeadChangeBtn");
                // The lord's own head (first of the first country) is chosen; tapping it again leaves nothing chosen.
                Click(heads + "Scroll View/Table/Heads1/HeadItems/head0");
                Click(heads + "OkBtn");
                Assert.Equal("Choose a head first.", Text("UI Root/TipLayer/UIBubbleItem(Clone)/Text"));
                // The third country's first hero (Hua Tuo) is in the team.
                Click(heads + "Scroll View/Table/Heads3/HeadItems/head0");
                Click(heads + "OkBtn");
                lock (Server) Assert.Equal(11005, Role(name).Props[447]);
            }
        }
    }
}
