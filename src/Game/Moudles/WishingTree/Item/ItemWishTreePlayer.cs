/*
 * Renders one row of the wish-tree points ranking inside a UIList. The constructor loads the row
 * prefab, OnInitComponents finds the two labels and the rank widget, and OnData fills them from
 * the ConsumeActivityRankInfoData the list assigns.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.WishingTree.Item
{
    public class ItemWishTreePlayer : ListItem
    {
        private UILabel nameLabel;
        private UILabel countLabel;
        private UIRankTextItem rankTextItem;
        private ConsumeActivityRankInfoData wishTreeData;

        public ItemWishTreePlayer()
        {
            Load("WishingTree/Item_WishTreePlayerItem");
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLabel = FindChildComponent<UILabel>("Label_rankName");
            countLabel = FindChildComponent<UILabel>("Label_rankCount");
            rankTextItem = new UIRankTextItem(FindChild("RankTextItem"), "text_");
        }

        protected override void OnData()
        {
            base.OnData();
            // A row with no data returns early and keeps its previous text.
            if (this.Data == null)
            {
                return;
            }
            wishTreeData = Data as ConsumeActivityRankInfoData;
            nameLabel.text = wishTreeData.name;
            // Shows the localized points caption, a colon, then the total; for example, 120 points
            // ends in ":120".
            countLabel.text = Lang.GetValue(MoudleName.wishTree, "pointContent") + ":"+ wishTreeData.point;
            rankTextItem.SetRank(wishTreeData.rank, false);
        }

    }
}
