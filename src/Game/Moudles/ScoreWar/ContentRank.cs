/*
 * Rank tab panel of the score-war ranking window, built on an existing child object rather than a
 * loaded prefab. After OnInitComponents prepares the list and title labels, SetData fills the list
 * with the received rank rows and shows the player's own rank and score from
 * CrossScoreWarModelLocator.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.ScoreWar
{
    class ContentRank : UIWindow
    {
        private UIList rankList;
        private SimpleLabel myRankLabel;
        private SimpleLabel myScoreLabel;

        /// <summary>
        /// Wraps a GameObject that already exists in the parent window, so no prefab is loaded.
        /// </summary>
        public ContentRank(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            rankList = FindChildComponent<UIList>("RankList");
            rankList.Initialize<UIScoreRankItem>(6);
            myRankLabel = FindChildComponent<SimpleLabel>("SimpleLabel_MyRank");
            myScoreLabel = FindChildComponent<SimpleLabel>("SimpleLabel_MyScore");
            myRankLabel.Title = Lang.GetValue(MoudleName.scoreWar, "myRankTitle");
            myScoreLabel.Title = Lang.GetValue(MoudleName.scoreWar, "myScoreTitle");
        }

        /// <summary>
        /// Called by WindowScoreRank when a rank reply for activity type 4 arrives.
        /// </summary>
        public void SetData(List<ConsumeActivityRankInfoData> list)
        {
            rankList.SetDataProvider(list, true);
            // A negative myRank means the player is not on the board and shows the arena module's
            // "not ranked" text instead of a number.
            myRankLabel.Content = CrossScoreWarModelLocator.Instance.myRank < 0 ? Lang.GetValue(MoudleName.arena, "arenaWeiShangBang") : CrossScoreWarModelLocator.Instance.myRank.ToString();
            myScoreLabel.Content = CrossScoreWarModelLocator.Instance.myScore.ToString();
        }
    }
}
