/*
 * One row of the rank reward list, bound to a ConsumeRankBonusTemplate. OnData shows the rank
 * bracket either as a medal sprite or as a range label, passes the reward id to a
 * DropInfosDisplay, and then links each reward icon to the enclosing scroll view so dragging on an
 * icon still scrolls the list.
 */
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.activity;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.ScoreWar
{
    class UIRewardInfoItem : ListItem
    {
        private UILabel rankLabel;
        private UISprite rankSprite;
        private DropInfosDisplay dropInfoDisplay;

        public UIRewardInfoItem()
        {
            Load("ScoreWar/UIRewardInfoItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            rankLabel = FindChildComponent<UILabel>("Label_Rank");
            rankSprite = FindChildComponent<UISprite>("Sprite_Rank");
            // Reward icons are built under the "DropRewards" child.
            dropInfoDisplay = new DropInfosDisplay( FindChild("DropRewards"), false, true);
        }

        protected override void OnData()
        {
            base.OnData();
            var value = Data as ConsumeRankBonusTemplate;
            int maxRank = value.MaxRank;
            int minRank = value.MinRank;
            // A bracket whose MinRank equals its MaxRank covers a single place.
            bool showOneRank = maxRank == minRank;
            // Single places 1 to 3 use a rank sprite; a bracket like 4-10, or a single place such
            // as 5, uses the localized range text.
            if (showOneRank && maxRank <= 3)
            {
                this.rankSprite.gameObject.SetActive(true);
                this.rankLabel.gameObject.SetActive(false);
                this.rankSprite.spriteName = UIRankTextItem.GetRankSpriteName("text_", maxRank);
            }
            else
            {
                this.rankSprite.gameObject.SetActive(false);
                this.rankLabel.gameObject.SetActive(true);
                this.rankLabel.text = Lang.GetValue(MoudleName.scoreWar, "rankRange", minRank, maxRank);
            }
            // Setting Data makes the display build the icons for this reward id, which are then
            // read from its Grid below.
            this.dropInfoDisplay.Data = value.RewardId;
            if (dropInfoDisplay.Grid)
            {
                // Looked up on each data set, as the icons under the grid may have been rebuilt.
                UIScrollView mParentScrollView = ViewRoot.GetComponentInParent<UIScrollView>();
                int childrenCount = dropInfoDisplay.Grid.transform.childCount;
                for (int i = 0; i < childrenCount; i++)
                {
                    Transform child = dropInfoDisplay.Grid.transform.GetChild(i);
                    // Runs on every data set; an icon that already has a drag component reuses it.
                    UIDragScrollView scrollView = NGUITools.AddMissingComponent<UIDragScrollView>(child.gameObject);
                    // Points the drag forwarder at the list's scroll view, so a drag on an icon
                    // moves the list.
                    scrollView.scrollView = mParentScrollView;
                }
            }
        }
    }
}
