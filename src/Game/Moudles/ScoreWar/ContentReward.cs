/*
 * Reward tab panel of the score-war ranking window, built on an existing child object. SetData
 * loads the rank-bonus templates for activity 4, sub type 1, orders them by their lowest rank and
 * shows them in a list of UIRewardInfoItem rows.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.ScoreWar
{
    class ContentReward : UIWindow
    {
        private UIList rewardList;
        public ContentReward(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            rewardList = FindChildComponent<UIList>("RewardInfosList");
            rewardList.Initialize<UIRewardInfoItem>(6);

            var rewardTitle1 = FindChildComponent<UILabel>("Label_RewardTitle1");
            var rewardTitle2 = FindChildComponent<UILabel>("Label_RewardTitle2");
            var rewardTip = FindChildComponent<UILabel>("Label_RewardTip");
            rewardTitle1.text = Lang.GetValue(MoudleName.scoreWar, "rankRangeTitle");
            rewardTitle2.text = Lang.GetValue(MoudleName.scoreWar, "rankReward");
            rewardTip.text = Lang.GetValue(MoudleName.scoreWar, "rewardTip");
        }

        internal void SetData()
        {
            // Uses the same activity type 4 and sub type 1 that WindowScoreRank sends in its rank
            // request.
            var list = ActivitysManager.Singleton.GetConsumeRankBonusTemplateById(4, 1);
            // Sorts the returned list in place by ascending MinRank, so brackets such as 1, 2, 3,
            // 4-10 appear top to bottom.
            list.Sort((x, y) => x.MinRank.CompareTo(y.MinRank));
            rewardList.SetDataProvider(list, true);
        }
    }
}
