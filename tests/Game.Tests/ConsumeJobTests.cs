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
        const string Bubble = "UI Root/TipLayer/CommonBubble/UILabel";

        static string Until(string path, string expected)
        {
            string text = Play.Text(path);
            for (int i = 0; i < 60 && text != expected; i++)
            {
                Play.Frames(10);
                text = Play.Text(path);
            }
            return text;
        }

        /// <summary>A level 30 role (the hole's open level) with its board and purse set up, the hole entered from home.</summary>
        static GameServer.Role OpenHole(string name, System.Action<GameServer.Role> setUp)
        {
            var role = Play.Role(name);
            lock (Play.Server)
            {
                role.Props[408] = 30;
                setUp(role);
                Play.Server.Online.Single(s => s.Role == role).SendProps(408, 409, 410, 474, 475);
            }
            Play.Click(Play.Home + "content_top/BtnConsume");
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
                Assert.Equal("2/1", Play.Text(Hole + "HideObject/OneTip/DiceCost/Label_CostDiceValue"));
                Assert.Equal("0", Play.Text(Hole + "HideObject/Label_RoundValue"));
                int silver, energy, items;
                lock (Play.Server) (silver, energy, items) = (role.Props[412], role.Props[404], role.Items.Sum(i => i.Count));
                Play.Click(Hole + "HideObject/SimpleButton_One");
                Assert.Equal("10", Until(Hole + "Label_PointValue", "10"));
                Assert.Equal("Rank 1", Play.Text(Hole + "Label_RankValue"));
                Assert.Equal("1/1", Play.Text(Hole + "HideObject/OneTip/DiceCost/Label_CostDiceValue"));
                Play.WaitFor("UI Root/TipLayer/Window_PrizeTip(Clone)/Tweener/Prizes/Grid/UIRewardItem(Clone)/Name");
                lock (Play.Server)
                {
                    Assert.Equal(1, role.Props[474]);
                    Assert.Contains(role.RichPos, new[] { 24, 25, 27, 28, 1 });
                    Assert.Equal(role.RichPos == 1 ? 1 : 0, role.RichCycles);
                    Assert.True(role.Props[412] > silver || role.Items.Sum(i => i.Count) > items || role.Props[404] > energy);
                }
                Assert.Equal(role.RichCycles.ToString(), Play.Text(Hole + "HideObject/Label_RoundValue"));
            }
        }
    }
}
