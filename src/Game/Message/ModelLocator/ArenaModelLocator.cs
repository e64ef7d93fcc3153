/*
 * Collects what the arena battle result needs in one shared ArenaBattleResultNeedData. The three
 * UpdateResultNeedData overloads each fill a separate part: the drop list, the reward amounts with
 * the player's old level and experience, and the rank change. The reward overload reads level and
 * experience from PlayerModelLocator at call time. It therefore has to run before the player's
 * properties take the new reward, or the old and new values would be equal. Reset clears the
 * provider, so every field returns to its initial value.
 */
using System.Collections.Generic;

using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Moudles.Arena;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.ModelLocator
{
	public class ArenaModelLocator : Model
	{
		public static ArenaModelLocator Instance
		{
			get
			{
				return SingletonProvider<ArenaModelLocator>.Instance;
			}
		}

		public int Rank = 0;

		public ArenaBattleResultNeedData ArenaBattleResultNeed = new ArenaBattleResultNeedData();
		/// <summary>
		/// Starts at -1 with an empty template id, unlike Rank, which starts at 0.
		/// </summary>
		public int CacheRank = -1;
		public string CacheArenaFighterTemplateId = string.Empty;
		public void Reset()
		{
			SingletonProvider<ArenaModelLocator>.Clear();
		}

		public void UpdateResultNeedData(List<DropInfoData> dropInfo)
		{
			ArenaBattleResultNeed.DropInfo = dropInfo;
		}

        public void UpdateResultNeedData(int star, int exp, int silver, int honor)
        {
            ArenaBattleResultNeed.Star = star;
            ArenaBattleResultNeed.ExpToAdd = exp;

            // The current level and experience are read as the old ones.
            ArenaBattleResultNeed.OldLevel = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_LEVEL);
            ArenaBattleResultNeed.OldExp = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_CURRENT_EXP);

            ArenaBattleResultNeed.SliverToAdd = silver;
            ArenaBattleResultNeed.ReputationToAdd = honor;
        }

        public void UpdateResultNeedData(int oldRank, int newRank)
        {
            ArenaBattleResultNeed.OldRank = oldRank;
            ArenaBattleResultNeed.NewRank = newRank;
        }

		/// <summary>
		/// Returns 2 whatever the state; no field affects it.
		/// </summary>
		public int AranaNeedCost
        {
            get
            {
                return 2;
            }
        }
	}


}
