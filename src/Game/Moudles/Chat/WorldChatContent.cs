/*
 * Lists world chat messages in a pooled table. SetData reuses one item from chatList per message,
 * creates items only when the pool is short and hides the surplus; for example, 5 pooled items and
 * 3 messages leave 2 hidden.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Chat
{
	internal class WorldChatContent : UIWindow
	{
		private UIScrollView scrollView;
		private UITable table;
		private List<UINormalChatItem> chatList;

		/// <summary>
		/// Wraps an existing scene object as its view.
		/// </summary>
		public WorldChatContent(GameObject obj)
		{
			this.ViewRoot = obj;
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			this.chatList = new List<UINormalChatItem>();
			this.scrollView = base.FindChildComponent<UIScrollView>("WorldScrollView", null);
			this.table = base.FindChildComponent<UITable>("WorldTable", null);
		}

		/// <summary>
		/// Lays out the table now and again after two end-of-frame waits, so positions use item
		/// sizes that have settled after the new data renders.
		/// </summary>
		private IEnumerator Reposition()
		{
			this.table.Reposition();
			this.scrollView.ResetPosition();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			this.table.Reposition();
			this.scrollView.ResetPosition();
		}

		public void SetData()
		{
			List<ChatMessageData> worldMsgList = ChatManager.Singleton.worldMsgList;
			int index = 0;
			using (List<ChatMessageData>.Enumerator enumerator = worldMsgList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					UINormalChatItem item;
					ChatMessageData data = enumerator.Current;
					if (this.chatList.Count > index)
					{
						item = this.chatList[index];
					}
					else
					{
						item = new UINormalChatItem();
						item.Show(this.table.transform);
						item.ItemWidth = 770;
						this.chatList.Add(item);
					}
					item.IsActive = true;
					item.Data = data;
					index++;
				}
			}
			while (index < this.chatList.Count)
			{
				UINormalChatItem item = this.chatList[index];
				item.IsActive = false;
				index++;
			}
			base.StartCoroutine(this.Reposition());
		}
	}
}
