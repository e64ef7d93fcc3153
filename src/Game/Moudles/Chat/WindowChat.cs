/*
 * Drives the chat window. A four-tab menu picks a chat scope (world, private, faction or system),
 * the matching content panel is shown and refreshed, and typed text, emoji or recorded voice is
 * sent to the server for that scope. OnInitComponents finds the widgets and wires the input
 * handlers once, while OnShow and OnHide pair the subscriptions to incoming chat and
 * new-private-message notifications. mCurrentScope is the shared state: OnChange sets it from the
 * selected tab, GC_CHAT_MSG filters incoming messages by it, and both send paths stamp it on
 * outgoing messages. SendCountdown runs a short cooldown that blocks repeated text sends.
 */
namespace Assets.Scripts.Game.Moudles.Chat
{
    using Assets.Scripts.Core.Audio;
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Config.App;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Battle;
    using Assets.Scripts.Game.Moudles.Home;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.UI.Event;
    using Assets.Scripts.Game.Template.Hero;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using UnityEngine;


    public class WindowChat : UIWindow
    {
        /// <summary>
        /// Cleared while the send cooldown runs; OnSendMsg returns at once while it is false.
        /// </summary>
        private bool isCanSend = true;
        /// <summary>
        /// Length of the send cooldown in seconds; SendCountdown also compares against it to tell
        /// the first step of a countdown from the later ones.
        /// </summary>
        private int limitSeconds = 3;
        private ToggleGroup menuGroup;
        private GameObject topContent;
        private MyInput mInputChat;
        private UISprite speakSprite;
        private UISprite voiceSprite;
        private UISprite deleteSprite;
        private UISprite faceSprite;
        private UISprite sendMsgSprite;
        private UISprite privateRemindFlag;
        /// <summary>
        /// Scope of the active tab as set by OnChange: 4 world, 1 private, 2 faction, 8 system. It
        /// is 0 until a tab has been chosen.
        /// </summary>
        private int mCurrentScope;
        private UISprite bg4Sprite;
        private WorldChatContent worldChatContent;
        private PrivateChatContent privateChatContent;
        private FactionChatContent factionChatContent;
        private SystemChatContent systemChatContent;
        private FaceContent faceContent;
        private UISprite worldSprite;
        private UISprite blankSprite;
        private UISprite backSprite;
        private UISprite sendSprite;
        private UILabel sendLabel;
        private SimpleButton[] btns;
        /// <summary>
        /// Whether the input area is in voice mode; SetVoiceState keeps it in step and OnVoice
        /// flips it.
        /// </summary>
        private bool isVoice;

        /// <summary>
        /// Refreshes the active content panel from its manager data. A null message forces a
        /// refresh, which OnChange uses after switching tabs. A message for another scope is
        /// ignored, so a world message that arrives while the private tab is open leaves the view
        /// alone. A scope of 0, or any value other than 1, 2, 4 and 8, refreshes nothing.
        /// </summary>
        private void GC_CHAT_MSG(MessageObject eb)
        {
            ChatMessageData evtData = eb != null ? (ChatMessageData) eb.MsgValue : null;
            bool isMatch = (evtData == null) || ((evtData != null) && (evtData.Scope == this.mCurrentScope));
            if (!isMatch)
            {
                return;
            }
            switch (this.mCurrentScope)
            {
                case 1:
                    this.privateChatContent.SetData();
                    return;

                case 2:
                    this.factionChatContent.SetData();
                    return;

                case 4:
                    this.worldChatContent.SetData();
                    return;

                case 8:
                    this.systemChatContent.SetData();
                    return;
            }
        }

        /// <summary>
        /// Opens on the tab given by Data as a menu index (0 world, 1 private, 2 faction).
        /// WindowPlayerInfo passes 1 to open the private tab.
        /// </summary>
        protected override void OnData()
        {
            base.OnData();
            base.IsActive = true;
            int data = (base.Data == null) ? 0 : ((int) base.Data);
            // Without Data, the tab matching the last scope is reselected. System scope 8 and the
            // initial scope 0 fall back to index 0.
            if (base.Data == null)
            {
                switch (this.mCurrentScope)
                {
                    case 1:
                        data = 1;
                        break;

                    case 2:
                        data = 2;
                        break;

                    case 4:
                        data = 0;
                        break;
                }
            }
            // When the current index is reselected, OnChange is called directly so the panel still
            // refreshes. Otherwise the new index is given to the group, whose OnChange event is
            // wired to OnChange in OnInitComponents.
            if (this.menuGroup.SelectIndex == data)
            {
                this.OnChange();
            }
            else
            {
                this.menuGroup.SelectIndex = data;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Removes the two subscriptions added in OnShow, so a hidden window stops refreshing on
        /// incoming chat.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHAT_MSG, new NotificationManager.MsgCallback(this.GC_CHAT_MSG));
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_PRIVATE_NEW_MSG, new NotificationManager.MsgCallback(this.OnChangePrivateRemindFlag));
        }

        /// <summary>
        /// Runs once to bind widgets by child name and wire the handlers. The window starts in text
        /// mode, with the emoji panel, the private-tab background and the remind flag hidden.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            ChatManager.InitHtml();
            this.menuGroup = base.FindChildComponent<ToggleGroup>("MenuGroup", null);
            this.menuGroup.OnChange += new System.Action(this.OnChange);
            // Tab buttons are taken in hierarchy order and only the first three get labels, so the
            // menu needs at least three buttons. Index 3 in OnChange maps to the system scope.
            this.btns = this.menuGroup.GetComponentsInChildren<SimpleButton>();
            this.btns[0].Label = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.chatWindow, "world", new object[0]);
            this.btns[1].Label = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.chatWindow, "private", new object[0]);
            this.btns[2].Label = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.chatWindow, "faction", new object[0]);
            this.topContent = base.FindChild("TopContent", null);
            this.mInputChat = base.FindChildComponent<MyInput>("Input", null);
            this.mInputChat.defaultText = string.Empty;
            this.speakSprite = base.FindChildComponent<UISprite>("IconButton_Speak", null);
            this.voiceSprite = base.FindChildComponent<UISprite>("IconButton_Voice", null);
            this.deleteSprite = base.FindChildComponent<UISprite>("IconButton_Delete", null);
            this.faceSprite = base.FindChildComponent<UISprite>("IconButton_Face", null);
            this.sendMsgSprite = base.FindChildComponent<UISprite>("IconButton_SendMsg", null);
            // The content panels are built around existing child objects of this window.
            this.worldChatContent = new WorldChatContent(base.FindChild("Content_World", null));
            this.privateChatContent = new PrivateChatContent(base.FindChild("Content_Private", null));
            this.factionChatContent = new FactionChatContent(base.FindChild("Content_Faction", null));
            this.systemChatContent = new SystemChatContent(base.FindChild("Content_System", null));
            this.faceContent = new FaceContent(base.FindChild("Content_Face", null));
            this.faceContent.IsActive = false;
            this.worldSprite = base.FindChildComponent<UISprite>("IconButton_World", null);
            this.sendSprite = base.FindChildComponent<UISprite>("IconButton_Send", null);
            this.blankSprite = base.FindChildComponent<UISprite>("IconButton_Blank", null);
            this.backSprite = base.FindChildComponent<UISprite>("IconButton_Back", null);
            this.sendLabel = base.FindChildComponent<UILabel>("Label_Send", null);
            this.sendLabel.text = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.chatWindow, "sendBtn", new object[0]);
            // Starting in text mode shows the input field and the delete button and hides the
            // hold-to-talk button.
            this.SetVoiceState(false);
            this.isCanSend = true;
            this.bg4Sprite = base.FindChildComponent<UISprite>("Sprite_Bg4", null);
            this.privateRemindFlag = base.FindChildComponent<UISprite>("PrivateRemindFlag", null);
            this.privateRemindFlag.gameObject.SetActive(false);
            base.AddChildMouseClickEvent("IconButton_Close", new EventHandler<EventArgs>(this.OnClose));
            UIView.AddMouseClickEvent(this.voiceSprite.gameObject, new EventHandler<EventArgs>(this.OnVoice));
            UIView.AddMousePressEvent(this.speakSprite.gameObject, new EventHandler<EventArgs>(this.OnSpeak));
            UIView.AddMouseClickEvent(this.deleteSprite.gameObject, new EventHandler<EventArgs>(this.OnDelete));
            UIView.AddMouseClickEvent(this.faceSprite.gameObject, new EventHandler<EventArgs>(this.OnFace));
            UIView.AddMouseClickEvent(this.worldSprite.gameObject, new EventHandler<EventArgs>(this.OnSwicthInput));
            // This sprite only closes the emoji panel; messages are sent through sendMsgSprite and
            // OnSendMsg.
            UIView.AddMouseClickEvent(this.sendSprite.gameObject, new EventHandler<EventArgs>(this.OnFaceClick));
            UIView.AddMouseClickEvent(this.blankSprite.gameObject, new EventHandler<EventArgs>(this.OnBlank));
            UIView.AddMouseClickEvent(this.backSprite.gameObject, new EventHandler<EventArgs>(this.OnBack));
            UIView.AddMouseClickEvent(this.sendMsgSprite.gameObject, new EventHandler<EventArgs>(this.OnSendMsg));
            this.bg4Sprite.gameObject.SetActive(false);
        }

        /// <summary>
        /// Subscriptions are added on each show and removed in OnHide. SetPrivateRemindFlag then
        /// brings the remind flag in line with any messages that arrived while the window was
        /// hidden.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            NotificationManager.Instance.Subscribe(NotificationType.GC_CHAT_MSG, new NotificationManager.MsgCallback(this.GC_CHAT_MSG));
            NotificationManager.Instance.Subscribe(NotificationType.GC_PRIVATE_NEW_MSG, new NotificationManager.MsgCallback(this.OnChangePrivateRemindFlag));
            this.SetPrivateRemindFlag();
        }

        private void OnBack(object sender = null, EventArgs e = null)
        {
            this.mInputChat.BackSpace();
        }

        private void OnBlank(object sender, EventArgs e)
        {
            this.mInputChat.AudoInsert(" ");
        }

        /// <summary>
        /// Maps the tab index to a scope: 0 gives world 4, 1 private 1, 2 faction 2 and 3 system 8.
        /// An index outside 0 to 3 keeps the previous scope. The method then closes the emoji panel
        /// and shows only the matching content panel. It hides the top input area on the system tab
        /// and shows the extra background only on the private tab.
        /// </summary>
        private void OnChange()
        {
            switch (this.menuGroup.SelectIndex)
            {
                case 0:
                    this.mCurrentScope = 4;
                    break;

                case 1:
                    this.mCurrentScope = 1;
                    break;

                case 2:
                    this.mCurrentScope = 2;
                    break;

                case 3:
                    this.mCurrentScope = 8;
                    break;
            }
            this.SetFaceState(false);
            this.worldChatContent.IsActive = this.mCurrentScope == 4;
            this.privateChatContent.IsActive = this.mCurrentScope == 1;
            this.factionChatContent.IsActive = this.mCurrentScope == 2;
            this.systemChatContent.IsActive = this.mCurrentScope == 8;
            this.topContent.SetActive(this.mCurrentScope != 8);
            this.bg4Sprite.gameObject.SetActive(this.mCurrentScope == 1);
            // A null message skips the scope filter in GC_CHAT_MSG, so the newly shown panel is
            // filled right away.
            this.GC_CHAT_MSG(null);
        }

        /// <summary>
        /// Shows the private-tab remind dot while ChatManager still holds any unread private
        /// messages, whichever player the notification was about.
        /// </summary>
        private void OnChangePrivateRemindFlag(MessageObject msg)
        {
            if (ChatManager.Singleton.newPrivateMsgDict.Count > 0)
            {
                this.privateRemindFlag.gameObject.SetActive(true);
            }
            else
            {
                this.privateRemindFlag.gameObject.SetActive(false);
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void OnDelete(object sender, EventArgs e)
        {
            this.mInputChat.value = string.Empty;
        }

        /// <summary>
        /// Toggles the emoji panel. Opening it also leaves voice mode, so emoji input and voice
        /// input are not shown together.
        /// </summary>
        private void OnFace(object sender = null, EventArgs e = null)
        {
            bool isActive = !this.faceContent.IsActive;
            this.SetFaceState(isActive);
            if (isActive)
            {
                this.SetVoiceState(!isActive);
            }
        }

        private void OnFaceClick(object sender, EventArgs e)
        {
            this.faceContent.IsActive = false;
        }

        /// <summary>
        /// Hold-to-talk. A press starts recording only when FuncOpenManager passes check 43 and
        /// VoiceManager reports it can record; if recording is not possible, a microphone hint
        /// bubble is shown. Background music is muted while recording.
        /// </summary>
        private void OnSpeak(object sender, EventArgs e)
        {
            PressEvent evtData = e as PressEvent;
            if (evtData.isPress)
            {
                if (FuncOpenManager.Instance.CheckFun(43))
                {
                    if (VoiceManager.Instance.IsCanRecord)
                    {
                        AudioManager.Instance.SetBgVolume(0.0f);
                        VoiceManager.Instance.StartRecord(new Action<long, byte[], float>(this.RecordComplete), null);
                    }
                    else
                    {
                        BubbleManager.Instance.ShowBubble(Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.chatWindow, "inserThemicrophone", new object[0]));
                    }
                }
            }
            else
            {
                // Release always restores the music volume and stops the recorder, even when no
                // recording was started. RecordComplete is the callback that was passed to
                // StartRecord.
                AudioManager.Instance.SetBgVolume(1f);
                VoiceManager.Instance.StopRecord();
            }
        }

        /// <summary>
        /// Sends the typed text for the current scope, or runs a local client command when the text
        /// starts with !client.
        /// </summary>
        private void OnSendMsg(object sender, EventArgs e)
        {
            if (!this.isCanSend)
            {
                return;
            }
            // Markup symbols are stripped first, so text made only of markup counts as empty and
            // is not sent.
            string msg = NGUIText.StripSymbols(this.mInputChat.value);
            if (string.IsNullOrEmpty(msg))
            {
                return;
            }
            // Client commands need at least three space-separated parts. "!client log 1" gives cmd
            // log and arg 1 and turns logging on. "!client effect 1" clears IsPubLowDevice, and
            // any other arg sets it. "!client move 2.5" sets SceneHome.MOVE_DISTNACE to 2.5.
            // Shorter or unknown commands do nothing and leave the text in the input. No command
            // goes to the server or starts the cooldown.
            if (msg.StartsWith("!client"))
            {
                string[] split = msg.Split(new char[]{' '});
                if (split.Length > 2)
                {
                    string cmd = split[1];
                    string arg = (split.Length >= 3) ? split[2] : string.Empty;
                    switch (cmd)
                    {
                        case "log":
                            AppSetting.IsShowLog = arg == "1";
                            Debug.Log("AppSetting.IsShowLog:" + AppSetting.IsShowLog);
                            AppManager.Instance.InitLog();
                            AppManager.Instance.SetLog();
                            return;

                        case "effect":
                            AppManager.Instance.IsPubLowDevice = arg != "1";
                            return;

                        case "move":
                            SceneHome.MOVE_DISTNACE = float.Parse(arg);
                            Debug.Log("move:" + SceneHome.MOVE_DISTNACE);
                            return;
                    }
                }
            }
            else
            {
                string name = PlayerModelLocator.Singleton.character.name;
                long roleUUID = PlayerModelLocator.Singleton.character.roleUUID;
                string toName = string.Empty;
                long toId = 0L;
                int scope = this.mCurrentScope;
                // A private message needs a selected partner, and a faction message needs a guild
                // member state other than 0 or 2. When the check fails, a bubble is shown and
                // nothing is sent.
                switch (this.mCurrentScope)
                {
                    case 1:
                        if (this.privateChatContent.CurrentPrivatePlayer != null)
                        {
                            toName = this.privateChatContent.CurrentPrivatePlayer.name;
                            toId = this.privateChatContent.CurrentPrivatePlayer.roleUUID;
                        }
                        else
                        {
                            BubbleManager.Instance.ShowBubble(Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.chatWindow, "selectObject", new object[0]));
                            return;
                        }
                        break;

                    case 2:
                    {
                        int type = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_GUILD_MEMBER_STATE);
                        if ((type == 0) || (type == 2))
                        {
                            BubbleManager.Instance.ShowBubble(Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.chatWindow, "noHaveFaction", new object[0]));
                            return;
                        }
                        break;
                    }
                }
                // World-scope text is sent only when check 43 passes or the text starts with !,
                // and every other scope always sends. For example, "hello" on the world tab with
                // the check failing is dropped silently and stays in the input.
                if (((this.mCurrentScope != 4) || FuncOpenManager.Instance.CheckFun(43)) ? true : msg.StartsWith("!"))
                {
                    // Text messages carry an empty voice list, voice id 0 and length 0. A
                    // successful send clears the input and starts the cooldown from limitSeconds.
                    ChatCGMessage.CG_CHAT_MSG(false, msg, toName, toId, name, roleUUID, new List<byte>(), 0L, 0, scope);
                    this.mInputChat.value = string.Empty;
                    this.SendCountdown(this.limitSeconds);
                }
            }
        }

        /// <summary>
        /// Callback from StartRecord. It restores the music volume, stores the clip in ChatManager
        /// under its id, then sends it as a voice message with empty text. On the private tab with
        /// no partner selected, the clip goes to world scope 4 instead. The length is cut to whole
        /// seconds, so 2.7 becomes 2. Voice sends skip both the cooldown and the check-43 gate used
        /// for text.
        /// </summary>
        private void RecordComplete(long voiceId, byte[] voiceBytes, float voiceTime)
        {
            AudioManager.Instance.SetBgVolume(1f);
            string name = PlayerModelLocator.Singleton.character.name;
            long roleUUID = PlayerModelLocator.Singleton.character.roleUUID;
            List<byte> voice = new List<byte>(voiceBytes);
            string toName = string.Empty;
            long toId = 0L;
            int scope = this.mCurrentScope;
            if (this.mCurrentScope == 1)
            {
                if (this.privateChatContent.CurrentPrivatePlayer != null)
                {
                    toName = this.privateChatContent.CurrentPrivatePlayer.name;
                    toId = this.privateChatContent.CurrentPrivatePlayer.roleUUID;
                }
                else
                {
                    scope = 4;
                }
            }
            ChatManager.Singleton.AddVoiceMessage(voiceId, voice);
            ChatCGMessage.CG_CHAT_MSG(false, string.Empty, toName, toId, name, roleUUID, voice, voiceId, (int) voiceTime, scope);
        }

        /// <summary>
        /// Toggles the emoji panel through OnFace, then shows the input through MyInput.ShowInput.
        /// </summary>
        private void OnSwicthInput(object sender = null, EventArgs e = null)
        {
            this.OnFace(null, null);
            this.mInputChat.ShowInput();
        }

        /// <summary>
        /// Flips voice mode; entering it closes the emoji panel, as OnFace does the other way
        /// round.
        /// </summary>
        private void OnVoice(object sender = null, EventArgs e = null)
        {
            this.isVoice = !this.isVoice;
            this.SetVoiceState(this.isVoice);
            if (this.isVoice)
            {
                this.SetFaceState(!this.isVoice);
            }
        }

        private void SelectFace(string str)
        {
            this.mInputChat.AudoInsert(str);
        }

        /// <summary>
        /// Counts the send cooldown down once per second through GameUtils.DelayExcute. Starting at
        /// limitSeconds 3, it blocks sending and grays the button, then shows 3S, 2S and 1S a
        /// second apart. At 0 it re-enables sending and restores the button text. If ViewRoot is
        /// gone, the chain stops and sending is unlocked.
        /// </summary>
        private void SendCountdown(int countDown)
        {
            if (base.ViewRoot == null)
            {
                this.isCanSend = true;
            }
            else
            {
                if (countDown == 0)
                {
                    this.isCanSend = true;
                    this.sendLabel.text = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.chatWindow, "sendBtn", new object[0]);
                    StyleManager.Singleton.SetObjectGray(this.sendMsgSprite.gameObject, false);
                }
                else
                {
                    // Only the first step locks sending and grays the button; the later steps just
                    // update the label.
                    if (countDown == this.limitSeconds)
                    {
                        this.isCanSend = false;
                        StyleManager.Singleton.SetObjectGray(this.sendMsgSprite.gameObject, true);
                    }
                    this.sendLabel.text = string.Format("{0}S", countDown);
                    GameUtils.DelayExcute(1f, delegate {
                        countDown--;
                        this.SendCountdown(countDown);
                    });
                }
            }
        }

        /// <summary>
        /// Shows or hides the emoji panel. While the panel is open the face button shows the typing
        /// icon, and each opening reloads the panel with SelectFace as the pick callback.
        /// </summary>
        private void SetFaceState(bool isActive)
        {
            this.faceContent.IsActive = isActive;
            this.faceSprite.spriteName = isActive ? "btn_type" : "btn_face";
            if (isActive)
            {
                this.faceContent.SetData(new Action<string>(this.SelectFace));
            }
        }

        /// <summary>
        /// Brings the remind dot in line with ChatManager and re-announces each role that has
        /// unread private messages through GC_PRIVATE_NEW_MSG with a true flag.
        /// </summary>
        private void SetPrivateRemindFlag()
        {
            if (ChatManager.Singleton.newPrivateMsgDict.Count > 0)
            {
                this.privateRemindFlag.gameObject.SetActive(true);
                foreach (long roleUUID in ChatManager.Singleton.newPrivateMsgDict.Keys)
                {
                    NotificationManager.Instance.Notify(NotificationType.GC_PRIVATE_NEW_MSG, new object[] { roleUUID, true });
                }
            }
            else
            {
                this.privateRemindFlag.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Voice mode hides the text input and delete button and shows the hold-to-talk button. The
        /// voice button then shows the typing icon so the user can switch back.
        /// </summary>
        private void SetVoiceState(bool isVoice)
        {
            this.isVoice = isVoice;
            this.voiceSprite.spriteName = !isVoice ? "btn_speak" : "btn_type";
            this.mInputChat.gameObject.SetActive(!isVoice);
            this.deleteSprite.gameObject.SetActive(!isVoice);
            this.speakSprite.gameObject.SetActive(isVoice);
        }
    }
}
