/*
 * Builds the famous-hero map window: a list of raid chapters shown as items on a rotatable map,
 * together with today's remaining famous-hero attempts. OnShow rebuilds famousList from the
 * FamousHero raid templates and then the Epic ones. In each pass open raids are added, and
 * enumeration stops after the first raid that is not open. UpdateList then turns famousList into
 * UIFamousHeroMapItem objects, aims the rotation at a chapter and marks the last open items. The
 * rest-times subscription made in OnInitComponents is removed in OnDestroy.
 */
using System.Collections.Generic;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Map
{
    /// <summary>
    /// 名将地图UIWindow
    /// </summary>
    public class FamousHeroMapList : UIWindow
    {
        /// <summary>
        /// Shows the remaining famous-hero attempts; it is written both on show and whenever the
        /// rest-times notification arrives.
        /// </summary>
        private UILabel todayCountLbl;

        /// <summary>
        /// Parent object for the item views; looked up once in OnInitComponents and used as the
        /// transform every new item is shown under.
        /// </summary>
        private GameObject list;

        /// <summary>
        /// Optional rotation controller; UpdateScreen does nothing when it or its Target is unset.
        /// </summary>
        public ShowModelRotate Rotate;

        /// <summary>
        /// Data behind the items, rebuilt from scratch on every OnShow before UpdateList consumes
        /// it index by index.
        /// </summary>
        private readonly List<FamousMapData> famousList = new List<FamousMapData>();

        /// <summary>
        /// Live item views, one per famousList entry after UpdateList; Clear destroys and empties
        /// them.
        /// </summary>
        private List<UIFamousHeroMapItem> itemList = new List<UIFamousHeroMapItem>();

        public FamousHeroMapList(GameObject root)
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            list = FindChild("ItemList");
            todayCountLbl = FindChildComponent<UILabel>("TodayCount");
            // Keeps the count label current while the window exists.
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_MINGJIANG_REST_TIMES, OnMingJiangRestTimesUpdated);
            
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_MINGJIANG_REST_TIMES, OnMingJiangRestTimesUpdated);
        }

        /// <summary>
        /// Items are destroyed only while the list root exists, but itemList is emptied either way
        /// so stale views are never reused.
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

        private void OnMingJiangRestTimesUpdated(MessageObject eb)
        {
            // Appending string.Empty turns the integer count into the label text.
            todayCountLbl.text = RaidModelLocator.Instance.MingJiangRestTimes + string.Empty;
        }
        protected override void OnShow()
        {
            base.OnShow();
            todayCountLbl.text =  RaidModelLocator.Instance.MingJiangRestTimes+string.Empty;
            // Emptied first so repeated shows do not append duplicate chapters.
            famousList.Clear();
            Dictionary<int, List<int>> raidmaps =
                RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.FamousHero);
            foreach (var mapEntry in raidmaps)
            {
               
                //map和raid 一一对应
                int mapId = mapEntry.Key;
                RaidTemplate raidTemplate = RaidManager.Instance.GetRaidTemplate(mapId);
                // Epic raids are skipped here because the second pass adds them.
                if (raidTemplate.RaidType == (int) RaidConstent.PveBattleType.Epic)
                {
                    continue;
                }

                // Open raids are added and scanning continues. The first raid that is not open is
                // added as a locked entry and ends the pass, so each pass lists at most one locked
                // chapter. Example: A open, B open, C closed, D → A, B, C are listed and D is not.
                var isRaidOpen = RaidManager.Instance.IsRaidOpen(raidTemplate);
                if (isRaidOpen)
                {
                   
                    famousList.Add(new FamousMapData
                    {
                        IsOpen = true,
                        Raid = raidTemplate
                        
                    });
                    continue;
                }
                else
                {
                
                    famousList.Add(new FamousMapData
                    {
                        Raid = raidTemplate
                        
                    });
                    break;
                }
            }
            Dictionary<int, List<int>> epicRaidmaps =
               RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Epic);
            foreach (var mapEntry in epicRaidmaps)
            {

                //map和raid 一一对应
                int mapId = mapEntry.Key;
                RaidTemplate raidTemplate = RaidManager.Instance.GetRaidTemplate(mapId);
                // 4 is the value of PveBattleType.Epic, so only epic templates pass.
                if (raidTemplate.RaidType != 4)
                {
                    continue;
                }

                var isRaidOpen = RaidManager.Instance.IsRaidOpen(raidTemplate);
                if (isRaidOpen)
                {
                    
                    famousList.Add(new FamousMapData
                    {
                        IsOpen = true,
                      
                        Raid = raidTemplate
                      
                    });
                    continue;
                }
                else
                {
                   
                    famousList.Add(new FamousMapData
                    {
                        
                        Raid = raidTemplate
                      
                    });
                    break;
                }
            }
            // Rebuilds the views from the freshly collected data.
            UpdateList();
            
        }

        public void UpdateList()
        {
            // Removes the previous views so each entry has exactly one item.
            Clear();
            for (var i = 0; i < famousList.Count; i++)
            {
                var item = new UIFamousHeroMapItem();
                item.Show(list.transform);
                itemList.Add(item);
                // Data is assigned after the item is shown under the list root.
                item.Data = famousList[i];
            }

            // Runs after the loop because UpdateScreen reads itemList[0] and the last open item.
            UpdateScreen();
            UpdatePos();
            ShowLastOpenEffect();
        }
        /// <summary> ///显示最后一个开启 </summary>
        private void ShowLastOpenEffect()
        {
            // Takes the last open non-epic chapter; every open epic chapter is marked as well, not
            // only the last one.
            UIFamousHeroMapItem item = GetLastItem(false);
            if (item != null)
            {
                item.LastOpen();
            }
            List<UIFamousHeroMapItem> epicItems = GetAllOpenEpicItem();
            for (int i = 0; i < epicItems.Count; i++)
            {
                UIFamousHeroMapItem epicItem = epicItems[i];
                if (epicItem != null)
                {
                    epicItem.LastOpen();
                }
            }
        }
        /// <summary>
        /// 获取
        /// </summary>
        private UIFamousHeroMapItem GetLastItem(bool isEpic)
        {
            // Scanning from the end means the first match is the highest-index open item of the
            // requested kind, or null if none is open.
            for (int i = itemList.Count - 1; i >= 0; i--)
            {
                UIFamousHeroMapItem item = itemList[i];
                if (item != null && item.IsMapOpen &&item.IsEpic==isEpic)
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary> ///获取显示的神割 </summary>
        private List<UIFamousHeroMapItem> GetAllOpenEpicItem()
        {
            List<UIFamousHeroMapItem> needItems = new List<UIFamousHeroMapItem>();

            // Because it walks backwards, the result lists open epic items in reverse display
            // order.
            for (int i = itemList.Count - 1; i >= 0; i--)
            {
                UIFamousHeroMapItem item = itemList[i];
                if (item != null && item.IsMapOpen && item.IsEpic )
                {
                    needItems.Add(item);
                }
            }
            return needItems;
        }
        public void UpdateScreen()
        {
            // Requires at least one item because itemList[0] is read below.
            if (Rotate != null && Rotate.Target != null && itemList.Count > 0)
            {

                UIFamousHeroMapItem firstItem = itemList[0];
                UIFamousHeroMapItem lastItem = GetLastItem(false);
                // With no open chapter the view falls back to the first chapter.
                lastItem = lastItem == null ? firstItem : lastItem;

                Vector3 firstPos = BuildlingItemPos.Singleton.GetScreenPos(firstItem.Chapter, RaidConstent.SelMapType.MingJiangRaid);
                Vector3 lastPos = BuildlingItemPos.Singleton.GetScreenPos(lastItem.Chapter, RaidConstent.SelMapType.MingJiangRaid);
                // -1 means no remembered click; a zero vector from GetScreenPos is treated as "no
                // position", so the last open chapter is kept.
                if (BuildlingItemPos.LastClickFamousHeroItem != -1)
                {
                    Vector3 clickPos = BuildlingItemPos.Singleton.GetScreenPos(BuildlingItemPos.LastClickFamousHeroItem, RaidConstent.SelMapType.MingJiangRaid);
                    if (clickPos != Vector3.zero)
                    {
                        lastPos = clickPos;
                    }
                }

                // The position of chapter 112 fixes the upper rotation bound.
                Vector3 maxPos = BuildlingItemPos.Singleton.GetScreenPos(112, RaidConstent.SelMapType.MingJiangRaid);
                Vector3 defaultPos = new Vector3(30f, 116f, 0);

                // A 10-unit margin is added on each side of the bounds. Example: firstPos.y = 40
                // gives MinYEuler 30. A zero position falls back to 116.
                Rotate.MinYEuler = firstPos != Vector3.zero ? (firstPos.y - 10) : defaultPos.y;
                Rotate.MaxYEuler = maxPos != Vector3.zero ? (maxPos.y + 10) : defaultPos.y;

                if (lastPos != Vector3.zero)
                {
                    // The chapter's position vector is applied directly as the target's Euler
                    // angles.
                    Rotate.Target.eulerAngles = lastPos;
                }
                else
                {
                    Rotate.Target.eulerAngles = defaultPos;
                }
            }
        }

        public void UpdatePos()
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].UpdatePosition();
            }
        }

        /// <summary>
        /// Every item whose BuildName matches is selected, not just the first.
        /// </summary>
        public void SelectItem(string name)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                UIFamousHeroMapItem item = itemList[i];
                if (item != null && item.BuildName == name)
                {
                    item.Select();
                }
            }
        }
    }
}

public class FamousMapData
{
    /// <summary>
    /// False by default, which marks the single locked chapter added after the open ones.
    /// </summary>
    public bool IsOpen;
    public RaidTemplate Raid;
}

/// <summary>
/// Pairs a stage id with whether that stage is cleared.
/// </summary>
public class FamousStageInfoData
{
    public int StageId;
    public bool IsClear;
}
