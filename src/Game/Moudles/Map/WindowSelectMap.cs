/*
 * Drives the raid map selection screen. It switches between the main, famous-hero and elite map
 * lists or opens the activity raid window, loads a 3D map scene, and turns clicks on the scene's
 * buildings into list selections. OnInitComponents binds widgets and sends the CG_RAID request.
 * OnShow picks the tab from Data and either loads "map_fuben_01" or switches tab at once.
 * InitScene builds the clickable MapBuilding wrappers, and the loading screen is hidden only after
 * both the scene and the GC_RAID reply have arrived. Update raycasts mouse presses and passes the
 * picked building's name to selectAction, which OnMenuChange points at the active list's
 * SelectItem.
 */
namespace Assets.Scripts.Game.Moudles.Map
{
    using Assets.Scripts.Core.Audio;
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.Scene;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Handler;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Shop;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class WindowSelectMap : UIWindow
    {
        /// <summary>
        /// Tab last requested, including ActivityRaid; OnShow, InitScene and the submit handlers
        /// pass it to OnMenuChange.
        /// </summary>
        private RaidConstent.SelMapType selectType;
        /// <summary>
        /// Map tab last shown by OnMenuChange, whose button is the hidden one; the submit handlers
        /// read it to swap button positions, and ActivityRaid never becomes this value.
        /// </summary>
        private RaidConstent.SelMapType hiedType;
        private UISprite bg;
        private UILabel titleLabel;
        private ShowModelRotate rotate;
        private UIRestoreItem restoreItem;
        private UISprite titleBg;
        private MainMapList mainMapList;
        private FamousHeroMapList famousHeroHeroMapList;
        private EliteHeroMapList eliteHeroMapList;
        private GameObject mainButton;
        private GameObject mingjiangButton;
        private GameObject activityButton;
        private GameObject eliteButton;
        private UISprite mingjiangFlag;
        private UISprite activityFlag;
        private UISprite mainMapFlag;
        private UISprite eliteFlag;
        private bool isInitData;
        private bool isInit3DScene;
        /// <summary>
        /// Screen position of the last accepted press, compared on release to tell a click from a
        /// drag.
        /// </summary>
        private Vector3 initInputPos = Vector3.zero;
        /// <summary>
        /// Epic buildings are activated only on the famous-hero tab through ShowEpic.
        /// </summary>
        private List<MapBuilding> epicList;
        private List<MapBuilding> normalList;
        private Camera uiCamera;
        private Camera sceneCamera;
        /// <summary>
        /// Building pressed and highlighted, waiting for the mouse release.
        /// </summary>
        private MapBuilding selBuilding;
        /// <summary>
        /// Points at the SelectItem of the visible list; it is null after OnHide, and Update then
        /// skips the call.
        /// </summary>
        private Action<string> selectAction;
        private UIFuncOpenView funcOpenView;

        public WindowSelectMap()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // These capacities are only initial sizes; InitScene adds 12 epic and 36 normal
            // entries.
            epicList = new List<MapBuilding>(8);
            normalList = new List<MapBuilding>(24);
            funcOpenView = new UIFuncOpenView(this);
            funcOpenView.StartMoniterFuncOpen(new List<int> { 7, 6, 0x37 }, false);
            GameObject gameObject = FindChild("Close", null);
            AddMouseClickEvent(gameObject, new EventHandler<EventArgs>(OnClose));
            titleLabel = FindChildComponent<UILabel>("TitleLabel", null);
            titleBg = FindChildComponent<UISprite>("TitleBg", null);
            mainMapList = new MainMapList(FindChild("MapMainHero", null));
            famousHeroHeroMapList = new FamousHeroMapList(FindChild("MapFamousHero", null));
            eliteHeroMapList = new EliteHeroMapList(FindChild("MapEliteHero", null));
            mingjiangFlag = FindChildComponent<UISprite>("Mingjiang_Flag", null);
            activityFlag = FindChildComponent<UISprite>("Activity_Flag", null);
            mainMapFlag = FindChildComponent<UISprite>("MainMap_Flag", null);
            eliteFlag = FindChildComponent<UISprite>("Jingying_Flag", null);
            mingjiangFlag.gameObject.SetActive(false);
            activityFlag.gameObject.SetActive(false);
            mainMapFlag.gameObject.SetActive(false);
            eliteFlag.gameObject.SetActive(false);
            mainButton = FindChild("IconButton_MainMap", null);
            mingjiangButton = FindChild("IconButton_Mingjiang", null);
            activityButton = FindChild("IconButton_Activity", null);
            eliteButton = FindChild("IconButton_Jingying", null);
            AddMouseClickEvent(mainButton, new EventHandler<EventArgs>(OnMainMapSubmit));
            AddMouseClickEvent(mingjiangButton, new EventHandler<EventArgs>(OnMingjiangSubmit));
            AddMouseClickEvent(activityButton, new EventHandler<EventArgs>(OnActivitySubmit));
            AddMouseClickEvent(eliteButton, new EventHandler<EventArgs>(OnEliteMapSubmit));
            restoreItem = new UIRestoreItem(FindChildComponent<UILabel>("EnergyLabel", null), 0x194, 0x195);
            AddChildMouseClickEvent("EnergyExtend", new EventHandler<EventArgs>(OnAddEnergy));
            bg = FindChildComponent<UISprite>("BackGround", null);
            rotate = FindChildComponent<ShowModelRotate>("Rotate", null);
            rotate.Speed = 0.2f;
            // The rotation callback starts on the main list; OnMenuChange rebinds it so each
            // rotation step updates whichever list is visible.
            rotate.CallBack = new Action(mainMapList.UpdatePos);
            // Both flags gate HideLoading; only InitScene and GCRaidHandler set them true.
            isInitData = false;
            isInit3DScene = false;
            // Subscribing before the CG_RAID request below lets the GC_RAID reply reach
            // GCRaidHandler.
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID, new NotificationManager.MsgCallback(GCRaidHandler));
            RaidUIManager.Instance.Init();
            // Registers the close, famous-hero and daily buttons by name together with their click
            // handlers; the close entry uses the "Close" child found at the top of this method.
            UIModelLocator.Singleton.AddUI("btn_missionreturn", new UIPointObject(gameObject, new Action<object, EventArgs>(OnClose), 0f, false, null, false, false));
            UIModelLocator.Singleton.AddUI("btn_missionfamous", new UIPointObject(mingjiangButton, new Action<object, EventArgs>(OnMingjiangSubmit), 0.2f, false, null, false, false));
            UIModelLocator.Singleton.AddUI("btn_missiondaily", new UIPointObject(activityButton, new Action<object, EventArgs>(OnActivitySubmit), 0.2f, false, null, false, false));
            RaidCGMessage.CG_RAID();
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Data, when present, must be a boxed int holding a SelMapType value; unboxing any
            // other type throws.
            if (Data == null)
            {
                selectType = RaidConstent.SelMapType.NormalRaid;
            }
            else
            {
                selectType = (RaidConstent.SelMapType) (int) Data;
            }
            // The first show loads the map scene behind a loading screen and the static
            // background, and InitScene calls OnMenuChange when loading finishes. If a scene is
            // already loaded, the tab switches immediately.
            if (SceneManager.Instance.CurUI3DScene.Scene == null)
            {
                SceneManager.Instance.ShowLoading(true, Lang.GetValue(MoudleName.raid, "enterMissioning"), 1f, true, 0.5f, false);
                bg.gameObject.SetActive(true);
                SceneManager.Instance.CurUI3DScene.LoadScene("map_fuben_01", new Action<GameObject>(InitScene), true);
            }
            else
            {
                OnMenuChange(selectType);
            }
            // Button positions are set from selectType even before the scene has loaded.
            initPos(selectType);
            SetMapRemindFlag();
            MainMapRemindFlagState();
            AudioManager.Instance.SetBackgroundSoundType(BackgroundAudioDefine.AudioBackgroundSoundType.OnRaid);
        }

        /// <summary>
        /// Lays out the two visible tab buttons for the starting tab: one at the origin and the
        /// other 145 units to the right, with the hidden tab's button left where it is. For
        /// ActivityRaid no case matches, and the positions stay unchanged.
        /// </summary>
        public void initPos(RaidConstent.SelMapType type)
        {
            switch (type)
            {
                case RaidConstent.SelMapType.NormalRaid:
                    mingjiangButton.transform.localPosition = Vector3.zero;
                    eliteButton.transform.localPosition = new Vector3(145f, 0f, 0f);
                    break;

                case RaidConstent.SelMapType.MingJiangRaid:
                    mainButton.transform.localPosition = Vector3.zero;
                    eliteButton.transform.localPosition = new Vector3(145f, 0f, 0f);
                    break;

                case RaidConstent.SelMapType.EliteRaid:
                    mingjiangButton.transform.localPosition = Vector3.zero;
                    mainButton.transform.localPosition = new Vector3(145f, 0f, 0f);
                    break;
            }
        }

        /// <summary>
        /// For a map tab, shows that tab's list and hides the other two, rebinds rotation and
        /// selection to it, and shows every map tab button except its own. ActivityRaid instead
        /// opens the activity raid window, but only when DailyRaid is open and window 0xc36 is not
        /// already open; it leaves the map list and hiedType unchanged.
        /// </summary>
        public void OnMenuChange(RaidConstent.SelMapType type)
        {
            if (type == RaidConstent.SelMapType.ActivityRaid)
            {
                if (FuncOpenManager.Instance.IsFuncOpen(FuncType.DailyRaid))
                {
                    if (WindowManager.IsOpen(0xc36))
                    {
                        return;
                    }
                    WindowManager.ToggleView(WindowType.WINDOW_ACTIVITYRAID, null);
                }
            }
            else
            {
                switch (type)
                {
                    case RaidConstent.SelMapType.NormalRaid:
                        mainMapList.Rotate = rotate;
                        titleLabel.text = Lang.GetValue(MoudleName.raid, "mainMissionName");
                        mainMapList.Show(mainMapList.ViewRoot.transform.parent, null, null, null);
                        ShowEpic(false);
                        rotate.CallBack = new Action(mainMapList.UpdatePos);
                        mainMapList.UpdateScreen();
                        mainMapList.UpdatePos();
                        selectAction = new Action<string>(mainMapList.SelectItem);
                        eliteHeroMapList.Hide();
                        famousHeroHeroMapList.Hide();
                        mainButton.SetActive(false);
                        mingjiangButton.SetActive(true);
                        eliteButton.SetActive(true);
                        // Recording the hidden tab lets the next submit handler move this hidden
                        // button into the slot of the button about to be hidden.
                        hiedType = RaidConstent.SelMapType.NormalRaid;
                        // The main and famous-hero tabs share one title sprite at 388 by 118,
                        // while elite uses "title_jybg" at 363 by 72.
                        titleBg.spriteName = "title_name";
                        titleBg.width = 0x184;
                        titleBg.height = 0x76;
                        return;

                    case RaidConstent.SelMapType.MingJiangRaid:
                        famousHeroHeroMapList.Rotate = rotate;
                        titleLabel.text = Lang.GetValue(MoudleName.raid, "famousMissionName");
                        famousHeroHeroMapList.Show(ViewRoot.transform.parent, null, null, null);
                        // Epic buildings appear only on the famous-hero tab.
                        ShowEpic(true);
                        rotate.CallBack = new Action(famousHeroHeroMapList.UpdatePos);
                        famousHeroHeroMapList.UpdateScreen();
                        famousHeroHeroMapList.UpdatePos();
                        selectAction = new Action<string>(famousHeroHeroMapList.SelectItem);
                        mainMapList.Hide();
                        eliteHeroMapList.Hide();
                        mingjiangButton.SetActive(false);
                        mainButton.SetActive(true);
                        eliteButton.SetActive(true);
                        hiedType = RaidConstent.SelMapType.MingJiangRaid;
                        titleBg.spriteName = "title_name";
                        titleBg.width = 0x184;
                        titleBg.height = 0x76;
                        return;

                    case RaidConstent.SelMapType.EliteRaid:
                        eliteHeroMapList.Rotate = rotate;
                        titleLabel.text = Lang.GetValue(MoudleName.raid, "eliteMissionName");
                        eliteHeroMapList.Show(eliteHeroMapList.ViewRoot.transform.parent, null, null, null);
                        ShowEpic(false);
                        rotate.CallBack = new Action(eliteHeroMapList.UpdatePos);
                        eliteHeroMapList.UpdateScreen();
                        eliteHeroMapList.UpdatePos();
                        selectAction = new Action<string>(eliteHeroMapList.SelectItem);
                        mainMapList.Hide();
                        famousHeroHeroMapList.Hide();
                        eliteButton.SetActive(false);
                        mingjiangButton.SetActive(true);
                        mainButton.SetActive(true);
                        hiedType = RaidConstent.SelMapType.EliteRaid;
                        titleBg.spriteName = "title_jybg";
                        titleBg.width = 0x16b;
                        titleBg.height = 0x48;
                        return;
                }
            }
        }

        /// <summary>
        /// Updates the famous-hero and daily remind flags only when all four flag sprites were
        /// found and OpenRemindFlagFunc returns true. The famous-hero flag shows when its prompt
        /// property is positive or the remind manager asks for it. MainMapRemindFlagState, called
        /// right after this in OnShow, sets the famous-hero flag again without that gate.
        /// </summary>
        public void SetMapRemindFlag()
        {
            if ((((mingjiangFlag != null) && (activityFlag != null)) && (mainMapFlag != null)) && (eliteFlag != null))
            {
                bool flag = PlayerModelLocator.Singleton.OpenRemindFlagFunc();
                if (flag)
                {
                    int property = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_MINGJIANG_RAID_PROMPT);
                    bool famousMapRemindFlagShow = RemindFlagManager.Singleton.GetFamousMapRemindFlagShow();
                    mingjiangFlag.gameObject.SetActive((property > 0) || famousMapRemindFlagShow);
                    int dailyRaidPrompt = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_DAILY_RAID_PROMPT);
                    activityFlag.gameObject.SetActive(dailyRaidPrompt > 0);
                }
            }
        }

        /// <summary>
        /// Sets the main and elite flags from the remind manager for the Normal and Elite battle
        /// types, checking each sprite for null on its own.
        /// </summary>
        public void MainMapRemindFlagState()
        {
            if (mainMapFlag != null)
            {
                bool flag = RemindFlagManager.Singleton.GetMainMapRemindFlag(RaidConstent.PveBattleType.Normal);
                mainMapFlag.gameObject.SetActive(flag);
            }
            if (mingjiangFlag != null)
            {
                int property = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_MINGJIANG_RAID_PROMPT);
                bool famousMapRemindFlagShow = RemindFlagManager.Singleton.GetFamousMapRemindFlagShow();
                mingjiangFlag.gameObject.SetActive((property > 0) || famousMapRemindFlagShow);
            }
            if (eliteFlag != null)
            {
                bool mainMapRemindFlag = RemindFlagManager.Singleton.GetMainMapRemindFlag(RaidConstent.PveBattleType.Elite);
                eliteFlag.gameObject.SetActive(mainMapRemindFlag);
            }
        }

        /// <summary>
        /// Callback from LoadScene; if the window was hidden before loading finished, nothing is
        /// set up.
        /// </summary>
        private void InitScene(GameObject scene)
        {
            if (IsActive)
            {
                bg.gameObject.SetActive(false);
                SetCamrea();
                uiCamera = LayerManager.Instance.UICamera;
                sceneCamera = SceneManager.Instance.CurUI3DScene.SceneCamera;
                // The lists are cleared before rebuilding so that a repeated call does not
                // duplicate entries.
                epicList.Clear();
                for (int i = 1; i <= 12; i++)
                {
                    // Epic names run "101" to "109", then "110" to "112"; for example, i = 11
                    // gives "111" and the collider path "collider/fuben_111".
                    string epicName = (i < 10) ? ("10" + i) : ("1" + i);
                    MapBuilding item = new MapBuilding(epicName, "collider/fuben_" + epicName);
                    item.Init(scene);
                    epicList.Add(item);
                }
                normalList.Clear();
                for (int j = 1; j <= 36; j++)
                {
                    // Normal names have two digits: j = 7 gives "07" and j = 23 gives "23",
                    // matching colliders "collider/fuben_07" onward up to "36".
                    string name = (j < 10) ? ("0" + j) : ("" + j);
                    MapBuilding normalBuilding = new MapBuilding(name, "collider/fuben_" + name);
                    normalBuilding.Init(scene);
                    normalList.Add(normalBuilding);
                }
                // From here rotate turns the scene camera; OnHide releases it.
                rotate.Target = SceneManager.Instance.CurUI3DScene.SceneCamera.gameObject.transform;
                // The tab is applied only now, because ShowEpic works on epicList, which is filled
                // just above.
                OnMenuChange(selectType);
                // Marks the scene as ready; HideLoading removes the screen only if GC_RAID has
                // also arrived.
                isInit3DScene = true;
                HideLoading();
            }
        }

        /// <summary>
        /// Configures the 3D scene's camera and environment for the map. It uses a perspective
        /// camera with a 30 degree field of view, clipping from 1 to 150, placed 56 units up and
        /// pitched 30 degrees at yaw 116, with linear fog from 70 to 113 and white ambient light.
        /// It also enables the SUPER setting-level group.
        /// </summary>
        public void SetCamrea()
        {
            SceneConfigData data = new SceneConfigData();
            data.nearClipPlane = 1f;
            data.farClipPlane = 150f;
            data.orthographic = false;
            data.fieldOfView = 30f;
            data.backgroundColor = new Color(0.1921569f, 0.3019608f, 0.4745098f, 0f);
            data.eulerAngles = new Vector3(30f, 116f, 0f);
            data.position = new Vector3(0f, 56f, 0f);
            data.fogStartDistance = 70f;
            data.fogEndDistance = 113f;
            data.fogDensity = 0.006f;
            data.fogMode = FogMode.Linear;
            data.fogColor = new Color(0f, 0.7529412f, 1f);
            data.ambientLight = Color.white;
            SceneManager.Instance.CurUI3DScene.UpdateConfigData(data);
            SceneManager.Instance.CurUI3DScene.SetGroupEnable(AppConstant.SettingLevelEnum.SUPER);
        }

        /// <summary>
        /// Null entries are skipped.
        /// </summary>
        private void ShowEpic(bool value)
        {
            for (int i = 0; i < epicList.Count; i++)
            {
                MapBuilding building = epicList[i];
                if (building != null)
                {
                    building.SetActive(value);
                }
            }
        }

        public override void Update()
        {
            // Runs only while both cameras are set, that is, between InitScene and OnHide.
            if ((uiCamera != null) && (sceneCamera != null))
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
                    // A UI-camera hit on the TransparentFX layer swallows the press entirely.
                    if (!Physics.Raycast(ray, float.PositiveInfinity, ((int) 1) << LayerMask.NameToLayer("TransparentFX")))
                    {
                        string name;
                        // A hit on any tab button or on the activity raid background also blocks
                        // the press, so clicking a tab does not pick a building behind it.
                        RaycastHit[] hitArray = Physics.RaycastAll(ray);
                        if (hitArray != null)
                        {
                            for (int i = 0; i < hitArray.Length; i++)
                            {
                                name = hitArray[i].collider.gameObject.name;
                                if (((((name == "IconButton_Mingjiang") || (name == "IconButton_MainMap")) || (name == "IconButton_Activity")) || (name == "IconButton_Jingying")) || (name == "Sprite_ActivityRaidBg"))
                                {
                                    return;
                                }
                            }
                        }
                        // The press position is stored for the release check, and the scene-camera
                        // ray then picks a building.
                        initInputPos = Input.mousePosition;
                        ray = sceneCamera.ScreenPointToRay(initInputPos);
                        selBuilding = SelectMapBuilding(ray);
                        if (selBuilding != null)
                        {
                            // All buildings are unhighlighted first so that only the pressed one
                            // lights up.
                            HighlightMapBuilding(false);
                            selBuilding.Highlight(true);
                        }
                    }
                }
                // Any release removes the highlight, but only a release within 100 pixels of the
                // press counts as a click. For example, a press at (400,300) and a release at
                // (460,380) are exactly 100 apart and still select.
                if (Input.GetMouseButtonUp(0) && (selBuilding != null))
                {
                    selBuilding.Highlight(false);
                    if (Vector3.Distance(Input.mousePosition, initInputPos) <= 100f)
                    {
                        if (selectAction != null)
                        {
                            // The building's name goes to the active list's SelectItem.
                            selectAction(selBuilding.name);
                        }
                        selBuilding = null;
                    }
                }
            }
        }

        private void HighlightMapBuilding(bool hightlight)
        {
            foreach (MapBuilding building in normalList)
            {
                building.Highlight(hightlight);
            }
            foreach (MapBuilding building2 in epicList)
            {
                building2.Highlight(hightlight);
            }
        }

        /// <summary>
        /// length starts at float.MaxValue and is shared by reference across every Collide call.
        /// The result is the last building whose Collide returns true, with epic buildings checked
        /// after normal ones, or null when nothing is hit.
        /// </summary>
        private MapBuilding SelectMapBuilding(Ray ray)
        {
            MapBuilding building = null;
            float length = float.MaxValue;
            foreach (MapBuilding building2 in normalList)
            {
                if (building2.Collide(ray, ref length))
                {
                    building = building2;
                }
            }
            foreach (MapBuilding building3 in epicList)
            {
                if (building3.Collide(ray, ref length))
                {
                    building = building3;
                }
            }
            return building;
        }

        /// <summary>
        /// Both completion paths call this, so whichever of the scene load and the GC_RAID reply
        /// comes second removes the loading screen.
        /// </summary>
        private void HideLoading()
        {
            if (isInit3DScene && isInitData)
            {
                SceneManager.Instance.HideLoading();
            }
        }

        private void OnAddEnergy(object sender, EventArgs e)
        {
            WindowSimpleShop.OpenWindowBuyItem(1, null, null);
        }

        /// <summary>
        /// Switches to the famous-hero tab if CheckFun allows it. The currently hidden main or
        /// elite button first takes the famous-hero button's slot, so the visible buttons keep the
        /// same positions. For example, coming from the main tab, the main button moves to where
        /// the famous-hero button was.
        /// </summary>
        private void OnMingjiangSubmit(object sender, EventArgs e)
        {
            if (FuncOpenManager.Instance.CheckFun(FuncType.MingjiangRaid))
            {
                if (hiedType == RaidConstent.SelMapType.EliteRaid)
                {
                    eliteButton.transform.localPosition = mingjiangButton.transform.localPosition;
                }
                else if (hiedType == RaidConstent.SelMapType.NormalRaid)
                {
                    mainButton.transform.localPosition = mingjiangButton.transform.localPosition;
                }
                selectType = RaidConstent.SelMapType.MingJiangRaid;
                OnMenuChange(selectType);
            }
        }

        /// <summary>
        /// Same swap as for the famous-hero tab: the hidden elite or famous-hero button moves into
        /// the main button's slot.
        /// </summary>
        private void OnMainMapSubmit(object sender, EventArgs e)
        {
            if (FuncOpenManager.Instance.CheckFun(FuncType.RaidMainLine))
            {
                if (hiedType == RaidConstent.SelMapType.EliteRaid)
                {
                    eliteButton.transform.localPosition = mainButton.transform.localPosition;
                }
                else if (hiedType == RaidConstent.SelMapType.MingJiangRaid)
                {
                    mingjiangButton.transform.localPosition = mainButton.transform.localPosition;
                }
                selectType = RaidConstent.SelMapType.NormalRaid;
                OnMenuChange(selectType);
            }
        }

        /// <summary>
        /// No buttons move here, because OnMenuChange only opens a separate window for
        /// ActivityRaid.
        /// </summary>
        private void OnActivitySubmit(object sender, EventArgs e)
        {
            if (FuncOpenManager.Instance.CheckFun(FuncType.DailyRaid))
            {
                selectType = RaidConstent.SelMapType.ActivityRaid;
                OnMenuChange(selectType);
            }
        }

        /// <summary>
        /// The hidden famous-hero or main button takes the elite button's slot before the elite tab
        /// is shown.
        /// </summary>
        private void OnEliteMapSubmit(object sender, EventArgs e)
        {
            if (FuncOpenManager.Instance.CheckFun(FuncType.EliteRaid))
            {
                if (hiedType == RaidConstent.SelMapType.MingJiangRaid)
                {
                    mingjiangButton.transform.localPosition = eliteButton.transform.localPosition;
                }
                else if (hiedType == RaidConstent.SelMapType.NormalRaid)
                {
                    mainButton.transform.localPosition = eliteButton.transform.localPosition;
                }
                selectType = RaidConstent.SelMapType.EliteRaid;
                OnMenuChange(selectType);
            }
        }

        /// <summary>
        /// The GC_RAID reply marks the data as loaded and hides the loading screen if the scene is
        /// ready too.
        /// </summary>
        private void GCRaidHandler(MessageObject eb)
        {
            isInitData = true;
            HideLoading();
        }

        /// <summary>
        /// Restores the main-city music, replacing the raid music set in OnShow.
        /// </summary>
        private void OnClose(object sender, EventArgs e)
        {
            Hide();
            AudioManager.Instance.SetBackgroundSoundType(BackgroundAudioDefine.AudioBackgroundSoundType.MainCity);
        }

        /// <summary>
        /// Releases what InitScene set up. Clearing the cameras stops Update, the buildings are
        /// cleared and removed so the next load rebuilds them, and the 3D scene is cleared.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            SceneManager.Instance.HideLoading();
            rotate.Target = null;
            uiCamera = null;
            selBuilding = null;
            sceneCamera = null;
            selectAction = null;
            for (int i = 0; i < epicList.Count; i++)
            {
                MapBuilding building = epicList[i];
                if (building != null)
                {
                    building.Clear();
                }
            }
            for (int j = 0; j < normalList.Count; j++)
            {
                MapBuilding building2 = normalList[j];
                if (building2 != null)
                {
                    building2.Clear();
                }
            }
            epicList.Clear();
            normalList.Clear();
            famousHeroHeroMapList.Clear();
            mainMapList.Clear();
            eliteHeroMapList.Clear();
            SceneManager.Instance.CurUI3DScene.Clear();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (mainMapList != null)
            {
                mainMapList.Destroy();
            }
            if (famousHeroHeroMapList != null)
            {
                famousHeroHeroMapList.Destroy();
            }
            if (eliteHeroMapList != null)
            {
                eliteHeroMapList.Destroy();
            }
            if (restoreItem != null)
            {
                restoreItem.Destroy();
            }
            // Removal uses a new delegate for the same method on this instance, which compares
            // equal to the one subscribed in OnInitComponents.
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID, new NotificationManager.MsgCallback(GCRaidHandler));
        }
    }
}
