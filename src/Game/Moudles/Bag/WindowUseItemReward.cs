/*
 * A reward dialog that uses the same UISelectRewardItem list as the pick-one window but has no
 * selection handling: confirm and the close icon both just hide it, and OnShow only runs the base
 * behaviour.
 */
namespace Assets.Scripts.Game.Moudles.Bag
{
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Widget;
    using System;

    class WindowUseItemReward : UIWindow
    {
        private UIList rewardList;
        private SimpleButton okBtn;

        public WindowUseItemReward()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            rewardList = FindChildComponent<UIList>("RewardList");
            rewardList.Initialize<UISelectRewardItem>(8);

            okBtn = FindChildComponent<SimpleButton>("SimpleButton_Ok");

            // Neither button reports a result to any caller.
            AddMouseClickEvent(okBtn.gameObject, OnClickOk);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
        }


        void OnClickOk(object sender, EventArgs e)
        {
            Hide();
        }

        void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
