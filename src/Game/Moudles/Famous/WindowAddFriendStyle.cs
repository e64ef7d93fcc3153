/*
 * A single-line text input dialog. Callers pass a title, button texts, an initial text and a
 * callback through OpenAddFriendStyle, which opens the window with a DataParam. OnData copies
 * these into the labels, the input field and the static OnCallback. The confirm button and the
 * input's submit both run OnReturnKeySubmit, which hands the text to the callback and closes the
 * window only when the text is non-empty and differs from the initial text.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Famous
{
    /// 输入文字对话框
    public class WindowAddFriendStyle : UIWindow
    {
        private UIInput mInputChat;
        private UILabel cancelLbl;
        private UILabel okLbl;
        private UILabel titleLbl;
        /// <summary>
        /// Initial text from the last DataParam; submitting it unchanged keeps the window open.
        /// </summary>
        private string defaultText = string.Empty;
        /// <summary>
        /// Static, so it holds the callback from the most recent OpenAddFriendStyle call.
        /// </summary>
        public static Action<string> OnCallback;

        public static void OpenAddFriendStyle(string title, string cancel, string ok, string defaultText, Action<string> callback)
        {
            var data = new DataParam()
                       {
                           Callback = callback,
                           CancelStr = cancel,
                           OkStr = ok,
                           Title = title,
                           DefaultText = defaultText
                       };
            WindowManager.ToggleView(Constant.WindowType.WINDOW_ADD_FRIEND_STYLE, data);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLbl = FindChildComponent<UILabel>("Label_Name");
            cancelLbl = FindChildComponent<UILabel>("CancelLbl");
            okLbl = FindChildComponent<UILabel>("AddLbl");

            mInputChat = FindChildComponent<UIInput>("Input");

            EventDelegate.Add(mInputChat.onSubmit, OnReturnKeySubmit);
            AddChildMouseClickEvent("SimpleButton_Cancel", OnClickClose);
            AddChildMouseClickEvent("SimpleButton_Add", OnClickAdd);
            AddChildMouseClickEvent("IconButton_Close", OnClickClose);
            AddChildMouseClickEvent("ClearTextBtn", OnClearText);
        }

        private void OnClearText(object sender, EventArgs e)
        {
            mInputChat.value = string.Empty;
        }

        protected override void OnData()
        {
            base.OnData();
            var data = Data as DataParam;

            if (data == null)
            { return; }

            titleLbl.text = data.Title;
            cancelLbl.text = data.CancelStr;
            okLbl.text = data.OkStr;

            OnCallback = data.Callback;

            defaultText = data.DefaultText;

            mInputChat.value = defaultText;
        }

        private void OnClickClose(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Clearing on hide means the next open starts from DataParam.DefaultText.
            mInputChat.value = string.Empty;
        }

        private void OnClickAdd(object sender, EventArgs e)
        {
            OnReturnKeySubmit();
        }

        private void OnReturnKeySubmit()
        {
            // NGUI symbol markup is stripped before the text is used.
            string value = NGUIText.StripSymbols(mInputChat.value);
            if (OnCallback != null)
            {
                // The callback runs before the check below, so it also receives empty or unchanged
                // text.
                OnCallback(value);
            }

            if (string.IsNullOrEmpty(value) || value == defaultText)
            { return; }
            Hide();
        }

        public class DataParam
        {
            public string CancelStr;
            public string OkStr;
            public string Title;
            public string DefaultText;
            public Action<string> Callback;
        }
    }
}
