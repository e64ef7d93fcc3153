/*
 * One row of the score-war ranking list, bound to a ConsumeActivityRankInfoData. OnData shows the
 * top three places as rank sprites and the rest as numbers, then fills name, head icon, level,
 * score, power, server name and win count, the last two parsed from the row's extraInfo by
 * CrossScoreWarManager.
 */
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.ScoreWar
{
    class UIScoreRankItem : ListItem
    {
        private UILabel rankLabel;
        private UISprite rankSprite;
        private UILabel playerNameLabel;
        private Image playerImage;
        private UILabel lvlLabel;
        private SimpleLabel scoreLabel;
        private SimpleLabel powerLabel;
        private UILabel serverLabel;
        private UILabel succCountLabel;

        public UIScoreRankItem()
        {
            Load("ScoreWar/UIScoreRankItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            rankLabel = FindChildComponent<UILabel>("Label_Rank");
            rankSprite = FindChildComponent<UISprite>("Sprite_Rank");
            playerNameLabel = FindChildComponent<UILabel>("Label_Name");
            playerImage = FindChildComponent<Image>("ItemImage");
            lvlLabel = FindChildComponent<UILabel>("Label_Lv");
            scoreLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Score");
            powerLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Power");
            serverLabel = FindChildComponent<UILabel>("Label_Server");
            succCountLabel = FindChildComponent<UILabel>("Label_SuccCount");
            // Titles are fixed once; OnData sets only the Content part of these labels.
            scoreLabel.Title = Lang.GetValue(MoudleName.scoreWar, "scoreTitle");
            powerLabel.Title = Lang.GetValue(MoudleName.scoreWar, "powerTitle");
        }

        protected override void OnData()
        {
            base.OnData();
            var value = Data as ConsumeActivityRankInfoData;
            var rank = value.rank;
            // Places 1 to 3 get a sprite named from the "text_" prefix and the rank; other places
            // show the plain number.
            if (rank <= 3)
            {
                this.rankSprite.gameObject.SetActive(true);
                this.rankLabel.gameObject.SetActive(false);
                this.rankSprite.spriteName = UIRankTextItem.GetRankSpriteName("text_", rank);
            }
            else
            {
                this.rankSprite.gameObject.SetActive(false);
                this.rankLabel.gameObject.SetActive(true);
                this.rankLabel.text = rank.ToString();
            }
            this.playerNameLabel.text = value.name;
            // The head image path is built from the numeric icon id.
            this.playerImage.Source = ResourcePath.GetCharHead(value.Icon.ToString());
            this.lvlLabel.text = value.level.ToString();
            scoreLabel.Content = value.point.ToString();
            // Power is the first value of otherVal; if otherVal is null or empty the label is left
            // as it was.
            if (value.otherVal != null && value.otherVal.Count > 0)
            {
                powerLabel.Content = value.otherVal[0].ToString();
            }
            // extraInfo holds a JSON string from which the manager reads the server and the win
            // count.
            serverLabel.text = CrossScoreWarManager.Singleton.GetServerByJson(value.extraInfo);
            succCountLabel.text = Lang.GetValue(MoudleName.scoreWar, "succNum",CrossScoreWarManager.Singleton.GetWinCountByJson(value.extraInfo));
        }
    }
}
