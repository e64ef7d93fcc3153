/*
 * Keeps activity state from the server in one shared instance that SingletonProvider supplies.
 * Reset clears the provider, so the next Instance read builds a fresh object with empty
 * collections. AddActivityDict stores the goal list for an activity id and replaces any earlier
 * list. UpdateActivityDest later changes one goal in that stored list in place. A list has to be
 * added before its updates arrive, because updates for unknown activity ids are dropped.
 */
using System.Collections.Generic;

using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.Message.ModelLocator
{
	public class ActivityModelLocator : Model
	{
		public static ActivityModelLocator Instance
		{
			get
			{
				return SingletonProvider<ActivityModelLocator>.Instance;
			}
		}

		public List<LimitActivityInfoData> limitActivity;
		public int luckyMoneyCost;
		public bool hasConsumeActivity;

		public List<ActivityGroupInfoData> bigGroups = new List<ActivityGroupInfoData>();
		
		public Dictionary<int, List<ActivityDestMsgData>> activityDict = new Dictionary<int, List<ActivityDestMsgData>>();
		
		public List<ConsumeActivityInfoData> consumeActivityList = new List<ConsumeActivityInfoData>();
		
		public void Reset()
		{
			SingletonProvider<ActivityModelLocator>.Clear();
		}

		public void AddActivityDict(int activityId, List<ActivityDestMsgData> destInfos)
		{
			activityDict[activityId] = destInfos;
		}

		/// <summary>
		/// Walks the stored list in order and stops at the first goal whose destId matches. Only
		/// destInfos[0] receives the progress count, so each goal needs at least one entry there.
		/// </summary>
		public void UpdateActivityDest(int activityId, int destId, int destFinishNum, short status)
		{
			if (!activityDict.ContainsKey(activityId))
			{
				return;
			}
			List<ActivityDestMsgData> destMsgs = activityDict[activityId];
			int destMsgCount = destMsgs.Count;
			for (int i = 0; i < destMsgCount; i++)
			{
				ActivityDestMsgData dest = destMsgs[i];
				
				// A goal whose activityId differs from the requested one ends the search, so goals
				// placed after it are never reached.
				if (activityId != dest.activityId) 
				{
					break;
				}
				
				if (destId == dest.destId)
				{
					dest.status = status;
					dest.destInfos[0].destGotNum = destFinishNum;
					break;
				}
			}
		}
	}
}
