/*
 * A panel that shows the player's own place in a consume-activity ranking, plus a top list fetched
 * from the server. The constructor loads the prefab and moves it under the given parent. Show
 * takes the activity type as data. Type 2 reads TreasureHoleManager and type 3 reads
 * RotaryTableManager. It fills the player's rank line and sends a rank request. The reply comes
 * back through the notification subscribed in OnInitComponents. It is applied only when its type
 * matches the type last passed to Show. OnDestroy clears the list and removes the subscription.
 */
using Assets.Scripts.Game.Message.Message;
using System;
using UnityEngine;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using static Assets.Scripts.Game.Message.Message.ActivityCGMessage;
using Assets.Scripts.Game.Message.Data;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class UIGetHoleRewardItem : UIView
    {
        private UILabel talkLabel;
        private UILabel titleLabel;
        private UIList rankList;
        private UILabel rankVallue;
        private UILabel rankName;
        private UILabel rankPoint;
        /// <summary>
        /// The type last passed to Show, used to filter ranking replies. It stays 0 until Show
        /// receives data.
        /// </summary>
        private int activityType;

        public UIGetHoleRewardItem(Transform parent)
        {
            Load("ConsumeActivities/TreasureHole/GetHoleRewardItem", o =>
            {
                GameUtils.MoveToParent(parent, o.transform);
            });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            talkLabel = FindChildComponent<UILabel>("Label_Talk");
            titleLabel = FindChildComponent<UILabel>("TitleLabel");
            titleLabel.text = Lang.GetValue(MoudleName.wishTree, "pointRank");
            rankList = FindChildComponent<UIList>("RankList");
            rankList.Initialize<HolePointRankItem>(3);
            rankVallue = FindChildComponent<UILabel>("RankValue");
            rankName = FindChildComponent<UILabel>("RankName");
            rankPoint = FindChildComponent<UILabel>("RankPoint");
            // The subscription lasts from init until OnDestroy, so replies are handled even while
            // the panel is hidden.
            NotificationManager.Instance.Subscribe("GC_CONSUME_ACTIVITY_REWARD_RANK", GC_CONSUME_ACTIVITY_REWARD_RANK);
        }

        public void Show(Transform Parent, object data = null)
        {
            base.Show(Parent);
            // With null data the panel is shown but keeps its previous texts and activity type.
            if (data == null)
            {
                return;
            }
            // Data must be a boxed int; any other type throws an InvalidCastException.
            activityType = (int)data;
            if (activityType == 2)
            {
                int rank = TreasureHoleManager.Singleton.currentRank;
                // A rank of 0 or less means not ranked. It switches the NPC line to its unranked
                // text and shows a localized label in place of the number. For example, rank 5
                // shows "5", and rank 0 shows the label.
                talkLabel.text = rank > 0 ? Lang.GetValue(MoudleName.wishTree, "rankNpcInfo", rank) : Lang.GetValue(MoudleName.wishTree, "noRankNpcInfo");
                rankVallue.text = rank > 0 ? rank.ToString() : Lang.GetValue(MoudleName.rank, "weiShangbang");
                rankName.text = PlayerModelLocator.Singleton.character.name;
                rankPoint.text = Lang.GetValue(MoudleName.wishTree, "pointContent") + ":" + TreasureHoleManager.Singleton.currentScore;
                // The request is sent after the local texts are filled. The list itself fills
                // later, when the reply arrives.
                ActivityCGMessage.CG_CONSUME_ACTIVITY_REWARD_RANK(2);
            }
            else if (activityType == 3)
            {
                int rank = RotaryTableManager.Singleton.currentRank;
                talkLabel.text = rank > 0 ? Lang.GetValue(MoudleName.wishTree, "rankNpcInfo", rank) : Lang.GetValue(MoudleName.wishTree, "noRankNpcInfo");
                rankVallue.text = rank > 0 ? rank.ToString() : Lang.GetValue(MoudleName.rank, "weiShangbang");
                rankName.text = PlayerModelLocator.Singleton.character.name;
                rankPoint.text = Lang.GetValue(MoudleName.wishTree, "pointContent") + ":" + RotaryTableManager.Singleton.currentScore;
                ActivityCGMessage.CG_CONSUME_ACTIVITY_REWARD_RANK(3);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            rankList.Clear();
            NotificationManager.Instance.UnSubscribe("GC_CONSUME_ACTIVITY_REWARD_RANK", GC_CONSUME_ACTIVITY_REWARD_RANK);
        }

        /// <summary>
        /// MsgValue is an object array: [0] is the activity type and [1] is the list of rank
        /// entries. A reply for a different activity is ignored, so it cannot overwrite the list
        /// shown.
        /// </summary>
        private void GC_CONSUME_ACTIVITY_REWARD_RANK(MessageObject eb)
        {
            object[] obj = (object[])eb.MsgValue;
            int activityType = (int)obj[0];
            List<ConsumeActivityRankInfoData> cateList = (List<ConsumeActivityRankInfoData>)obj[1];
            if (activityType == this.activityType)
            {
                rankList.SetDataProvider(cateList);
            }
        }
    }
}
