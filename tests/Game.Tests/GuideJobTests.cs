using System.Linq;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The newbie guide of a new role that leaves the login scene's skip box as it is.</summary>
    [Collection("Game")]
    public class GuideJobTests
    {
        const string Talk = "UI Root/TopLayer/Top_GuideTalk(Clone)/";
        const string Point = "UI Root/TopLayer/Top_GuidePoint(Clone)/";
        const string Reward = "UI Root/TopLayer/Top_GuideReward(Clone)/";

        /// <summary>Two clicks end the opening talk; the guide's battle follows.</summary>
        static void EndOpeningTalk(string roleName)
        {
            Assert.Contains(roleName, Text(Talk + "Label_Content"));
            Click(Talk + "Bg");
            Click(Talk + "Bg");
        }

        [Fact]
        public void NewRoleIsLedFromTheTalkThroughItsBattleAndTheBagToTheRewardGivenOnce()
        {
            string name = NewName("Guided ");
            using (Start(name, skipGuide: false))
            {
                EndOpeningTalk(name);
                // After the battle the pointer stands on the home's bag button; a click on it opens the bag.
                Assert.Equal("Open your bag.", Text(Point + "Content/Label_Content"));
                // Another home button clicked leaves the guide at its step: the pointer stays and the server's step is
                // still the pointer's.
                Click(Home + "layerBottomRight/Buttons/Hero");
                Assert.Equal("Open your bag.", Text(Point + "Content/Label_Content"));
                Assert.Equal(104, Role(name).GuideStep);
                Click(Point + "Hand/Sprite_Collider");
                Assert.Equal("[D9A744]So this is what we carry.[-]", Text(Talk + "Label_Content"));
                Assert.True(Shown("UI Root/WindowLayer/Window_Bag(Clone)"));
                int silver = Role(name).Props[412];
                Click(Talk + "Bg");
                Assert.StartsWith("获得", Text(Reward + "Label_Title"));
                Click(Reward + "Bg_Block");
                Frames();
                var role = Role(name);
                Assert.Equal(silver + 5000, role.Props[412]);
                Assert.Equal(new[] { 1 }, role.GuidesDone);
                Assert.False(Shown("UI Root/TopLayer/Top_StageLock(Clone)"));
            }
        }

        [Fact]
        public void RestartInTheMiddleGoesOnFromTheStepReached()
        {
            string account = NewName("resume"), name = NewName("Resumed ");
            using (Start(name, account, skipGuide: false))
            {
                EndOpeningTalk(name);
                // The server records the battle step as it starts.
                for (int i = 0; i < 100 && Role(name).GuideStep != 102; i++) Frames(10);
            }
            Assert.Equal(102, Role(name).GuideStep);
            using (Login(account, skipGuide: false))
            {
                // The guide goes on at its battle step: the battle loads, and the opening talk does not come again.
                WaitFor("UI Root/LoadingLayer/Scene_Loading(Clone)");
                Assert.False(Shown(Talk + "Label_Content"));
            }
        }
    }
}
