/*
 * Shows one seven-day reward as an image and a count, built through RewardData from the bound
 * RewardInfo.
 */
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.SevenDay
{
    internal class UISevenRewardItem : ListItem
    {
        private Image itemImage;
        private UILabel countLabel;

        public UISevenRewardItem()
        {
            Load("SevenDay/UISevenRewardItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            itemImage = FindChildComponent<Image>("Image_Item");
            countLabel = FindChildComponent<UILabel>("Label_ItemCount");
        }

        protected override void OnData()
        {
            base.OnData();
            RewardInfo info = Data as RewardInfo;
            // RewardType is cast to the reward enum, and RewardData resolves the image source that
            // is shown.
            RewardData rewardData = new RewardData((RewardConstent.RewardType)info.RewardType,info.Id,info.Count);
            itemImage.Source = rewardData.Source;
            countLabel.text = rewardData.Count.ToString();
        }
    }
}
