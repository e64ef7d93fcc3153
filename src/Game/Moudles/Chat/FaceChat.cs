/*
 * Runs the chat panel's two hold-to-talk voice buttons, one for the faction channel and one for
 * the world channel. A press checks that the player may use that channel and that recording is
 * possible. It then stores the scope in mCurrentScope, shows the voice overlay and starts
 * VoiceManager recording, with RecordUpdate as the progress callback and RecordComplete as the
 * finish callback. Releasing the button stops recording, restores background music and hides the
 * overlay. When a clip finishes, RecordComplete caches it in ChatManager and sends it as a chat
 * message tagged with the scope chosen at press time.
 */
namespace Assets.Scripts.Game.Moudles.Chat
{
    using Assets.Scripts.Core.Audio;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.UI.Event;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class FaceChat : BaseChatContent
    {
        private UISprite worldSprite;
        private UISprite factionSprite;
        private GameObject voiceObj;
        /// <summary>
        /// Scope set by the last press: 2 for faction, 4 for world. RecordComplete reads it later,
        /// so the message goes to whichever channel's button started the recording.
        /// </summary>
        private int mCurrentScope;
        private UISlider voiceProgress;
        private UISprite voiceSprite;

        public FaceChat()
        {
            Load("Chat/Face_Chat", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.maxLine = 5;
            this.worldSprite = base.FindChildComponent<UISprite>("IconButton_WorldVoice");
            this.factionSprite = base.FindChildComponent<UISprite>("IconButton_FactionVoice");
            this.voiceObj = base.FindChild("VoiceObj", null);
            this.voiceSprite = base.FindChildComponent<UISprite>("Sprite_Voice");
            this.voiceProgress = base.FindChildComponent<UISlider>("VoiceProgressBar");
            // The overlay starts hidden and is shown only while a recording runs.
            this.voiceObj.SetActive(false);
            AddMousePressEvent(this.worldSprite.gameObject, new EventHandler<EventArgs>(this.OnWorld));
            AddMousePressEvent(this.factionSprite.gameObject, new EventHandler<EventArgs>(this.OnFaction));
            ChatManager.Singleton.Load();
        }

        private void OnFaction(object sender, EventArgs e)
        {
            Assets.Scripts.Game.UI.Event.PressEvent event2 = e as Assets.Scripts.Game.UI.Event.PressEvent;
            if (event2.isPress)
            {
                int property = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_GUILD_MEMBER_STATE);
                // Guild member states 0 and 2 count as having no faction, so the player gets a
                // bubble instead of a recording.
                if ((property == 0) || (property == 2))
                {
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.chatWindow, "noHaveFaction", new object[0]));
                }
                else if (VoiceManager.Instance.IsCanRecord)
                {
                    this.mCurrentScope = 2;
                    this.voiceObj.SetActive(true);
                    this.voiceSprite.spriteName = "btn_chat2";
                    // Progress starts full; RecordUpdate then overwrites it with each value the
                    // recorder reports.
                    this.voiceProgress.value = 1f;
                    VoiceManager.Instance.StartRecord(new Action<long, byte[], float>(this.RecordComplete), new Action<float>(this.RecordUpdate));
                    // Background music is muted while recording. It is set back to 1 on release
                    // and again in RecordComplete.
                    AudioManager.Instance.SetBgVolume(0f);
                }
                else
                {
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.chatWindow, "inserThemicrophone", new object[0]));
                }
            }
            else
            {
                VoiceManager.Instance.StopRecord();
                AudioManager.Instance.SetBgVolume(1f);
                this.voiceObj.SetActive(false);
            }
        }

        private void OnWorld(object sender, EventArgs e)
        {
            Assets.Scripts.Game.UI.Event.PressEvent event2 = e as Assets.Scripts.Game.UI.Event.PressEvent;
            if (event2.isPress)
            {
                // If this function check fails, the press does nothing at all: no bubble and no
                // recording.
                if (Assets.Scripts.Game.Manager.FuncOpenManager.Instance.CheckFun(0x2b))
                {
                    if (VoiceManager.Instance.IsCanRecord)
                    {
                        this.mCurrentScope = 4;
                        this.voiceObj.SetActive(true);
                        this.voiceSprite.spriteName = "btn_chat1";
                        this.voiceProgress.value = 1f;
                        VoiceManager.Instance.StartRecord(new Action<long, byte[], float>(this.RecordComplete), new Action<float>(this.RecordUpdate));
                        AudioManager.Instance.SetBgVolume(0f);
                    }
                    else
                    {
                        BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.chatWindow, "inserThemicrophone", new object[0]));
                    }
                }
            }
            else
            {
                VoiceManager.Instance.StopRecord();
                AudioManager.Instance.SetBgVolume(1f);
                this.voiceObj.SetActive(false);
            }
        }

        private void RecordComplete(long voiceId, byte[] voiceBytes, float voiceTime)
        {
            AudioManager.Instance.SetBgVolume(1f);
            this.voiceObj.SetActive(false);
            string name = PlayerModelLocator.Singleton.character.name;
            long roleUUID = PlayerModelLocator.Singleton.character.roleUUID;
            // The byte array is copied into a List because both the ChatManager cache and the
            // outgoing message take List<byte>.
            List<byte> voice = new List<byte>(voiceBytes);
            ChatManager.Singleton.AddVoiceMessage(voiceId, voice);
            // Sent with empty text and no target role. The duration is truncated to whole seconds,
            // so 3.8 becomes 3.
            ChatCGMessage.CG_CHAT_MSG(false, string.Empty, string.Empty, 0L, name, roleUUID, voice, voiceId, (int) voiceTime, this.mCurrentScope);
        }

        private void RecordUpdate(float p)
        {
            this.voiceProgress.value = p;
        }
    }
}
