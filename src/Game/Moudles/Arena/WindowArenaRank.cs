/*
 * Shows the arena ranking list with two reward rows. OnData keeps the RankRewardData passed in by
 * WindowArena for the player's own row. OnShow shows loading and sends CG_ARENA_RANK. The
 * GC_ARENA_RANK reply fills the target row, the player's row and the ranking list in one step.
 */
namespace Assets.Scripts.Game.Moudles.Arena
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;

    public class WindowArenaRank : UIWindow
    {
        private UIList rankList;
        /// <summary>
        /// Set in OnData from base.Data with 'as', so any other Data type leaves it null.
        /// </summary>
        private RankRewardData curRankRewardData;
        private UIRankRewardItem myRankRewardItem;
        private UIRankRewardItem targetRankRewardItem;
        private UILabel RankTitle;
        private UILabel MyTitle;
        private UILabel NextTitle;
        private UILabel MyRewardTitle;
        private UILabel TargetRewardTitle;

        public WindowArenaRank()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.RankTitle = base.FindChildComponent<UILabel>("RankTitle", null);
            this.RankTitle.text = Lang.GetValue(MoudleName.rank, "rankTopTitle", new object[0]);
            this.MyTitle = base.FindChildComponent<UILabel>("MyTitle", null);
            this.MyTitle.text = Lang.GetValue(MoudleName.rank, "myRank", new object[0]);
            this.NextTitle = base.FindChildComponent<UILabel>("NextTitle", null);
            this.NextTitle.text = Lang.GetValue(MoudleName.rank, "targetRank", new object[0]);
            this.MyRewardTitle = base.FindChildComponent<UILabel>("MyRewardTitle", null);
            this.MyRewardTitle.text = Lang.GetValue(MoudleName.rank, "rankReward", new object[0]);
            this.TargetRewardTitle = base.FindChildComponent<UILabel>("TargetRewardTitle", null);
            this.TargetRewardTitle.text = Lang.GetValue(MoudleName.rank, "rankReward", new object[0]);
            base.AddChildMouseClickEvent("Sprite_Exit", new EventHandler<EventArgs>(this.OnClose));
            this.rankList = base.FindChildComponent<UIList>("RankList", null);
            // The list uses UIArenaRankItem as its row type.
            this.rankList.Initialize<UIArenaRankItem>(5);
            NotificationManager.Instance.Subscribe(NotificationType.GC_ARENA_RANK, new NotificationManager.MsgCallback(this.OnGCArenaRankHandler));
            this.myRankRewardItem = new UIRankRewardItem(base.FindChild("CurRank", null));
            this.targetRankRewardItem = new UIRankRewardItem(base.FindChild("NextRank", null));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // This undoes the subscription made in OnInitComponents.
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ARENA_RANK, new NotificationManager.MsgCallback(this.OnGCArenaRankHandler));
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Loading stays on until OnGCArenaRankHandler turns it off.
            base.SetLoading(true, 5, true, false);
            ArenaCGMessage.CG_ARENA_RANK();
        }

        protected override void OnData()
        {
            base.OnData();
            this.curRankRewardData = base.Data as RankRewardData;
        }

        /// <summary>
        /// Payload layout: [0] the ranking entries, [1] the target rank, [2] its reward template
        /// id. The player's row uses curRankRewardData instead of this reply.
        /// </summary>
        private void OnGCArenaRankHandler(MessageObject eb)
        {
            base.SetLoading(false, 5, true, false);
            object[] msgValue = (object[]) eb.MsgValue;
            List<ArenaRankData> dataProvider = msgValue[0] as List<ArenaRankData>;
            RankRewardData data = new RankRewardData {
                Rank = (int) msgValue[1],
                RewardTemplate = (int) msgValue[2]
            };
            this.targetRankRewardItem.SetData(data);
            this.myRankRewardItem.SetData(this.curRankRewardData);
            this.rankList.SetDataProvider<ArenaRankData>(dataProvider, true, true);
        }

        private void OnClose(object sender, EventArgs e)
        {
            base.Hide();
        }
    }
}
