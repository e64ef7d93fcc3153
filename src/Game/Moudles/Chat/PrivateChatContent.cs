/*
 * Shows private conversations as a partner list from ChatManager.CharacterList next to the
 * selected partner's messages from privateMsgDict, drawn in pooled UINormalChatItem rows.
 * Selecting a partner removes that partner's unread entry from newPrivateMsgDict and broadcasts
 * GC_PRIVATE_NEW_MSG with false, which UIPirvatePlayerItem uses to hide its flag. The message
 * panel is then rebuilt. SetData refills the partner list, selects the first entry and clears its
 * unread state the same way. It then re-broadcasts true for every partner still unread.
 */
namespace Assets.Scripts.Game.Moudles.Chat
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    internal class PrivateChatContent : UIWindow
    {
        /// <summary>
        /// Row pool that only grows; UpdatePanel hides rows that the current partner's message
        /// count does not use.
        /// </summary>
        private List<UINormalChatItem> chatList;
        private UIList playerList;
        private UIScrollView scrollView;
        private UITable table;

        public PrivateChatContent(GameObject obj)
        {
            this.ViewRoot = obj;
        }

        private void OnSelectItemHandler()
        {
            // The notification payload is {roleUUID, bool}; false tells the matching partner cell
            // to hide its new-message flag.
            if ((this.CurrentPrivatePlayer != null) && ChatManager.Singleton.newPrivateMsgDict.ContainsKey(this.CurrentPrivatePlayer.roleUUID))
            {
                ChatManager.Singleton.newPrivateMsgDict.Remove(this.CurrentPrivatePlayer.roleUUID);
                NotificationManager.Instance.Notify(NotificationType.GC_PRIVATE_NEW_MSG, new object[] { this.CurrentPrivatePlayer.roleUUID, false });
            }
            this.UpdatePanel();
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.chatList = new List<UINormalChatItem>();
            this.scrollView = base.FindChildComponent<UIScrollView>("PrivateScrollView");
            this.table = base.FindChildComponent<UITable>("PrivateTable");
            this.playerList = base.FindChildComponent<UIList>("PrivateList");
            this.playerList.Initialize<UIPirvatePlayerItem>(10);
            this.playerList.onChange += new Action(this.OnSelectItemHandler);
        }

        public void SetData()
        {
            this.playerList.SetDataProvider<ChatPrivatePlayer>(ChatManager.Singleton.CharacterList, true, false);
            this.playerList.SelectedIndex = 0;
            if ((this.CurrentPrivatePlayer != null) && ChatManager.Singleton.newPrivateMsgDict.ContainsKey(this.CurrentPrivatePlayer.roleUUID))
            {
                ChatManager.Singleton.newPrivateMsgDict.Remove(this.CurrentPrivatePlayer.roleUUID);
                NotificationManager.Instance.Notify(NotificationType.GC_PRIVATE_NEW_MSG, new object[] { this.CurrentPrivatePlayer.roleUUID, false });
            }
            // Announces every partner still unread so the cell for each of them shows its flag.
            foreach (long num in ChatManager.Singleton.newPrivateMsgDict.Keys)
            {
                NotificationManager.Instance.Notify(NotificationType.GC_PRIVATE_NEW_MSG, new object[] { num, true });
            }
        }

        private IEnumerator Reposition()
        {
            // Waits a fixed 0.4 seconds instead of one frame, then runs a second layout pass after
            // the rows have had time to settle.
            yield return new WaitForSeconds(0.4f);
            this.table.Reposition();
            this.scrollView.ResetPosition();
        }

        private void UpdatePanel()
        {
            List<ChatMessageData> list;
            // With no selection or no stored history the list is empty, so every pooled row is
            // hidden.
            if ((this.CurrentPrivatePlayer != null) && ChatManager.Singleton.privateMsgDict.ContainsKey(this.CurrentPrivatePlayer.roleUUID))
            {
                list = ChatManager.Singleton.privateMsgDict[this.CurrentPrivatePlayer.roleUUID];
            }
            else
            {
                list = new List<ChatMessageData>();
            }
            int index = 0;
            using (List<ChatMessageData>.Enumerator enumerator = list.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    UINormalChatItem item;
                    ChatMessageData message = enumerator.Current;
                    if (this.chatList.Count <= index)
                    {
                        item = new UINormalChatItem();
                        item.Show(this.table.transform);
                        item.ItemWidth = 0x29d;
                        this.chatList.Add(item);
                    }
                    else
                    {
                        item = this.chatList[index];
                    }
                    item.IsActive = true;
                    item.Data = message;
                    index++;
                }
            }
            while (index < this.chatList.Count)
            {
                this.chatList[index].IsActive = false;
                index++;
            }
            // Lays out immediately and again after the delayed coroutine.
            this.table.Reposition();
            this.scrollView.ResetPosition();
            base.StartCoroutine(this.Reposition());
        }

        public ChatPrivatePlayer CurrentPrivatePlayer
        {
            get
            {
                // Null when nothing is selected or when the selected item is not a
                // ChatPrivatePlayer.
                return (this.playerList.SelectedItem as ChatPrivatePlayer);
            }
        }
    }
}
