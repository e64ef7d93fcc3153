/*
 * Pops up a pub reward preview with a title, a tip and a row of rewards. The text, the reward
 * display and both close actions are set up once at init. Each show passes the List<RewardInfo> in
 * Data to a DropInfosDisplay.
 */
namespace Assets.Scripts.Game.Moudles.Pub
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Template.reward;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;

    internal class WindowJXReward : UIWindow
    {
        private DropInfosDisplay rewarDisplay;
        private SimpleButton okBtn;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            UILabel label = base.FindChildComponent<UILabel>("Label_Title");
            UILabel label2 = base.FindChildComponent<UILabel>("Label_RewardTip");
            label.text = Lang.GetValue(MoudleName.pub, "jxRewardTitle");
            label2.text = Lang.GetValue(MoudleName.pub, "jxRewardTip");
            // Built once; ShowDrops in OnShow is the only call here that changes what it displays.
            this.rewarDisplay = new DropInfosDisplay(base.FindChild("RewardsDisplay", null), true, true, RewardStyle.Normal, 0x5c, true, true);
            this.okBtn = base.FindChildComponent<SimpleButton>("SimpleButton_Ok");
            this.okBtn.Label = Lang.GetValue(MoudleName.common, "btnClose");
            UIView.AddMouseClickEvent(this.okBtn.gameObject, new EventHandler<EventArgs>(this.OnClose));
            // The OK button and the corner close icon share OnClose, which just hides the window.
            base.AddChildMouseClickEvent("IconButton_Close", new EventHandler<EventArgs>(this.OnClose));
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Without Data the previous rewards stay shown; Data of another type throws on the
            // cast below.
            if (base.Data != null)
            {
                List<RewardInfo> data = (List<RewardInfo>) base.Data;
                this.rewarDisplay.ShowDrops(data);
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            base.Hide();
        }
    }
}
