/*
 * Shows a window of system notices. OnShow reads the window's Data as a list of NoticeData and
 * shows a placeholder label when it is null or empty; otherwise it fills a UIList of UITipItem
 * rows and selects the first row. Each selection change runs OnChange, which puts the notice's
 * name in the title label and its content, after ChatUtil.SetHtmlFlag, into the HTML view. Closing
 * through either the close icon or the OK button clears the guide manager's notice flag, starts
 * the guide, runs the five-star check and then hides the window.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.Message.Data;
using System;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Core.Manager;
using System.Collections.Generic;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Moudles.Chat;

namespace Assets.Scripts.Game.Moudles.SystemTip
{
	public class WindowSystemTip : UIWindow
	{
		private UILabel noticeTitleLabel;
		private UILabel contentLabel;
		private NGUIHTML html;
		private UIList tipList;
		private SimpleButton okBtn;
		private UILabel noTipLabel;

		protected override void OnInitComponents ()
		{
			base.OnInitComponents();
			tipList = FindChildComponent<UIList>("TipList");
			tipList.Initialize<UITipItem>(10);
			// OnChange is wired here, before any data is set, so the selection made in OnShow
			// reaches the title and HTML view.
			tipList.onChange += OnChange;
			noticeTitleLabel = FindChildComponent<UILabel>("Label_ChildTitle");
			contentLabel = FindChildComponent<UILabel>("Label_Content");
			// The plain content label stays hidden; notice content is shown only through the HTML
			// view.
			contentLabel.gameObject.SetActive (false);
			html = FindChildComponent<NGUIHTML>("Html");
			// Runs before OnChange can first write markup into the HTML view.
			ChatManager.InitHtml();
			okBtn = FindChildComponent<SimpleButton>("SimpleButton_Ok");
			okBtn.Label = Lang.GetValue(MoudleName.common, "btnClose");
			noTipLabel = FindChildComponent<UILabel>("Label_NoTip");
			noTipLabel.text = Lang.GetValue(MoudleName.notice, "noTip");
			AddChildMouseClickEvent("IconButton_Close", OnClose);
			AddMouseClickEvent(okBtn.gameObject, OnClose);
		}

		protected override void OnShow ()
		{
			base.OnShow ();
			List<NoticeData> notices = (List<NoticeData>)Data;
			bool isNoShow = notices == null || notices.Count == 0;
			noTipLabel.gameObject.SetActive(isNoShow);
			tipList.gameObject.SetActive(!isNoShow);
			if(!isNoShow)
			{
				tipList.SetDataProvider(notices);
				// Setting the index is what fills the title and HTML view on open, through
				// onChange.
				tipList.SelectedIndex = 0;
			}
		}

		private void OnChange()
		{
			NoticeData data = tipList.SelectedItem as NoticeData;
			noticeTitleLabel.text = data.name;
			string txt = data.content;
			txt = ChatUtil.SetHtmlFlag(txt);
			html.html = txt;
		}

		private void OnClose(object sender, EventArgs e)
		{
			// Runs on every close path, before Hide, so the guide and five-star check follow the
			// notice window.
			GuideManager.Singleton.isExistNotice = false;
			GuideManager.Singleton.StartGuide();
			FiveStarManager.Singleton.CheckFiveStar();
			Hide();
		}
	}

	class UITipItem : ListItem
	{
		private UISprite stateSprite;
		private UILabel nameLabel;
		private UISprite itemBg;
		private NoticeData noticeData;

		public UITipItem()
		{
			Load("SystemTip/UITipItem");
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			stateSprite = FindChildComponent<UISprite>("Sprite_State");
			nameLabel = FindChildComponent<UILabel>("Label_TipName");
			itemBg = FindChildComponent<UISprite>("Sprite_ItemBg");
		}

		protected override void OnData()
		{
			base.OnData();
			noticeData = Data as NoticeData;
			string name = noticeData.title;
			ColorType.ReplaceColor(ref name);
			nameLabel.text = name;
			// A stat of 0 hides the marker. A stat of 1 shows "mark_new", and any other nonzero
			// value shows "mark_hot".
			stateSprite.gameObject.SetActive(noticeData.stat != 0);
			stateSprite.spriteName = (noticeData.stat == 1) ? "mark_new" : "mark_hot";
		}

		/// <summary>
		/// Both states keep the width at 222; only the background sprite changes with selection.
		/// </summary>
		protected override void OnState()
		{
			base.OnState();
			if (IsSelected)
			{
				itemBg.spriteName = "btn_sys_f";
				itemBg.width = 222;
			}
			else 
			{
				itemBg.spriteName = "btn_sys_d";
				itemBg.width = 222;
			}
		}

	}
}
