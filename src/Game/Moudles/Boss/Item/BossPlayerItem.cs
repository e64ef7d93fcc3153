/*
 * Shows one ranking row for a RankMsgInfoData: the rank number, the owner name and the detail
 * value converted to int and passed through formatRound. Ranks 1, 2 and 3 show a place sprite in
 * place of the number label; every other rank hides the sprite and shows the number.
 */
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Component = UnityEngine.Component;

namespace Assets.Scripts.Game.Moudles.Boss.Item
{
    public class BossPlayerItem : ListItem
    {
        private UILabel noLabel;
        private UILabel nameLabel;
        private UILabel countLabel;
        private UISprite sprite_Rank;

        private RankMsgInfoData infoData;

        public BossPlayerItem()
        {
            Load("Boss/BossPlayerItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            sprite_Rank = FindChildComponent<UISprite>("Sprite_Rank");
            noLabel = FindChildComponent<UILabel>("Label_rankNo");
            nameLabel = FindChildComponent<UILabel>("Label_rankName");
            countLabel = FindChildComponent<UILabel>("Label_rankCount");
        }

        protected override void OnData()
        {
            base.OnData();
            // A null bind leaves the previous row content on screen.
            if (Data == null)
            {
                return;
            }
            infoData = (RankMsgInfoData)Data;
            // Set for every rank, though ranks 1 to 3 hide the label below.
            noLabel.text = infoData.rankIndex + "";
            nameLabel.text = infoData.ownerName;
            // detailVal is converted to int before formatting.
            countLabel.text = DataTypeHelper.formatRound((int)infoData.detailVal);

            // Ranks 1 to 3 differ only by sprite name; the else branch undoes their sprite and
            // label state when a recycled row gets a lower rank.
            if (infoData.rankIndex == 1)
            {
                sprite_Rank.spriteName = "text_1st";
                sprite_Rank.gameObject.SetActive(true);
                noLabel.gameObject.SetActive(false);
            }
            else if (infoData.rankIndex == 2)
            {
                sprite_Rank.spriteName = "text_2nd";
                sprite_Rank.gameObject.SetActive(true);
                noLabel.gameObject.SetActive(false);
            }
            else if (infoData.rankIndex == 3)
            {
                sprite_Rank.spriteName = "text_3rd";
                sprite_Rank.gameObject.SetActive(true);
                noLabel.gameObject.SetActive(false);
            }
            else
            {
                sprite_Rank.gameObject.SetActive(false);
                noLabel.gameObject.SetActive(true);
                noLabel.text = infoData.rankIndex + "";
            }
        }
    }
}
