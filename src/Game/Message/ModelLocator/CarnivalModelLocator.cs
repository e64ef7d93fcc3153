/*
 * Indexes carnival entries on two levels: subgroup id, then subType, then a list of CarnivalInfo.
 * AddSevenDict rebuilds one subgroup's inner index from a flat list. UpdateSeven searches every
 * subgroup and subtype for a carnival id and changes that entry in place. Reset clears the
 * provider, so the next Instance read starts with empty collections.
 */
using System.Collections.Generic;

using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.Message.ModelLocator
{
	public class CarnivalModelLocator : Model
	{
		public static CarnivalModelLocator Instance
		{
			get
			{
				return SingletonProvider<CarnivalModelLocator>.Instance;
			}
		}
		
		public List<CarnivalBigGroupInfoData> bigGroups = new List<CarnivalBigGroupInfoData>();

		public Dictionary<int, Dictionary<int,List<CarnivalInfo>>> sevenDict = new Dictionary<int, Dictionary<int, List<CarnivalInfo>>>();
		
		public void Reset()
		{
			SingletonProvider<CarnivalModelLocator>.Clear();
		}
		
		/// <summary>
		/// Groups the input by subType and keeps input order inside each bucket. For example,
		/// entries a, b and c with subTypes 1, 2 and 1 give {1: [a, c], 2: [b]}. The new inner
		/// dictionary replaces whatever the subgroup held before.
		/// </summary>
		public void AddSevenDict(int subGroupId, List<CarnivalInfo> carnivalInfos)
		{
			Dictionary<int, List<CarnivalInfo>> dict = new Dictionary<int, List<CarnivalInfo>>();
			foreach (CarnivalInfo info in carnivalInfos)
			{
				if (!dict.ContainsKey((int)info.subType))
				{
					dict.Add((int)info.subType, new List<CarnivalInfo>());
				}

				dict[(int) info.subType].Add(info);
			}

			if (!sevenDict.ContainsKey(subGroupId))
			{
				sevenDict.Add(subGroupId, new  Dictionary<int, List<CarnivalInfo>>());
			}

			sevenDict[subGroupId] = dict;
		}
		
		/// <summary>
		/// Returns after the first match. If a carnivalId sits in several buckets, only the first
		/// one met in dictionary enumeration order changes. Progress goes into destInfos[0], and an
		/// unknown id changes nothing.
		/// </summary>
		public void UpdateSeven(int carnivalId, int destFinishNum, short carnivalStatus)
		{
			foreach (int subGroupId in sevenDict.Keys)
			{
				foreach (int subtype in sevenDict[subGroupId].Keys)
				{
					List<CarnivalInfo> infos = sevenDict[subGroupId][subtype];
					int carnivalInfosCount = infos.Count;
					for (int i = 0; i < carnivalInfosCount; i++)
					{
						CarnivalInfo info = infos[i];

						if (carnivalId == info.carnivalId)
						{
							info.carnivalStatus = carnivalStatus;
							info.destInfos[0].destGotNum = destFinishNum;
							return;
						}
					}
				}
			}
		}
	}
}
