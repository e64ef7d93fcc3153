/*
 * A list item that places one guild raid chapter on a map and handles clicks on it. OnData stores
 * the FactionMapData, and InitUi derives everything shown from it. That covers the clear and
 * current flags, the lock and pass sprites, the gray state, the chapter name, stage progress, boss
 * icon, map position, remind flag and opening-time label. Select uses the stored data, together
 * with GuildModelLocator's daily finished raid ids and open status, to either open the
 * mission-select window or show a bubble. UpdatePosition projects the chapter's 3D map position
 * onto the NGUI camera. LastOpen plays or clears the highlight effect, and OnDestroy releases it.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles;
using Assets.Scripts.Game.Moudles.Map;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Core.World.UI;
namespace Assets.Scripts.Game.Moudles.Faction
{
    /// <summary>
    /// 帮派副本地图地点 Item
    /// </summary>
    public class UIFactionMapItem : ListItem
    {
        private UILabel mapNameLbl;
        private UILabel progressLabel;
        private UISprite factionFlag;
        private UISprite lockSprite;
        private UISprite passSprite;
        private UILabel labelPassSkill;
        /// <summary>
        /// Set in InitUi from IsRaidClear; LastOpen reads it to choose between playing and clearing
        /// the effect.
        /// </summary>
        private bool clearFlag;
        private FactionMapData factionMapData;
        private UIGrid grid;
        private BtnColorGrayControl btnColorGrayControl;
        /// <summary>
        /// The chapter's world position on the 3D map, from BuildlingItemPos. UpdatePosition
        /// re-projects it whenever it is called.
        /// </summary>
        private Vector3 basePos;
        private UISlider bar;
        private Image icon;
        public int Chapter;
        /// <summary>
        /// A two-digit chapter string, for example 7 becomes "07" and 12 stays "12".
        /// </summary>
        public string BuildName;
        private UIEffect uiEffect;
        public bool IsMapClear;
        public bool IsCurrentRaid;
        private UILabel timeValueLabel;

        public UIFactionMapItem()
        {
            this.Load("Faction/UIFactionMapItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            mapNameLbl = FindChildComponent<UILabel>("MapName");
            factionFlag = FindChildComponent<UISprite>("FactionRemindFlag");
            // Starts hidden; only UpdateFactionMapRemindFlagState turns it on, and only when the
            // remind function is open.
            factionFlag.gameObject.SetActive(false);
            bar = FindChildComponent<UISlider>("Bar");
            progressLabel = FindChildComponent<UILabel>("ProgressLabel");
            icon = FindChildComponent<Image>("BossIcon");
            lockSprite = FindChildComponent<UISprite>("Lock");
            passSprite = FindChildComponent<UISprite>("Sprite_Pass");
            timeValueLabel= FindChildComponent<UILabel>("Label_TimeValue");
            labelPassSkill = FindChildComponent<UILabel>("Label_PassSkill");
            uiEffect = new UIEffect(FindChild("FactionUIEffect").transform);

            // An existing BtnColorGrayControl on the root is reused, so repeated initialization
            // does not stack components.
            btnColorGrayControl = ViewRoot.GetComponent<BtnColorGrayControl>();
            if (btnColorGrayControl == null)
            {
                btnColorGrayControl = ViewRoot.AddComponent<BtnColorGrayControl>();
            }
            btnColorGrayControl.DisableCollider = false;
        }

        /// <summary>
        /// 点击章节，打开选择章节ItemLit列表
        /// </summary>
        public void Select()
        {
            // The chapter is recorded before any check, so even a refused click updates the last
            // clicked item.
            BuildlingItemPos.LastClickEliteHeroItem = Chapter;
            // factionMapData is only set by OnData, so Select must not run before the item has
            // received data.
            if (factionMapData.IsOpen)
            {
                // The base template is only checked for existence here. If it is missing, the
                // click is logged and nothing opens.
                GuildRaidBaseTemplate raidBase = RaidManager.Instance.GetGuildRaidBaseTemplate();
                if (raidBase == null)
                {
                    Core.Utils.Logger.Log("not found :guildRaidBaseTmp");
                    return;
                }
                // For a map that is not current, a raid in the daily finished list opens the
                // mission window right away, and any other raid shows the "notFight" bubble. Only
                // when the finished list is null does it fall through to the open-time check.
                if (!factionMapData.IsCurrentMap)
                {

                    if (GuildModelLocator.Singleton.dailyFinishedRaidIds != null&&
                GuildModelLocator.Singleton.dailyFinishedRaidIds.Contains(factionMapData.Raid.Id))
                    {
                        Core.World.WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTION_SElECT_MISSION, factionMapData.Raid);
                        return;
                    }
                    else if (GuildModelLocator.Singleton.dailyFinishedRaidIds != null &&
                        !GuildModelLocator.Singleton.dailyFinishedRaidIds.Contains(factionMapData.Raid.Id))
                    {
                        Widget.BubbleManager.Instance.ShowBubble(UI.Lang.GetValue(UI.MoudleName.factionraid, "notFight"));
                        return;
                    }
                }
            
                // The current map, or a non-current one with no finished list, opens only while
                // the guild raid is in its open period.
                if (!GuildModelLocator.Singleton.openStatus)
                {
                    Widget.BubbleManager.Instance.ShowBubble(UI.Lang.GetValue(UI.MoudleName.factionraid, "notOpenTime"));
                    return;
                }
                Core.World.WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTION_SElECT_MISSION, factionMapData.Raid);
            }
            else
            {
                Widget.BubbleManager.Instance.ShowBubble(UI.Lang.GetValue(UI.MoudleName.factionraid, "notOpen"));
            }
        }

        protected override void OnData()
        {
            base.OnData();
            FactionMapData mapData = this.Data as FactionMapData;
            if (mapData == null)
            {
                return;
            }
            factionMapData = mapData;
            InitUi();
        }

        private void InitUi()
        {
            RaidTemplate raidTemplate = factionMapData.Raid;
            IsMapClear = RaidManager.Instance.IsRaidClear(raidTemplate.Id);
            bool isCurrent = raidTemplate.Id == GuildModelLocator.Singleton.currentRaidId;
            IsCurrentRaid = isCurrent;
            // The current raid is always enabled, and any other raid is enabled only when cleared.
            // For example, an uncleared non-current raid is grayed, locked and given the gray
            // label style.
            if (isCurrent)
            {
                btnColorGrayControl.IsEnabled = true;
            }
            else
            {
                btnColorGrayControl.IsEnabled = IsMapClear;
            }
            lockSprite.gameObject.SetActive(!IsMapClear&&!isCurrent);
            passSprite.gameObject.SetActive(IsMapClear);
            if (!IsMapClear && raidTemplate.Id != GuildModelLocator.Singleton.currentRaidId)
            {
                StyleManager.Singleton.ResetLabelStyle(CSS.Styles.STYLE_LIGHT_GRAY_TEXT_Label, mapNameLbl);
            }


            List<int> skillIds = raidTemplate.OpenGuildSkillIdList;
            // When the raid unlocks guild skills, the pass-skill text is shown and the time label
            // moves down to -72.1 to make room. Otherwise the time label sits at -54.2 and the
            // skill label is hidden.
            if (skillIds != null && skillIds.Count > 0)
            {
                labelPassSkill.gameObject.SetActive(true);
                labelPassSkill.text= Lang.GetValue(MoudleName.factionraid, "passSkill");
                timeValueLabel.transform.localPosition = new Vector3(0f, -72.1f, 0f);
            }
            else
            {
                timeValueLabel.transform.localPosition = new Vector3(0f, -54.2f, 0f);
                labelPassSkill.text = string.Empty;
                labelPassSkill.gameObject.SetActive(false);
            }
            // The localized chapter text is filled with the chapter number and the raid name, with
            // a space in front of the name.
            mapNameLbl.text=Lang.GetValue(MoudleName.raid, "mainChapterCount", new object[] { raidTemplate.Chapter, " " + raidTemplate.RaidName });

            int raidId = raidTemplate.Id;

            // This indexer throws KeyNotFoundException if the raid id has no entry in the faction
            // raid-to-stage map.
            List<int> stageIds = RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Faction)[raidId];

            int allStageCount = stageIds.Count;
            int clearStageCount = 0;
            // Counts the stages whose ids appear in the set of all cleared faction stages.
            for (int i = 0; i < allStageCount; i++)
            {
                bool raidIdClear = RaidManager.Instance.AllClearFactionIds().Contains(stageIds[i]);
                clearStageCount += raidIdClear ? 1 : 0;
            }
            // Float division gives the cleared fraction. For example, 3 of 8 stages gives 0.375,
            // and the label shows "37%".
            bar.value = (float)clearStageCount / allStageCount;
           
            progressLabel.text = Mathf.FloorToInt(bar.value * 100) + "%";
            icon.Source = ResourcePath.GetCharHead(raidTemplate.Icon.ToString());
            clearFlag = RaidManager.Instance.IsRaidClear(raidId);
            Chapter = raidTemplate.Chapter;
            BuildName = Chapter < 10 ? "0" + Chapter : Chapter.ToString();
            // basePos must be set before UpdatePosition runs on the next line.
            basePos = BuildlingItemPos.Singleton.GetBuildingPos(Chapter, RaidConstent.SelMapType.FactionRaid);

            UpdatePosition();
            UpdateFactionMapRemindFlagState(factionMapData.Raid);
            // Only the current raid shows its opening hours, built as start time, "-", end time
            // and the localized "open" text. If the base template is missing, the method logs and
            // returns with the label already active.
            if (raidId == GuildModelLocator.Singleton.currentRaidId)
            {
                timeValueLabel.gameObject.SetActive(true);
                GuildRaidBaseTemplate raidBase = RaidManager.Instance.GetGuildRaidBaseTemplate();
                if (raidBase == null)
                {
                    Core.Utils.Logger.Log("not found :guildRaidBaseTmp");
                    return;
                }
                string startTime = raidBase.StartTime;
                string endtime = raidBase.EndTime;
               timeValueLabel.text= startTime+"-"+endtime+ Lang.GetValue(MoudleName.factionraid, "open");
            }
            else
            {
                timeValueLabel.gameObject.SetActive(false);
            }
        }

        private void UpdateFactionMapRemindFlagState(RaidTemplate raidInfo)
        {
            // When the remind function is closed, the flag is not touched and stays in its last
            // state.
            bool isOpen = PlayerModelLocator.Singleton.OpenRemindFlagFunc();
            if (isOpen)
            {
                //判断地图是否存在提示状态
                bool isTrue = RemindFlagManager.Singleton.GetFactionMapItemRemindFlag(raidInfo);
                factionFlag.gameObject.SetActive(isTrue);
            }
        }

        /// <summary>
        /// Depends on clearFlag from InitUi, so it is meaningful only after OnData. An uncleared
        /// raid loads the effect, sets its render queue and hides the pass sprite; a cleared one
        /// removes the effect.
        /// </summary>
        public void LastOpen()
        {
            if (uiEffect != null)
            {
                if (!clearFlag)
                {
                    uiEffect.Load("eff_523_sgwsguanka", UIEffect.EffectLayerType.UI, false, 0.44f);
                    uiEffect.SetShaderRenderQueue(2900);
                    passSprite.gameObject.SetActive(false);
                }
                else
                {
                    uiEffect.Clear();
                }
            }
        }

        public void UpdatePosition()
        {
            // With no 3D UI camera the point stays at zero, so the projection uses the screen
            // origin.
            Vector3 newPos = Vector3.zero;

            if (null != LayerManager.Instance.UI3dCamera)
            {
                newPos = LayerManager.Instance.UI3dCamera.WorldToScreenPoint(basePos);
            }
            // Without a current NGUI camera, the item is parked at (-1000, -1000, -1000) instead
            // of being projected.
            if (UICamera.currentCamera == null)
            {
                this.ViewRoot.transform.position = new Vector3(-1000, -1000, -1000);
                return;
            }
            Vector3 uiNewPos = UICamera.currentCamera.ScreenToWorldPoint(newPos); 
            // z is zeroed so the item lies on the UI plane whatever depth the projection returned.
            uiNewPos.z = 0;
            if (null != this.ViewRoot)
            {
                this.ViewRoot.transform.position = uiNewPos;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The effect is cleared and set to null, so a later LastOpen does nothing.
            if (uiEffect != null)
            {
                uiEffect.Clear();
                uiEffect = null;
            }
        }
    }
}
