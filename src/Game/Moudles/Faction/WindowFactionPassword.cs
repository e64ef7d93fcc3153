/*
 * Lets a faction change its password. The player enters the current password, the new one and a
 * confirmation. OnSure strips NGUI markup symbols from all three fields and checks that the new
 * password is non-empty and equals the confirmation. Only then does it send CG_MODIFY_GUILD_PASS
 * with the current and new values, clear the fields and hide. Cancel also clears the fields before
 * hiding. Submit handlers on each input are added in OnInitComponents and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionPassword : UIWindow
    {

        private UILabel titleLabel;
        private SimpleButton BtnSure;
        private SimpleButton BtnCancel;
        private UIInput prePasswordInput;
        private UIInput newPasswordInput;
        private UIInput resurePasswordInput;

        private UILabel tipLabel;
        private UILabel preLabel;
        private UILabel currentLabel;
        private UILabel resureLabel;
        private string prePasswordStr;
        private string newPasswordStr;
        private string resurePasswordStr;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLabel = FindChildComponent<UILabel>("titleLabel");
            // Fixed labels are set once at init. The input placeholders are set in OnShow.
            titleLabel.text = Lang.GetValue(MoudleName.faction, "FactionPassworld");
            BtnSure = FindChildComponent<SimpleButton>("Btn_sure");
            BtnCancel = FindChildComponent<SimpleButton>("Btn_cancel");
            BtnSure.Label = Lang.GetValue(MoudleName.common, "confirm");
            BtnCancel.Label = Lang.GetValue(MoudleName.common, "cancel");

            prePasswordInput = FindChildComponent<UIInput>("PrePassword");
            newPasswordInput = FindChildComponent<UIInput>("CurrentPassword");
            resurePasswordInput = FindChildComponent<UIInput>("ResurePassword");
            tipLabel = FindChildComponent<UILabel>("TipLabel");
            preLabel = FindChildComponent<UILabel>("PrePasswordTip");
            currentLabel = FindChildComponent<UILabel>("CurrentPasswordTip");
            resureLabel = FindChildComponent<UILabel>("ResurePasswordTip");


            AddChildMouseClickEvent("Close", OnClose);
            AddMouseClickEvent(BtnSure.gameObject, OnSure);
            AddMouseClickEvent(BtnCancel.gameObject, OnCancel);
            EventDelegate.Add(prePasswordInput.onSubmit, OnSubmitInputPrePassword);
            EventDelegate.Add(newPasswordInput.onSubmit, OnSubmitInputNewPassword);
            EventDelegate.Add(resurePasswordInput.onSubmit, OnSubmitInputResurePassword);


            tipLabel.text = Lang.GetValue(MoudleName.faction, "initPassWord");
            preLabel.text = Lang.GetValue(MoudleName.faction, "curPassWord");
            currentLabel.text = Lang.GetValue(MoudleName.faction, "newPassWord");
            resureLabel.text = Lang.GetValue(MoudleName.faction, "resurePassWord");
        }

        protected override void OnShow()
        {
            base.OnShow();

            prePasswordInput.defaultText = Lang.GetValue(MoudleName.faction, "inputCurPassWord");
            newPasswordInput.defaultText = Lang.GetValue(MoudleName.faction, "inputNewPassWord");
            // The confirmation field reuses the new-password placeholder text.
            resurePasswordInput.defaultText = Lang.GetValue(MoudleName.faction, "inputNewPassWord");
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            EventDelegate.Remove(prePasswordInput.onSubmit, OnSubmitInputPrePassword);
            EventDelegate.Remove(newPasswordInput.onSubmit, OnSubmitInputNewPassword);
            EventDelegate.Remove(resurePasswordInput.onSubmit, OnSubmitInputResurePassword);
        }

        /// <summary>
        /// Pressing submit in a field only stores its stripped text. No validation or request
        /// happens until OnSure, which reads the inputs again.
        /// </summary>
        private void OnSubmitInputPrePassword()
        {
            prePasswordStr = NGUIText.StripSymbols(prePasswordInput.value);

            if (string.IsNullOrEmpty(prePasswordStr))
            {
                return;
            }
        }

        private void OnSubmitInputNewPassword()
        {
            newPasswordStr = NGUIText.StripSymbols(newPasswordInput.value);

            if (string.IsNullOrEmpty(newPasswordStr))
            {
                return;
            }
        }

        private void OnSubmitInputResurePassword()
        {
            resurePasswordStr = NGUIText.StripSymbols(resurePasswordInput.value);

            if (string.IsNullOrEmpty(resurePasswordStr))
            {
                return;
            }
        }
        
        private void OnClose(object sender, System.EventArgs e)
        {
            Hide();
        }

        private void OnSure(object sender, System.EventArgs e)
        {
            // All three values are read again from the inputs here, so text stored by the submit
            // handlers is overwritten.
            prePasswordStr = NGUIText.StripSymbols(prePasswordInput.value);
            newPasswordStr = NGUIText.StripSymbols(newPasswordInput.value);
            resurePasswordStr = NGUIText.StripSymbols(resurePasswordInput.value);

            // An empty new password, including one that is empty only after stripping symbols,
            // shows a bubble and keeps the window open.
            if (string.IsNullOrEmpty(newPasswordStr))
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "passworldNull"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
                return;
            }

            // The check is an exact, case-sensitive string comparison of the stripped values.
            if (!newPasswordStr.Equals(resurePasswordStr))
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "inputNotSame"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
                return;
            }

            // Only the new and confirmation fields are checked here. The current password is sent
            // as it was entered.
            Assets.Scripts.Game.Message.Message.GuildCGMessage.CG_MODIFY_GUILD_PASS(prePasswordStr, newPasswordStr);

            // The fields are cleared before hiding, so the next time the window opens it shows the
            // placeholders.
            prePasswordInput.value = string.Empty;
            newPasswordInput.value = string.Empty;
            resurePasswordInput.value = string.Empty;

            Hide();
        }

        private void OnCancel(object sender, System.EventArgs e)
        {
            prePasswordInput.value = string.Empty;
            newPasswordInput.value = string.Empty;
            resurePasswordInput.value = string.Empty;

            Hide();
        }
    }
}
