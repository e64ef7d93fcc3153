/*
 * Drives the main-city hub window. It loads the "map_zhucheng_01" 3D scene, and once loading
 * finishes InitScene sets up the camera, the nine HomeBuilding objects, the reminder index map,
 * the notification subscriptions and the billboard UI points. Each frame Update runs three passes.
 * The first pans a camera group along x with averaged drag velocity, decay, edge resistance and a
 * spring-back bounce. It also picks buildings by raycast on press and release and opens the
 * matching window when that building's function is unlocked. Red-dot reminders come from player
 * properties, either in one full pass or per changed flag. Both routes go through buildingRemind,
 * whose values must equal positions in buildingList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Arena;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.Map;
using Assets.Scripts.Game.Moudles.Shop;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Home
{
    public class SceneHome : Core.World.UI.UIWindow
    {
        /// <summary>
        /// Scene object names of the buildings. Each name is used in four places: as a HomeBuilding
        /// name, as a buildingRemind key, as a case in TriggerHomeBuilding, and as the value
        /// compared against funcNames for the unlock check.
        /// </summary>
        private const string HOME_GONG_HUI = "Pb_gonghui_01";
        private const string SHANG_REN = "Pb_ditan_01";
        private const string HOME_ZHEN_ZHAN = "Pb_chengmen_01";
        private const string HOME_HUO_DONG = "Pb_gonggaobang_01";
        private const string HOME_ZHAO_JIANG = "Pb_jiang_01";
        private const string HOME_JIU_GUAN = "Pb_jiuguan_01";
        private const string HOME_LEI_TAI = "Pb_leitai_01";
        private const string HOME_SHI_LIAN = "Pb_qiancengta_01";
        private const string HOME_SHANG_CHEN = "Pb_shangpu_01";

        /// <summary>
        /// Used only to cast a screen ray that tests whether a press or release landed on the UI or
        /// TransparentFX layers. Null until InitScene runs, and UpdateCamera returns early while it
        /// is null.
        /// </summary>
        private Camera uiCamera;
        /// <summary>
        /// Camera of the loaded 3D scene. It is used for building picking and to turn screen points
        /// into world points at DISTANCE_BETWEEN_CAMERA_AND_BUILDING depth.
        /// </summary>
        private Camera sceneCamera;
        /// <summary>
        /// Scene object that is actually moved to pan the view. Its world x is what the
        /// CAMERA_X_POS_MIN/MAX limits are checked against.
        /// </summary>
        private GameObject cameraGroup;

        /// <summary>
        /// World point under the finger, set only at press time. During the whole drag, each
        /// frame's velocity is measured against this fixed point.
        /// </summary>
        private Vector3 lastInputWorldPos = Vector3.zero;
        /// <summary>
        /// Screen position at press time. A drag starts once the pointer's screen x is more than 50
        /// pixels away from it.
        /// </summary>
        private Vector3 initInputPos = Vector3.zero;
        /// <summary>
        /// Set when a press lands outside the UI layers and cleared on release. While it is true,
        /// velocity is fed from the pointer and neither decay nor bounce starts.
        /// </summary>
        private bool inputDown;
        private bool inputDrag;
        /// <summary>
        /// Applied as a local-z Translate, while the limits are read from world x. The two only
        /// agree if the group's orientation lines its local z up with world x.
        /// </summary>
        private float cameraVelocity;
        /// <summary>
        /// True while the group is springing back from beyond a limit. During that time velocity is
        /// set from the overshoot each frame instead of decaying.
        /// </summary>
        private bool bounce;

        /// <summary>
        /// Building hit on press. It is cleared when a drag starts, and after a release outside the
        /// UI layers, so only a press-and-release on the same building without dragging can trigger
        /// it.
        /// </summary>
        private HomeBuilding selBuilding;

        /// <summary>
        /// Depth passed as z to ScreenToWorldPoint. With z at 0 every screen point would map to the
        /// camera position and no drag would register.
        /// </summary>
        public float DISTANCE_BETWEEN_CAMERA_AND_BUILDING = 16f;
        /// <summary>
        /// Limit on the magnitude of the per-frame drag velocity. It also scales the bounce speed.
        /// </summary>
        public float CAMERA_VELOCITY_MAX = 200f;
        public float FINGER_FACTOR = 0.08f;
        /// <summary>
        /// List order defines each building's index. OnChangeBuildingFlag reaches a building only
        /// through that index.
        /// </summary>
        public List<HomeBuilding> buildingList = new List<HomeBuilding>(16);

        /// <summary>
        /// Unlock state for the four tracked function ids. Keys are only added in
        /// InitBuidingOpenFunc, and updating a value does not reorder them. Because of this, the
        /// key order stays aligned with funcNames.
        /// </summary>
        private Dictionary<int, bool> buildingOpenFuncs = new Dictionary<int, bool>();
        /// <summary>
        /// Maps a building name to its position in buildingList. Emptied in OnDestroy, which makes
        /// the reminder handlers that check Count return early.
        /// </summary>
        private Dictionary<string, int> buildingRemind = new Dictionary<string, int>(); // 小红点标记

        private ContentHomeMission contentHomeMission;

        /// <summary>
        /// The group may travel 2 units past each limit. The final clamp keeps x within -6 to 59.
        /// </summary>
        public static float CAMERA_X_POS_MIN = -4;
        public static float CAMERA_X_POS_MAX = 57;
        /// <summary>
        /// Only used in Check, as the largest velocity magnitude at which a tap still triggers on
        /// iPhone.
        /// </summary>
        public static float MOVE_DISTNACE = 100.0f;

        /// <summary>
        /// Object name of each tracked function, in the same order as buildingOpenFuncs.Keys.
        /// TriggerHomeBuilding finds a building name here and uses the same position to pick the
        /// key.
        /// </summary>
        private List<string> funcNames = new List<string>();

        /// <summary>
        /// Scene loading completes through the InitScene callback. The building, camera and
        /// subscription setup all waits for it.
        /// </summary>
        protected override void OnInitComponents()
        {
            contentHomeMission = new ContentHomeMission(FindChild("ContentHomeMission"));
            Core.World.SceneManager.Instance.CurMain3DScene.LoadScene("map_zhucheng_01", InitScene, true);
        }

        protected override void OnShow()
        {
            base.OnShow();
        }
        /// <summary>
        /// Load callback. The order of steps matters. buildingList and buildingRemind must be
        /// filled before the reminder pass at the end, because that pass indexes both. The unlock
        /// map must exist before taps or billboard clicks reach TriggerHomeBuilding.
        /// </summary>
        private void InitScene(GameObject scene)
        {
            // 必须指定参数
            Core.World.Scene.SceneConfigData sceneConfigData = new Core.World.Scene.SceneConfigData();
            sceneConfigData.nearClipPlane = 0.3f;
            sceneConfigData.farClipPlane = 150f;
            sceneConfigData.fieldOfView = 29;
            sceneConfigData.backgroundColor = new Color(0f, 0f, 0f, 0f);
            sceneConfigData.eulerAngles = new Vector3(8f, 270f, 0f);
            sceneConfigData.position = new Vector3(46f, 11.2f, -17f);
            sceneConfigData.fog = false;
            sceneConfigData.fogStartDistance = 0;
            sceneConfigData.fogEndDistance = 500;
            sceneConfigData.fogDensity = 0.005f;
            sceneConfigData.fogMode = FogMode.ExponentialSquared;
            sceneConfigData.fogColor = new Color(0.22352941f, 0.84705883f, 0.8745098f);
            sceneConfigData.ambientLight = new Color(1f, 1f, 1f);

            Core.World.SceneManager.Instance.CurMain3DScene.UpdateConfigData(sceneConfigData);

            sceneCamera = Core.World.SceneManager.Instance.CurMain3DScene.SceneCamera;
            cameraGroup = Core.World.SceneManager.Instance.CurMain3DScene.FindSceneObj("camera_group");
            // Starting pan position of the camera group. It sits inside the x limits, so no bounce
            // begins on the first frames.
            cameraGroup.transform.position = new Vector3(0, 0, -2.34f);

            Core.World.SceneManager.Instance.CurMain3DScene.SetGroupEnable(AppConstant.SettingLevelEnum.ULTRA);
            uiCamera = Core.World.LayerManager.Instance.UICamera;

            // Clearing first lets the scene be set up again without duplicates. Without clearing,
            // the Dictionary.Add calls below would throw on repeated keys.
            buildingList.Clear();
            buildingList.Add(new HomeBuilding(HOME_HUO_DONG));
            buildingList.Add(new HomeBuilding(HOME_LEI_TAI));
            buildingList.Add(new HomeBuilding(HOME_SHANG_CHEN));
            buildingList.Add(new HomeBuilding(HOME_SHI_LIAN));
            buildingList.Add(new HomeBuilding(HOME_ZHAO_JIANG));
            buildingList.Add(new HomeBuilding(HOME_ZHEN_ZHAN));
            buildingList.Add(new HomeBuilding(SHANG_REN));
            buildingList.Add(new HomeBuilding(HOME_GONG_HUI));
            buildingList.Add(new HomeBuilding(HOME_JIU_GUAN));

            buildingRemind.Clear();

            // Each value equals the Add position above. For example, HOME_JIU_GUAN is the ninth
            // Add, so it maps to index 8. Reordering either block without the other sends
            // reminders to the wrong building.
            buildingRemind.Add(HOME_HUO_DONG, 0);
            buildingRemind.Add(HOME_LEI_TAI, 1);
            buildingRemind.Add(HOME_SHANG_CHEN, 2);
            buildingRemind.Add(HOME_SHI_LIAN, 3);
            buildingRemind.Add(HOME_ZHAO_JIANG, 4);
            buildingRemind.Add(HOME_ZHEN_ZHAN, 5);
            buildingRemind.Add(SHANG_REN, 6);
            buildingRemind.Add(HOME_GONG_HUI, 7);
            buildingRemind.Add(HOME_JIU_GUAN, 8);

            foreach (var obj in buildingList)
            {
                obj.Init();
            }

            ///---------------------功能开启---------------
            InitBuidingOpenFunc();

            NotificationManager.Instance.Subscribe("GC_CONDITION_CHAR_FUNC_STATES",
                FuncStatsChangedHandler); //玩家功能开启状态进行改变
            NotificationManager.Instance.Subscribe("GC_PROPERTY_CHANGE_FLAG", OnRemindFlagChanged); //主城红点

            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_UPDATE_STAGE_STAR, MainMapRemindFlagUpdateHandler); // 主地图副本进度更新
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_RECEIVE_REWARDS_SUCC, MainMapRemindFlagUpdateHandler); //主地图副本宝箱领取

            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_RECEIVE_STAGE_REWARDS_SUCC, MainMapRemindFlagUpdateHandler); // 主地图阶段性奖励领取

            //model ui
            AddModelUI("model_shop", HOME_SHANG_CHEN, new Vector3(2.34073f, 0f, -5.371892f));
            AddModelUI("model_chuzheng", HOME_ZHEN_ZHAN, new Vector3(2.34073f, 0f, -5.371892f));
            AddModelUI("model_yiyushangren", SHANG_REN, new Vector3(2.34073f, 0f, -5.371892f));
            AddModelUI("model_jiuguan", HOME_JIU_GUAN, new Vector3(2.340934f, 0f, 1.401715f));
            AddModelUI("model_rank", HOME_HUO_DONG, new Vector3(2.340934f, 0f, 1.401715f));
            AddModelUI("model_biwu", HOME_LEI_TAI, new Vector3(2.341151f, 0f, 19.31057f));
            AddModelUI("model_shilianta", HOME_SHI_LIAN, new Vector3(2.341151f, 0f, 19.31057f));
            AddModelUI("model_activity", HOME_ZHAO_JIANG, new Vector3(2.341400f, 0f, 25.63623f));
            AddModelUI("model_bangpai", HOME_GONG_HUI, new Vector3(2.341519f, 0f, 37.41313f));

            // The startup reminder pass runs only when the player's reminder feature is on.
            // PlunderFlagChange is called before the full pass over the building flags.
            bool openRemindFlag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.OpenRemindFlagFunc();
            if (openRemindFlag)
            {
                RemindFlagManager.Singleton.PlunderFlagChange();
                OnShowSceneToChangeFlag();
            }

            // The loading screen is hidden here only when the UI 3D scene is not enabled.
            if (!Core.World.SceneManager.Instance.CurUI3DScene.IsEnable)
            {
                Core.World.SceneManager.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Finds the "billboard_group/&lt;name&gt;_center" object and registers a UIPointObject for
        /// it. The object carries two callbacks. One triggers the building as a tap would. The
        /// other moves the camera group's local position to cameraPos. Each call's lambdas capture
        /// their own modelName and cameraPos.
        /// </summary>
        private void AddModelUI(string uiNameType, string modelName, Vector3 cameraPos)
        {
            GameObject centerObj = Core.World.SceneManager.Instance.CurMain3DScene.FindSceneObj("billboard_group/" + modelName + "_center");
            Assets.Scripts.Game.Message.ModelLocator.UIModelLocator.Singleton.AddUI(uiNameType, new Assets.Scripts.Game.Message.ModelLocator.UIPointObject(
                centerObj,
                (o, e) =>
                {
                    TriggerHomeBuilding(modelName);
                },
                0,
                true,
                (o) =>
                {
                    cameraGroup.transform.localPosition = cameraPos;
                },
                false,
                true
                ));
        }

        /// <summary>
        /// 功能开启状态改变
        /// </summary>
        /// <param name="eb"></param>
        private void FuncStatsChangedHandler(Core.Manager.MessageObject eb)
        {
            // Messages with any other payload type are ignored. The new state is re-read from
            // FuncOpenManager rather than taken from the message, and only ids already in the map
            // are updated.
            List<ConditionCharFuncInfoData> changedFuncInfos = eb.MsgValue as List<ConditionCharFuncInfoData>;
            if (changedFuncInfos == null) return;

            int listCount = changedFuncInfos.Count;
            for (int i = 0; i < listCount; i++)
            {
                ConditionCharFuncInfoData data = changedFuncInfos[i];
                int funcId = data.funcId;
                if (buildingOpenFuncs.ContainsKey(funcId))
                {
                    bool isOpen = FuncOpenManager.Instance.IsFuncOpen(funcId);
                    buildingOpenFuncs[funcId] = isOpen;
                }
            }
        }

        /// <summary>
        /// The four ids are fixed, and the ContainsKey guard lets repeated calls pass without
        /// throwing. funcNames is then rebuilt from the keys through GetFuncObjName, so a function
        /// gates whichever building has the name that GetFuncObjName returns for it.
        /// </summary>
        private void InitBuidingOpenFunc()
        {
            List<int> collecctedFuncId = new List<int> { 15, 17, 36, 54 };
            int listCount = collecctedFuncId.Count;
            for (int i = 0; i < listCount; i++)
            {
                int funcId = collecctedFuncId[i];
                if (!buildingOpenFuncs.ContainsKey(funcId))
                {
                    buildingOpenFuncs.Add(funcId, FuncOpenManager.Instance.IsFuncOpen(funcId));
                }
            }

            funcNames = buildingOpenFuncs.Keys.Select(key => FuncOpenManager.Instance.GetFuncObjName((FuncType)key)).ToList();
        }

        /// <summary>
        /// Camera input runs first, so picking and panning see this frame's pointer state before
        /// buildings update and the mission tip is moved.
        /// </summary>
        public override void Update()
        {
            UpdateCamera();
            UpdateBuiding();
            UpdateTipPos();
        }

        /// <summary>
        /// 拾取
        /// </summary>
        /// <param name="ray"></param>
        /// <returns></returns>
        private HomeBuilding SelectHomeBuilding(Ray ray)
        {
            HomeBuilding result = null;
            float distance = float.MaxValue;
            foreach (var obj in buildingList)
            {
                if (obj.Collide(ray, ref distance))
                {
                    result = obj;
                }
            }
            return result;
        }

        /// <summary>
        /// 高亮
        /// </summary>
        private void HighlightHomeBuilding(bool hightlight)
        {
            foreach (var obj in buildingList)
            {
                obj.Highlight(hightlight);
            }
        }

        /// <summary>
        /// Does nothing when no building is selected. Otherwise it routes through the same entry
        /// point that billboard clicks use.
        /// </summary>
        private void Trigger()
        {
            if (selBuilding == null)
            {
                return;
            }
            TriggerHomeBuilding(selBuilding.name);
        }

        /// <summary>
        /// Used both for scene taps and for billboard clicks. Names that are not in funcNames skip
        /// the unlock check. For example, if the keys were added as 15, 17, 36, 54 and funcNames[2]
        /// equals this name, key 36 decides. When that function is locked, its GmCloseClientTips
        /// bubble is shown and nothing opens.
        /// </summary>
        private void TriggerHomeBuilding(string name)
        {
            //预处理    等级限制等
            int index = funcNames.IndexOf(name);
            if (index != -1)
            {
                int funcId = buildingOpenFuncs.Keys.ToList()[index];
                bool isOpen = buildingOpenFuncs[funcId];
                if (!isOpen)
                {

                    BubbleManager.Instance.ShowBubble(LevelUpManager.Instance.GetLevelFunctionTemplate(funcId).GmCloseClientTips);
                    return;
                }
            }

            switch (name)
            {
                case HOME_SHANG_CHEN:
                    Core.World.WindowManager.CurrentWindow = WindowType.WINDOW_SHOP;
                    break;
                case SHANG_REN:
                    Core.World.WindowManager.CurrentWindow = WindowType.WINDOW_SPECIAL_SHOP;
                    break;
                case HOME_JIU_GUAN:
                    Core.World.WindowManager.CurrentWindow = WindowType.WINDOW_PUB;
                    break;
                case HOME_ZHEN_ZHAN:
                    // Unlike the other buildings, this one enters the normal raid mission scene
                    // instead of setting a window.
                    RaidManager.Instance.EnterMissionScene(RaidConstent.SelMapType.NormalRaid);
                    break;
                case HOME_SHI_LIAN:
                    Core.World.WindowManager.CurrentWindow = WindowType.WINDOW_CHALLENGE_TOWER;
                    break;
                case HOME_LEI_TAI:
                    Core.World.WindowManager.CurrentWindow = WindowType.WINDOW_CHALLENGE;
                    break;
                case HOME_HUO_DONG:
                    Core.World.WindowManager.CurrentWindow = WindowType.WINDOW_FAMOUS;
                    break;
                case HOME_ZHAO_JIANG:
                    Core.World.WindowManager.CurrentWindow = WindowType.WINDOW_ACTIVITYS;
                    break;
                // The guild is checked a second time through the Faction CheckFun, on top of the generic
                // lock check above, and returns quietly if that fails.
                case HOME_GONG_HUI:
                    bool isOpen = FuncOpenManager.Instance.CheckFun(FuncType.Faction);
                    if (!isOpen)
                    {
                        return;
                    }
                    // A guild member state of exactly 1 opens the faction scene window. Any other
                    // value opens the faction list.
                    int state = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_GUILD_MEMBER_STATE);
                    if (1 == state)
                    {
                        Core.World.WindowManager.CurrentWindow = WindowType.WINDOW_FACTIONSCENE;
                    }
                    else
                    {
                        Core.World.WindowManager.CurrentWindow = WindowType.WINDOW_FACTIONLIST;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Runs the whole camera state machine each frame. It covers press picking, the drag
        /// threshold, velocity averaging, tap-on-release, decay, edge resistance, spring-back, and
        /// finally moving and clamping the group.
        /// </summary>
        private void UpdateCamera()
        {
            // Panning and picking are frozen unless the battle status is NONE (no battle running).
            if (cameraGroup == null || uiCamera == null || BattleResult.CurBattleStatus != BattleResult.BATTLESTATUS.NONE)
            {
                return;
            }

            //计算触发点和建筑物的碰撞
            if (Input.GetMouseButtonDown(0))
            {
                // A press counts only when the UI-camera ray hits nothing on the UI or
                // TransparentFX layers, each tested with a single-layer mask. A press on the UI
                // therefore neither picks a building nor starts a pan.
                Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
                if (!Physics.Raycast(ray, Mathf.Infinity, 1 << LayerMask.NameToLayer("UI")) && !Physics.Raycast(ray, Mathf.Infinity, 1 << LayerMask.NameToLayer("TransparentFX")))
                {
                    Ray ray3D = sceneCamera.ScreenPointToRay(Input.mousePosition);
                    selBuilding = SelectHomeBuilding(ray3D);
                    if (selBuilding != null)
                    {
                        // All highlights are cleared first, so only the newly picked building
                        // stays lit.
                        HighlightHomeBuilding(false);
                        selBuilding.Highlight(true);
                    }

                    inputDrag = false;
                    inputDown = true;
                    Vector3 pos = Input.mousePosition;
                    pos.z = DISTANCE_BETWEEN_CAMERA_AND_BUILDING;
                    lastInputWorldPos = sceneCamera.ScreenToWorldPoint(pos);
                    initInputPos = Input.mousePosition;
                }
            }

            if (inputDown)
            {
                Vector3 pos = Input.mousePosition;
                pos.z = DISTANCE_BETWEEN_CAMERA_AND_BUILDING;
                Vector3 toTarget = sceneCamera.ScreenToWorldPoint(pos);

                // Once horizontal screen movement exceeds 50 pixels, the selection is dropped and
                // unhighlighted. A drag that started on a building therefore cannot open it on
                // release.
                if (!inputDrag && Mathf.Abs(pos.x - initInputPos.x) > 50)
                {
                    inputDrag = true;
                    if (selBuilding != null)
                    {
                        selBuilding.Highlight(false);
                        selBuilding = null;
                    }
                }

                // Velocity is the world-x distance between press point and current pointer,
                // divided by frame time. For example, 0.5 units at 0.02 s gives 25. A result above
                // 200 is cut to ±200 with its sign kept. It is then averaged with the previous
                // value, so starting from 0 a new value of 25 yields 12.5.
                float newCameraVelocity = (lastInputWorldPos.x - toTarget.x) / Time.deltaTime;
                if (Mathf.Abs(newCameraVelocity) > CAMERA_VELOCITY_MAX)
                {
                    newCameraVelocity = CAMERA_VELOCITY_MAX * (newCameraVelocity / Mathf.Abs(newCameraVelocity));
                }

                cameraVelocity = (cameraVelocity + newCameraVelocity) / 2;
            }

            if (Input.GetMouseButtonUp(0))
            {
                inputDown = false;
                if (selBuilding != null)
                {
                    selBuilding.Highlight(false);
                }

                // A tap triggers only if the release is also outside the UI layers and re-picks
                // the same building chosen at press time. Check must also pass.
                Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
                if (!Physics.Raycast(ray, Mathf.Infinity, 1 << LayerMask.NameToLayer("UI")) && !Physics.Raycast(ray, Mathf.Infinity, 1 << LayerMask.NameToLayer("TransparentFX")))
                {
                    if (selBuilding != null)
                    {
                        Ray ray3D = sceneCamera.ScreenPointToRay(Input.mousePosition);
                        HomeBuilding curBuilding = SelectHomeBuilding(ray3D);
                        //拾取到了建筑物
                        if (selBuilding == curBuilding
                            && Check()
                            )
                        {
                            Trigger();
                        }
                        selBuilding = null;
                    }
                }
            }

            // While bouncing, velocity is set from the overshoot rather than decayed, and its sign
            // points back into the range. One unit past the left limit, at x -5, it is 200·1/10+1
            // = 21. At x 58 it is -21. Back inside the range, velocity is zeroed and bounce ends.
            if (bounce)
            {
                if (cameraGroup.transform.position.x <= CAMERA_X_POS_MIN) //左边界
                {
                    cameraVelocity = CAMERA_VELOCITY_MAX * Mathf.Abs(cameraGroup.transform.position.x - CAMERA_X_POS_MIN) / 10 + 1;
                }
                else if (cameraGroup.transform.position.x >= CAMERA_X_POS_MAX) //右边界
                {
                    cameraVelocity = -(CAMERA_VELOCITY_MAX * Mathf.Abs(cameraGroup.transform.position.x - CAMERA_X_POS_MAX) / 10 + 1);
                }
                else
                {
                    cameraVelocity = 0;
                    bounce = false;
                }
            }
            else
            {
                //摄像机减速移动
                if (!inputDown && Mathf.Abs(cameraVelocity) > 0.05f)
                {
                    // Each frame Lerp removes a fraction deltaTime of the velocity. That is about
                    // 1.7% per frame at 60 fps. Decay stops at a magnitude of 0.05, which is the
                    // same threshold at which movement stops below.
                    cameraVelocity = Mathf.Lerp(cameraVelocity, 0, Time.deltaTime);
                }

                //边界处理，摄像机速度增速
                if (cameraGroup.transform.position.x < CAMERA_X_POS_MIN)
                {
                    // Only motion heading further out is damped. Past 2 units it is stopped
                    // outright. Otherwise it is scaled by 1 minus overshoot/2, so at 1 unit past
                    // the limit the velocity is halved. Mathf.Max keeps the factor from going
                    // negative.
                    if (cameraVelocity < 0) //加速向左移动
                    {
                        if (cameraGroup.transform.position.x < CAMERA_X_POS_MIN - 2)
                        {
                            cameraVelocity = 0;
                        }
                        else
                        {
                            cameraVelocity *= Mathf.Max(0, 1 - Mathf.Abs(cameraGroup.transform.position.x - CAMERA_X_POS_MIN) / 2);
                        }
                    }

                    // Spring-back begins only once the group has nearly stopped beyond the limit
                    // and the pointer is released. This lets a drag hold the view past the edge.
                    if (Mathf.Abs(cameraVelocity) <= 0.05f && !bounce && !inputDown)
                    {
                        bounce = true;
                    }
                }
                else if (cameraGroup.transform.position.x > CAMERA_X_POS_MAX)
                {
                    // Mirror of the left-edge handling, with the signs reversed.
                    if (cameraVelocity > 0) //加速向右移动
                    {
                        if (cameraGroup.transform.position.x > CAMERA_X_POS_MAX + 2)
                        {
                            cameraVelocity = 0;
                        }
                        else
                        {
                            cameraVelocity *= Mathf.Max(0, 1 - Mathf.Abs(cameraGroup.transform.position.x - CAMERA_X_POS_MAX) / 2);
                        }
                    }

                    if (Mathf.Abs(cameraVelocity) <= 0.05f && !bounce && !inputDown)
                    {
                        bounce = true;
                    }
                }
            }

            // Small velocities are skipped, so a decayed camera comes to rest. After moving, x is
            // clamped to 2 units beyond each limit, which bounds any overshoot.
            if (Mathf.Abs(cameraVelocity) > 0.05f)
            {
                cameraGroup.transform.Translate(new Vector3(0, 0, cameraVelocity * Time.deltaTime));
                Vector3 newCameraPos = cameraGroup.transform.position;
                newCameraPos.x = Mathf.Min(newCameraPos.x, CAMERA_X_POS_MAX + 2);
                newCameraPos.x = Mathf.Max(newCameraPos.x, CAMERA_X_POS_MIN - 2);
                cameraGroup.transform.position = newCameraPos;
            }
        }

        /// <summary>
        /// On iPhone a release triggers only without a drag and with a velocity magnitude of at
        /// most MOVE_DISTNACE. Android, Windows and every other platform keep the initial true.
        /// </summary>
        private bool Check()
        {
            bool canTigger = true;
            var platform = Application.platform;
            if (platform == RuntimePlatform.IPhonePlayer)
            {
                canTigger = (!inputDrag) && (Mathf.Abs(cameraVelocity) <= MOVE_DISTNACE);
            }
            else if (platform == RuntimePlatform.Android || platform == RuntimePlatform.WindowsPlayer)
            {

                canTigger = true;
            }
            return canTigger;
        }

        /// <summary>
        /// Forwards the per-frame update to every building in list order.
        /// </summary>
        private void UpdateBuiding()
        {
            foreach (var obj in buildingList)
            {
                obj.Update();
            }
        }

        /// <summary>
        /// Keeps the mission panel above the HOME_ZHEN_ZHAN building. It works only while the main
        /// 3D camera is active in the hierarchy and the current scene is the hub map; otherwise the
        /// panel is hidden. The collider position goes world to screen through the 3D camera, then
        /// screen to world through the current UI camera. The local offset grows with x: at x 0.4
        /// it is 20 + 0.4·50 = 40 horizontally, and it is always 55 vertically.
        /// </summary>
        private void UpdateTipPos()
        {
            if (Core.World.LayerManager.Instance.Main3dCamera != null && Core.World.LayerManager.Instance.Main3dCamera.gameObject.activeInHierarchy
                && Core.World.SceneManager.Instance.CurMain3DScene.name == "map_zhucheng_01"
                )
            {
                foreach (var building in buildingList)
                {
                    if (building.name == HOME_ZHEN_ZHAN)
                    {
                        Vector3 obj1Pos = building.collider.transform.position;
                        obj1Pos = Core.World.LayerManager.Instance.Main3dCamera.WorldToScreenPoint(obj1Pos);
                        obj1Pos = UICamera.currentCamera.ScreenToWorldPoint(obj1Pos);
                        obj1Pos.z = 0;
                        contentHomeMission.ViewRoot.transform.position = obj1Pos;
                        contentHomeMission.ViewRoot.transform.localPosition += new Vector3(20 + obj1Pos.x * 50, 55f);

                        contentHomeMission.Refresh();
                        break;
                    }
                }
            }
            else
            {
                contentHomeMission.IsActive = false;
            }
        }

        /// <summary>
        /// Hiding tears the window down through Destroy instead of keeping the scene state for the
        /// next show.
        /// </summary>
        protected override void OnHide()
        {
            Destroy();
        }

        /// <summary>
        /// Clears every building, empties buildingRemind so later reminder calls that check it
        /// return early, and removes the property-flag and raid handlers.
        /// </summary>
        protected override void OnDestroy()
        {
            foreach (HomeBuilding building in buildingList)
            {
                building.Clear();
            }

            buildingList.Clear();
            buildingRemind.Clear();
            NotificationManager.Instance.UnSubscribe("GC_PROPERTY_CHANGE_FLAG", OnRemindFlagChanged);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_UPDATE_STAGE_STAR, MainMapRemindFlagUpdateHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_RECEIVE_REWARDS_SUCC, MainMapRemindFlagUpdateHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_RECEIVE_STAGE_REWARDS_SUCC, MainMapRemindFlagUpdateHandler);
        }

        /// <summary>
        /// Upserts each activity property into RemindFlagManager.ActivityDic under an activity id,
        /// with activity 107 storing the sum of two properties. It then zeroes its local copies for
        /// activities that IsCloseActivity reports closed and returns their sum. Example: property
        /// 910 = 1, 911 = 2, others 0, activity 101 closed. ActivityDic gets 100 = 1 and 101 = 2,
        /// and the method returns 1.
        /// </summary>
        private int ActivityStaticFlagShow()//静态活动红点展示  
        {
            int sevenLands = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(910);//七日交易会
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(100))
            {
                RemindFlagManager.Singleton.ActivityDic[100] = sevenLands;
            }
            else
            {
                RemindFlagManager.Singleton.ActivityDic.Add(100, sevenLands);
            }

            int everyDayBarker = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(911); //每日特价砍
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(101))
            {
                RemindFlagManager.Singleton.ActivityDic[101] = everyDayBarker;
            }
            else
            {
                RemindFlagManager.Singleton.ActivityDic.Add(101, everyDayBarker);
            }

            int jewelConvertible = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(912); //珍宝兑
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(102))
            {
                RemindFlagManager.Singleton.ActivityDic[102] = jewelConvertible;
            }
            else
            {
                RemindFlagManager.Singleton.ActivityDic.Add(102, jewelConvertible);
            }

            int newsevenLands = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(915);//七日交易会
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(104))
            {
                RemindFlagManager.Singleton.ActivityDic[104] = newsevenLands;
            }
            else
            {
                RemindFlagManager.Singleton.ActivityDic.Add(104, newsevenLands);
            }

            int xiYoujourney = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(918);//西游之旅
            int xiYouScene = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(936);//赛场西游
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(107))
            {
                RemindFlagManager.Singleton.ActivityDic[107] = xiYoujourney + xiYouScene;
            }
            else
            {
                RemindFlagManager.Singleton.ActivityDic.Add(107, xiYoujourney + xiYouScene);
            }

            int powerList = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(920); //战力赛
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(8))
            {
                RemindFlagManager.Singleton.ActivityDic[8] = powerList;
            }
            else
            {
                RemindFlagManager.Singleton.ActivityDic.Add(8, powerList);
            }

            int chrismasTime = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(919);//圣诞节
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(103))
            {
                RemindFlagManager.Singleton.ActivityDic[103] = chrismasTime;
            }
            else
            {
                RemindFlagManager.Singleton.ActivityDic.Add(103, chrismasTime);
            }

            if (ActivitysManager.Singleton.IsCloseActivity(100))
            {
                sevenLands = 0;
            }
            if (ActivitysManager.Singleton.IsCloseActivity(101))
            {
                everyDayBarker = 0;
            }
            if (ActivitysManager.Singleton.IsCloseActivity(102))
            {
                jewelConvertible = 0;
            }
            if (ActivitysManager.Singleton.IsCloseActivity(103))
            {
                chrismasTime = 0;
            }
            if (ActivitysManager.Singleton.IsCloseActivity(8))
            {
                powerList = 0;
            }
            if (ActivitysManager.Singleton.IsCloseActivity(107))
            {
                xiYoujourney = 0;
                xiYouScene = 0;
            }
            if (ActivitysManager.Singleton.IsCloseActivity(104))
            {
                newsevenLands = 0;
            }
            return sevenLands + everyDayBarker + jewelConvertible + newsevenLands + xiYoujourney + xiYouScene + powerList + chrismasTime;
        }
        /// <summary>
        /// Full recompute of the building reminders from current player properties, using the same
        /// rules as the per-flag handler. HOME_LEI_TAI is not set here; PlunderBuildingFlag is the
        /// method in this class that sets it.
        /// </summary>
        private void OnShowSceneToChangeFlag()
        {
            // build guild 主城显示的时候检测
            if (buildingRemind.Count <= 0)
                return;

            int mallFlag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(901);
            if (mallFlag > 0)
            {
                OnChangeBuildingFlag(buildingRemind[HOME_JIU_GUAN], true);
            }
            else
            {
                OnChangeBuildingFlag(buildingRemind[HOME_JIU_GUAN], false);
            }
            int tradeFlag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(902);
            if (tradeFlag > 0)
            {
                OnChangeBuildingFlag(buildingRemind[SHANG_REN], true);
            }
            else
            {
                OnChangeBuildingFlag(buildingRemind[SHANG_REN], false);
            }
            // 试炼判断
            int tower1Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(903);

            int tower2Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(927);
            int tower3Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(904);
            int tower4Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(905);
            int tower5Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(906);
            int tower6Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(907);

            // The trial building is lit when the six tower properties sum above zero. For example,
            // values of 0, 0, 1, 0, 0, 0 light it.
            if ((tower1Flag + tower2Flag + tower3Flag + tower4Flag + tower5Flag + tower6Flag) > 0)
            {
                OnChangeBuildingFlag(buildingRemind[HOME_SHI_LIAN], true);
            }
            else
            {
                OnChangeBuildingFlag(buildingRemind[HOME_SHI_LIAN], false);
            }
            // 征战判断
            int zhenzhan1Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(908);
            int zhenzhan2Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(909);
            bool mapRemindFlag = RemindFlagManager.Singleton.GetMainMapRemindFlag(RaidConstent.PveBattleType.Normal);
            bool isFamousMapOpen = RemindFlagManager.Singleton.GetFamousMapRemindFlagShow();
            // The campaign building is lit by either property, by the main-map raid reminder, or
            // by the famous-map reminder. The same rule is repeated in OnRemindFlagChanged and
            // MainMapRemindFlagUpdateHandler.
            if ((zhenzhan1Flag + zhenzhan2Flag) > 0 || mapRemindFlag || isFamousMapOpen)
            {
                OnChangeBuildingFlag(buildingRemind[HOME_ZHEN_ZHAN], true);
            }
            else
            {
                OnChangeBuildingFlag(buildingRemind[HOME_ZHEN_ZHAN], false);
            }
            // 活动
            int staticActivityFlage = ActivityStaticFlagShow();
            int newYearJuanLian = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(914);

            if ((newYearJuanLian + staticActivityFlage) > 0)
            {
                OnChangeBuildingFlag(buildingRemind[HOME_ZHAO_JIANG], true);
            }
            else
            {
                OnChangeBuildingFlag(buildingRemind[HOME_ZHAO_JIANG], false);
            }

            //排行榜 拍脑袋决定在集市
            int rankFlag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(921);
            if (rankFlag > 0)
            {
                OnChangeBuildingFlag(buildingRemind[HOME_HUO_DONG], true);
            }
            else
            {
                OnChangeBuildingFlag(buildingRemind[HOME_HUO_DONG], false);
            }

            //四方店铺
            int shopFlag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(922);
            if (shopFlag > 0)
            {
                OnChangeBuildingFlag(buildingRemind[HOME_SHANG_CHEN], true);
            }
            else
            {
                OnChangeBuildingFlag(buildingRemind[HOME_SHANG_CHEN], false);
            }

            // 公会
            int guildFalg1 = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(924); // 公会邀请
            int guildFalg2 = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(925); // 公会申请
            int guildFalg3 = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(926); // 公会活动开启
            int guildFlag4 = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(930);//公会可以升级
            int guildFlag5 = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(931);//公会升级了
            int guildFlag6 = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(935);//公会建设完成
            // The guild building is lit when any of the six guild properties makes the sum
            // positive.
            if ((guildFalg1 + guildFalg2 + guildFalg3 + guildFlag4 + guildFlag5 + guildFlag6) > 0)
            {
                OnChangeBuildingFlag(buildingRemind[HOME_GONG_HUI], true);
            }
            else
            {
                OnChangeBuildingFlag(buildingRemind[HOME_GONG_HUI], false);
            }
        }
        /// <summary>
        /// The payload is an object[] with the flag id first and the value second, each unboxed as
        /// int. Single-property flags use value &gt; 0 directly. Grouped flags re-read every
        /// property in their group, because one changed value cannot decide the building's state.
        /// Id 928 only calls PlunderFlagChange, and unlisted ids do nothing.
        /// </summary>
        private void OnRemindFlagChanged(Core.Manager.MessageObject msg)
        {
            object[] data = msg.MsgValue as object[];
            int flagId = (int)data[0];
            int value = (int)data[1];
            bool openRemindFlag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.OpenRemindFlagFunc();
            if (!openRemindFlag)
            {
                return;
            }
            bool newValue;
            if (value > 0)
            {
                newValue = true;
            }
            else
            {
                newValue = false;
            }
            // After OnDestroy empties the map, late notifications stop here instead of indexing
            // missing keys.
            if (buildingRemind.Count <= 0)
                return;
            // 商城
            switch (flagId)
            {
                case 901:
                    OnChangeBuildingFlag(buildingRemind[HOME_JIU_GUAN], newValue);
                    break;
                case 902:
                    OnChangeBuildingFlag(buildingRemind[SHANG_REN], newValue);
                    break;
                case 903:
                case 904:
                case 905:
                case 906:
                case 907:
                case 927:
                    int tower1Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(903);
                    int tower2Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(927);
                    int tower3Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(904);
                    int tower4Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(905);
                    int tower5Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(906);
                    int tower6Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(907);
                    if ((tower1Flag + tower2Flag + tower3Flag + tower4Flag + tower5Flag + tower6Flag) > 0)
                    {
                        OnChangeBuildingFlag(buildingRemind[HOME_SHI_LIAN], true);
                    }
                    else
                    {
                        OnChangeBuildingFlag(buildingRemind[HOME_SHI_LIAN], false);
                    }
                    break;
                case 908:
                case 909:
                    int zhenzhan1Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(908);
                    int zhenzhan2Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(909);
                    bool mapRemindFlag = RemindFlagManager.Singleton.GetMainMapRemindFlag(RaidConstent.PveBattleType.Normal);
                    bool isFamousMapOpen = RemindFlagManager.Singleton.GetFamousMapRemindFlagShow();

                    if ((zhenzhan1Flag + zhenzhan2Flag) > 0 || mapRemindFlag || isFamousMapOpen)
                    {
                        OnChangeBuildingFlag(buildingRemind[HOME_ZHEN_ZHAN], true);
                    }
                    else
                    {
                        OnChangeBuildingFlag(buildingRemind[HOME_ZHEN_ZHAN], false);
                    }
                    break;
                case 910:
                case 911:
                case 912:
                case 914:
                case 915:
                case 918:
                case 919:
                case 920:
                case 936:
                    // Every activity-related id leads to the same recompute, which also updates
                    // ActivityDic.
                    int activity1Flag = ActivityStaticFlagShow();
                    int newYearJuanLian = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(914);
                    if (newYearJuanLian + activity1Flag > 0)
                    {
                        OnChangeBuildingFlag(buildingRemind[HOME_ZHAO_JIANG], true);
                    }
                    else
                    {
                        OnChangeBuildingFlag(buildingRemind[HOME_ZHAO_JIANG], false);
                    }
                    break;
                case 921:
                    OnChangeBuildingFlag(buildingRemind[HOME_HUO_DONG], newValue);
                    break;
                case 922:
                    OnChangeBuildingFlag(buildingRemind[HOME_SHANG_CHEN], newValue);
                    break;
                case 924: // 公会邀请
                case 925:
                case 926:
                case 930:
                case 931:
                case 935:
                    int guildFalg1 = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(924); // 公会邀请
                    int guildFalg2 = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(925); // 公会申请
                    int guildFalg3 = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(926); // 公会活动开启
                    int guildFlag4 = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(930);//公会可以升级
                    int guildFlag5 = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(931);//公会升级了
                    int guildFlag6 = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(935);//公会建设完成
                    if ((guildFalg1 + guildFalg2 + guildFalg3 + guildFlag4 + guildFlag5 + guildFlag6) > 0)
                    {
                        OnChangeBuildingFlag(buildingRemind[HOME_GONG_HUI], true);
                    }
                    else
                    {
                        OnChangeBuildingFlag(buildingRemind[HOME_GONG_HUI], false);
                    }
                    break;
                case 928:
                    RemindFlagManager.Singleton.PlunderFlagChange();
                    break;
            }
        }
        /// <summary>
        /// The index is a buildingList position taken from buildingRemind. An index at or beyond
        /// Count is ignored, as is a building without a collider.
        /// </summary>
        private void OnChangeBuildingFlag(int index, bool state)
        {
            if (buildingList.Count > index)
            {
                HomeBuilding building = buildingList[index];
                if (building != null && building.collider != null)
                {
                    building.OnChangeRemindFlagState(state);
                }
            }
        }
        /// <summary>
        /// 战地黑白处理
        /// </summary>
        /// <param name="state"></param>
        public void PlunderBuildingFlag(bool state)
        {
            if (buildingRemind.ContainsKey(HOME_LEI_TAI))
            {
                OnChangeBuildingFlag(buildingRemind[HOME_LEI_TAI], state);
            }
        }
        /// <summary>
        /// Shared handler for the three raid notifications. It recomputes the campaign reminder
        /// with the same rule as the full pass. Then, if window 3118 exists and is a
        /// WindowSelectMap, it asks that window to refresh its map reminder state.
        /// </summary>
        private void MainMapRemindFlagUpdateHandler(Core.Manager.MessageObject eb)
        {
            // 主地图副本进度标记                          
            int zhenzhan1Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(908);
            int zhenzhan2Flag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(909);
            bool mapRemindFlag = RemindFlagManager.Singleton.GetMainMapRemindFlag(RaidConstent.PveBattleType.Normal);
            bool isFamousMapOpen = RemindFlagManager.Singleton.GetFamousMapRemindFlagShow();

            if ((zhenzhan1Flag + zhenzhan2Flag) > 0 || mapRemindFlag || isFamousMapOpen)
            {
                OnChangeBuildingFlag(buildingRemind[HOME_ZHEN_ZHAN], true);
            }
            else
            {
                OnChangeBuildingFlag(buildingRemind[HOME_ZHEN_ZHAN], false);
            }

            WindowSelectMap selectMapWindow = Core.World.WindowManager.GetWindow(3118) as WindowSelectMap;
            if (selectMapWindow != null)
            {
                selectMapWindow.MainMapRemindFlagState();
            }
        }
    }
}
