/*
 * Plain data holders for arena results and rank rewards, with public fields and no behaviour.
 * ArenaClearData and ArenaBattleResultNeedData carry result values, and RankRewardData pairs a
 * rank with a reward template.
 */
using Assets.Scripts.Game.Message.Data;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using UnityEngine;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

using Assets.Scripts.Game.Template.reward;

namespace Assets.Scripts.Game.Moudles.Arena
{
    public class ArenaClearData
    {
        public byte Win;

        public int Exp;

        public int Silver;

        public int Honor;

        public DropInfoData DropInfo;

        public int CurIndex;
    }

    public class ArenaBattleResultNeedData
    {
        public int Star;

        public int OldRank;

        public int NewRank;

        public int ExpToAdd;

        public int OldLevel;

        public int OldExp;

        public int SliverToAdd;

        public int ReputationToAdd;

        public List<DropInfoData> DropInfo;
    }

    public class RankRewardData
    {
        /// <summary>
        /// ArenaInfo.SetData shows a Rank of -1 as the unranked text, and treats a RewardTemplate
        /// of 0 as no template by showing a fixed placeholder list.
        /// </summary>
        public int Rank;

        public int RewardTemplate;
    }
}
