/*
 * Holds the stage nodes of one raid map, keyed by stage template id. Each SetData overload first
 * destroys every existing node through CleanItems. It then creates one UIRaidItem under ViewRoot
 * per entry and passes it the entry, the map type and the entry's list position. Show shows or
 * hides all nodes together.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Core.World;

using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Moudles.Map
{
    public class UIRaidItemList : UIView
    {
        /// <summary>
        /// Keys are stage template ids. Only the SetData overloads add entries, and CleanItems
        /// removes them.
        /// </summary>
        private readonly Dictionary<int, UIRaidItem> raidItems = new Dictionary<int, UIRaidItem>();

        public UIRaidItemList(GameObject go)
        {
            ViewRoot = go;
        }

        public void SetData(RaidInfoData data, RaidConstent.SelMapType mapType)
        {
            // A null argument leaves the current nodes in place. Because CleanItems runs first,
            // the dictionary starts empty, so a node is reused only when a template id repeats in
            // the list. For example, two entries with id 5 share one node, which ends up with the
            // later entry and its index.
            if (data != null)
            {
                CleanItems();
                List<RaidStageInfoData> stageDatas = data.stageInfo;
                int sumStageCount = stageDatas.Count;
                for (int i = 0; i < sumStageCount; i++)
                {
                    RaidStageInfoData stageData = stageDatas[i];
                    UIRaidItem raidItem;
                    int templateId = stageData.stageTempId;
                    if (!raidItems.ContainsKey(templateId))
                    {
                        raidItem = new UIRaidItem(ViewRoot);
                        raidItems.Add(templateId, raidItem);
                    }
                    else
                    {
                        raidItem = raidItems[templateId];                        
                    }
                    raidItem.SetData(stageData, mapType, i);                       
                }                
            }
        }

        public void SetData(List<FamousStageInfoData> famousStageInfoDatas,RaidConstent.SelMapType mapType)
        {
            // Follows the same flow for famous stages, keyed by StageId.
            CleanItems();
            
            int famousStageCount = famousStageInfoDatas.Count;
            for (int i = 0; i < famousStageCount; i++)
            {
                FamousStageInfoData famousStageInfoData = famousStageInfoDatas[i];
                UIRaidItem raidItem;
                int templateId = famousStageInfoData.StageId;
                if (!raidItems.ContainsKey(templateId))
                {
                    raidItem = new UIRaidItem(ViewRoot);
                    raidItems.Add(templateId, raidItem);
                }
                else
                {
                    raidItem = raidItems[templateId];
                }
                raidItem.SetData(famousStageInfoData,mapType,i );
            }
        }

        public void CleanItems()
        {
            // Destroys every node from a copied list, skipping null entries, then empties the
            // dictionary so the next SetData builds fresh nodes.
            List<UIRaidItem> raideItemList = raidItems.Values.Select(value => value).ToList();
            int count = raideItemList.Count;
            for (int i = count - 1; i >= 0; --i)
            {
                UIRaidItem raidItem = raideItemList[i];
                if (raidItem != null)
                {
                    raidItem.Destroy();
                }
            }
            raidItems.Clear();
        }

        public void Show(bool show)
        {
            List<UIRaidItem> raideItemList = raidItems.Values.Select(value => value).ToList();
            int count = raideItemList.Count;
            // Shows each node under ViewRoot or hides each one, skipping null entries.
            if (show)
            {
                for (int i = count - 1; i >= 0; --i)
                {
                    UIRaidItem raidItem = raideItemList[i];
                    if (raidItem != null)
                    {
                        raidItem.Show(ViewRoot.transform);
                    }
                }
            }
            else
            {
                for (int i = count - 1; i >= 0; --i)
                {
                    UIRaidItem raidItem = raideItemList[i];
                    if (raidItem != null)
                    {
                        raidItem.Hide();
                    }
                }
            }
        }
    }
}
