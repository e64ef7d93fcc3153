/*
 * Shows the faction channel history from ChatManager.factionMsgList as a scrolling table of
 * UINormalChatItem rows. SetData reuses a pool of rows and creates new ones only when the messages
 * outnumber the pool. It hides any surplus rows, then starts a coroutine that lays out the table
 * and resets the scroll view.
 */
namespace Assets.Scripts.Game.Moudles.Chat
{
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Manager;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    internal class FactionChatContent : UIWindow
    {
        /// <summary>
        /// Row pool that only grows; after SetData, row i shows message i.
        /// </summary>
        private List<UINormalChatItem> chatList;
        private UIScrollView scrollView;
        private UITable table;

        public FactionChatContent(GameObject obj)
        {
            this.ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.chatList = new List<UINormalChatItem>();
            this.scrollView = base.FindChildComponent<UIScrollView>("FactionScrollView");
            this.table = base.FindChildComponent<UITable>("FactionTable");
        }

        private IEnumerator Reposition()
        {
            // Waits until the end of the frame so the newly filled rows have their sizes before
            // the table is laid out and the scroll position reset.
            yield return new WaitForEndOfFrame();
            this.table.Reposition();
            this.scrollView.ResetPosition();
        }

        public void SetData()
        {
            List<ChatMessageData> factionMsgList = ChatManager.Singleton.factionMsgList;
            int index = 0;
            using (List<ChatMessageData>.Enumerator enumerator = factionMsgList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    UINormalChatItem item;
                    ChatMessageData message = enumerator.Current;
                    // For example, 3 messages with a pool of 5 reuse rows 0 to 2 and hide rows 3
                    // and 4, while 7 messages create rows 5 and 6 at width 820.
                    if (this.chatList.Count <= index)
                    {
                        item = new UINormalChatItem();
                        item.Show(this.table.transform);
                        item.ItemWidth = 820;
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
            // Hides rows beyond the message count without destroying them; an empty list hides
            // every row.
            while (index < this.chatList.Count)
            {
                this.chatList[index].IsActive = false;
                index++;
            }
            base.StartCoroutine(this.Reposition());
        }
    }
}
