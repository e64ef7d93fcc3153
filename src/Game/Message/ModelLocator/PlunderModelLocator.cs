/*
 * Keeps plunder results (reward exp, silver, chip id, drops) and a list of treasure fragments
 * keyed by templateId. It sits behind a static instance that Reset discards. UpdateTreasureFrag
 * swaps in the entry with the same templateId or appends a new one. RemoveTreasureFrag lowers one
 * fragment's count and drops the entry when the count reaches zero.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Message.ModelLocator
{
    public class PlunderModelLocator : Model
    {
        private static PlunderModelLocator instance = null;
        public int rewardExp;
        public int rewardSilver;
        public int chipId;

        public List<GameObjectParamData> TreasureDebris = new List<GameObjectParamData>();
        public List<DropInfoData> dropInfo;
        public List<int> InitDebris = new List<int>();

        public PlunderModelLocator()
        {
        }

        public static PlunderModelLocator Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlunderModelLocator();
                }

                return instance;
            }
        }

        public void Reset()
        {
            instance = null;
        }
        /// <summary>
        /// Replaces the whole object at the matching index rather than copying fields. As long as
        /// entries are added only here, the list keeps one entry per templateId.
        /// </summary>
        public void UpdateTreasureFrag(GameObjectParamData gameObjectParamData)
        {
            int i = 0;
            int count = TreasureDebris.Count;
            for (; i < count; i++)
            {
                GameObjectParamData treasureFrag = TreasureDebris[i];
                if (treasureFrag.templateId == gameObjectParamData.templateId)
                {
                    TreasureDebris[i] = gameObjectParamData;
                    break;
                }
            }
            // i only equals count when the loop ran to the end without a break, that is, no match
            // was found.
            if (i == count)
            {
                TreasureDebris.Add(gameObjectParamData);
            }
        }
        public void RemoveTreasureFrag(int templateId)
        {
            int count = TreasureDebris.Count;
            for (int i = 0; i < count; i++)
            {
                GameObjectParamData treasureFrag = TreasureDebris[i];
                if (treasureFrag.templateId == templateId)
                {
                    // Only the first match is decremented. For example, count 2 becomes 1 and
                    // stays, while count 1 becomes 0 and the entry is removed. The break after
                    // RemoveAt stops the loop from using the now stale count. An unknown
                    // templateId changes nothing.
                    TreasureDebris[i].count--;
                    if (TreasureDebris[i].count == 0)
                    {
                        TreasureDebris.RemoveAt(i);
                    }
                    break;
                }
            }
        }
    }
}
