/*
 * A list row that loads the Plunder/UIMeltItem prefab and shows its Data, a TreasureItemTemplate,
 * as a disabled reward icon of item type at size 90. A selection frame follows the row's selected
 * state.
 */
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Plunder
{
    class UIMeltItem : ListItem
    {
        // 奖励品
        private UIRewardItem rewardItem;
        // 选中框
        private UISprite selectSprite;

		public UIMeltItem()
		{
			Load("Plunder/UIMeltItem");
		}

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            
            rewardItem = new UIRewardItem(ViewRoot.transform, true);
            rewardItem.SetSize(90);
            rewardItem.IsEnable = false;
            selectSprite = FindChildComponent<UISprite>("Sprite_Select");
      }

        protected override void OnData()
        {
            base.OnData();
            var template = Data as TreasureItemTemplate;
            rewardItem.SetData(RewardConstent.RewardType.Item, template.Id);
        }

        protected override void OnState()
        {
            base.OnState();
            // OnState re-reads IsSelected, so the frame follows selection changes without needing
            // new data.
            selectSprite.gameObject.SetActive(IsSelected);
        }
    }
}
