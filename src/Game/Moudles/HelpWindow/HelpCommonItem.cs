/*
 * One entry in the help list: it loads its own prefab, finds a title and a description label, and
 * SetData copies a child model's title and description into them.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.HelpWindow
{
    class HelpCommonItem : UIView
    {
        private UILabel titleLabel;
        private UILabel descLabel;

        public HelpCommonItem()
        {
            Load("HelpWindow/HelpCommonItem", null);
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
