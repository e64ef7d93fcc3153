/*
 * A dialog for renaming the guild. OnShow fills the texts and the rename cost from the guild
 * template. OnSure strips symbols from the typed name and rejects an empty result with a bubble.
 * Otherwise it writes the name into GuildModelLocator and sends CG_MODIFY_GUILD_NAME. Every
 * closing path empties the input, so the next show starts blank.
 */
using UnityEngine;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowCorrectFactionName : UIWindow
    {
        private UILabel titleLabel;
        private UILabel tipLabel;
        private SimpleButton sureButton;
        private SimpleButton cancelButton;
        private UIInput inputName;
        private SimpleLabel costTipLabel;
        /// <summary>
        /// Last stripped input value, refreshed on submit and on confirm.
        /// </summary>
        private string inputString;

        public WindowCorrectFactionName()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLabel = this.FindChildComponent<UILabel>("TitleLabel");
            sureButton = this.FindChildComponent<SimpleButton>("Btn_sure");
            sureButton.Label = Lang.GetValue(MoudleName.common, "confirm");

            cancelButton = this.FindChildComponent<SimpleButton>("Btn_cancel");
            cancelButton.Label =  Lang.GetValue(MoudleName.common, "cancel");

            tipLabel = this.FindChildComponent<UILabel>("TipLabel");
            inputName = this.FindChildComponent<UIInput>("Input");
            costTipLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_CostTip");

            // Pressing submit in the field only stores the stripped value; it sends nothing.
            EventDelegate.Add(this.inputName.onSubmit, new EventDelegate.Callback(this.OnSubmitInput));
            AddChildMouseClickEvent("Close", this.OnClose);
            AddChildMouseClickEvent("InputClear", this.OnInputClear);
            AddMouseClickEvent(this.sureButton.gameObject, this.OnSure);
            AddMouseClickEvent(this.cancelButton.gameObject, this.OnCancel);
        }

        protected override void OnShow()
        {
            base.OnShow();
            titleLabel.text = Lang.GetValue(MoudleName.faction, "correctName");
            tipLabel.text = Lang.GetValue(MoudleName.faction, "inputNewName");
            inputName.defaultText = Lang.GetValue(MoudleName.faction, "inputNewName");
            costTipLabel.Title = Lang.GetValue(MoudleName.common, "costMoney");
            costTipLabel.IconName = MoneyType.GetMoneySpriteName((int)RewardConstent.CurrencyRewardType.GivenCoins);


            // Without a guild template the cost text is not updated and keeps whatever it held
            // before.
            var factionTemplate = GuildManager.Singleton.GetGuildTemplate();
            if (factionTemplate != null)
            {
                costTipLabel.Content = Lang.GetValue(MoudleName.faction, "costToCorrectName", factionTemplate.GuildReNameNeedGold);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the submit handler added in OnInitComponents.
            EventDelegate.Remove(this.inputName.onSubmit, new EventDelegate.Callback(this.OnSubmitInput));
        }

        private void OnSubmitInput()
        {
            this.inputString = NGUIText.StripSymbols(this.inputName.value);
            if (string.IsNullOrEmpty(this.inputString))
                return;

        }


        private void OnSure(object sender, System.EventArgs e)
        {
            // The value is stripped again here, so text edited after a submit is still checked.
            this.inputString = NGUIText.StripSymbols(this.inputName.value);
            if (string.IsNullOrEmpty(this.inputString))
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "nameNullTip"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
                return;
            }

            // The new name is stored locally before the rename request is sent.
            GuildModelLocator.Singleton.GuildName = this.inputString;
            Message.Message.GuildCGMessage.CG_MODIFY_GUILD_NAME(this.inputString);


            // Cleared before hiding so the dialog opens empty next time.
            inputName.value = string.Empty;
            this.Hide();
        }

        private void OnCancel(object sender, System.EventArgs e)
        {
            inputName.value = string.Empty;
            Hide();
        }

        private void OnInputClear(object sender, System.EventArgs e)
        {
            // Clears the text but keeps the dialog open.
            inputName.value = string.Empty;
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            inputName.value = string.Empty;
            this.Hide();
        }
    }
}
