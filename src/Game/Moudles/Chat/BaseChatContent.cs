/*
 * Shows the most recent chat messages as one HTML block in a small panel and opens the full chat
 * window when its background is clicked. GC_CHAT_MSG appends each incoming message to chatList,
 * trims it to maxLine entries and rebuilds the whole HTML through ChatUtil. The subscription is
 * made once in OnInitComponents and removed in OnDestroy, so messages are collected even while the
 * panel is hidden.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;

namespace Assets.Scripts.Game.Moudles.Chat
{
    public class BaseChatContent : UIWindow
    {
        private NGUIHTML outHtml;
        private List<ChatMessageData> chatList;

        /// <summary>
        /// Number of messages kept; with the default of 1 each new message replaces the previous
        /// one.
        /// </summary>
        public int maxLine = 1;
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            ChatManager.InitHtml();
            /** html对象 */
            outHtml = FindChildComponent<NGUIHTML>("Html");
            outHtml.enabled = true;
            AddChildMouseClickEvent("Sprite_ChatBg", OnOpenChat);

            chatList = new List<ChatMessageData>();
            // Subscribed here rather than on attach, so it stays active for the object's whole
            // lifetime until OnDestroy.
            NotificationManager.Instance.Subscribe(NotificationType.GC_CHAT_MSG, GC_CHAT_MSG);
            
        }

        public void Show()
        {
            string html = string.Empty;
            // Loops from the end of the list, so the newest message comes first in the HTML.
            for (int i = chatList.Count - 1; i >= 0; --i)
            {
                ChatMessageData info = chatList[i];
                bool voice = info.VoiceUUID > 0;
                // A voice message's content is replaced in the stored object by a face tag plus
                // its length in seconds and a quote mark, and voice turns animation off for the
                // image conversion below.
                if (voice) info.Content = "[#100_0]" + info.VoiceSeconds + "\"";
                string content = ChatUtil.ConvertImage(info.Content, !voice, 45, 28);
                html += ChatUtil.FormatMessageHtml(content, info.FromRoleName, info.FromRoleUuid, info.ToRoleName,
                    info.ToRoleUuid, info.Scope, 24, true);
            }
            outHtml.html = html;
        }

        private void GC_CHAT_MSG(MessageObject eb)
        {
            ChatMessageData data = (ChatMessageData)eb.MsgValue;
            chatList.Add(data);
            // Only the oldest entry is dropped, so the list never holds more than maxLine messages
            // as long as maxLine is at least 1.
            if (chatList.Count > maxLine)
            {
                chatList.RemoveAt(0);
            }
            Show();
        }

        private void OnOpenChat(object sender, EventArgs e)
        {
            WindowManager.ShowWindow(WindowType.WINDOW_CHAT, null);
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Matches the Subscribe made in OnInitComponents.
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHAT_MSG, GC_CHAT_MSG);
        }
    }
}
