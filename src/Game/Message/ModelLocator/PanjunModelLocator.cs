/*
 * Holds today's count, the latest battle result values in a nested class and the reward template
 * ids already received. UpdateBattleResult overwrites all three result values. UpdateRewardTempIds
 * records each id at most once. Reset clears the provider, so the next Instance read returns a
 * fresh object with an empty id list.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.Game.Message.ModelLocator
{
    public class PanjunModelLocator : Model
    {
        public static PanjunModelLocator Instance
        {
            get
            {
                return SingletonProvider<PanjunModelLocator>.Instance;
            }
        }

        public int TodayGongxun = 0;

        public PanJunBattleResultNeedData PanJunResultNeedData = new PanJunBattleResultNeedData();

        public class PanJunBattleResultNeedData
        {
            public int Damage;
            public int GongXun;
            public int Feat;
        }

        public List<int> ReceiveRewardTempIds = new List<int>();

        public void Reset()
        {
            SingletonProvider<PanjunModelLocator>.Clear();
        }

        public void UpdateBattleResult(int damange, int gongxun, int feat)
        {
            PanJunResultNeedData.Damage = damange;
            PanJunResultNeedData.GongXun = gongxun;
            PanJunResultNeedData.Feat = feat;
        }

        /// <summary>
        /// Recreates the list if the public field was set to null and ignores duplicates. For
        /// example, [3, 5] plus 5 stays [3, 5], and plus 7 becomes [3, 5, 7].
        /// </summary>
        public void UpdateRewardTempIds(int templateId)
        {
            if (ReceiveRewardTempIds == null)
            {
                ReceiveRewardTempIds = new List<int>();
            }

            if (!ReceiveRewardTempIds.Contains(templateId))
            {
                ReceiveRewardTempIds.Add(templateId);
            }
        }
    }
}
