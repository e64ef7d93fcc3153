/*
 * Shows one player's profile card and the actions that can be taken on that player.
 * OnInitComponents runs first: it binds the named child widgets, sets the localized captions and
 * wires each button to its handler. OnData then fills the card from a FriendInfoData and shows
 * either the add button or the delete button, depending on how the player relates to the local
 * user. Every action handler reads the stored FriendInfoData, so no request is sent until OnData
 * has received data. Add, chat, view-team and fight hide the window at once, while delete and
 * block ask for confirmation first and hide only when it is accepted.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Utils;

namespace Assets.Scripts.Game.Moudles.Friend
{
    public class WindowFriendInfo : UIWindow
    {
        /// <summary>
        /// Set only by OnData and null until the first non-null Data arrives; every handler checks
        /// it before acting.
        /// </summary>
        FriendInfoData friendInfoData;
        SimpleButton addBtn;
        SimpleButton delBtn;
        SimpleButton blackBtn;
        SimpleButton chatBtn;
        SimpleButton viewTeamBtn;
        SimpleButton fightBtn;
        UIPlus playerNameLabel;
        Image playerImage;
        UISprite frameSprite;
        UILabel levelLabel;
        UILabel factionLabel;
        UILabel powerLabel;

        public WindowFriendInfo()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // Lookups go by the child names in the window's layout, so renaming a child there
            // breaks the matching lookup here.
            playerNameLabel = FindChildComponent<UIPlus>("Label_Name");
            playerImage = FindChildComponent<Image>("Image_Player");
            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
            levelLabel = FindChildComponent<UILabel>("Label_Level");
            factionLabel = FindChildComponent<UILabel>("Label_Guild_Value");
            powerLabel = FindChildComponent<UILabel>("Label_Power_Value");

            // The caption labels are set once here because their text does not depend on the
            // player shown.
            UILabel powerTagLabel = FindChildComponent<UILabel>("Label_Power");
            powerTagLabel.text = Lang.GetValue(MoudleName.friend, "fight");

            UILabel factionTagLabel = FindChildComponent<UILabel>("Label_Guild");
            factionTagLabel.text = Lang.GetValue(MoudleName.friend, "faction");


            AddChildMouseClickEvent("IconButton_Close", OnClickClose);

            addBtn = FindChildComponent<SimpleButton>("SimpleButton_Add");
            addBtn.Label = Lang.GetValue(MoudleName.chatWindow, "addFriend");
            AddMouseClickEvent(addBtn.gameObject, OnAdd);

            delBtn = FindChildComponent<SimpleButton>("SimpleButton_Del");
            delBtn.Label = Lang.GetValue(MoudleName.chatWindow, "delFriend");
            AddMouseClickEvent(delBtn.gameObject, OnDel);

            blackBtn = FindChildComponent<SimpleButton>("SimpleButton_Black");
            blackBtn.Label = Lang.GetValue(MoudleName.chatWindow, "shielding");
            AddMouseClickEvent(blackBtn.gameObject, OnBlack);

            chatBtn = FindChildComponent<SimpleButton>("SimpleButton_Chat");
            chatBtn.Label = Lang.GetValue(MoudleName.chatWindow, "private");
            AddMouseClickEvent(chatBtn.gameObject, OnChat);

            viewTeamBtn = FindChildComponent<SimpleButton>("SimpleButton_ViewTeam");
            viewTeamBtn.Label = Lang.GetValue(MoudleName.chatWindow, "formation");
            AddMouseClickEvent(viewTeamBtn.gameObject, OnViewTeam);

            fightBtn = FindChildComponent<SimpleButton>("SimpleButton_Fight");
            fightBtn.Label = Lang.GetValue(MoudleName.chatWindow, "challenge");
            AddMouseClickEvent(fightBtn.gameObject, OnFight);
        }
        void OnClickClose(object sender, EventArgs e)
        {
            Hide();
        }
        void OnAdd(object sender, EventArgs e)
        {
            Hide();
            if (friendInfoData != null)
            {
                // The invite is sent straight away with no confirmation, after the window is
                // already hidden.
                Message.Message.FriendCGMessage.CG_INVITE_FRIEND(friendInfoData.roleUUID, friendInfoData.name);
            }
        }

        void OnDel(object sender, EventArgs e)
        {
            if (friendInfoData != null)
            {
                string msg = Lang.GetValue(MoudleName.chatWindow, "delFriendTip", friendInfoData.name);

                // The callback reads friendInfoData when the user answers, not when the alert
                // opens, so it acts on whichever player the window holds at that moment.
                TipManager.Instance.Alert(-1, msg, true,
                    delegate(bool isOk)
                    {
                        if (isOk)
                        {
                            Hide();

                            Message.Message.FriendCGMessage.CG_DELETE_FRIEND(friendInfoData.roleUUID);
                        }

                    },
                    Lang.GetValue(MoudleName.common, "confirm"),
                    Lang.GetValue(MoudleName.common, "cancel"),
                    Lang.GetValue(MoudleName.chatWindow, "delFriend"));
            }
        }

        void OnBlack(object sender, EventArgs e)
        {
            if (friendInfoData != null)
            {
                string msg = Lang.GetValue(MoudleName.chatWindow, "blackTip", friendInfoData.name);

                TipManager.Instance.Alert(-1, msg, true,
                    delegate(bool isOk)
                    {
                        if (isOk)
                        {
                            Hide();

                            // Uses the same confirm-then-send flow as OnDel, but this request puts
                            // the player on the block list, with 0 as its second argument.
                            Message.Message.FriendCGMessage.CG_ADD_BLACK_LIST(friendInfoData.roleUUID, 0);
                        }
                    },
                    Lang.GetValue(MoudleName.common, "confirm"),
                    Lang.GetValue(MoudleName.common, "cancel"),
                    Lang.GetValue(MoudleName.chatWindow, "blackFriend"));
            }
        }

        void OnChat(object sender, EventArgs e)
        {
            Hide();
            if (friendInfoData != null)
            {
                // The player is registered with ChatManager as a private chat partner, with id,
                // name, icon and leader template id copied from the profile, before the chat
                // window is opened.
                ChatPrivatePlayer player = new ChatPrivatePlayer();
                player.roleUUID = friendInfoData.roleUUID;
                player.name = friendInfoData.name;
                player.icon = friendInfoData.icon;
                player.templateId = friendInfoData.leaderTempateId;

                ChatManager.Singleton.AddPrivatePlayer(player);
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_CHAT, 1);
            }
        }

        void OnViewTeam(object sender, EventArgs e)
        {
            Hide();

            if (friendInfoData != null)
            {
                // Viewing the team only sends a character info request for this player; this
                // window does nothing with the reply.
                Message.Message.FriendCGMessage.CG_OTHER_CHARACTER_INFO(friendInfoData.roleUUID);
            }
        }
        void OnFight(object sender, EventArgs e)
        {
            Hide();
            if (friendInfoData != null)
            {
                // Starts a challenge against this player through BattleResult, passing only the
                // role id.
                Moudles.Battle.BattleResult.RequestChallengeBattle(friendInfoData.roleUUID);
            }
        }

        protected override void OnData()
        {
            base.OnData();
            // When Data is null the method returns early, so the previous player's contents and
            // stored data stay in place.
            if (Data == null)
            {
                return;
            }
            friendInfoData = (FriendInfoData)Data;
            playerNameLabel.Text = friendInfoData.name;
            // The icon number becomes a head image path, and the level gets a prefix: level 35
            // shows as Lv.35.
            playerImage.Source = ResourcePath.GetCharHead(friendInfoData.icon.ToString());
            levelLabel.text = "Lv." + friendInfoData.level;
            // A null or empty faction name shows the localized no-faction text instead.
            factionLabel.text = string.IsNullOrEmpty(friendInfoData.armyName) ? Lang.GetValue(MoudleName.friend, "noHaveFaction") : friendInfoData.armyName;
            powerLabel.text = DataTypeHelper.formatRound(friendInfoData.power);

            // The star rating of the player's leader hero sets both the name color and the frame
            // sprite; if no template is found, both keep their previous look.
            Template.Hero.HeroTemplate tempData = HeroManager.Singleton.GetHeroTemplate(friendInfoData.leaderTempateId);
            if (tempData != null)
            {
                playerNameLabel.Color = ColorType.GetColorByStar(tempData.Star);
                frameSprite.spriteName = ColorType.GetFrameByStar(tempData.Star);
            }

            // Relation only toggles add and delete: MyFriend and Get show delete, while Black,
            // Apply and Recommend show add. Any other type leaves both buttons as the last data
            // set them, and the block, chat, team and fight buttons are not touched here.
            FriendManager.FriendType friendType = FriendManager.Singleton.GetFriendTypeByUUID(friendInfoData.roleUUID);

            switch (friendType)
            {
                case FriendManager.FriendType.MyFriend:
                case FriendManager.FriendType.Get:
                    addBtn.gameObject.SetActive(false);
                    delBtn.gameObject.SetActive(true);
                    break;
                case FriendManager.FriendType.Black:
                    addBtn.gameObject.SetActive(true);
                    delBtn.gameObject.SetActive(false);
                    break;
                case FriendManager.FriendType.Apply:
                case FriendManager.FriendType.Recommend:
                    addBtn.gameObject.SetActive(true);
                    delBtn.gameObject.SetActive(false);
                    break;
            }
        }
    }
}
