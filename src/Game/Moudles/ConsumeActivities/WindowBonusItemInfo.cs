/*
 * A confirmation window that lists the contents of one reward, under fixed localized title, tip
 * and button texts. OnShow expects Data to be a boxed int reward id and passes it to the
 * DropInfosDisplay, which fills the item list. When Data is null, the earlier contents stay. The
 * confirm button and the close icon both hide the window.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class WindowBonusItemInfo : UIWindow
    {
        private UILabel titleLabel;
        private UILabel tipLabel;
        private SimpleButton ensureButton;
        private DropInfosDisplay rewardDisplay;

        public WindowBonusItemInfo() 
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.rotaryTable, "wheelReward");
            tipLabel = FindChildComponent<UILabel>("Label_Tip");
            tipLabel.text = Lang.GetValue(MoudleName.rotaryTable, "wheelRewardTip");
            ensureButton = FindChildComponent<SimpleButton>("SimpleButton_Close");
            ensureButton.Label = Lang.GetValue(MoudleName.common, "confirm");
            rewardDisplay = new DropInfosDisplay(FindChild("BonusDisplay"), true, true, RewardStyle.Normal, 92, true, true);
            UIView.AddMouseClickEvent(ensureButton.gameObject, OnClose);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Returning here keeps the previous reward on screen rather than clearing it.
            if (Data == null)
            {
                return;
            }
            // Data must be an int; any other type throws when the window opens.
            int RewardId = (int)Data;
            rewardDisplay.Data = RewardId;
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
