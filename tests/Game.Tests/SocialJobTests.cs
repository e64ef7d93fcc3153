/*
 * Plays chat, friends, mail, tasks, settings, help and notices through the client UI, with one or
 * two players logged in to the same server. The UI helpers act on whichever client was started
 * last or last chosen with Use, so each test swaps clients to see one player's action reach the
 * other. Changes made straight on the server, such as guilds, props, mails and notices, are made
 * while holding the server's lock, and the tests then wait for the client to show the effect.
 * Waits are bounded loops of frames that stop early on success and then assert, so a failure
 * reports what the screen actually shows.
 */
using System.Linq;
using Xunit;
using static Game.Tests.Play;
using static GameServer.Session;

namespace Game.Tests
{
    /// <summary>Chat, friends, mail and tasks as players do them from home, with a second player on the same server.</summary>
    [Collection("Game")]
    public class SocialJobTests
    {
        const string Chat = "UI Root/WindowLayer/Window_Chat(Clone)/";
        const string MiniChat = Home + "Face_Chat(Clone)/Html/Label";
        const string Bubble = "UI Root/TipLayer/UIBubbleItem(Clone)/Text";

        /// <summary>Runs frames until the object's text starts with the line (the newest, from the server).</summary>
        static void WaitText(string path, string text)
        {
            // Checks up to 50 times, ten frames apart, so the wait lasts at most 500 frames; the
            // assertion after the loop fails with the text that was actually shown.
            for (int i = 0; i < 50 && !Text(path).StartsWith(text); i++) Frames(10);
            Assert.StartsWith(text, Text(path));
        }

        /// <summary>Runs frames until a bubble (the game's own or a refusal from the server) shows the text.</summary>
        static void WaitBubble(string text)
        {
            // Screen lists objects as their path followed by their text in quotes, so the bubble
            // is found by matching that whole line.
            for (int i = 0; i < 50 && !Screen().Contains(Bubble + " \"" + text + "\""); i++) Frames(10);
            Assert.Contains(Bubble + " \"" + text + "\"", Screen());
        }

        /// <summary>
        /// Types into the chat input and presses send; used only while the chat window is open.
        /// </summary>
        static void Send(string text)
        {
            Type(Chat + "TopContent/Input", text);
            Click(Chat + "TopContent/IconButton_SendMsg");
        }

        [Fact]
        public void WorldPrivateAndGuildLinesReachTheirPlayersAndTheGuildChannelNeedsAGuild()
        {
            string ann = NewName("Ann"), bob = NewName("Bob");
            using (var annPlay = Start(ann))
            using (var bobPlay = Start(bob))
            {
                Click(Home + "Face_Chat(Clone)/Sprite_ChatBg");
                // An empty line is not sent, so the button still reads "Send"; after a real line
                // it shows "3S", a three-second wait before the next send.
                Send("");
                Assert.Equal("Send", Text(Chat + "TopContent/IconButton_SendMsg/Label_Send"));
                Send("hello all");
                Assert.Equal("3S", Text(Chat + "TopContent/IconButton_SendMsg/Label_Send"));

                // Bob, started last, sent the world line; Ann's client must show it in its home
                // mini chat.
                Use(annPlay);
                WaitText(MiniChat, "[World]" + bob + ":hello all");
                Click(Home + "Face_Chat(Clone)/Sprite_ChatBg");
                // Opening the sender's info from his chat row and pressing private chat makes the
                // next line go to Bob alone.
                Click(Chat + "Content_World/WorldScrollView/WorldTable/UINormalChatItem(Clone)/LeftAnchor/ImageObj/Image_Icon");
                Assert.Equal(bob, Text("UI Root/WindowLayer/Window_PlayerInfo(Clone)/Label_PlayerName"));
                Click("UI Root/WindowLayer/Window_PlayerInfo(Clone)/SimpleButton_Private/Button");
                Send("just you");

                Use(bobPlay);
                WaitText(MiniChat, "[Private]" + ann + ":just you");

                // The guild channel: refused by the client outside a guild; once both are members, the line reaches Ann.
                Click(Home + "Face_Chat(Clone)/Sprite_ChatBg");
                Click(Chat + "MenuGroup/Tab3/Button");
                Frames(40);
                Send("our guild");
                // Outside a guild the send is refused with a bubble before anything reaches Ann.
                WaitBubble("You have not joined a faction.");
                lock (Server)
                {
                    var guild = Server.NewGuild(NewName("Wei "), Role(ann));
                    Server.Join(guild, Role(bob));
                    // Each online session of the two roles is told of the new guild state, so both
                    // clients can use the faction channel without logging in again.
                    foreach (var s in Server.Online.Where(s => s.Role == Role(ann) || s.Role == Role(bob))) s.SetGuildState(s.Role);
                }
                // This line is sent from Bob's client, which is still active, and the check below
                // runs on Ann's.
                Send("our guild");
                Use(annPlay);
                WaitText(MiniChat, "[Faction]" + bob + ":our guild");
            }
        }

        const string Panel = Home + "Face_Friend(Clone)/FriendRoot/FriendContent/";
        const string AddDialog = "UI Root/WindowLayer/Window_AddFriendStyle(Clone)/";

        [Fact]
        public void AFriendAskedByNameAcceptsGivesStaminaTakenOnceAndIsDeleted()
        {
            string ann = NewName("Ann"), bob = NewName("Bob");
            using (var annPlay = Start(ann))
            using (var bobPlay = Start(bob))
            {
                Click(Home + "Face_Friend(Clone)/IconButton_Switch");
                Click(Panel + "Content_Friend/SimpleButton_AddFriendByName");
                Click(AddDialog + "SimpleButton_Add");
                // An empty name is refused with a bubble before any request is sent.
                WaitBubble("Please enter a player name.");
                Type(AddDialog + "Input", ann);
                Click(AddDialog + "SimpleButton_Add");
                // Waits on the server side until Bob appears among Ann's applicants, so Ann's
                // apply tab has something to show.
                for (int i = 0; i < 50 && !Role(ann).Applicants.Contains(Role(bob)); i++) Frames(10);

                Use(annPlay);
                Click(Home + "Face_Friend(Clone)/IconButton_Switch");
                Click(Panel + "MenuGroup/Tab4/Button");
                Assert.Equal(bob, Text(Panel + "Content_Apply/ApplyList/ScrollView/Grid/UIFriendItem(Clone)/Label_Name"));
                Click(Panel + "Content_Apply/ApplyList/ScrollView/Grid/UIFriendItem(Clone)/ApplyRoot/SimpleButton_Agree");
                Click(Panel + "MenuGroup/Tab1/Button");
                Assert.Equal(bob, Text(Panel + "Content_Friend/MyFriendList/ScrollView/Grid/UIFriendItem(Clone)/Label_Name"));
                // This button gives stamina to the friend; the loop below waits until the server
                // records Ann among the senders to Bob.
                Click(Panel + "Content_Friend/MyFriendList/ScrollView/Grid/UIFriendItem(Clone)/FriendRoot/SimpleButton_Add");
                for (int i = 0; i < 50 && !Role(bob).GiftsFrom.Contains(Role(ann)); i++) Frames(10);

                Use(bobPlay);
                Click(Panel + "MenuGroup/Tab2/Button");
                Click(Panel + "MenuGroup/Tab1/Button");
                Click(Panel + "MenuGroup/Tab2/Button");
                const string get = Panel + "Content_Get/GetList/ScrollView/Grid/UIFriendItem(Clone)/GetRoot/SimpleButton_Get";
                Click(get);
                // The first attempt to take the gift is refused with this bubble; the test then
                // sets Bob's stamina property 404 to 3 on the server and pushes it to his client
                // before trying again.
                WaitBubble("Nothing to receive.");
                int stamina = 3;
                lock (Server)
                {
                    Role(bob).Props[404] = stamina;
                    Server.Online.First(s => s.Role == Role(bob)).SendProps(404);
                }
                Frames(10);
                Click(get);
                WaitText(Panel + "Content_Get/Label_GetValue", "9");
                // Taking the gift raises Bob's stamina by exactly GiftEnergy on the server.
                Assert.Equal(stamina + GiftEnergy, Role(bob).Props[404]);
                Click(Panel + "Content_Get/SimpleButton_GetAll");
                // After the single gift has been taken, taking all finds nothing.
                WaitBubble("There is no stamina to take.");

                Click(Panel + "MenuGroup/Tab1/Button");
                Click(Panel + "Content_Friend/MyFriendList/ScrollView/Grid/UIFriendItem(Clone)/ItemIcon");
                Assert.Equal(ann, Text("UI Root/WindowLayer/Window_FriendInfo(Clone)/Label_Name"));
                Click("UI Root/WindowLayer/Window_FriendInfo(Clone)/SimpleButton_Del");
                Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit");
                for (int i = 0; i < 50 && Role(bob).Friends.Count > 0; i++) Frames(10);
                // Deleting from Bob's side removes the friendship for Ann as well.
                Assert.Empty(Role(ann).Friends);
                Frames(10);
                // Bob's friend list no longer shows a row once the deletion has been handled.
                Assert.False(Shown(Panel + "Content_Friend/MyFriendList/ScrollView/Grid/UIFriendItem(Clone)"));
            }
        }

        [Fact]
        public void AMailFromAnotherJobShowsInTheMailBoxAndOpeningItGivesItsReward()
        {
            string ann = NewName("Ann");
            using (Start(ann))
            {
                int silver;
                lock (Server)
                {
                    silver = Role(ann).Props[412];
                    // Two mails are sent; the one sent second is listed first, and the first one
                    // carries the reward checked below.
                    Server.SendMail(Role(ann), 3, "Arena reward", "Arena", "Your rank's reward.", 2);
                    Server.SendMail(Role(ann), 1, "Friend request accepted", "Bob", "Bob accepted your friend request.");
                }
                // The new-mail flag is read before the box is opened; the assertion after the
                // click checks that opening the box hides it.
                Text(Home + "layerRight/Mail/NewFlag");
                Click(Home + "layerRight/Mail");
                Assert.False(Shown(Home + "layerRight/Mail/NewFlag"));
                const string row = "UI Root/WindowLayer/Window_Mail(Clone)/MailList/ScrollView/Grid/UIMailItem(Clone)";
                Assert.Equal("Friend request accepted", Text(row + "#1/Top/Label_Title"));
                string box = Screen();
                Assert.Contains(row + "#2/ContentLbl \"Your rank's reward.\"", box);
                Assert.Contains(row + "#2/RightItems/Grid/UIRewardItem(Clone)/Count \"5000\"", box);
                // Opening the box credits the 5000 silver of the reward mail to property 412.
                Assert.Equal(silver + 5000, Role(ann).Props[412]);

                // Read once, a mail gives nothing more.
                Click("UI Root/WindowLayer/Window_Mail(Clone)/Button_Close");
                Click(Home + "layerRight/Mail");
                Text(row + "/ContentLbl");
                Frames(10);
                // Reopening the box and waiting leaves silver where it was.
                Assert.Equal(silver + 5000, Role(ann).Props[412]);
            }
        }

        [Fact]
        public void ADoneAchievementGivesItsRewardOnceAndAnUndoneTaskHasNoClaim()
        {
            string ann = NewName("Ann");
            using (Start(ann))
            {
                const string task = "UI Root/WindowLayer/Window_Task(Clone)/";
                const string row = task + "ChildWindows/Content_Achievement(Clone)/AchieveList/ScrollView/Grid/UITaskItem(Clone)";
                Click(Home + "layerRight/Task");
                Assert.Equal("Clear 3 campaign stages", Text(task + "ChildWindows/Content_Task(Clone)/TaskList/ScrollView/Grid/UITaskItem(Clone)/Label_ItemName"));
                // The campaign task starts at 0 of 3 and has no claim button until it is done.
                Assert.Equal("0/3", Text(task + "ChildWindows/Content_Task(Clone)/TaskList/ScrollView/Grid/UITaskItem(Clone)/SimpleLabel_Progress"));
                Assert.False(Shown(task + "ChildWindows/Content_Task(Clone)/TaskList/ScrollView/Grid/UITaskItem(Clone)/SimpleButton_Get"));

                int silver;
                lock (Server)
                {
                    silver = Role(ann).Props[412];
                    // Property 408 is raised to 5 on the server, which makes the "Reach level 5"
                    // achievement claimable.
                    Role(ann).Props[408] = 5;
                }
                Click(task + "ToggleGroup/Tab2/Button");
                Assert.Equal("Reach level 5", Text(row + "/Label_ItemName"));
                Click(row + "/SimpleButton_Get");
                // Waits until the server credits silver, then checks the reward was exactly 2000.
                for (int i = 0; i < 50 && Role(ann).Props[412] == silver; i++) Frames(10);
                Assert.Equal(silver + 2000, Role(ann).Props[412]);
                // Taken, the achievement leaves the list; the one not done keeps its Go button only.
                Frames(20);
                Assert.Equal("Make a friend", Text(row + "/Label_ItemName"));
                Assert.False(Shown(row + "/SimpleButton_Get"));
                // No second row remains, so the claimed achievement is gone and only the undone
                // one is listed.
                Assert.False(Shown(row + "#2"));
            }
        }

        [Fact]
        public void TheSettingsOpenFromTheLordsInfoAndLoggingOutGoesBackToTheLoginScene()
        {
            using (Start())
            {
                const string info = "UI Root/WindowLayer/WindowMainPlayerInfo(Clone)/";
                const string settings = "UI Root/WindowLayer/WindowSystemSetting(Clone)/";
                Click(Home + "content_top/layer_Head");
                Click(info + "SettingBtn");
                Assert.Equal("Music", Text(settings + "SettingItems/UISystemSettingItem(Clone)/Title"));
                Assert.Contains(settings + "SettingItems/UISystemSettingItem(Clone)#2/Title \"Sound\"", Screen());
                // Toggles the first setting before closing, to check the window keeps working
                // after a change.
                Click(settings + "SettingItems/UISystemSettingItem(Clone)/Icon");
                Click(settings + "Close");
                Click(info + "AccountBtn");
                Assert.Equal("Leave the game and log out?", Text("UI Root/TipLayer/CommonAlert(Clone)/Label_Content"));
                Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit");
                // Confirming the logout brings back the login scene and the home header is no
                // longer shown.
                Assert.Equal("Start game", Text("UI Root/SceneLayer/Scene_Login(Clone)/StartButton/Label"));
                Assert.False(Shown(Home + "content_top/layer_Head"));
            }
        }

        [Fact]
        public void TheGuildsHelpButtonOpensTheCommonHelpWithItsParagraphs()
        {
            string name = NewName("Liu ");
            using (Start(name))
            {
                lock (Server)
                {
                    Server.NewGuild(NewName("Shu "), Role(name));
                    // The new guild's state is pushed to Liu's session so that the guild building
                    // on the city map opens the faction scene.
                    Server.Online.First(s => s.Role == Role(name)).SetGuildState(Role(name));
                }
                Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_gonghui_01_collider");
                Click("UI Root/WindowLayer/Window_FactionScene(Clone)/HelpBtn");
                const string help = "UI Root/WindowLayer/Window_CommonHelp(Clone)/";
                Assert.Equal("Guild", Text(help + "Label_Title"));
                Assert.Equal("Donating", Text(help + "ScrollView/Table/HelpCommonItem(Clone)/Label_ChildTitle"));
                // The help shows the guild title with at least two paragraphs, "Donating" first
                // and then "Buildings".
                Assert.Contains(help + "ScrollView/Table/HelpCommonItem(Clone)#2/Label_ChildTitle \"Buildings\"", Screen());
                Click(help + "SimpleButton_Close");
                Frames(10);
                Assert.False(Shown(help + "Label_Title"));
            }
        }

        [Fact]
        public void ASuggestedPlayerIsAskedFromTheRecommendWindowWhichRefreshesOnceInTenSeconds()
        {
            const string Recommend = "UI Root/WindowLayer/Window_Recommend(Clone)/";
            const string Row = Recommend + "RecommendList/ScrollView/Grid/UIRecommendItem(Clone)/";
            string ann = NewName("Ann"), bob = NewName("Bob");
            using (Start(ann))
            using (Start(bob))
            {
                Click(Home + "Face_Friend(Clone)/IconButton_Switch");
                Click(Panel + "Content_Friend/SimpleButton_Recommend");
                // Ann is the only other player online, so she is the suggestion shown to Bob.
                Assert.Equal(ann, Text(Row + "Label_Name"));
                Click(Row + "SimpleButton_AddFriend");
                for (int i = 0; i < 50 && !Role(ann).Applicants.Contains(Role(bob)); i++) Frames(10);
                // Asking from the recommend window sends the same kind of request as asking by
                // name.
                Assert.Contains(Role(bob), Role(ann).Applicants);
                Click(Recommend + "SimpleButton_Refresh");
                for (int i = 0; i < 50 && !Text(Recommend + "Label_Time").EndsWith("s to refresh"); i++) Frames(10);
                Assert.EndsWith("s to refresh", Text(Recommend + "Label_Time"));
                // After the refresh a countdown is shown and Ann, already asked, is no longer
                // suggested.
                Assert.DoesNotContain("Label_Name \"" + ann + "\"", Screen());
            }
        }

        [Fact]
        public void APostedNoticeScrollsOnHomeAndTheNoticeButtonListsItWithItsText()
        {
            const string Notices = "UI Root/WindowLayer/Window_SystemTip(Clone)/";
            using (Start(NewName("Nia")))
            {
                Click(Home + "content_top/Grid/BtnNotice");
                // With no notices posted the window shows its empty text.
                Assert.Equal("No notices.", Text(Notices + "Label_NoTip"));
                Click(Notices + "SimpleButton_Ok");
                lock (Server)
                {
                    Server.PostNotice("Server opens", "Welcome.");
                    Server.PostNotice("Double drops", "Stages drop twice.");
                }
                try
                {
                    for (int i = 0; i < 50 && !Screen().Contains("Label_Content \"Server opens\""); i++) Frames(10);
                    Assert.Contains("Face_RollingSubtitles(Clone)/Label_Content \"Server opens\"", Screen());
                    Click(Home + "content_top/Grid/BtnNotice");
                    Assert.Equal("Server opens", Text(Notices + "Label_ChildTitle"));
                    Click(Notices + "TipList/ScrollView/Grid/UITipItem(Clone)#2");
                    Assert.Equal("Stages drop twice.", Text(Notices + "Html/Label"));
                }
                finally
                {
                    // Posted notices stay on the server for the rest of the run, so they are
                    // cleared even when an assertion fails.
                    lock (Server) Server.Notices.Clear();
                }
            }
        }

        [Fact]
        public void ThePostedNoticesScrollOnTheHomeAfterLogin()
        {
            const string Marquee = Home + "Face_RollingSubtitles(Clone)/Label_Content";
            try
            {
                // The notices are added before the login, so the player receives them with the
                // rest of the login state rather than as a later post.
                using (BossJobTests.StartWith(r => Server.Notices.AddRange(new[] { ("Server opens", "Welcome."), ("Double drops", "Stages drop twice.") })))
                {
                    Assert.Equal("Server opens", Text(Marquee));
                    // Each title crosses the home in ten seconds, then the next comes.
                    for (int i = 0; i < 100 && Text(Marquee) != "Double drops"; i++) Frames(30);
                    Assert.Equal("Double drops", Text(Marquee));
                }
            }
            finally
            {
                // Clears the notices even on failure so later logins do not receive them.
                lock (Server) Server.Notices.Clear();
            }
        }
    }
}
