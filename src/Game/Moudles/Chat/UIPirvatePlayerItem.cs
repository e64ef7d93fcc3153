/*
 * A list cell for one private chat partner that shows the head icon, a frame picked by the hero
 * template's star, a selection highlight and a new-message flag. The flag is set from
 * newPrivateMsgDict when data arrives and later toggled by GC_PRIVATE_NEW_MSG notifications. The
 * cell subscribes to those in OnInitComponents and unsubscribes in OnDestroy.
 */
namespace Assets.Scripts.Game.Moudles.Chat
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Widget;
    using System;

    internal class UIPirvatePlayerItem : ListItem
    {
        private Image iconImage;
        private UISprite playerFlag;
        private Assets.Scripts.Game.Manager.ChatPrivatePlayer playerData;
        private UISprite selectSprite;
        private UISprite frameSprite;

        public UIPirvatePlayerItem()
        {
            Load("Chat/UIPirvatePlayerItem", null);
        }

        protected override void OnData()
        {
            base.OnData();
            this.playerData = base.Data as Assets.Scripts.Game.Manager.ChatPrivatePlayer;
            this.iconImage.Source = ResourcePath.GetCharHead(this.playerData.icon.ToString());
            Assets.Scripts.Game.Template.Hero.HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(this.playerData.templateId);
            // With no template, the frame sprite keeps whatever it showed before, which matters
            // when a cell is reused for another partner.
            if (heroTemplate != null)
            {
                frameSprite.spriteName = ColorType.GetFrameByStar(heroTemplate.Star);
            }
            // The initial flag state comes from the unread dictionary; later changes arrive
            // through notifications.
            if (ChatManager.Singleton.newPrivateMsgDict.ContainsKey(this.playerData.roleUUID))
            {
                this.playerFlag.gameObject.SetActive(true);
            }
            else
            {
                this.playerFlag.gameObject.SetActive(false);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribing stops notifications from reaching a destroyed cell.
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_PRIVATE_NEW_MSG, new NotificationManager.MsgCallback(this.OnPrivatePlayerFlagChange));
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.selectSprite = base.FindChildComponent<UISprite>("Sprite_Select");
            this.iconImage = base.FindChildComponent<Image>("Image_Icon");
            frameSprite = this.FindChildComponent<UISprite>("Sprite_Frame");
            this.playerFlag = base.FindChildComponent<UISprite>("PrivateFlag");
            this.playerFlag.gameObject.SetActive(false);
            NotificationManager.Instance.Subscribe(NotificationType.GC_PRIVATE_NEW_MSG, new NotificationManager.MsgCallback(this.OnPrivatePlayerFlagChange));
        }

        private void OnPrivatePlayerFlagChange(MessageObject msg)
        {
            // The payload is {long roleUUID, bool hasNewMessage}, as PrivateChatContent sends it;
            // notifications for other partners are ignored.
            object[] msgValue = (object[]) msg.MsgValue;
            long tagetRoleUUid = (long) msgValue[0];
            bool newMsg = (bool) msgValue[1];
            // A cell that has no data yet ignores notifications.
            if (this.playerData != null)
            {
                if (tagetRoleUUid == this.playerData.roleUUID)
                {
                    this.playerFlag.gameObject.SetActive(newMsg);
                }
            }
        }

        protected override void OnState()
        {
            base.OnState();
            // The highlight follows the list's selection state.
            this.selectSprite.gameObject.SetActive(base.IsSelected);
        }
    }
}
