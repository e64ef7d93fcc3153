using System.Reflection;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>Chat, friends, mail and tasks as players do them from home, with a second player on the same server.</summary>
    [Collection("Game")]
    public class SocialJobTests
    {
        const string Chat = "UI Root/WindowLayer/Window_Chat(Clone)/";
        const string MiniChat = Home + "Face_Chat(Clone)/Html/Label";
        const string Bubble = "UI Root/TipLayer/CommonBubble/UILabel";

        /// <summary>Points the player's commands at another running player.</summary>
        static void Use(Play p) => typeof(Play).GetField("current", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, p);

        /// <summary>Runs frames until the object's text starts with the line (the newest, from the server).</summary>
        static void WaitText(string path, string text)
        {
            for (int i = 0; i < 50 && !Text(path).StartsWith(text); i++) Frames(10);
            Assert.StartsWith(text, Text(path));
        }

        static void Send(string text)
        {
            Type(Chat + "TopContent/Input", text);
            Click(Chat + "TopContent/IconButton_SendMsg");
        }

        [Fact]
        public void AWorldLineReachesTheOtherPlayerAndAPrivateOneGoesFromThePlayersCard()
        {
            string ann = NewName("Ann"), bob = NewName("Bob");
            using (var annPlay = Start(ann))
            using (var bobPlay = Start(bob))
            {
                Click(Home + "Face_Chat(Clone)/Sprite_ChatBg");
                Send("");
                Assert.Equal("Send", Text(Chat + "TopContent/IconButton_SendMsg/Label_Send"));
                Send("hello all");
                Assert.Equal("3S", Text(Chat + "TopContent/IconButton_SendMsg/Label_Send"));

                Use(annPlay);
                WaitText(MiniChat, "[World]" + bob + ":hello all");
                Click(Home + "Face_Chat(Clone)/Sprite_ChatBg");
                Click(Chat + "Content_World/WorldScrollView/WorldTable/UINormalChatItem(Clone)/LeftAnchor/ImageObj/Image_Icon");
                Assert.Equal(bob, Text("UI Root/WindowLayer/Window_PlayerInfo(Clone)/Label_PlayerName"));
                Click("UI Root/WindowLayer/Window_PlayerInfo(Clone)/SimpleButton_Private/Button");
                Send("just you");

                Use(bobPlay);
                WaitText(MiniChat, "[Private]" + ann + ":just you");
            }
        }
    }
}
