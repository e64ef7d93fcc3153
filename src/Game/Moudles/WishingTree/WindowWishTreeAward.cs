/*
 * Popup listing the rewards of one wish-tree package. ItemApple opens it with a reward id as
 * window data, and OnShow looks up that reward template and shows all of its drops. Both the close
 * icon and the confirm button only hide the window.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.WishingTree
{
    public class WindowWishTreeAward: UIWindow
    {
        private UILabel titleLabel;
        private UILabel tipLabel;
        private DropInfosDisplay rewarDisplay;

        public WindowWishTreeAward()
        {
          
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            rewarDisplay = new DropInfosDisplay(FindChild("RewardsDisplay"), true, true, RewardStyle.Normal, 92, true, true);
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            tipLabel = FindChildComponent<UILabel>("Label_Tip");
            titleLabel.text = Lang.GetValue(MoudleName.wishTree, "awardTitle");
            tipLabel.text = Lang.GetValue(MoudleName.wishTree, "awardDes1");
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddChildMouseClickEvent("SimpleButton_Sure", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (Data == null)
            {
                return;
            }
            // Data must be a boxed int; unboxing any other type throws InvalidCastException.
            int rewardId = (int) Data;
            RewardTemplate _rewardTemplate = RewardManager.Instance.GetRewardTemplateById(rewardId);
            // An unknown reward id hides the drop display, so no drops are shown for it.
            rewarDisplay.IsActive = _rewardTemplate != null;
            if (_rewardTemplate != null)
            {
                rewarDisplay.ShowDrops(_rewardTemplate.Rewards);
            }
        }
        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
