/*
 * A help window for the seven-day event, filled once from the sevenday help model when the window
 * is created. It shows a title and three text sections. The first two sections also show a row of
 * hero rewards read from their other field. ChildHelpItem binds one section's title and
 * description labels to an existing child object. Each time the window is shown, the layout is
 * repositioned after a short delay.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;

namespace Assets.Scripts.Game.Moudles.SevenDay
{
    class WindowSevenHelp : UIWindow
    {
        private HelpModel helpModel;

        private UILabel titleLabel;

        private ChildHelpItem childHelpItem1;
        private ChildHelpItem childHelpItem2;
        private ChildHelpItem childHelpItem3;

        private UITable table;
        private UIScrollView scrollView;

        private DropInfosDisplay dropInfosDisplay1;
        private DropInfosDisplay dropInfosDisplay2;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLabel = FindChildComponent<UILabel>("Label_Title");

            childHelpItem1 = new ChildHelpItem(FindChild("Child1"));
            childHelpItem2 = new ChildHelpItem(FindChild("Child2"));
            childHelpItem3 = new ChildHelpItem(FindChild("Child3"));

            table = FindChildComponent<UITable>("Table");
            scrollView = FindChildComponent<UIScrollView>("ScrollView");

            dropInfosDisplay1 = new DropInfosDisplay(FindChild("Rewards1"));
            dropInfosDisplay2 = new DropInfosDisplay(FindChild("Rewards2"));

            AddChildMouseClickEvent("IconButton_Close", OnClickClose);


            // The model is expected to have at least three childs entries. The first two must have
            // an other field made of numbers separated by '|'.
            helpModel = Help.Singleton.GetHelpModel(HelpType.sevenday);

            titleLabel.text = helpModel.title;

            // Each id becomes one hero reward of count 1. For example, "101|102" shows two heroes.
            // int.Parse throws if a part is not numeric.
            string[] strs = helpModel.childs[0].other.Split('|');
            childHelpItem1.SetData(helpModel.childs[0]);
            var rewards = new System.Collections.Generic.List<RewardInfo>();
            foreach (string str in strs)
            {
                RewardInfo info = new RewardInfo();
                info.RewardType = (int)RewardConstent.RewardType.Hero;
                info.Id = int.Parse(str);
                info.Count = 1;
                rewards.Add(info);
            }
            dropInfosDisplay1.ShowDrops(rewards);


            strs = helpModel.childs[1].other.Split('|');
            childHelpItem2.SetData(helpModel.childs[1]);
            // The same list is cleared and reused for the second reward row.
            rewards.Clear();
            foreach (string str in strs)
            {
                RewardInfo info = new RewardInfo();
                info.RewardType = (int)RewardConstent.RewardType.Hero;
                info.Id = int.Parse(str);
                info.Count = 1;
                rewards.Add(info);
            }
            dropInfosDisplay2.ShowDrops(rewards);

            childHelpItem3.SetData(helpModel.childs[2]);

            table.repositionNow = true;
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Waits 0.1 s before re-laying out the table and resetting the scroll view. The
            // reposition request at creation time is repeated here on every show.
            GameUtils.DelayExcute(0.1f, ()=>{
                table.repositionNow = true;
                scrollView.ResetPosition(); 
            });
        }

        private void OnClickClose(object sender, System.EventArgs e)
        {
            Hide();
        }
    }

    class ChildHelpItem : Assets.Scripts.Core.World.UI.UIView
    {
        private UILabel titleLabel;
        private UILabel descLabel;


        /// <summary>
        /// Wraps a child object that is already in the window instead of loading a prefab. Labels
        /// are looked up under this root.
        /// </summary>
        public ChildHelpItem(UnityEngine.GameObject obj)
        {
            ViewRoot = obj;
        }


        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_ChildTitle");
            descLabel = FindChildComponent<UILabel>("Label_ChildDesc");
        }

        public void SetData(ChildModel childModel)
        {
            titleLabel.text = childModel.childTitle;
            descLabel.text = childModel.childDesc;
        }
    }
}
