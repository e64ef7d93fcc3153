/*
 * A password prompt with two modes chosen by Data. With no Data it asks to dissolve the guild and
 * sends the password straight away. With a GuildMemberData it first asks the server to check the
 * password, and on a good reply it asks for confirmation and sends a leader transfer to that
 * member. The password notification is subscribed at init and removed in OnDestroy, and the typed
 * password is kept in inputString between sending the check and receiving the reply.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionDissolve : UIWindow
    {
        private UILabel titleLabel;
        private UILabel tipLabel;

        private SimpleButton sureButton;
        private SimpleButton cancelButton;

        private UIInput inputPassword;

        /// <summary>
        /// Holds the stripped password. It outlives the clearing of the input field, so the
        /// transfer request can reuse it after the check reply arrives.
        /// </summary>
        private string inputString;
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("TitleLabel");

            sureButton = FindChildComponent<SimpleButton>("Btn_sure");
            sureButton.Label = Lang.GetValue(MoudleName.common, "confirm");

            cancelButton = FindChildComponent<SimpleButton>("Btn_cancel");
            cancelButton.Label = Lang.GetValue(MoudleName.common, "cancel");

            tipLabel = FindChildComponent<UILabel>("TipLabel");
            inputPassword = FindChildComponent<UIInput>("Input");

            EventDelegate.Add(inputPassword.onSubmit, OnSubmitInput);


            AddChildMouseClickEvent("Close", OnClose);
            AddChildMouseClickEvent("InputClear", OnInputClear);
            AddMouseClickEvent(sureButton.gameObject, OnSure);
            AddMouseClickEvent(cancelButton.gameObject, OnCancel);

            NotificationManager.Instance.Subscribe("GC_GUILD_PASSWORD_CHECK", GC_GUILD_PASSWORD_CHECK);
        }

        private void GC_GUILD_PASSWORD_CHECK(MessageObject msgObj)
        {
            var param = (object[])msgObj.MsgValue;
            // The reply carries [0] a pass flag and [1] a message shown when the check fails.
            bool result = (bool)param[0];
            string msg = (string)param[1];

            if (result)
            {
                var data = Data as Message.Data.GuildMemberData;

                var content = Lang.GetValue(MoudleName.faction, "leaderResure", data.name);

                // The transfer is sent only if the user confirms. The window hides at once without
                // waiting for that choice.
                TipManager.Instance.Alert(-1, content, true, (isOk) => {
                    if (isOk)
                    {
                        GuildCGMessage.CG_GUILD_TRANSFER_LEADER(inputString, data.roleUUID);
                    }
                });

                Hide();
            }
            else
            {
                TipManager.Instance.Bubble(msg, null);
            }

        }

        protected override void OnShow()
        {
            base.OnShow();
            // The title depends on the mode: the dissolve title without Data, and a generic tip
            // title in transfer mode.
            if(Data == null)
            {
                titleLabel.text = Lang.GetValue(MoudleName.faction, "dissolveTitle");
            }
            else
            {
                titleLabel.text = Lang.GetValue(MoudleName.common, "tipTitle");
            }
            tipLabel.text = Lang.GetValue(MoudleName.faction, "passworld");
            inputPassword.defaultText = Lang.GetValue(MoudleName.faction, "passworld");
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            EventDelegate.Remove(inputPassword.onSubmit, OnSubmitInput);

            NotificationManager.Instance.UnSubscribe("GC_GUILD_PASSWORD_CHECK", GC_GUILD_PASSWORD_CHECK);
        }

        private void OnSubmitInput()
        {
            // StripSymbols removes NGUI markup symbols, so colour codes typed into the field do
            // not become part of the password.
            inputString = NGUIText.StripSymbols(inputPassword.value);
            if (string.IsNullOrEmpty(inputString))
            {
                return;
            }
        }

        private void OnSure(object sender, System.EventArgs e)
        {
            //解散
            inputString = NGUIText.StripSymbols(inputPassword.value);
            // An empty value after stripping shows a bubble and sends nothing; the field is not
            // cleared.
            if (string.IsNullOrEmpty(inputString))
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "passworldNull"), null);
                return;
            }

            //发送解散请求
            if (Data == null)
            {
                GuildCGMessage.CG_GUILD_DISSOLVE(inputString);
                Hide();
            }
            else
            { 
                //发送check请求
                GuildCGMessage.CG_GUILD_PASSWORD_CHECK(inputString);
            }

            // Clearing the field here does not affect the pending check, since inputString already
            // holds the value.
            inputPassword.value = string.Empty;
        }

        private void OnCancel(object sender, System.EventArgs e)
        {
            inputPassword.value = string.Empty;
            Hide();
        }

        private void OnInputClear(object sender, System.EventArgs e)
        {
            inputPassword.value = string.Empty;
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            inputPassword.value = string.Empty;
            Hide();
        }
    }
}
