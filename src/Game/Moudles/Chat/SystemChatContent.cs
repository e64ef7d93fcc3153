/*
 * Shows system channel messages from ChatManager.systemMsgList as a table of pooled UISystemItem
 * rows. SetData fills the rows in order and adds rows only when messages outnumber the pool. It
 * hides the rest and lays out the table at the end of the frame.
 */
namespace Assets.Scripts.Game.Moudles.Chat
{
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Manager;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    internal class SystemChatContent : UIWindow
    {
        /// <summary>
        /// Row pool that only grows; row i shows message i after SetData.
        /// </summary>
        private List<UISystemItem> chatList;
        private UIScrollView scrollView;
        private UITable table;

        public SystemChatContent(GameObject obj)
        {
            this.ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.chatList = new List<UISystemItem>();
            this.scrollView = base.FindChildComponent<UIScrollView>("SystemScrollView");
            this.table = base.FindChildComponent<UITable>("SystemTable");
        }

        private IEnumerator Reposition()
        {
            // Waits until the end of the frame so the rows' content is in place before the table
            // is laid out and the scroll view reset.
            yield return new WaitForEndOfFrame();
            this.table.Reposition();
            this.scrollView.ResetPosition();
        }

        public void SetData()
        {
            List<ChatMessageData> systemMsgList = ChatManager.Singleton.systemMsgList;
            int index = 0;
            using (List<ChatMessageData>.Enumerator enumerator = systemMsgList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    UISystemItem item;
                    ChatMessageData message = enumerator.Current;
                    // New rows are created only when the message count exceeds the pool size; 4
                    // messages with a pool of 2 add rows 2 and 3.
                    if (this.chatList.Count <= index)
                    {
                        item = new UISystemItem();
                        item.Show(this.table.transform);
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
            // Rows beyond the message count stay in the pool but are hidden; an empty list hides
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
