/*
 * A list cell that shows one reward entry: when the owning UIList hands it a RewardInfo as Data,
 * OnData builds a RewardData from it and copies icon, name, count, star frame, money sprite and
 * fragment marker onto the child widgets found in OnInitComponents. OnState makes the selection
 * marker follow the list's selection.
 */
namespace Assets.Scripts.Game.Moudles.Bag
{
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Widget;
    using Assets.Scripts.Game.Template.reward;

    class UISelectRewardItem : ListItem
    {
        //控件
        //物品图标/图鉴
        private Image itemImage;
        //货币图标
        private UISprite moneySprite;
        //碎片图标
        private UISprite fragSprite;
        //物品名称
        private UILabel nameLabel;
        //物品数量
        private UILabel itemCountLabel;
        //选中标记
        private UISprite selectSprite;
        //边框
        private UISprite frameSprite;


        public UISelectRewardItem():base()
        {
            // Loads the cell prefab; the child names looked up in OnInitComponents must exist in
            // this prefab.
            Load("Bag/UISelectRewardItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            itemImage = FindChildComponent<Image>("Image_Icon");
            nameLabel = FindChildComponent<UILabel>("Label_ItemName");
            itemCountLabel = FindChildComponent<UILabel>("Label_ItemCount");
            selectSprite = FindChildComponent<UISprite>("Sprite_Select");
            frameSprite = FindChildComponent<UISprite>("Sprite_IconBg");
            moneySprite = FindChildComponent<UISprite>("Sprite_Money");
            fragSprite = FindChildComponent<UISprite>("Sprite_Frag");
        } 
        

        protected override void OnData()
        {
            base.OnData();

            // The int RewardType is cast to the enum, and RewardData works out every shown field
            // (source, name, star, money sprite, fragment flag) from type, id and count.
            RewardInfo rewardInfo = Data as RewardInfo;
            RewardData rewardData = new RewardData((RewardConstent.RewardType) rewardInfo.RewardType,
                rewardInfo.Id, rewardInfo.Count);
            itemImage.Source = rewardData.Source;
            nameLabel.text = rewardData.Name;
            itemCountLabel.text = rewardData.Count.ToString();

            // The frame sprite depends only on the reward's star rating.
            frameSprite.spriteName = ColorType.GetFrameByStar(rewardData.Star);
            
            // Money sprite and fragment marker are set on every data change, so a reused cell does
            // not keep the previous entry's values.
            moneySprite.spriteName = rewardData.Money;
            fragSprite.gameObject.SetActive(rewardData.IsFrag);
        }

        protected override void OnState()
        {
            base.OnState();
            // The marker is visible exactly when the base list item reports IsSelected.
            selectSprite.gameObject.SetActive(IsSelected);
        }

    }
}
