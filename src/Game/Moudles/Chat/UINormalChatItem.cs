/*
 * Renders one chat message row and handles clicks on its avatar and voice icon. OnInitComponents
 * caches child widgets and subscribes to voice results; OnData is called per message to switch
 * between the system layout and the player layout, and it starts UpdateBg to size the bubble. A
 * voice click plays locally cached bytes, or asks the server and plays the reply when
 * GC_VOICE_RESULT delivers it. PlayVoice mutes background music and starts an icon animation, and
 * a delayed callback reverses both when playback should have ended. OnDestroy removes the
 * subscription that OnInitComponents added.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Audio;

namespace Assets.Scripts.Game.Moudles.Chat
{
    class UINormalChatItem:ListItem
    {
        /// <summary>
        /// maxWidth is both the HTML wrap width and the upper clamp in SetBgSize, so the bubble
        /// never grows wider than the wrapped text.
        /// </summary>
        const int maxWidth = 500;
        const int minWidth = 300;
        const int minHeight = 80;
        int itemWidth = 800;
        UnityEngine.GameObject normalRoot;
        Image iconImage;
        UISprite frameSprite;
        UISprite vipSprite;
        UIPlus infoLabel1;
        UIPlus infoLabel2;
        UISprite tipSprite;
        UISprite itemBgSprite;
        UnityEngine.GameObject leftAnchor;
        UnityEngine.GameObject rightAnchor;
        UnityEngine.GameObject imageObj;
        UnityEngine.GameObject contentObj;
        UnityEngine.GameObject voiceClickArea; //语音不容易点，点击区域扩大
        UISprite voiceSprite;
        UISpriteAnimation voiceAnimation;
        UISprite newSprite;
        UILabel voiceTimeLabel;
        Transform voiceRightTras;
        Transform voiceLeftTras;
        NGUIHTML outHtml;
        bool isVoiceMsg;            //是否是语音信息

        UnityEngine.GameObject systemRoot;
        SimpleLabel contentLabel;
        ChatMessageData msgData;

        public UINormalChatItem()
        {
            Load("Chat/UINormalChatItem");
        }

        protected override void OnInitComponents()
        {
            normalRoot = FindChild("Normal");
            systemRoot = FindChild("System");

            infoLabel1 = this.FindChildComponent<UIPlus>("Label_Info1");
            infoLabel2 = this.FindChildComponent<UIPlus>("Label_Info2");
            iconImage = this.FindChildComponent<Image>("Image_Icon");
            frameSprite = this.FindChildComponent<UISprite>("Sprite_Frame");
            vipSprite = this.FindChildComponent<UISprite>("Sprite_Vip");
            tipSprite = this.FindChildComponent<UISprite>("Sprite_TipBg");
            itemBgSprite = this.FindChildComponent<UISprite>("Sprite_ItemBg");
            leftAnchor = FindChild("LeftAnchor");
            rightAnchor = FindChild("RightAnchor");
            imageObj = FindChild("ImageObj");
            contentObj = FindChild("ContentObj");
            voiceSprite = this.FindChildComponent<UISprite>("IconButton_Voice");
            voiceAnimation = this.FindChildComponent<UISpriteAnimation>("IconButton_Voice");
            // The speaking animation stays off until PlayVoice starts it, so an idle voice icon
            // does not animate.
            voiceAnimation.enabled = false;
            voiceClickArea = FindChild("VoiceClickArea");
            newSprite = this.FindChildComponent<UISprite>("Sprite_NewVoice");
            voiceTimeLabel = this.FindChildComponent<UILabel>("Label_VoiceTime");
            voiceRightTras = FindChild("VoiceTimeRight").transform;
            voiceLeftTras = FindChild("VoiceTimeLeft").transform;
            outHtml = this.FindChildComponent<NGUIHTML>("Html");
            outHtml.enabled = true;
            // Wrap lines at the same width that SetBgSize clamps to, so the measured bounds stay
            // within the bubble's limit.
            outHtml.maxLineWidth = maxWidth;
            contentLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Content");

            UIView.AddMouseClickEvent(iconImage.gameObject, OnPlayerInfo);

            UIView.AddMouseClickEvent(voiceClickArea, OnReadVoice);
            // Every item subscribes to the same notification, so GC_VOICE_RESULT has to drop
            // results whose voice id belongs to another message.
            NotificationManager.Instance.Subscribe(NotificationType.GC_VOICE_RESULT, GC_VOICE_RESULT);
        }

        /// <summary>
        /// Write-only width that also stretches the row background sprite right away.
        /// </summary>
        public int ItemWidth
        {
            set
            {
                itemWidth = value;
                itemBgSprite.width = itemWidth;
            }
        }

        protected override void OnData()
        {
            base.OnData();
            // msgData is cast with "as", so Data that is not a ChatMessageData leaves it null, and
            // the next line would then throw.
            this.msgData = this.Data as ChatMessageData;

            // Scope values 8 and 16 select the single-text system layout, and the whole player
            // layout is hidden.
            bool isSystemMsg = msgData.Scope == 8 || msgData.Scope == 16;//系统消息或世界系統消息
            normalRoot.SetActive(!isSystemMsg);
            systemRoot.SetActive(isSystemMsg);

            if (isSystemMsg)
            {
                contentLabel.Title = Lang.GetValue(MoudleName.chatWindow, "systemChannel");
                contentLabel.Content = msgData.Content;
            }
            else
            {
                //设置头像  
                iconImage.Source = ResourcePath.GetCharHead(msgData.FromRoleIcon.ToString());

                TemplateBase template = HeroManager.Singleton.GetHeroTemplate(msgData.FromRoleTemplateId);
                // Star defaults to 1 when no hero template is found, so the name colour still gets
                // a value, but the frame sprite keeps whatever it showed before.
                int star = 1;
                if (template != null)
                {
                    star = ((HeroTemplate)template).Star;
                    frameSprite.spriteName = ColorType.GetFrameByStar(star);
                }

                // Ownership is decided by comparing the sender's name with the local character's
                // name, not by uuid.
                bool isMe = string.Equals(msgData.FromRoleName, PlayerModelLocator.Singleton.character.name);
                if (isMe)
                {
                    // Items are reused for different messages, so both branches set every parent,
                    // position, pivot, flip and label. Skipping one would leave the previous
                    // message's mirrored layout in place.
                    imageObj.transform.parent = rightAnchor.transform;
                    contentObj.transform.parent = rightAnchor.transform;

                    imageObj.transform.localPosition = new UnityEngine.Vector3(360, 0, 0);
                    contentObj.transform.localPosition = new UnityEngine.Vector3(115, -10, 0);

                    tipSprite.pivot = UIWidget.Pivot.TopRight;
                    tipSprite.transform.localPosition = new UnityEngine.Vector3(188, 58, 0);
                    tipSprite.spriteName = "bg_chat_me";
                    infoLabel1.Text = msgData.Time;  //时间      
                    infoLabel2.Text = msgData.FromRoleName; //玩家名字
                    infoLabel1.Color = CSS.Styles.STYLE_YELLOW_TEXT2_Label;
                    infoLabel2.Color = ColorType.GetColorByStar(star);

                    outHtml.transform.localPosition = new UnityEngine.Vector3(-30, 2, 0);
                    voiceSprite.pivot = UIWidget.Pivot.Right;
                    voiceSprite.transform.localPosition = new UnityEngine.Vector3(150, -3, 0);
                    voiceSprite.flip = UIBasicSprite.Flip.Horizontally;
                    // For the local player the bubble sits on the right, so the voice time and the
                    // new-voice badge move to the left-side holder, and the other branch mirrors
                    // this.
                    newSprite.transform.parent = voiceLeftTras;
                    voiceTimeLabel.transform.parent = voiceLeftTras;
                    newSprite.transform.localPosition = new UnityEngine.Vector3(-64, 0, 0);
                    voiceTimeLabel.transform.localPosition = new UnityEngine.Vector3(-20, 0, 0);
                    voiceClickArea.transform.localPosition = new UnityEngine.Vector3(99, 21, 0);
                }
                else
                {
                    imageObj.transform.parent = leftAnchor.transform;
                    contentObj.transform.parent = leftAnchor.transform;

                    imageObj.transform.localPosition = new UnityEngine.Vector3(-360, 0, 0);
                    contentObj.transform.localPosition = new UnityEngine.Vector3(-135, -10, 0);

                    tipSprite.pivot = UIWidget.Pivot.TopLeft;
                    tipSprite.transform.localPosition = new UnityEngine.Vector3(-168, 58, 0);
                    tipSprite.spriteName = "bg_chat_other";
                    infoLabel1.Text = msgData.FromRoleName; //玩家名字
                    infoLabel2.Text = msgData.Time;  //时间                   
                    infoLabel1.Color = ColorType.GetColorByStar(star);
                    infoLabel2.Color = CSS.Styles.STYLE_YELLOW_TEXT2_Label;

                    outHtml.transform.localPosition = new UnityEngine.Vector3(0, 2, 0);
                    voiceSprite.pivot = UIWidget.Pivot.Left;
                    voiceSprite.transform.localPosition = new UnityEngine.Vector3(-126, -3, 0);
                    voiceSprite.flip = UIBasicSprite.Flip.Nothing;
                    newSprite.transform.parent = voiceRightTras;
                    voiceTimeLabel.transform.parent = voiceRightTras;
                    newSprite.transform.localPosition = new UnityEngine.Vector3(50, 0, 0);
                    voiceTimeLabel.transform.localPosition = new UnityEngine.Vector3(6, -5, 0);
                    voiceClickArea.transform.localPosition = new UnityEngine.Vector3(-75, 14, 0);
                }
        
                vipSprite.gameObject.SetActive(msgData.FromRoleVIP > 0);

                // A positive VoiceUUID marks a voice message. Its text is then cleared so the HTML
                // does not add to the bubble size.
                isVoiceMsg = msgData.VoiceUUID > 0;
                voiceSprite.gameObject.SetActive(isVoiceMsg);
                voiceClickArea.SetActive(isVoiceMsg);

                // The badge shows only for voice messages that have not been read yet.
                bool isShowNewSprite = isVoiceMsg && !msgData.IsRead; //新语音
                newSprite.gameObject.SetActive(isShowNewSprite);

                if(isVoiceMsg)
                {
                    voiceTimeLabel.text = msgData.VoiceSeconds + "\"";
                    outHtml.html = string.Empty;
                }
                else
                {
                    //替换img，先计算再替换，不然影响其他地方的img显示
                    string str = ChatUtil.ConvertImage(msgData.Content, true, 40, 40);
                    //处理表情、web链接和物品链接
                    string outStr = ChatUtil.FormatMessageHtml(str, msgData.FromRoleName, msgData.FromRoleUuid, msgData.ToRoleName, msgData.ToRoleUuid, msgData.Scope, fontSize:24, isTitle: false);
                    voiceTimeLabel.text = string.Empty;
                    outHtml.html = outStr;
                }
            }

            // Sizing runs for system messages as well, although it only measures the player-layout
            // HTML.
            StartCoroutine(UpdateBg());
        }

        /// <summary>
        /// SetBgSize runs once immediately and again after two end-of-frame waits. The second pass
        /// measures the HTML bounds after the newly assigned content has had frames to lay out.
        /// </summary>
        IEnumerator<WaitForEndOfFrame> UpdateBg()
        {
            SetBgSize();

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            SetBgSize();
        }

        /// <summary>
        /// The bubble height is the HTML height plus 70, with a minimum of 80. The width is clamped
        /// to 300..500, and the sprite width is that value plus 70. For example, bounds of 120x30
        /// give h=100, w=300 and a sprite width of 370, while a width of 640 clamps to 500, giving
        /// 570.
        /// </summary>
        private void SetBgSize()
        {
            var bound = NGUIMath.CalculateRelativeWidgetBounds(outHtml.transform, true);
            int h = (int)bound.size.y + 70;
            int w = (int)bound.size.x;

            if (h < minHeight)
            {
                h = minHeight;
            }
            if (w < minWidth)
            {
                w = minWidth;
            }
            if (w > maxWidth)
            {
                w = maxWidth;
            }
            tipSprite.height = h;
            tipSprite.width = w + 70;
        }

        void OnPlayerInfo(object sender, EventArgs e)
        {
            // A sender uuid of 0 has no player to show, so the click does nothing.
            if (msgData.FromRoleUuid == 0)
            {
                return;
            }
            WindowManager.ToggleView(WindowType.WINDOW_PLAYER_INFO, msgData.FromRoleUuid);
        }

        /// <summary>
        /// Voice bytes are first looked up in the local VoiceManager store by VoiceUUID. On a miss
        /// a server request is sent, and playback happens later in GC_VOICE_RESULT.
        /// </summary>
        void OnReadVoice(object sender, EventArgs e)
        {
            if (!isVoiceMsg)
            {
                return;
            }
            byte[] bytes = VoiceManager.Instance.ReadVoice(msgData.VoiceUUID);
            if (bytes != null)     //本地有
            {
                PlayVoice(bytes);
            }
            else
            {
                ChatCGMessage.CG_REQ_VOICE_MSG(msgData.VoiceUUID);
            }
        }

        void GC_VOICE_RESULT(MessageObject eb)
        {
            // The payload is read as an object array holding the voice id as a long at index 0 and
            // the audio as a List<byte> at index 1. Any other shape throws on the casts.
            object[] array = (object[])eb.MsgValue;
            long voiceUuid = (long)array[0];
            // Messages for other items, or arrivals before any data is bound, are ignored.
            if (msgData == null || voiceUuid != msgData.VoiceUUID)
            {
                return;
            }

            List<byte> bytes = (List<byte>)array[1];

            byte[] voiceBytes = bytes.ToArray();
            // Saving the bytes lets a later click on the same message play them without another
            // server request.
            VoiceManager.Instance.SaveVoice(msgData.VoiceUUID, voiceBytes);
            PlayVoice(voiceBytes);

            // The badge is shown while the fetched clip plays, and the delayed callback from
            // PlayVoice hides it again when playback ends.
            newSprite.gameObject.SetActive(true);

            // The read state is stored in ChatManager by scope and voice id, so a re-bound item
            // gets IsRead and hides the badge.
            ChatManager.Singleton.SetVoiceReadState(msgData.Scope, msgData.VoiceUUID);
        }

        void PlayVoice(byte[] bytes)
        {
            // Background music is silenced for the duration of the clip and restored by the
            // callback below.
            AudioManager.Instance.SetBgVolume(0);
         
            // The returned time is used as the clip length for scheduling the end-of-playback
            // callback.
            float time = VoiceManager.Instance.PlayVoice(bytes);
            
            voiceAnimation.enabled = true;
            voiceAnimation.Play();

            Action callback = () =>
            {
                // Volume is restored only if no voice is still playing, so a clip started from
                // another row keeps the music muted.
                if (!VoiceManager.Instance.IsPlaying())
                {
                    AudioManager.Instance.SetBgVolume(1);
                }
                
                newSprite.gameObject.SetActive(false);
                voiceAnimation.enabled = false;
                // Disabling the animation leaves whatever frame it stopped on, so the idle sprite
                // is set explicitly and resized to its pixel size.
                voiceSprite.spriteName = "spreak_3";
                voiceSprite.MakePixelPerfect();
            };

            // The extra 0.1 seconds delays the reset slightly past the reported clip length.
            StartCoroutine(DelayedCallback(time + 0.1f, callback));
        }

        IEnumerator<WaitForSeconds> DelayedCallback(float time, Action callback)
        {
            yield return new WaitForSeconds(time);
            callback();
        }

        //析构方法
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // This pairs with the Subscribe in OnInitComponents, so a destroyed item stops
            // receiving voice results.
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_VOICE_RESULT, GC_VOICE_RESULT);
        }
    }
}
