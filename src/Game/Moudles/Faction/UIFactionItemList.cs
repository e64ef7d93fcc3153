/*
 * Manages a set of UIFactionRaidItem objects under an existing GameObject, keyed by stage id.
 * SetData first destroys every current item and empties the dictionary. It then builds one item
 * per stage entry and hands each item its data and list index. Show walks the same items and
 * either shows them under ViewRoot's transform or hides them.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Template.Raid;
using UnityEngine;
using System.Linq;
using Assets.Scripts.Game.Manager;
using Object = UnityEngine.Object;


namespace Assets.Scripts.Game.Moudles.Faction
{
    public class UIFactionItemList : UIView
    {
        /// <summary>
        /// Maps StageId to its item. It is emptied only by CleanItems, which SetData also calls
        /// first.
        /// </summary>
        readonly Dictionary<int, UIFactionRaidItem> factionRaidItems = new Dictionary<int, UIFactionRaidItem>();

        public UIFactionItemList(GameObject go)
        {
            this.ViewRoot = go;
        }

        /// <summary>
        /// SetData
        /// </summary>
        public void SetData(List<FactionStageInfoData> factionStageInfoDatas)
        {
            //清理掉以前的
            CleanItems();
            // A null list throws here. An empty list leaves no items after the cleanup.
            int rLen = factionStageInfoDatas.Count;
            for (int i = 0; i < rLen; i++)
            {
                UIFactionRaidItem raidItem;
                FactionStageInfoData factionStageInfoData = factionStageInfoDatas[i];

                int stageId = factionStageInfoData.StageId;
                //取得地图对象
                if (!factionRaidItems.ContainsKey(stageId))
                {
                    //新建地图
                    raidItem = new UIFactionRaidItem(ViewRoot);
                    factionRaidItems.Add(stageId, raidItem);
                }
                else
                {
                    raidItem = factionRaidItems[stageId];
                }
                //设置地图
                raidItem.SetData(factionStageInfoData,i);
            }
        }



        /// <summary>
        /// 清理掉所有的事项
        /// </summary>
        public void CleanItems()
        {
            // The values are copied to a list first, so the dictionary is not read while items are
            // being destroyed.
            List<UIFactionRaidItem> raidItems = factionRaidItems.Values.Select(value => value).ToList();
            int rLen = raidItems.Count;
            for (int i = rLen - 1; i >= 0; i--)
            {
                UIFactionRaidItem raidItem = raidItems[i];
                if (raidItem != null)
                {
                    //需要在移除父资源之前执资源掉用 Destroy
                    raidItem.Destroy();
                }
            }
            // Cleared only after every item has been destroyed, so later SetData calls create
            // fresh items.
            factionRaidItems.Clear();
        }

        /// <summary>
        /// 显隐界面
        /// </summary>
        /// <param name="show">If set to <c>true</c> show.</param>
        public void Show(bool show)
        {
            // Show(true) re-parents or positions each item under ViewRoot's transform by passing
            // it in, while Show(false) only hides each item.
            List<UIFactionRaidItem> raidItems = factionRaidItems.Values.Select(value => value).ToList();
            int rLen = raidItems.Count;
            if (show)
            {
                for (int i = rLen - 1; i >= 0; i--)
                {
                    UIFactionRaidItem itemIns = raidItems[i];
                    if (itemIns != null)
                    {
                        itemIns.Show(ViewRoot.transform);
                    }
                }
            }
            else
            {
                for (int i = rLen - 1; i >= 0; i--)
                {
                    UIFactionRaidItem itemIns = raidItems[i];
                    //必要检验
                    if (itemIns != null)
                    {
                        itemIns.Hide();
                    }
                }
            }
        }

    }
}
