/*
 * Shows alerts, green tips and bubbles through NotificationManager topics. The static Show methods
 * publish a topic string with an object array that wraps the payload. The instance callbacks,
 * which are subscribed by InitData, read MsgValue as that payload and pass it to TipManager or
 * BubbleManager. The callbacks are only subscribed once InitData has been called on an instance,
 * and alert payloads rely on the fixed element order that ShowAlert builds.
 */
using static CSS;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;


namespace Assets.Scripts.Game.Message
{
	public class ShowGCMsgManager
	{
		/// <summary>
		/// 消息提示 
		/// </summary>
		public const string TIPTYPE_ALERT											= "_TIPTYPE_ALERT";	//alert提示
		
		/// <summary>
		/// 绿色提示 
		/// </summary>
		public const string TIPTYPE_TIP												= "_TIPTYPE_TIP";		//tip提示
		
		/// <summary>
		/// 冒泡提示 
		/// </summary>
		public const string TIPTYPE_BUBBLE											= "_TIPTYPE_BUBBLE";	//BUBBLE提示
		
		/// <summary>
		/// Holds the lazily created shared instance, which DropInstance clears.
		/// </summary>
		private static ShowGCMsgManager sInstance;

		public ShowGCMsgManager()
		{
		}

		//---------------------------------------------------

		public static ShowGCMsgManager Singleton
		{
			get
			{
				// The first access creates the instance, and later accesses return that same
				// object until DropInstance sets it back to null.
				if (sInstance == null)
				{
					sInstance = new ShowGCMsgManager();
				}				
				return sInstance;
			}
		}

		public static void DropInstance()
		{
			sInstance = null;
		}
		
		//--------------------------------------------------

		// 注册提示回调
		public void InitData ()
		{
			NotificationManager.Instance.Subscribe(TIPTYPE_ALERT, (NotificationManager.MsgCallback)ON_TIPTYPE_ALERT);
			NotificationManager.Instance.Subscribe(TIPTYPE_TIP, (NotificationManager.MsgCallback)ON_TIPTYPE_TIP);
			NotificationManager.Instance.Subscribe(TIPTYPE_BUBBLE, (NotificationManager.MsgCallback)ON_TIPTYPE_BUBBLE);
		}
		
		#region Notification的回调
		
		/// <summary>
		/// 消息提示回调 
		/// </summary>
		public void ON_TIPTYPE_ALERT(MessageObject msg)
		{
			ArrayList msgValue = (ArrayList)msg.MsgValue;
			
			// These indices follow the order in which ShowAlert fills its ArrayList: id, content,
			// callback, hasRefuse, ok label, cancel label.
			int alertID = (int)msgValue[0];
			string content = msgValue[1].ToString();
			Action<bool> callback = (Action<bool>)msgValue[2];
			bool hasRefuse = (bool)msgValue[3];
			// Using as string gives null when the caller left a label at its default.
			string labelOk = msgValue[4] as string;
			string labelCancle = msgValue[5] as string;
			
			TipManager.Instance.Alert(alertID, content, hasRefuse, callback, labelOk, labelCancle, string.Empty, string.Empty, false, false);
		}
		
		/// <summary>
		/// 绿色提示回调 
		/// </summary>
		/// <param name='msg'>
		/// Message.
		/// </param>
		public void ON_TIPTYPE_TIP(MessageObject msg)
		{
			string content = msg.MsgValue as string;
			TipManager.Instance.Tip(content, null, 0f, 0f, 2);
		}
		
		/// <summary>
		/// 冒泡提示回调 
		/// </summary>
		public void ON_TIPTYPE_BUBBLE(MessageObject msg)
		{
			ArrayList msgValue = (ArrayList)msg.MsgValue;
			
			// Index 0 holds the content, which ShowBubble puts first.
			string content = msgValue[0] as string;
			BubbleManager.Instance.ShowBubble(content);
		}
		
		#endregion
		
		
		
		#region 静态

		public static void ShowAlert(int alertID, string content, Action<bool> callback = null, bool hasRefuse = true, string labelOk = null, string labelCancle = null)
		{
			// The ArrayList is wrapped in an object array, and ON_TIPTYPE_ALERT casts MsgValue
			// back to ArrayList. Its element order has to stay in step with the indices read
			// there.
			NotificationManager.Instance.Notify(ShowGCMsgManager.TIPTYPE_ALERT, 
			new object[] {
				new ArrayList
				{
					alertID,
					content,
					callback,
					hasRefuse,
					labelOk,
					labelCancle,
				}
			});
			
		}
		
		public static void ShowTip(string content)
		{
			// Unlike the other two methods, this one wraps the bare string, which ON_TIPTYPE_TIP
			// reads with as string.
			NotificationManager.Instance.Notify(ShowGCMsgManager.TIPTYPE_TIP, new object[]{content});
		}
		
		/// <summary>
		/// When omitted, target defaults to null, spriteName to an empty string and style to
		/// Styles.STYLE_GREEN_TIP_Label, and all of them are packed after the content.
		/// </summary>
		public static void ShowBubble(string content, [Optional, DefaultParameterValue(null)] GameObject target, [Optional, DefaultParameterValue("")] string spriteName, [Optional, DefaultParameterValue(Styles.STYLE_GREEN_TIP_Label)] Styles style)
		{
			NotificationManager.Instance.Notify(ShowGCMsgManager.TIPTYPE_BUBBLE, 
			new object[] {
				new ArrayList
				{
					content,
					target,
					spriteName,
					style,
				}
			});
		}
		
		#endregion


	}
}
