/*
 * Fills the wish-tree ranking panel. OnInitComponents sets up a UIList of ItemWishTreePlayer rows
 * and the labels for the player's own rank line and the NPC speech. setUIData passes the ranking
 * list to the UIList and reads the player's own rank and points from WishTreeLocator, so the
 * locator must hold current values before it is called.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.WishingTree.Item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.WishingTree.Panel
{
    public class PanelWishingTreeResult : UIView
    {
        private UILabel titleLabel;
        private UIList uilist;
        private UILabel rankLabel;
        private UILabel nameLabel;
        private UILabel countLabel;
        private UISprite bg;
        private UILabel npcLabel;

        public PanelWishingTreeResult(GameObject root)
        {
            this.ViewRoot = root;        
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            uilist = FindChildComponent<UIList>("RankList");
            uilist.Initialize<ItemWishTreePlayer>(5);
            bg = FindChildComponent<UISprite>("RankContainer");
            bg.alpha = 0.6f;
            npcLabel = FindChildComponent<UILabel>("Label_Talk");
            rankLabel = FindChildComponent<UILabel>("Label_Rank");
            nameLabel = FindChildComponent<UILabel>("Label_Name");
            countLabel = FindChildComponent<UILabel>("Label_Dem");
        }

        public void setUIData(List<ConsumeActivityRankInfoData> wishTreeRankInfo)
        {
            // Each entry of wishTreeRankInfo becomes the Data of one ItemWishTreePlayer row.
            uilist.SetDataProvider(wishTreeRankInfo,true,true);
            // A rank of zero or less shows the "norank" text from the world-boss language module;
            // rank 3 shows "3".
            rankLabel.text = WishTreeLocator.Instance.wishTreePoint.rank>0
                ? WishTreeLocator.Instance.wishTreePoint.rank + string.Empty
                : Lang.GetValue(MoudleName.worldboss, "norank");
            nameLabel.text = PlayerModelLocator.Singleton.character.name;
            countLabel.text = Lang.GetValue(MoudleName.wishTree, "pointContent") + ":" + WishTreeLocator.Instance.wishTreePoint.point;

            // The NPC line uses the same rank test: "rankNpcInfo" with the rank formatted in when
            // ranked, otherwise "noRankNpcInfo".
            npcLabel.text = WishTreeLocator.Instance.wishTreePoint.rank > 0
               ? Lang.GetValue(MoudleName.wishTree,"rankNpcInfo",new object[] { WishTreeLocator.Instance.wishTreePoint.rank})
               : Lang.GetValue(MoudleName.wishTree, "noRankNpcInfo");
        }
    }
}
