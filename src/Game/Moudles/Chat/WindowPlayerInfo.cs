/*
 * Shows a player's profile card and offers actions on that player. OnShow takes the role id from
 * Data and asks the server for role info. GC_ROLE_INFO_RESULT then fills the card and builds
 * characterData, and each action button does nothing until that data exists. The reply
 * subscription is added once in OnInitComponents and removed in OnDestroy, so it lasts across show
 * and hide.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Chat
{
    internal class WindowPlayerInfo : UIWindow
    {
        /// <summary>
        /// Role id taken from Data on show and sent with the info request.
        /// </summary>
        private long roleUUID;
        private UIPlus playerNameLabel;
        private Assets.Scripts.Game.Widget.Image playerImage;
        private UISprite frameSprite;
        private UILabel levelLabel;
        private SimpleLabel factionLabel;
        private SimpleLabel zhanliLabel;
        private SimpleButton privateBtn;
        private SimpleButton friendBtn;
        private SimpleButton viewTeamBtn;
        private SimpleButton blackBtn;
        private SimpleButton fightBtn;
        /// <summary>
        /// Player built from the role-info reply. It is null until the first reply arrives, and
        /// every action handler checks for that.
        /// </summary>
        private ChatPrivatePlayer characterData;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ROLE_INFO_RESULT, new NotificationManager.MsgCallback(this.GC_ROLE_INFO_RESULT));
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.playerNameLabel = base.FindChildComponent<UIPlus>("Label_PlayerName", null);
            this.playerImage = base.FindChildComponent<Assets.Scripts.Game.Widget.Image>("Image_Player", null);
            this.frameSprite = base.FindChildComponent<UISprite>("Sprite_Frame", null);
            this.levelLabel = base.FindChildComponent<UILabel>("Label_Level", null);
            this.zhanliLabel = base.FindChildComponent<SimpleLabel>("SimpleLabel_Zhanli", null);
            this.privateBtn = base.FindChildComponent<SimpleButton>("SimpleButton_Private", null);
            this.friendBtn = base.FindChildComponent<SimpleButton>("SimpleButton_AddFriend", null);
            this.viewTeamBtn = base.FindChildComponent<SimpleButton>("SimpleButton_ViewTeam", null);
            this.blackBtn = base.FindChildComponent<SimpleButton>("SimpleButton_Black", null);
            this.fightBtn = base.FindChildComponent<SimpleButton>("SimpleButton_Fight", null);
            this.zhanliLabel.Title = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.roleProperties, "atkValue", new object[0]);
            this.privateBtn.Label = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.chatWindow, "private", new object[0]);
            this.friendBtn.Label = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.chatWindow, "addFriend", new object[0]);
            this.viewTeamBtn.Label = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.chatWindow, "formation", new object[0]);
            this.blackBtn.Label = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.chatWindow, "shielding", new object[0]);
            this.fightBtn.Label = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.chatWindow, "challenge", new object[0]);
            base.AddChildMouseClickEvent("IconButton_Close", new EventHandler<EventArgs>(this.OnClose));
            UIView.AddMouseClickEvent(this.privateBtn.gameObject, new EventHandler<EventArgs>(this.OnPrivate));
            UIView.AddMouseClickEvent(this.friendBtn.gameObject, new EventHandler<EventArgs>(this.OnFriend));
            UIView.AddMouseClickEvent(this.viewTeamBtn.gameObject, new EventHandler<EventArgs>(this.OnViewTeam));
            UIView.AddMouseClickEvent(this.blackBtn.gameObject, new EventHandler<EventArgs>(this.OnBlack));
            UIView.AddMouseClickEvent(this.fightBtn.gameObject, new EventHandler<EventArgs>(this.OnFight));
            NotificationManager.Instance.Subscribe(NotificationType.GC_ROLE_INFO_RESULT, new NotificationManager.MsgCallback(this.GC_ROLE_INFO_RESULT));
        }

        protected override void OnShow()
        {
            base.OnShow();
            // With no Data no request is sent, and the card keeps whatever it showed before.
            if (base.Data != null)
            {
                this.roleUUID = (long) base.Data;
                ChatCGMessage.CG_REQ_ROLE_INFO_MSG(this.roleUUID);
            }
        }

        /// <summary>
        /// Reads the reply as a positional array: 0 id, 1 head icon, 3 level shown after "Lv", 4
        /// name, 7 power, 8 hero template id; the other slots are not used here. Name color and
        /// frame follow the template's star count only when the template is found. For the local
        /// player, the private and friend buttons are grayed and disabled and the fight button is
        /// hidden. The block button is disabled for the local player and for anyone already
        /// blacklisted.
        /// </summary>
        private void GC_ROLE_INFO_RESULT(MessageObject eb)
        {
            object[] objArray = (object[]) eb.MsgValue;
            long id = (long) objArray[0];
            int icon = (int) objArray[1];
            int reincarnationLv = (int) objArray[3];
            string name = (string) objArray[4];
            int zhanli = (int) objArray[7];
            int templateId = (int) objArray[8];
            this.playerNameLabel.Text = name;
            this.playerImage.Source = ResourcePath.GetCharHead(icon.ToString());
            HeroTemplate template = HeroManager.Singleton.GetHeroTemplate(templateId);
            if (template != null)
            {
                this.playerNameLabel.Color = ColorType.GetColorByStar(template.Star);
                this.frameSprite.spriteName = ColorType.GetFrameByStar(template.Star);
            }
            this.levelLabel.text = "Lv" + reincarnationLv;
            this.zhanliLabel.Content = zhanli.ToString();
            this.characterData = new ChatPrivatePlayer();
            this.characterData.roleUUID = id;
            this.characterData.name = name;
            this.characterData.icon = icon;
            this.characterData.templateId = templateId;
            bool isSelf = id == PlayerModelLocator.Singleton.character.roleUUID;
            StyleManager.Singleton.SetObjectGray(this.privateBtn.gameObject, isSelf);
            StyleManager.Singleton.SetObjectGray(this.friendBtn.gameObject, isSelf);
            this.privateBtn.isEnabled = this.friendBtn.isEnabled = !isSelf;
            bool isBlack = isSelf || FriendManager.Singleton.IsBlack(id);
            StyleManager.Singleton.SetObjectGray(this.blackBtn.gameObject, isBlack);
            this.blackBtn.isEnabled = !isBlack;
            this.fightBtn.IsActive = !isSelf;
        }

        /// <summary>
        /// Asks for confirmation first. Only a confirmed alert sends the blacklist request, with 0
        /// as the second argument, and disables the button; cancelling leaves the button usable.
        /// </summary>
        private void OnBlack(object sender, EventArgs e)
        {
            if (this.characterData == null)
            {
                return;
            }
            string content = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.chatWindow, "blackTip", new object[] { this.characterData.name });
            Action<bool> ok = delegate (bool isOk) {
                if (isOk)
                {
                    FriendCGMessage.CG_ADD_BLACK_LIST(this.characterData.roleUUID, 0);
                    StyleManager.Singleton.SetObjectGray(this.blackBtn.gameObject, true);
                    this.blackBtn.isEnabled = false;
                }
            };
            TipManager.Instance.Alert(-1, content, true, ok, Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.common, "confirm", new object[0]), Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.common, "cancel", new object[0]), Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.chatWindow, "blackFriend", new object[0]), string.Empty, false, false);
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Hides the card before requesting the challenge battle with this player.
        /// </summary>
        private void OnFight(object sender, EventArgs e)
        {
            if (this.characterData == null)
            {
                return;
            }
            this.Hide();
            BattleResult.RequestChallengeBattle(this.characterData.roleUUID);
        }

        /// <summary>
        /// Sends a friend invite with the player's id and name; the card stays open.
        /// </summary>
        private void OnFriend(object sender, EventArgs e)
        {
            if (this.characterData == null)
            {
                return;
            }
            FriendCGMessage.CG_INVITE_FRIEND(this.characterData.roleUUID, this.characterData.name);
        }

        /// <summary>
        /// Adds the player to ChatManager's private list, then opens the chat window with 1, which
        /// WindowChat.OnData reads as the private tab index.
        /// </summary>
        private void OnPrivate(object sender, EventArgs e)
        {
            if (this.characterData == null)
            {
                return;
            }
            ChatManager.Singleton.AddPrivatePlayer(this.characterData);
            WindowManager.ShowWindow(WindowType.WINDOW_CHAT, 1, null, 0);
            this.Hide();
        }

        /// <summary>
        /// Closes the card and requests the other player's character info.
        /// </summary>
        private void OnViewTeam(object sender, EventArgs e)
        {
            if (this.characterData == null)
            {
                return;
            }
            this.Hide();
            FriendCGMessage.CG_OTHER_CHARACTER_INFO(this.characterData.roleUUID);
        }
    }
}
