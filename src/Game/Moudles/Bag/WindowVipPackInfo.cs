/*
 * Shows the contents of a reward pack: Data is a reward template id, OnShow looks the template up
 * through RewardManager and passes its Rewards to a DropInfosDisplay, and the display is hidden
 * when no template matches the id.
 */
namespace Assets.Scripts.Game.Moudles.Bag
{
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Template.reward;
    using System;

    class WindowVipPackInfo : UIWindow
    {
        private DropInfosDisplay rewarDisplay;

        public WindowVipPackInfo()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            
            // The display is built once over the RewardsDisplay child and reused on every show.
            rewarDisplay = new DropInfosDisplay(FindChild("RewardsDisplay"), true, true, RewardStyle.Normal, 92, true, true);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (this.Data == null)
            {
                return;
            }
            // Data must be a boxed int here; a null Data returns early and leaves the previous
            // contents on screen.
            int rewardId = (int) Data;
            RewardTemplate template = RewardManager.Instance.GetRewardTemplateById(rewardId);
            // The display's active state is set before filling, so an unknown id shows nothing
            // instead of the last pack.
            rewarDisplay.IsActive = template != null;
            if (template != null)
            {
                rewarDisplay.ShowDrops(template.Rewards);
            }
        }

        void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
