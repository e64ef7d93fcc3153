/*
 * List entry for one famous-hero raid on the map, wrapping a UIEpicItem for epic raids. OnData
 * stores the FamousMapData and RefreshUi works out the open state, passes the data to the epic
 * item and, for non-epic raids, shows the name, percent of stages cleared and boss icon. Epic
 * raids hide this item's info and turn off its collider. Their Chapter is offset by 100, so they
 * get their own building position. Select opens the mission window, defers to the epic item, or
 * shows the unlock condition as a bubble.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Moudles.Map
{
    public class UIFamousHeroMapItem : ListItem
    {
        private UIEpicItem epicItem;
        private UILabel mapNameLbl;
        private UILabel progressLabel;
        private UISprite famousFlag;
       
        /// <summary>
        /// Set only for non-epic raids; LastOpen reads it to choose between the highlight and no
        /// effect.
        /// </summary>
        private bool clearFlag;

        private Transform missionFlags;
        private Transform info;

        private FamousMapData famousMapData;

        private UIGrid grid;
        private BtnColorGrayControl btnColorGrayControl;
        private Vector3 basePos;
        private UISlider bar;
        private Image icon;
        /// <summary>
        /// Filled only while RaidManager reports the raid as closed; Select shows it when the map
        /// entry is not open.
        /// </summary>
        private string passCondition;

        public int Chapter;
        public string BuildName;

        private UIEffect uiEffect;

        public bool IsEpic;
        public bool IsMapOpen;

        public UIFamousHeroMapItem()
        {
            Load("Map/UIFamousMapItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            epicItem = new UIEpicItem(FindChild("Epic"));
            mapNameLbl = FindChildComponent<UILabel>("MapName");
            famousFlag = FindChildComponent<UISprite>("FamousRemindFlag");
            famousFlag.gameObject.SetActive(false);
            missionFlags = FindChildComponent<Transform>("MissionFlags");
            info = FindChildComponent<Transform>("Info");
            bar = FindChildComponent<UISlider>("Bar");
            progressLabel = FindChildComponent<UILabel>("ProgressLabel");
            icon = FindChildComponent<Image>("BossIcon");
            uiEffect = new UIEffect(FindChild("FamousUIEffect").transform);

            OnClick += OnMapClicked;
            btnColorGrayControl = ViewRoot.GetComponent<BtnColorGrayControl>();
            // Starts with the collider active; RefreshUi disables it for epic raids.
            btnColorGrayControl.DisableCollider = false;
        }

        private void OnMapClicked(object obj)
        {
            Select();
        }

        public void Select()
        {
            // Two open checks apply: the map entry's IsOpen flag and RaidManager's IsMapOpen. When
            // the entry is open but the raid is not, the click does nothing.
            if (famousMapData.IsOpen)
            {
                if (!IsMapOpen)
                {
                    return;
                }
                if (IsEpic)
                {
                    epicItem.OnEpic();
                }
                else
                {
                    // Records which famous-hero chapter was clicked last.
                    BuildlingItemPos.LastClickFamousHeroItem = Chapter;
                    WindowManager.ShowWindow(WindowType.WINDOW_ENTERANDFINISHMISSON, famousMapData.Raid);
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(passCondition))
                {
                    BubbleManager.Instance.ShowBubble(passCondition);
                }
            }
        }

        protected override void OnData()
        {
            base.OnData();
            FamousMapData mapData = Data as FamousMapData;
            if (mapData == null)
            {
                return;
            }
            famousMapData = mapData;
            RefreshUi();
        }

        private void RefreshUi()
        {
            RaidTemplate raidInfo = famousMapData.Raid;
            IsMapOpen = RaidManager.Instance.IsRaidOpen(raidInfo);
            btnColorGrayControl.IsEnabled = IsMapOpen;
            if (!IsMapOpen)
            {
                passCondition = RaidManager.Instance.GetPassCondition(raidInfo);
            }

            epicItem.SetData(famousMapData);
            // Must be computed before the branch below, which lays out the item differently for
            // epic raids.
            IsEpic = raidInfo.RaidType == (int)RaidConstent.PveBattleType.Epic;

            if (IsEpic)
            {
                // Epic raids turn off this item's collider.
                btnColorGrayControl.DisableCollider = true;
                btnColorGrayControl.SetBoxCollider(false);
                missionFlags.gameObject.SetActive(false);
                info.gameObject.SetActive(false);
            }
            else
            {
                mapNameLbl.text = raidInfo.RaidName;
                if (!IsMapOpen)
                {
                    StyleManager.Singleton.ResetLabelStyle(CSS.Styles.STYLE_LIGHT_GRAY_TEXT_Label, mapNameLbl);
                }
                int raidId = raidInfo.Id;
                // Stage ids come from the FamousHero raid-to-stage map and are checked against the
                // cleared set.
                List<int> stageIds = RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.FamousHero)[raidId];
                int count = stageIds.Count;
                int finishedCount = 0;

                for (int i = 0; i < count; i++)
                {
                    bool cleared = RaidModelLocator.Instance.FamousClearId.Contains(stageIds[i]);
                    finishedCount += cleared ? 1 : 0;
                }
                // Cleared fraction, shown floored as a percent; for example 2 of 3 stages gives
                // 0.667 and "66%".
                bar.value = (float)finishedCount / (float) count;
                progressLabel.text = Mathf.FloorToInt(bar.value * 100) + "%";
                icon.Source = ResourcePath.GetCharHead(raidInfo.Icon.ToString());
                clearFlag = RaidManager.Instance.IsRaidClear(raidId);
            }

            // For example, an epic raid in chapter 3 uses building slot 103, which keeps it apart
            // from the normal chapter 3.
            Chapter = IsEpic ? 100 + raidInfo.Chapter : raidInfo.Chapter;
            // For example chapter 5 gives "05", while an epic chapter 103 stays "103".
            BuildName = Chapter < 10 ? ("0" + Chapter) : Chapter.ToString();

            basePos = BuildlingItemPos.Singleton.GetBuildingPos(Chapter, RaidConstent.SelMapType.MingJiangRaid);
            UpdatePosition();
            UpdateFamousMapRemindFlagState(famousMapData.Raid);
        }

        public void UpdateFamousMapRemindFlagState(RaidTemplate raidInfo)
		{
            bool isOpen = PlayerModelLocator.Singleton.OpenRemindFlagFunc();
			if (isOpen)
			{
                bool showRemind = RemindFlagManager.Singleton.GetFamousMapItemRemindFlag(raidInfo);
				famousFlag.gameObject.SetActive(showRemind);
			}
        }

        public void LastOpen()
        {
            // Epic items delegate their effect to the child; others show the highlight until the
            // raid is cleared.
            if (IsEpic)
            {
                epicItem.LastOpen();
            }
            else if (uiEffect != null)
            {
                if (!clearFlag)
                {
                    uiEffect.Load("eff_523_sgwsguanka", UIEffect.EffectLayerType.UI, false);
                }
                else
                {
                    uiEffect.Clear();
                }
            }
        }

        public void UpdatePosition()
        {
            Vector3 uiScreenPos = Vector3.zero;
            if (LayerManager.Instance.UI3dCamera != null)
            {
                uiScreenPos = LayerManager.Instance.UI3dCamera.WorldToScreenPoint(basePos);
            }
            if (UICamera.currentCamera == null)
            {
                // With no current UI camera the item is parked far off-screen.
                ViewRoot.transform.position = new Vector3(-1000, -1000, -1000);
                return;
            }

            Vector3 uiWorldPos = UICamera.currentCamera.ScreenToWorldPoint(uiScreenPos);
            uiWorldPos.z = 0;
            if (null != ViewRoot)
                ViewRoot.transform.position = uiWorldPos;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (uiEffect != null)
            {
                uiEffect.Clear();
                // Cleared and nulled so a later LastOpen skips the effect.
                uiEffect = null;
            }
        }

    }
}
