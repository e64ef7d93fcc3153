/*
 * Shows the normal-raid chapter list up to the next mission and provides MapBuilding, a picking
 * and highlight wrapper for one building object in a map scene. MainMapList does not refresh until
 * the first GC_RAID notification has set isInit. After that, a GC_RAID while visible, or any later
 * OnShow, runs Refresh. Refresh first builds a skeleton of chapters and stages from the raid
 * templates, trimmed at the next mission. It then merges the server's NormalRaidInfos into that
 * skeleton and rebuilds the item views from the merged data. MapBuilding must be given a root
 * through Init before Collide or Highlight have anything to work on, and Clear drops what Init
 * gathered.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;

using UnityEngine;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Map
{
    /// <summary>
    /// 一般流程Rect
    /// </summary>
    public class MainMapList : UIWindow
    {
        /// <summary>
        /// Set only by GCRaidHandler, so showing the window before any raid data has arrived leaves
        /// the list empty.
        /// </summary>
        private bool isInit;
        private GameObject list;

        /// <summary>
        /// Created in OnInitComponents; Clear and UpdateList rely on it being non-null.
        /// </summary>
        private List<UIMainMapItem> itemList;

        public ShowModelRotate Rotate;

        /// <summary>
        /// Merged chapter data, rebuilt on every Refresh and read by UpdateList by index.
        /// </summary>
        private readonly List<RaidInfoData> normalRaidInfoProvider = new List<RaidInfoData>();

        public MainMapList(GameObject root)
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            list = FindChild("ItemList");
            itemList = new List<UIMainMapItem>();
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID, GCRaidHandler);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Before the first GC_RAID, showing does not build anything.
            if (isInit)
            {
                Refresh();
            }
        }

        private void GCRaidHandler(MessageObject eb)
        {
            isInit = true;
            // When hidden, the data is only flagged ready, and the next OnShow performs the
            // refresh.
            if (ViewRoot != null && ViewRoot.activeInHierarchy)
            {
                Refresh();
            }
        }

        private void Refresh()
        {
            // Order matters: the skeleton must exist before UpdateRaidInfoDatas can find records
            // to merge into, and UpdateList reads the merged result.
            InitInfoDataProvider();
            List<RaidInfoData> normalRaidInfoDatas = RaidModelLocator.Instance.NormalRaidInfos;
            UpdateRaidInfoDatas(normalRaidInfoProvider, normalRaidInfoDatas);
            UpdateList();
        }

        private void InitInfoDataProvider()
        {
            normalRaidInfoProvider.Clear();
            // The cutoff is the raid following the current mission, so the next unplayed chapter
            // is included.
            int currentMission = RaidManager.Instance.GetNextRaidId(RaidManager.Instance.CurMissionId);
            Dictionary<int, List<int>> raidmaps =
                    RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Normal);
            Dictionary<int, List<int>> normalsRaidmaps = new Dictionary<int, List<int>>();
            // Entries are copied until and including currentMission. Example: raids 1, 2, 3, 4
            // with currentMission 3 gives 1, 2, 3. If no key matches, every entry is copied.
            foreach (var mapEntry in raidmaps)
            {
                normalsRaidmaps.Add(mapEntry.Key,mapEntry.Value);
                if (mapEntry.Key == currentMission)
                {
                    break;
                }
            }
            foreach (var mapEntry in normalsRaidmaps)
            {
                RaidInfoData raidData = RaidManager.Instance.GetRaidInfoData(mapEntry.Key);
                // No stored record: a blank chapter is built with one empty stage entry per
                // template stage.
                if (raidData == null)
                {
                    raidData = new RaidInfoData
                    {
                        raidTemplateId = mapEntry.Key,
                        stageInfo = new List<RaidStageInfoData>()
                    };

                    List<int> stageMap = mapEntry.Value;
                    int stageCount = stageMap.Count;
                    for (int i = 0; i < stageCount; i++)
                    {
                        int stageId = stageMap[i];
                        RaidStageInfoData stateInfoData = new RaidStageInfoData
                        {
                            stageTempId = stageId
                        };
                        raidData.stageInfo.Add(stateInfoData);
                    }
                }
                else
                {
                    // A fresh RaidInfoData wraps the stored record's fields. Its stage list is
                    // then replaced by one ordered like the template. Stages found by Find are the
                    // same RaidStageInfoData objects as in the record GetRaidInfoData returned, so
                    // later changes to their fields are visible through both.
                    raidData = new RaidInfoData
                    {
                        raidTemplateId = raidData.raidTemplateId,
                        recieveReward = raidData.recieveReward,
                        stageInfo = raidData.stageInfo
                    };

                    List<int> stageMap = mapEntry.Value;
                    int stageCount = stageMap.Count;
                    // Follows the template's stage order, and any recorded stage missing from the
                    // template is dropped.
                    List<RaidStageInfoData> newStageInfoDatas = new List<RaidStageInfoData>();
                    for (int i = 0; i < stageCount; i++)
                    {
                        int stageId = stageMap[i];
                        RaidStageInfoData recordState = raidData.stageInfo.Find(
                        state => state.stageTempId == stageId);
                        if (recordState != null)
                        {
                            newStageInfoDatas.Add( recordState);
                        }
                        else
                        {
                            newStageInfoDatas.Add(new RaidStageInfoData {stageTempId = stageId});
                        }
                    }
                    raidData.stageInfo = newStageInfoDatas;
                }
                // Each kept chapter gets exactly one provider entry, in the same order as
                // normalsRaidmaps.
                normalRaidInfoProvider.Add(raidData);
            }
        }

        public void UpdateList()
        {
            // Destroys the previous views before rebuilding.
            Clear();
            for (var i = 0; i < normalRaidInfoProvider.Count; i++)
            {
                var item = new UIMainMapItem();
                item.Show(list.transform);
                itemList.Add(item);
                // Data is assigned after the item is parented under the list root.
                item.Data = normalRaidInfoProvider[i];
            }

            // UpdateScreen needs the populated itemList, so it runs after the loop.
            UpdateScreen();
            UpdatePos();
            ShowLastOpenEffect();
        }
        /// <summary> ///显示最后一个开启 </summary>
        private void ShowLastOpenEffect()
        {
            UIMainMapItem item = GetLastItem();
            if (item != null)
            {
                item.LastOpen();
            }
        }
        /// <summary>
        /// 获取
        /// </summary>
        private UIMainMapItem GetLastItem()
        {
            // Walking backwards returns the highest-index open chapter, or null when none is open.
            for (int i = itemList.Count-1; i >=0; i--)
            {
                UIMainMapItem item = itemList[i];
                if (item!=null&&item.IsMapOpen)
                {
                    return item;
                }
            }
            return null;
        }

        public void UpdateScreen()
        {
            // The itemList.Count check guards the itemList[0] read.
            if (Rotate!=null&&Rotate.Target!=null&&itemList.Count>0)
            {
               
                UIMainMapItem firstItem = itemList[0];
                UIMainMapItem lastItem = GetLastItem();
                // With nothing open, the view aims at the first chapter.
                lastItem = lastItem == null ? firstItem : lastItem;


                Vector3 firstPos = BuildlingItemPos.Singleton.GetScreenPos(firstItem.Chapter, RaidConstent.SelMapType.NormalRaid);
                Vector3 lastPos = BuildlingItemPos.Singleton.GetScreenPos(lastItem.Chapter, RaidConstent.SelMapType.NormalRaid);
                // A remembered click overrides the last open chapter only while isPassWindow is
                // false, and only if its position is non-zero.
                if (BuildlingItemPos.LastClickMainMapItem != -1 && !MissonEnterLocator.Instance.isPassWindow)
                {
                    Vector3 clickPos = BuildlingItemPos.Singleton.GetScreenPos(BuildlingItemPos.LastClickMainMapItem, RaidConstent.SelMapType.NormalRaid);
                    if (clickPos!=Vector3.zero)
                    {
                        lastPos = clickPos;
                    }
                }
                
                // The position of chapter 36 sets the upper rotation bound.
                Vector3 maxPos =BuildlingItemPos.Singleton.GetScreenPos(36,RaidConstent.SelMapType.NormalRaid);
                Vector3 defaultPos = new Vector3(30f, 116f, 0);

                // Bounds get a 10-unit margin. Example: maxPos.y = 200 gives MaxYEuler 210. A zero
                // position falls back to 116.
                Rotate.MinYEuler = firstPos != Vector3.zero ? (firstPos.y - 10) : defaultPos.y;
                Rotate.MaxYEuler = maxPos != Vector3.zero ? (maxPos.y + 10) : defaultPos.y;

                if (lastPos!=Vector3.zero)
                {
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
                // Each item also receives its list index.
                itemList[i].SetUIName(i);
            }
        }

        public void SelectItem(string name)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                UIMainMapItem item = itemList[i];
                if (item != null && item.BuildName == name)
                {
                    item.Select();
                }
            }
        }

        /// <summary>
        /// Merges server data into the skeleton. A server stage entry not yet in the record is
        /// appended as that same object. An existing stage keeps the higher star count and takes
        /// the server's todayFinishTimes. Example: recorded 2 stars with server 1 → stays 2, while
        /// server 3 → 3.
        /// </summary>
        private void UpdateRaidInfoDatas(List<RaidInfoData> infoDatas, List<RaidInfoData> newDatas)
        {
            if (newDatas != null)
            {
                int count = newDatas.Count;
                for (int i = 0; i < count; i++)
                {
                    RaidInfoData data = newDatas[i];
                    // A server raid that is not present in infoDatas, such as one beyond the
                    // trimmed list, gives a null record and is skipped.
                    RaidInfoData record = infoDatas.Find(info => info.raidTemplateId == data.raidTemplateId);
                    if (record == null)
                    {
                        continue;
                    }
                    // The reward flag always follows the server.
                    record.recieveReward = data.recieveReward;
                    List<RaidStageInfoData> stageInfoDatas = data.stageInfo;
                    if (stageInfoDatas != null)
                    {
                        int stageCount = stageInfoDatas.Count;
                        List<RaidStageInfoData> recordStageInfoDatas = record.stageInfo;
                        for (int j = 0; j < stageCount; j++)
                        {
                            RaidStageInfoData state = stageInfoDatas[j];
                            RaidStageInfoData recordState = recordStageInfoDatas.Find(s => s.stageTempId == state.stageTempId);
                            if (recordState != null)
                            {
                                // Stars only ever rise through this merge.
                                if (recordState.star < state.star)
                                {
                                    recordState.star = state.star;
                                }
                                recordState.todayFinishTimes = state.todayFinishTimes;
                            }
                            else
                            {
                                recordStageInfoDatas.Add(state);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Items are destroyed only if the list root was found; itemList is emptied regardless.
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
        /// Removes the GC_RAID subscription made in OnInitComponents.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID, GCRaidHandler);
        }
    }


   
    /// <summary>
    /// 建筑类
    /// </summary>
    public class MapBuilding
    {
        /// <summary>
        /// Shader names looked up with Shader.Find when toggling the outline.
        /// </summary>
        private const string DefaultShader = "Mobile/Diffuse";
        private const string SelectShader = "Custom/Model_Outline";

        private GameObject target;
        private BoxCollider[] colliders;
        /// <summary>
        /// Materials gathered by Init; Highlight rewrites their shaders in place.
        /// </summary>
        private readonly List<Material> mtrlList = new List<Material>(64);

        /// <summary>
        /// Outline colour and width applied on each Highlight(true).
        /// </summary>
        public Color HIGHLIGHT_COLOR = new Color(1, 0.925f, 0.5f);
        public float HIGHLIGHT_WIDTH = 0.0635f;

        /// <summary>
        /// colliders stays null until Init finds the object, so Collide reports no hit before then.
        /// </summary>
        public MapBuilding(string _name, string _objectName)
        {
            name = _name;
            ObjectName = _objectName;
            colliders = null;
        }

        public string name { get; private set; }
        public string ObjectName { get; private set; }

        /// <summary>
        /// Looks up ObjectName as a direct child path of root. If it is missing, nothing is
        /// collected, Collide returns false and Highlight has no materials to change.
        /// </summary>
        public void Init(GameObject root)
        {
            Transform child = root.transform.FindChild(ObjectName);
            target = child != null ? child.gameObject : null;
            if (target == null)
            {
                return;
            }

            Renderer[] tRender = target.GetComponentsInChildren<Renderer>();
            foreach (var render in tRender)
            {
                // Unity's Renderer.materials gives this renderer's own material instances, so
                // shader changes affect this building only.
                foreach (var sharedMaterial in render.materials)
                {
                    mtrlList.Add(sharedMaterial);
                }
            }

            colliders = target.GetComponentsInChildren<BoxCollider>();
        }

        public void Clear()
        {
            colliders = null;
            target = null;
            mtrlList.Clear();
        }

        /// <summary>
        /// dist carries the nearest hit so far. A box hit closer than dist lowers it and returns
        /// true immediately. Example: dist 50 and a hit at 30 → dist becomes 30 and the result is
        /// true, while a hit at 60 gives false. Sharing one dist across calls lets only nearer hits
        /// succeed.
        /// </summary>
        public bool Collide(Ray ray, ref float dist)
        {
            if (colliders == null)
            {
                return false;
            }

            for (int i = 0; i < colliders.Length; i++)
            {
                BoxCollider box = colliders[i];
                RaycastHit hitInfo;
                if (box != null && box.Raycast(ray, out hitInfo, float.MaxValue) && dist > hitInfo.distance)
                {
                    dist = hitInfo.distance;
                    return true;
                }
            }
            return false;
        }

        public void Highlight(bool highlight)
        {
            if (highlight)
            {
                foreach (Material material in mtrlList)
                {
                    // Read before the shader swap so the outline shader receives the same texture.
                    Texture tMainTexture = material.mainTexture;
                    material.shader = Shader.Find(SelectShader);
                    material.SetTexture("_mainTexture", tMainTexture);
                    material.SetColor("_outlineColor", HIGHLIGHT_COLOR);
                    material.SetFloat("_outlineWidth", HIGHLIGHT_WIDTH);
                }
            }
            else
            {
                foreach (Material material in mtrlList)
                {
                    // Turning the highlight off restores only the shader; the outline colour and
                    // width values stay set on the materials.
                    material.shader = Shader.Find(DefaultShader);
                }
            }
        }

        public void SetActive(bool value)
        {
            if (target != null)
            {
                target.SetActive(value);
            }
        }
    }


}
