/*
 * Popup that gathers the rewards of every package taken by a pick-all. PanelAppleTree opens it two
 * seconds after a multi-package pick result and passes the list of package ids. OnShow maps each
 * id through the package configs to a reward template and concatenates the rewards into one
 * display. Closing hides the window and then sends CG_WISH_TREE_INFO.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.WishTree;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.WishingTree
{
    public class WindowWishTreeOneKey: UIWindow
    {
        private UILabel titleLabel;
        private UILabel tipLabel;
        private DropInfosDisplay rewarDisplay;

        public WindowWishTreeOneKey()
        {
          
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            rewarDisplay = new DropInfosDisplay(FindChild("RewardsDisplay"), true, true, RewardStyle.Normal, 92, true, true);
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            tipLabel = FindChildComponent<UILabel>("Label_Tip");
            titleLabel.text = Lang.GetValue(MoudleName.wishTree, "awardTitle");
            tipLabel.text = Lang.GetValue(MoudleName.wishTree, "awardDes2");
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

            List<RewardInfo> rewardInfoList = new List<RewardInfo>();
            // Data must be a List<int> of package ids; any other type makes the cast throw.
            List<int> packageIdList = (List<int>)Data;
            Dictionary<int, WishTreePackageConfig> wishTreePackageConfigs = WishTreeManager.Singleton.GetWishTreePackageConfigs();
            WishTreePackageConfig _config;
            // Rewards are appended in id order and never merged here, so two packages that give
            // the same item add two entries.
            foreach (var packId in packageIdList)
            {
                wishTreePackageConfigs.TryGetValue(packId, out _config);
                var _rewardTemplate = RewardManager.Instance.GetRewardTemplateById(_config.RewardId);
                if (_rewardTemplate!=null)
                {
                    rewardInfoList.AddRange(_rewardTemplate.Rewards);
                }
            }
            // With no collected rewards the display is hidden, although ShowDrops still receives
            // the empty list.
            rewarDisplay.IsActive = rewardInfoList.Count>0;
            rewarDisplay.ShowDrops(rewardInfoList);
        }
        private void OnClose(object sender, EventArgs e)
        {
            // Every way of closing, the close icon or the confirm button, sends the info request
            // after hiding.
            Hide();
            WishtreeCGMessage.CG_WISH_TREE_INFO();
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
