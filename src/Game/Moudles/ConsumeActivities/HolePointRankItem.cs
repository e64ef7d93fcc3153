/*
 * A list row that shows one entry of a points ranking: a rank badge, a player name and a points
 * value. The constructor loads the row prefab, OnInitComponents binds the child widgets, and
 * OnData fills them from a ConsumeActivityRankInfoData. If Data is null or of another type, the
 * row keeps whatever it showed before.
 */
using UnityEngine;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class HolePointRankItem : ListItem
    {
        private UIRankTextItem rankTextItem;
        private UILabel nameLabel;
        private UILabel pointLabel;
       
        public HolePointRankItem()
        {
            Load("ConsumeActivities/TreasureHole/HolePointRankItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            rankTextItem = new UIRankTextItem(FindChild("RankTextItem"), "text_");
            nameLabel = FindChildComponent<UILabel>("Label_Name");
            pointLabel = FindChildComponent<UILabel>("Label_Point");
        }

        protected override void OnData()
        {
            base.OnData();
            ConsumeActivityRankInfoData rankInfo = Data as ConsumeActivityRankInfoData;
            if (rankInfo == null)
            {
                return;
            }
            rankTextItem.SetRank(rankInfo.rank);
            nameLabel.text = rankInfo.name;
            // The points text is a localized prefix, a colon, then the number, for example
            // "<prefix>:150".
            pointLabel.text = Lang.GetValue(MoudleName.wishTree, "pointContent") + ":" + rankInfo.point;
        }
    }
}
