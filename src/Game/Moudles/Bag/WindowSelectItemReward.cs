/*
 * A pick-one reward dialog: a caller opens it through Open with either a reward template id or a
 * ready List<RewardInfo>, plus a callback. OnShow turns that payload into a list, sizes columns by
 * entry count and fills the UIList of UISelectRewardItem cells; confirm hands the chosen index
 * back through the callback. The callback is a static field, so Open must set it before the window
 * shows, and a later Open replaces it.
 */
namespace Assets.Scripts.Game.Moudles.Bag
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Template.reward;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using Assets.Scripts.Game.UI;

    class WindowSelectItemReward : UIWindow
    {
        //控件
        //奖励列表
        private UIList rewardList;
        //确定按钮
        private SimpleButton okBtn;

        private UIGrid grid;

        /// <summary>
        /// Set by Open and shared by every instance of this window; receives the list index of the
        /// chosen entry.
        /// </summary>
        private static Action<int> SelectCompleted;

        public WindowSelectItemReward()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            rewardList = FindChildComponent<UIList>("RewardList");
            rewardList.Initialize<UISelectRewardItem>(8);

            okBtn = FindChildComponent<SimpleButton>("SimpleButton_Ok");
            okBtn.Label = Lang.GetValue(MoudleName.common, "confirm");

            grid = FindChildComponent<UIGrid>("ScrollView");

            AddMouseClickEvent(okBtn.gameObject, OnClickOk);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (this.Data == null)
            {
                return;
            }
            var rewards = new List<RewardInfo>();
            
            // An int payload is a reward template id whose Rewards fill the list; a
            // List<RewardInfo> is used as given; any other type leaves the list empty.
            if (Data is int)
            {
                int itemUseId = (int) Data;
                RewardTemplate template = RewardManager.Instance.GetRewardTemplateById(itemUseId);
                rewards = template.Rewards;
            }
            else if(Data is List<RewardInfo>)
            {
                rewards = Data as List<RewardInfo>;
            }

            //自适应列数
            int count = rewards.Count;
            // Column width is 157 by default, 200 for three entries and 250 for two, e.g. 2
            // rewards give 250; the same value goes to the list item width and the grid cell width
            // so cells and layout match.
            int w = 157;

            if (count == 3)
            {
                w = 200;
            }
            else if (count == 2)
            {
                w = 250;
            }


            rewardList.itemWidth = w;
            grid.cellWidth = w;
            //填充数据
            rewardList.SetDataProvider(rewards);
            // Clearing the selection makes confirm do nothing until the player picks an entry.
            rewardList.SelectedIndex = -1;
        }

        void OnClickOk(object sender, EventArgs e)
        {
            if (rewardList.SelectedIndex != -1)
            {
                // The window hides before the callback runs; the index is a position in the
                // rewards list set in OnShow.
                Hide();
                SelectCompleted(rewardList.SelectedIndex);
            }
        }

        void OnClose(object sender, EventArgs e)
        {
            Hide();
        }


        public static void Open(object data, Action<int> selectCompleted)
        {
            SelectCompleted = selectCompleted;
            WindowManager.ToggleView(WindowType.WINDOW_SELECT_ITEM_REWARD, data);
        }
    }
}
