/*
 * One edit window serves both the guild announcement and the guild manifesto, chosen by an int
 * passed as Data when shown. OnShow sets the title, hint text and character limit for the mode: 20
 * characters for the manifesto and 30 for the announcement. OnSure strips symbols from the input
 * and sends CG_MODIFY_GUILD_MESSAGE with kind 1 for the announcement or 2 for the manifesto.
 * Confirm, cancel and close all clear the input before hiding.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction {
    public class WindowFactionAnnounce : UIWindow {
        private UILabel titleLabel;//标题
        private UILabel tipLabel;//提示
        private SimpleButton sureButton;//确定按钮
        private SimpleButton cancelButton;//取消按钮
        private UIInput inputAnnounce; //输入公告

        /// <summary>
        /// This field keeps the last mode, so a show with null Data reuses the previous mode.
        /// Before any mode is set, it holds the enum's default value.
        /// </summary>
        private FactionWindowType windowType;//窗口类型
        private string inputString; //输入公告字符串
        /// <summary>
        /// This field holds the last manifesto sent from this window instance and is used to
        /// prefill the input the next time manifesto mode opens; announcement mode does not
        /// prefill.
        /// </summary>
        private string manifestoStr;//宗旨字符串

        public WindowFactionAnnounce() {
        }

        protected override void OnInitComponents() {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("TitleLabel");
            sureButton = FindChildComponent<SimpleButton>("Btn_sure");
            sureButton.Label = Lang.GetValue(MoudleName.common, "confirm");
            cancelButton = FindChildComponent<SimpleButton>("Btn_cancel");
            cancelButton.Label = Lang.GetValue(MoudleName.common, "cancel");
            tipLabel = FindChildComponent<UILabel>("TipLabel");
            inputAnnounce = FindChildComponent<UIInput>("Input");
            EventDelegate.Add(inputAnnounce.onSubmit, OnSubmitInput);

            AddChildMouseClickEvent("Close", OnClose);
            AddMouseClickEvent(sureButton.gameObject, OnSure);
            AddMouseClickEvent(cancelButton.gameObject, OnCancel);
        }

        protected override void OnShow() {
            base.OnShow();
            if (Data != null)
                windowType = (FactionWindowType)(int)Data;
            if (windowType == FactionWindowType.manifesto) {
                titleLabel.text = Lang.GetValue(MoudleName.faction, "manifesto");
                tipLabel.text = Lang.GetValue(MoudleName.faction, "inputCharactorLimit", 20);
                inputAnnounce.characterLimit = 20;
                inputAnnounce.defaultText = Lang.GetValue(MoudleName.faction, "manifestoTip");
                if (!string.IsNullOrEmpty(manifestoStr)) {
                    inputAnnounce.value = manifestoStr;
                }
            }
            else if (windowType == FactionWindowType.announce) {
                titleLabel.text = Lang.GetValue(MoudleName.faction, "announce");
                tipLabel.text = Lang.GetValue(MoudleName.faction, "inputCharactorLimit", 30);
                inputAnnounce.characterLimit = 30;
                inputAnnounce.defaultText = Lang.GetValue(MoudleName.faction, "announceTip");
            }
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            EventDelegate.Remove(inputAnnounce.onSubmit, OnSubmitInput);
        }

        /// <summary>
        /// On submit, this only stores the stripped text in inputString; nothing is sent until
        /// OnSure runs.
        /// </summary>
        private void OnSubmitInput() {
            inputString = NGUIText.StripSymbols(inputAnnounce.value);
            if (string.IsNullOrEmpty(inputString))
                return;
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void OnSure(object sender, EventArgs e) {
            // NGUIText.StripSymbols removes NGUI markup symbols from the text before it is stored
            // or sent.
            inputString = NGUIText.StripSymbols(inputAnnounce.value);
            if (windowType == FactionWindowType.announce) {
                // The announcement is written into the guild model at once, before any server
                // reply. The manifesto is only kept locally in manifestoStr.
                GuildModelLocator.Singleton.Announcement = inputString;
                GuildCGMessage.CG_MODIFY_GUILD_MESSAGE(1, inputString);
            }
            else if (windowType == FactionWindowType.manifesto) {
                GuildCGMessage.CG_MODIFY_GUILD_MESSAGE(2, inputString);
                manifestoStr = inputString;
            }
            // The input is cleared so the next show starts empty, apart from the manifesto
            // prefill.
            inputAnnounce.value = string.Empty;
            Hide();
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void OnCancel(object sender, EventArgs e) {
            inputAnnounce.value = string.Empty;
            Hide();
        }

        private void OnClose(object sender, EventArgs e) {
            inputAnnounce.value = string.Empty;
            Hide();
        }
    }
}
