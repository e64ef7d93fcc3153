/*
 * Builds the elite raid map list: a data list of raids from the templates up to the next raid
 * after the current elite mission, merged with the player's elite raid progress. Every GC_RAID
 * message marks the list as ready and rebuilds it if the view is visible, and OnShow rebuilds it
 * later only after that first message. Each rebuild destroys the old UIEliteMapItem views, makes
 * one per raid, sets the rotation limits and start angle of Rotate from item positions, updates
 * item positions and plays the open effect on the last open item. The subscription is made in
 * OnInitComponents and dropped in OnDestroy.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Arena;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.State;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Level;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Game.Moudles.Map
{
    public class EliteHeroMapList : UIWindow
    {
        /// <summary>
        /// Stays false until the first GC_RAID message, so OnShow does not build the list before
        /// raid data exists.
        /// </summary>
        private bool isInit;
        /// <summary>
        /// Raids to show, in map order; cleared and rebuilt by InitInfoDataProvider on each
        /// Refresh.
        /// </summary>
        private readonly List<RaidInfoData> eliteRaidInfoProvider = new List<RaidInfoData>();
        private List<UIEliteMapItem> itemList = new List<UIEliteMapItem>();
        private GameObject list;

        public ShowModelRotate Rotate;

        public EliteHeroMapList(GameObject root)
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            list = FindChild("ItemList");
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID, GCRaidHandler);
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (isInit)
            {
                Refresh();
            }
        }

        /// <summary>
        /// Destroys item views only when the container was found, but always empties itemList.
        /// </summary>
        public override void Clear()
        {
            if (list != null)
            {
                for (var i = 0; i < itemList.Count; i++)
                {
                    var item = itemList[i];
                    if (item != null)
                    {
                        item.Destroy();
                    }
                }
            }
            itemList.Clear();
        }

        /// <summary>
        /// Any GC_RAID message enables later refreshes; the list is rebuilt at once only when its
        /// root is active in the hierarchy.
        /// </summary>
        private void GCRaidHandler(MessageObject eb)
        {
            isInit = true;
            //在住界面消息更新处理
            if (ViewRoot != null && ViewRoot.activeInHierarchy)
                Refresh();
        }

        /// <summary>
        /// Order matters: the template-based list is built first, and the player's elite progress
        /// is merged into it before the views are made.
        /// </summary>
        private void Refresh()
        {
            InitInfoDataProvider();
            List<RaidInfoData> ri = RaidModelLocator.Instance.EliteRaidInfos;
            UpdateRaidInfoDatas(eliteRaidInfoProvider, ri);
            UpdateList();
        }

        /// <summary>
        /// 关卡显示
        /// </summary>
        public void UpdateList()
        {
            // The old views are destroyed first, so each call leaves exactly one view per raid in
            // the data list.
            Clear();
            for (var i = 0; i < eliteRaidInfoProvider.Count; i++)
            {
                var item = new UIEliteMapItem();
                item.Show(list.transform);
                itemList.Add(item);
                // Data is set after Show, so the item is already placed under the list's transform
                // when it receives its raid.
                item.Data = eliteRaidInfoProvider[i];
            }
            UpdateScreen();
            UpdatePos();

            ShowLastOpenEffect();
        }

        private void ShowLastOpenEffect()
        {
            var lastItem = GetLastItem();
            if (lastItem != null)
                lastItem.LastOpen();
        }

        /// <summary>
        /// Searches from the end, so it returns the highest open item, or null when none is open.
        /// </summary>
        private UIEliteMapItem GetLastItem()
        {
            for (var i = itemList.Count - 1; i >= 0; i--)
            {
                var item = itemList[i];
                if (item != null && item.IsMapOpen)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 更新屏幕大小
        /// </summary>
        public void UpdateScreen()
        {
            if (Rotate != null && Rotate.Target != null && itemList.Count > 0)
            {
                UIEliteMapItem firstItem = itemList[0];
                // With no open item, the first item's chapter is used as the target.
                UIEliteMapItem lastItem = GetLastItem() == null ? firstItem : GetLastItem();
                Vector3 firstPos = BuildlingItemPos.Singleton.GetScreenPos(firstItem.Chapter, RaidConstent.SelMapType.EliteRaid);
                Vector3 lastPos = BuildlingItemPos.Singleton.GetScreenPos(lastItem.Chapter, RaidConstent.SelMapType.EliteRaid);
                // A clicked elite hero building position replaces the last open chapter's
                // position, but only when it is set (not -1), isPassWindowElite is false and the
                // position is not zero.
                if (BuildlingItemPos.LastClickEliteHeroItem != -1 && !MissonEnterLocator.Instance.isPassWindowElite)//用户是通过点击地图全局界面英雄地图建筑进行进入，对应
                {
                    Vector3 elitePos = BuildlingItemPos.Singleton.GetScreenPos(BuildlingItemPos.LastClickEliteHeroItem, RaidConstent.SelMapType.NormalRaid);
                    if (elitePos != Vector3.zero)
                    {
                        lastPos = elitePos;
                    }
                }
                Vector3 normalPos = BuildlingItemPos.Singleton.GetScreenPos(36, RaidConstent.SelMapType.NormalRaid);
                Vector3 origenPos = new Vector3(30, 116f, 0);
                // The Y limit sits 10 below the first item's position and 10 above the normal-raid
                // position for 36; for example, a firstPos.y of 50 gives a MinYEuler of 40, and a
                // zero position gives 116.
                Rotate.MinYEuler = firstPos != Vector3.zero ? firstPos.y - 10f : origenPos.y;
                Rotate.MaxYEuler = normalPos != Vector3.zero ? normalPos.y + 10f : origenPos.y;
                if (lastPos != Vector3.zero)
                {
                    // The whole position vector is used as Euler angles for the rotation target.
                    Rotate.Target.eulerAngles = lastPos;
                }
                else
                {
                    Rotate.Target.eulerAngles = origenPos;
                }
            }
        }

        public void UpdatePos()
        {
            for (var i = 0; i < itemList.Count; i++)
            {
                var item = itemList[i];
                item.UpdatePosition();
            }
        }

        /// <summary>
        /// Selects every item whose BuildName matches, not only the first.
        /// </summary>
        public void SelectItem(string name)
        {
            for (var i = 0; i < itemList.Count; i++)
            {
                var item = itemList[i];
                if (item != null && item.BuildName == name)
                {
                    item.Select();
                }
            }
        }

        /// <summary>
        /// Copies the elite raid map in the dictionary's enumeration order up to and including the
        /// raid after CurEliteMissionId; if that id never appears, every raid is copied.
        /// </summary>
        private void InitInfoDataProvider()
        {
            eliteRaidInfoProvider.Clear();
            int lastRaidId = RaidManager.Instance.GetNextRaidId(RaidManager.Instance.CurEliteMissionId);
            Dictionary<int, List<int>> normalRaidWithStages = RaidManager.Instance.GetRaidAndStageMapByRaidType(
                RaidConstent.PveBattleType.Elite);
            Dictionary<int, List<int>> tmpDic = new Dictionary<int, List<int>>();
            foreach (KeyValuePair<int, List<int>> item in normalRaidWithStages)
            {
                tmpDic.Add(item.Key, item.Value);
                if (item.Key == lastRaidId)
                    break;
            }

            foreach (KeyValuePair<int, List<int>> item in tmpDic)
            {
                RaidInfoData rid = RaidManager.Instance.GetRaidInfoData(item.Key);
                int mapId = item.Key;
                // A raid with no player data gets an empty entry, with one blank stage per
                // template stage id.
                if (rid == null)
                {
                    rid = new RaidInfoData()
                       {
                           raidTemplateId = mapId,
                           stageInfo = new List<RaidStageInfoData>(),
                       };
                    List<int> stageList = item.Value;
                    int stageCount = stageList.Count;
                    for (int j = 0; j < stageCount; j++)
                    {
                        int stageId = stageList[j];
                        RaidStageInfoData r = new RaidStageInfoData()
                                              {
                                                  stageTempId = stageId
                                              };
                        rid.stageInfo.Add(r);
                    }
                }
                else
                {
                    // Existing player data is copied into a new RaidInfoData, and its stage list
                    // is then rebuilt in template order.
                    rid = new RaidInfoData()
                             {
                                 raidTemplateId = rid.raidTemplateId,
                                 recieveReward = rid.recieveReward,
                                 stageInfo = rid.stageInfo
                             };
                    List<int> stageList = item.Value;
                    int stageCount = stageList.Count;
                    var stageInfo = new List<RaidStageInfoData>();
                    for (int j = 0; j < stageCount; j++)
                    {
                        int stageId = stageList[j];
                        // For template stages [101, 102, 103] with stored data for 101 and 103,
                        // the new list is [stored 101, blank 102, stored 103]; stored stages
                        // missing from the template are left out.
                        RaidStageInfoData stage = rid.stageInfo.Find(t => t.stageTempId == stageId);
                        if (stage != null)
                        {
                            stageInfo.Add(stage);
                        }
                        else
                        {
                            RaidStageInfoData rs = new RaidStageInfoData()
                                                   {
                                                       stageTempId = stageId
                                                   };
                            stageInfo.Add(rs);
                        }
                    }
                    rid.stageInfo = stageInfo;
                }
                eliteRaidInfoProvider.Add(rid);
            }
        }

        /// <summary>
        /// Merges newDatas into infoDatas by raidTemplateId; raids missing from infoDatas are
        /// skipped, and a null newDatas changes nothing.
        /// </summary>
        private void UpdateRaidInfoDatas(List<RaidInfoData> infoDatas, List<RaidInfoData> newDatas)
        {
            if (newDatas != null)
            {
                for (int i = newDatas.Count, j = 0; j < i; j++)
                {
                    RaidInfoData data = newDatas[j];
                    RaidInfoData info = infoDatas.Find(delegate(RaidInfoData temp) { return temp.raidTemplateId == data.raidTemplateId; });
                    if (info == null)
                    {
                        continue;
                    }
                    info.recieveReward = data.recieveReward;
                    List<RaidStageInfoData> stateDatas = data.stageInfo;
                    if (null != stateDatas)
                    {
                        int stateCount = stateDatas.Count;
                        List<RaidStageInfoData> infoList = info.stageInfo;
                        for (int k = 0; k < stateCount; k++)
                        {
                            RaidStageInfoData state = stateDatas[k];
                            RaidStageInfoData temp =
                                infoList.Find(delegate(RaidStageInfoData s) { return s.stageTempId == state.stageTempId; });
                            if (temp != null)
                            {
                                // Stars only go up: stored 3 with incoming 1 stays 3, and stored 2
                                // with incoming 3 becomes 3. Today's finish count is always
                                // replaced.
                                if (temp.star < state.star)
                                {
                                    temp.star = state.star;
                                }
                                temp.todayFinishTimes = state.todayFinishTimes;
                            }
                            else
                            {
                                // Stages not yet in the list are added at its end.
                                infoList.Add(state);
                            }
                        }
                    }
                }
            }
        }

        protected override void OnHide()
        {
            base.OnHide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Balances the Subscribe in OnInitComponents so that GCRaidHandler is no longer called
            // after destruction.
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID, GCRaidHandler);
        }
    }
}
