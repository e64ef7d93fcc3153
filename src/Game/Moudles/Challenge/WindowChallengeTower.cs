/*
 * Builds the tower challenge screen with four entries: WuShuang, Supress, LingDi and the world
 * boss, each a UIChallengeItem with lock, reminder flag and time text. OnInitComponents finds the
 * views, sets fixed texts, wires clicks and registers three entries by key. OnShow refreshes locks
 * from open levels, loads the weekly world-boss activity into the field that OnWorldBosss later
 * reads, and refreshes reminder flags. UIChallengeItem, defined here too, is the shared widget
 * that both challenge windows use for each entry.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.PanJun;
using Assets.Scripts.Game.Template.activity;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Challenge
{
    public class WindowChallengeTower : UIWindow
    {
        private UIFuncOpenView funcOpenView;
        private UIChallengeItem wuShuangItem;
        private UIChallengeItem supressItem;
        private UIChallengeItem lingDiItem;
        private UIChallengeItem worldBossItem;
        private UISprite wuShuangFlag;
        private UISprite supressFlag;
        private UISprite lingDiFlag;
        private UISprite worldBossFlag;
        /// <summary>
        /// Filled in OnShow and read by OnWorldBosss for the bubble text, so it stays null until
        /// the window has been shown once.
        /// </summary>
        private WeeklyFunctionActivityTemplate activity;
        /// <summary>
        /// Unlike the other three entries, the world-boss item is not registered with
        /// UIModelLocator.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            wuShuangItem = new UIChallengeItem(FindChild("WuShuang"));
            supressItem = new UIChallengeItem(FindChild("Supress"));
            lingDiItem = new UIChallengeItem(FindChild("LingDi"));
            worldBossItem = new UIChallengeItem(FindChild("WorldBoss"));
            wuShuangItem.SetInfo(Lang.GetValue(MoudleName.challenge, "towerName1"), Lang.GetValue(MoudleName.challenge, "towerDesc1"));
            supressItem.SetInfo(Lang.GetValue(MoudleName.challenge, "towerName2"), Lang.GetValue(MoudleName.challenge, "towerDesc2"));
            lingDiItem.SetInfo(Lang.GetValue(MoudleName.challenge, "towerName3"), Lang.GetValue(MoudleName.challenge, "towerDesc3"));
            worldBossItem.SetInfo(Lang.GetValue(MoudleName.worldboss, "name"), Lang.GetValue(MoudleName.worldboss, "desc"));


            wuShuangFlag = FindChildComponent<UISprite>("WuShuangRemindFlag");
            supressFlag = FindChildComponent<UISprite>("SupressRemindFlag");
            lingDiFlag = FindChildComponent<UISprite>("LingDiRemindFlag");
            worldBossFlag = FindChildComponent<UISprite>("WorldBossRemindFlag");
            // The world-boss flag is hidden here and is not touched again in this class, unlike
            // the three flags updated in OnPropertyChangeToFlagState.
            worldBossFlag.gameObject.SetActive(false);
            AddChildMouseClickEvent("WuShuang", OnWuShuang);
            AddChildMouseClickEvent("Supress", OnSupress);
            AddChildMouseClickEvent("LingDi", OnLingDiGongTao);
            AddChildMouseClickEvent("WorldBoss", OnWorldBosss);
            IconButton btnClose = FindChildComponent<IconButton>("IconButton_Close");
            AddMouseClickEvent(btnClose.gameObject, OnClose);

            funcOpenView = new UIFuncOpenView(this);
            UIModelLocator.Singleton.AddUI("btn_unique", new UIPointObject(wuShuangItem.ViewRoot, OnWuShuang));
            UIModelLocator.Singleton.AddUI("btn_panjun", new UIPointObject(supressItem.ViewRoot, OnSupress));
            UIModelLocator.Singleton.AddUI("btn_lingdi", new UIPointObject(lingDiItem.ViewRoot, OnLingDiGongTao));
            UIModelLocator.Singleton.AddUI("btn_towerclose", new UIPointObject(btnClose.gameObject, OnClose));

        }

        protected override void OnShow()
        {
            base.OnShow();
            funcOpenView.StartMoniterFuncOpen(new List<int>()
            {

                (int) FuncType.Unique,
                (int) FuncType.Panjun,
                (int) FuncType.TerritoryPatrol,
                (int) FuncType.WorldBoss,
            });

            int openLevel = LevelUpManager.Instance.GetFuncOpenLevel(FuncType.Unique);
            wuShuangItem.SetData(openLevel);
            openLevel = LevelUpManager.Instance.GetFuncOpenLevel(FuncType.Panjun);
            supressItem.SetData(openLevel);
            openLevel = LevelUpManager.Instance.GetFuncOpenLevel(FuncType.TerritoryPatrol);
            lingDiItem.SetData(openLevel);
            openLevel = LevelUpManager.Instance.GetFuncOpenLevel(FuncType.WorldBoss);
            worldBossItem.SetData(openLevel);

            // The activity's description becomes the world-boss item's time text, replacing the
            // default all-day text set in UIChallengeItem.
            activity = ActivitysManager.Singleton.getWeeklyFunctionActivityTime(FuncActType.WORLD_BOSS);
            worldBossItem.SetBossData(activity.ActDesc);
            // Called last so the flags reflect player properties at the time of showing.
            OnPropertyChangeToFlagState();
        }

        /// <summary>
        /// Each entry's flag is shown when the sum of its two prompt properties is positive; for
        /// example values 0 and 1 give 1, so the flag appears, while 0 and 0 hide it.
        /// </summary>
        public void OnPropertyChangeToFlagState()
        {
            // The PanJun window's flag is refreshed only when that window exists, and this happens
            // before the null check below, so it runs even when this window's flags are missing.
            WindowPanJun panJunWindow = WindowManager.GetWindow(WindowType.WINDOW_PANJUN) as WindowPanJun;
            if (panJunWindow != null)
            {
                panJunWindow.SetMeritoriousFlagState();
            }
            // All three flags must have been found; if any is missing no flag is changed.
            if (wuShuangFlag == null || supressFlag == null || lingDiFlag == null)
            {
                return;
            }

            int cosSilverFlag = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_WUSHUANG_PROMPT);
            int cosBindSilverFlag = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_WUSHUANG_SHOP_PROMPT);
            if (cosSilverFlag + cosBindSilverFlag > 0)
            {
                wuShuangFlag.gameObject.SetActive(true);
            }
            else
            {
                wuShuangFlag.gameObject.SetActive(false);
            }

            int enterFlag = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_PANJUN_PROMPT);
            int rewardFlag = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_PANJUN_GONGXUN_PROMPT);
            if (enterFlag + rewardFlag > 0)
            {
                supressFlag.gameObject.SetActive(true);
            }
            else
            {
                supressFlag.gameObject.SetActive(false);
            }


            int lingdirewardFlag = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_LINGDI_PATRAL_FINISH_PROMPT);
            int lingdiEnterFlag = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_LINGDI_PATRAL_PROMPT);
            if (lingdirewardFlag + lingdiEnterFlag > 0)
            {
                lingDiFlag.gameObject.SetActive(true);
            }
            else
            {
                lingDiFlag.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Opens the window with raw id 5901 once the Panjun function check passes.
        /// </summary>
        private void OnSupress(object sender, EventArgs e)
        {
            if (FuncOpenManager.Instance.CheckFun(FuncType.Panjun))
            {
                WindowManager.CurrentWindow = 5901;
            }
        }

        private void OnWorldBosss(object sender, EventArgs e)
        {
            // When the activity state is NotOpen, a bubble built from the openTime text and the
            // activity description is shown and the function check is skipped.
            if (WorldBossLocator.Instance.activityState == (byte)ActivityState.NotOpen)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.challenge, "openTime") + ":" + activity.ActDesc);
                return;
            }
            // Unlike the other entries, which assign CurrentWindow, the world-boss window is
            // toggled.
            if (FuncOpenManager.Instance.CheckFun(FuncType.WorldBoss))
            {
                WindowManager.ToggleView(WindowType.WINDOW_BOSS,null);
            }
        }

        private void OnWuShuang(object sender, EventArgs e)
        {
            if (FuncOpenManager.Instance.CheckFun(FuncType.Unique))
            {
                WindowManager.CurrentWindow = 5801;
            }

        }

        private void OnLingDiGongTao(object sender, EventArgs e)
        {
            if (FuncOpenManager.Instance.CheckFun(FuncType.TerritoryPatrol))
            {
                // The LingDi type is set to self before the window is switched, so the opened
                // window sees the type for this entry.
                LingDiManager.Singleton.currentType = LingDiManager.LingdiType.self;
                WindowManager.CurrentWindow = 6201;
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
            SceneManager.Instance.CurMain3DScene.SetEnable(true);
            WindowManager.ClearAllWindow();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }


    /// <summary>
    /// One challenge entry: name and description labels, a lock object with the required level, and
    /// a time line that defaults to all day.
    /// </summary>
    class UIChallengeItem : UIView
    {
        private UILabel nameLabel;
        private UILabel descLabel;
        private UILabel openLevelLabel;
        private GameObject lockObj = null;
        private UILabel openTitleLabel;
        private UILabel openTimeLabel;

        /// <summary>
        /// Only stores the root; SetInfo, SetData and SetBossData use labels found in
        /// OnInitComponents, so those lookups must already have run.
        /// </summary>
        public UIChallengeItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        /// <summary>
        /// The children "Lock", "Label_Name", "Label_Desc", "Label_OpenLevel", "Label_OpenWord" and
        /// "Label_OpenTime" must exist under the root.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            lockObj = FindChild("Lock");
            nameLabel = FindChildComponent<UILabel>("Label_Name");
            descLabel = FindChildComponent<UILabel>("Label_Desc");
            openLevelLabel = FindChildComponent<UILabel>("Label_OpenLevel");
            openTitleLabel = FindChildComponent<UILabel>("Label_OpenWord");
            openTimeLabel = FindChildComponent<UILabel>("Label_OpenTime");
            // Default time text; SetBossData later overwrites only openTimeLabel, never the title.
            openTitleLabel.text = Lang.GetValue(MoudleName.challenge, "openTime");
            openTimeLabel.text = Lang.GetValue(MoudleName.challenge, "allDay");
        }

        /// <summary>
        /// Compares the player's CHARACTER_LEVEL with openLevel. For example, with openLevel 30 and
        /// level 25 the lock shows and the label gets the openLevel text with 30; at level 30 or
        /// above the lock hides.
        /// </summary>
        public void SetData(int openLevel)
        {
            int level = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL);
            bool isOpen = level >= openLevel;
            lockObj.SetActive(!isOpen);
            if (isOpen == false)
            {
                // The level label is only written while locked, so once unlocked it keeps whatever
                // text it had before.
                openLevelLabel.text = Lang.GetValue(MoudleName.challenge, "openLevel", openLevel);
            }
        }

        public void SetInfo(string name, string desc)
        {
            nameLabel.text = name;
            descLabel.text = desc;
        }

        /// <summary>
        /// Despite the name, any string can be passed; both windows use it for countdowns, tips and
        /// activity descriptions.
        /// </summary>
        public void SetBossData(string opentime)
        {
            openTimeLabel.text = opentime;
        }
    }
}
