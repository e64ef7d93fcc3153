/*
 * A dialog that submits the text the player types as a new player gift exchange. OnClickOk rejects
 * empty input with a bubble tip. Otherwise it opens a confirmation alert and hides itself, and the
 * request carrying the input text is sent only if the alert is confirmed. The close, cancel and
 * clear buttons act only on this dialog.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Activitys
{
    internal class WindowWriteID : UIWindow
    {
        private UILabel titleLabel;
        private UIInput input;
        private SimpleButton okBtn;
        private SimpleButton cancelBtn;

        public WindowWriteID()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.titleLabel = this.FindChildComponent<UILabel>("Label_Title");
            this.titleLabel.text = Lang.GetValue(MoudleName.activity, "newPersonName3");
            this.input = this.FindChildComponent<UIInput>("Input");
            this.input.defaultText = Lang.GetValue(MoudleName.activity, "newPersonTip3");
            this.okBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Ok");
            this.cancelBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Cancel");
            this.okBtn.Label = Lang.GetValue(MoudleName.common, "confirm");
            this.cancelBtn.Label = Lang.GetValue(MoudleName.common, "cancel");

            this.AddChildMouseClickEvent("IconButton_Close", this.OnClose);
            UIView.AddMouseClickEvent(this.okBtn.gameObject, this.OnClickOk);
            UIView.AddMouseClickEvent(this.cancelBtn.gameObject, this.OnClose);
            this.AddChildMouseClickEvent("IconButton_InputClose", this.OnDeleteInput);
        }

        private void OnClickOk(object sender, EventArgs e)
        {
            // Comparing with string.Empty catches only a value with no characters, so whitespace
            // alone goes on to the confirmation.
            if(input.value.Equals(string.Empty))
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.activity, "newPersonTip3"), null, CSS.Styles.STYLE_GREEN_TIP_Label, null);
            }
            else
            {
                TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.activity, "newPersonTip2"), ResourcePath.GetCharHalfBody("npc6"), true, delegate(bool isOk)
                {
                    if (isOk)
                    {
                    // The callback reads input.value when the alert is confirmed, not when it was
                    // opened.
                    EngageCGMessage.CG_EXCHANGE_NEWGIFT(input.value);
                    }
                }, Lang.GetValue(MoudleName.common, "confirm"), Lang.GetValue(MoudleName.common, "cancel"));
                // Hide runs as soon as the alert opens, without waiting for the player's answer.
                this.Hide();
                
            }           
        }

        private void OnDeleteInput(object sender, EventArgs e)
        {
            // Clearing the input leaves the dialog open.
            input.value = string.Empty;
        }
        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }
    }
}
