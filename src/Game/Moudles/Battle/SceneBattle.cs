/*
 * Runs the 3D battle scene window. Loading is a chain of callbacks: OnInitComponents loads the
 * map, InitScene applies that map's config, and InitObjs builds the cameras, the cutscene, the
 * battlefield and a pool of 25 bubbles before reporting to BattleController that the battle is
 * loaded. For each round, BattleBegin adds fighters to the current battlefield cell, plays the
 * entry or advance camera and any story dialog, and then starts the round's UI animation. Every
 * Update ticks each fighter and turns its animation frame events into commands, which ExecCmd
 * passes to the camera, fog, tint, effect, music and commit handlers. Those handlers read the
 * current action, the fighter being ticked and the event's interpolation factor from fields that
 * Update fills in.
 */
using Assets.Scripts.Core.World.Scene.Element;
using Assets.Scripts.Core.World.Scene.Element.Command;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle.BattleAction;
using Assets.Scripts.Game.Moudles.Battle.Face;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.Monster;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Template.Skill;
using Assets.Scripts.Core.World;
using System;
using System.Collections.Generic;
using static CSS;
using UnityEngine;
using Assets.Scripts.Core.World.Scene;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.Game.Moudles.Battle
{
    /// <summary>
    /// The window owns every fighter, the camera helpers, the cutscene model and the bubble pool,
    /// and it releases all of them in OnDestroy.
    /// </summary>
    public class SceneBattle : UIWindow
    {
        #region
        /// <summary>
        /// Holds fighters from every round. Attackers are added once and carried forward, defenders
        /// are added per round, so lookups filter by CellIdx where only the current round matters.
        /// </summary>
        private readonly List<Fighter> charList = new List<Fighter>();                     //人物对象

        /// <summary>
        /// Gets its "Camera001" nodes from the cutscene model once that model has loaded, so it has
        /// no scene camera before then.
        /// </summary>
        private Main3dCamera main3DCamera;
        public CameraTouchRotator cameraTouchRotator { get; private set; }
        public CameraShaker cameraShaker { get; private set; }
        public CameraFloater cameraFloater { get; private set; }

        /// <summary>
        /// The "Battle/cutscene" model whose animation clips give the entry, advance and victory
        /// camera moves that PlayCamera and RunToNextRound play.
        /// </summary>
        public ModelEntiy cutScene { get; private set; }                                    //场景剧情（Node）
        /// <summary>
        /// The Animation on the scene's "scene_group" object. It stays null if the loaded map has
        /// no object by that name.
        /// </summary>
        public Animation sceneAnim { get; private set; }                                    //场景动画

        public Battlefield battlefield { get; private set; }                                //场地

        /// <summary>
        /// A fixed pool that ShowBubble reuses round-robin, with mCurrBubbleIndex as the next slot
        /// to hand out.
        /// </summary>
        private List<FaceBattleBubble> listBubble;                                          //冒泡
        private int mCurrBubbleIndex;

        /// <summary>
        /// The action now being played. Most command handlers and every tag lookup in GetCharByTag
        /// do nothing when it is null.
        /// </summary>
        public BaseAction CurAction;
        /// <summary>
        /// Set in Update to the fighter whose frame events are running, so that the "self" tag in
        /// GetCharByTag resolves to that fighter.
        /// </summary>
        private Fighter self;

        /// <summary>
        /// Zero-based index of the current round. It also selects the battlefield cell, and it is
        /// part of the camera clip names such as "map_rotator_01_", "di_fu_01_" and "sheng_li_".
        /// </summary>
        public int curBattleIdx { get; private set; }                                       //回合下标
        public int totalBattleIdx { get; private set; }

        public List<Fighter> CharList { get { return charList; } }

        private FaceBattle faceBattle;

        /// <summary>
        /// Interpolation factor of the frame event being executed, copied in Update just before
        /// ExecCmd. The FOV and fog handlers blend their begin and end values with it.
        /// </summary>
        public float lerp;
        #endregion

        public SceneBattle()
        {
        }

        /// <summary>
        /// The map chosen in OnInitComponents. InitScene needs it later to look up the scene config
        /// for the same map.
        /// </summary>
        string mapName;
        /// <summary>
        /// First loading step: moves the loading bar to 0.8, picks the map, and loads it
        /// asynchronously with InitScene as the continuation. PVP arena battles always use the
        /// fixed arena map and ignore the controller's map name.
        /// </summary>
        protected override void OnInitComponents()
        {
            SceneManager.Instance.UpdateLoadingProgress(0.8f, null, 3f);
            //============= 场景数据加载完毕，开始创建场景对象 ============
            mapName = BattleController.Instance.MapName;
            if (BattleResult.BattleType == RaidConstent.BattleType.Pvp && BattleResult.CurPvpBattleType == RaidConstent.PvpBattleType.Arena)
            {
                mapName = "map_leitai_01";
            }
            SceneManager.Instance.CurMain3DScene.LoadScene(mapName, InitScene, true);
        }

        /// <summary>
        /// Second loading step, called once the map scene has loaded. It applies the map's scene
        /// config and then hands off to InitObjs through the loading progress update at 0.9.
        /// </summary>
        private void InitScene(GameObject scene)
        {
            Logger.Battle("InitScene Start");

            SceneConfigData data = BattleSceneConfig.GetConfigByName(mapName);
            SceneManager.Instance.CurMain3DScene.UpdateConfigData(data);

            Logger.Battle("InitScene End");

            SceneManager.Instance.UpdateLoadingProgress(0.9f, InitObjs, 0.5f);
        }

        /// <summary>
        /// Last loading step: builds the camera helpers, the cutscene, the battlefield and the UI
        /// references. BattleController.OnBattleLoaded is called at the end, but the cutscene load
        /// callback may still be pending at that time, so the camera wiring inside it can happen
        /// later.
        /// </summary>
        private void InitObjs()
        {

            main3DCamera = new Main3dCamera();
            main3DCamera.Init();

            cameraTouchRotator = new CameraTouchRotator();
            cameraShaker = new CameraShaker();
            cameraFloater = new CameraFloater();

            cutScene = new ModelEntiy("Battle/cutscene");
            // Runs once the cutscene model is ready. It binds the cutscene's camera nodes to the
            // main camera, attaches the rotator and shaker as components, and then runs one Update
            // so the camera takes its position straight away.
            cutScene.Load(obj =>
            {
                cameraTouchRotator.Init();                //若没在camera的动画加载前初始化,播放动画会报错
                cameraShaker.Init();

                main3DCamera["Camera001"] = cutScene["Camera001"];
                main3DCamera["Camera001.Target"] = cutScene["Camera001.Target"];
                main3DCamera.AddComponent(cameraTouchRotator);
                main3DCamera.AddComponent(cameraShaker);

                Update();
            }, false);

            var component = SceneManager.Instance.CurMain3DScene.FindSceneObj("scene_group");
            if (component != null)
            {
                sceneAnim = component.GetComponent<Animation>();
            }

            battlefield = new Battlefield();
            // The battlefield is loaded for the current round index, which is 0 here unless
            // OnDestroy was skipped.
            battlefield.Load(curBattleIdx);

            //初始化冒泡
            listBubble = new List<FaceBattleBubble>(25);
            // 25 bubbles are pre-created. ShowBubble never grows this pool, so a 26th bubble shown
            // in a row reuses the first one.
            for (int i = 0; i < 25; ++i)
            {
                var bubble = new FaceBattleBubble();
                listBubble.Add(bubble);
            }

            faceBattle = (FaceBattle)FaceUIManager.Instance.GetUIElement(Constant.FaceUIType.BATTLE_FACE);

            Logger.Battle("InitSceneObj End");
            SceneManager.Instance.UpdateLoadingProgress(1.0f, null, 1f);

            BattleController.Instance.OnBattleLoaded(null);
        }

        /// <summary>
        /// Per-frame tick. The cutscene and camera go first, then each fighter, whose animation
        /// frame events are turned into commands, and then the current action. Handlers called from
        /// here read self and lerp, so both must be set before each ExecCmd.
        /// </summary>
        public override void Update()
        {
            if (cutScene != null) { cutScene.Update(); }
            if (main3DCamera != null) { main3DCamera.LateUpdate(); }

            self = null;                            //强行共享数据
            for (int i = 0; i < CharList.Count; ++i)
            {
                var chara = CharList[i];
                if (chara == null)
                {
                    continue;
                }
                chara.Update();

                // self is assigned before the model check, so a fighter without a model still
                // counts as self, and after the loop self is the last non-null fighter.
                self = chara;
                if (chara.model == null)
                {
                    continue;
                }
                // Each frame event carries its own Lerp. Copying it into the field just before
                // execution lets the FOV and fog handlers interpolate for that event.
                for (int j = 0; j < chara.model.anim.FrameEventList.Count; ++j)
                {
                    var item = chara.model.anim.FrameEventList[j];
                    lerp = item.Lerp;
                    ExecCmd(chara, item.Data.Cmd);
                }
            }

            if (CurAction != null)
            {
                CurAction.Update();
            }
        }

        /// <summary>
        /// Hiding the battle window tears it down through Destroy instead of keeping it for reuse.
        /// </summary>
        protected override void OnHide()
        {
            Destroy();
        }

        /// <summary>
        /// Releases everything InitObjs and AddChar created and nulls the references, so that the
        /// null checks in Update and the Exec handlers skip them afterwards. The round index goes
        /// back to 0, so the next battle starts with its first round.
        /// </summary>
        protected override void OnDestroy()
        {
            curBattleIdx = 0;
            faceBattle.Clear();

            for (int i = 0; i < CharList.Count; ++i)
            {
                var chara = CharList[i];
                chara.Destroy();
            }
            CharList.Clear();

            if (listBubble != null)
            {
                // The pool index is reset along with the pool, so a rebuilt pool starts handing
                // out from slot 0.
                mCurrBubbleIndex = 0;
                for (int i = 0; i < listBubble.Count; ++i)
                {
                    listBubble[i].Destroy();
                    listBubble[i] = null;
                }
                listBubble.Clear();
                listBubble = null;
            }

            if (cutScene != null)
            {
                cutScene.Destroy();
                cutScene = null;
            }
            if (main3DCamera != null)
            {
                main3DCamera.Destroy();
                main3DCamera = null;
            }
            if (cameraTouchRotator != null)
            {
                cameraTouchRotator.Destroy();
                cameraTouchRotator = null;
            }
            if (cameraShaker != null)
            {
                cameraShaker.Destroy();
                cameraShaker = null;
            }
            if (cameraFloater != null)
            {
                cameraFloater.Destroy();
                cameraFloater = null;
            }
            if (battlefield != null)
            {
                battlefield.Unload();
                battlefield = null;
            }

            sceneAnim = null;
            CurAction = null;
            self = null;
        }

        // ReSharper disable once ParameterHidesMember
        private void ExecCmd(Fighter hold, FrameCommand cmd)
        {
            // A frame event without a command is ignored.
            if (cmd == null)
            {
                return;
            }
            // Dispatch compares exact runtime types, so a subclass of a listed command matches no
            // branch. Unlisted types are silently ignored; CmdSetSceneTintColor is not dispatched
            // here and only runs through the public ExecCmdSetSceneTintColor.
            var type = cmd.GetType();
            if (type == typeof(CmdShakeCamera))
            {
                ExecCmdShakeCamera(cmd as CmdShakeCamera);
            }
            else if (type == typeof(CmdSetCharTintColor))
            {
                ExecCmdSetCharTintColor(cmd as CmdSetCharTintColor);
            }
            else if (type == typeof(CmdPlayAnim))
            {
                ExecCmdPlayAnim(cmd as CmdPlayAnim);
            }
            else if (type == typeof(CmdPlayEffect))
            {
                ExecCmdPlayEffect(cmd as CmdPlayEffect);
            }
            else if (type == typeof(CmdPlayFlyEffect))
            {
                ExecCmdPlayFlyEffect(cmd as CmdPlayFlyEffect);
            }
            else if (type == typeof(CmdStopEffect))
            {
                ExecCmdStopEffect(cmd as CmdStopEffect);
            }
            else if (type == typeof(CmdCommitEnd))
            {
                ExecCmdCommitEnd(cmd as CmdCommitEnd);
            }
            else if (type == typeof(CmdCommitResult))
            {
                ExecCmdCommitResult(cmd as CmdCommitResult);
            }
            else if (type == typeof(CmdChangeCameraClearColor))
            {
                ExecCmdChangeCameraClearColor(cmd as CmdChangeCameraClearColor);
            }
            else if (type == typeof(CmdChangeCameraClipPlane))
            {
                ExecCmdChangeCameraClipPlane(cmd as CmdChangeCameraClipPlane);
            }
            else if (type == typeof(CmdChangeCameraFov))
            {
                ExecCmdChangeCameraFov(cmd as CmdChangeCameraFov);
            }
            else if (type == typeof(CmdChangeFogColor))
            {
                ExecCmdChangeFogColor(cmd as CmdChangeFogColor);
            }
            else if (type == typeof(CmdChangeFogDist))
            {
                ExecCmdChangeFogDist(cmd as CmdChangeFogDist);
            }
            else if (type == typeof(CmdPlayMusic))
            {
                ExecCmdPlayMusic(cmd as CmdPlayMusic);
            }
        }

        private void ExecCmdShakeCamera(CmdShakeCamera cmd)
        {
            // Plays the command's mode as a clip name on the shaker camera's animation.
            cameraShaker.camera.anim.Play(cmd.mode, 1f);
        }

        private void ExecCmdPlayMusic(CmdPlayMusic cmd)
        {
            // Music goes through the current action's skill sound playback, so it is dropped when
            // no action is running.
            if (CurAction != null)
            {
                CurAction.PlaySkillEffectSound(cmd.musicName, cmd.delay);
            }
        }

        private void ExecCmdSetCharTintColor(CmdSetCharTintColor cmd)
        {
            // The tint is always opaque; only the command's RGB components are used.
            var color = new Color(cmd.r, cmd.g, cmd.b, 1.0f);  
            // A null result means there is no current action or the tag is unknown, and nothing is
            // tinted.
            var chars = GetCharByTag(cmd.tag);
            if (chars == null) { return; }
            foreach (var item in chars)
            {
                if (item == null || item.model == null)
                {
                    continue;
                }
                item.model.SetTintColor(color, cmd.delay);
            }
        }

        private void ExecCmdPlayAnim(CmdPlayAnim cmd)
        {
            var chars = GetCharByTag(cmd.tag);
            if (chars == null) { return; }
            foreach (var item in chars)
            {
                if (item == null || item.model == null)
                {
                    continue;
                }
                item.PlayAnim(cmd.anim,cmd.delay);
            }
        }

        private void ExecCmdPlayEffect(CmdPlayEffect cmd)
        {
            // The "screen" tag is not a fighter tag. It plays a full-screen effect for the
            // command's camp through the current action and never reaches GetCharByTag.
            if (cmd.tag == "screen")
            {
                if (CurAction != null)
                {
                    CurAction.PlayScreenEffect(cmd.camp, cmd.effect);
                }
                return;
            }

            // The tag is resolved before the CurAction check, but GetCharByTag itself returns null
            // without an action, so either check stops the effect.
            var chars = GetCharByTag(cmd.tag);
            if (chars == null) { return; }
            if (CurAction == null) return;
            foreach (var item in chars)
            {
                if (item == null || item.model == null)
                {
                    continue;
                }
                // Each resolved fighter with a loaded model gets the effect through the current
                // action.
                CurAction.PlayEffect(item, cmd.effect, true, 0);
            }
        }

        private void ExecCmdPlayFlyEffect(CmdPlayFlyEffect cmd)
        {
            var chars = GetCharByTag(cmd.tag);
            if (chars == null) { return; }
            if (CurAction == null) return;
            foreach (var item in chars)
            {
                if (item == null || item.model == null)
                {
                    continue;
                }
                {
                    // Each resolved fighter with a model gets a flying effect that lasts the
                    // command's duration.
                    CurAction.PlayFlyEffect(item, cmd.effect, cmd.duration);
                }
            }
        }

        private void ExecCmdStopEffect(CmdStopEffect cmd)
        {
        }

        private void ExecCmdCommitEnd(CmdCommitEnd cmd)
        {
            if (CurAction == null)
                return;
            // Forwards the end-of-action signal, with its delay, to the current action.
            CurAction.CommitEnd(cmd.delay);
        }

        private void ExecCmdCommitResult(CmdCommitResult cmd)
        {
            if (CurAction == null)
                return;
            // Passes the command's cur/total pair and delay to the current action, for example 2
            // of 3 for the second of three result commits.
            CurAction.CommitResult(cmd.cur, cmd.total, cmd.delay);
        }

        private void ExecCmdChangeCameraClearColor(CmdChangeCameraClearColor cmd)
        {
            if (main3DCamera == null) return;
            // This color is built from RGB only, so the clear color gets an alpha of 1.
            var color = new Color(cmd.r, cmd.g, cmd.b);
            main3DCamera.clearColor = color;
        }

        private void ExecCmdChangeCameraClipPlane(CmdChangeCameraClipPlane cmd)
        {
            if (main3DCamera == null) return;
            // A non-positive plane distance means "use the camera default". For example, zNear 0
            // and zFar 500 give the default near plane and a far plane of 500.
            float near = cmd.zNear <= 0 ? main3DCamera.defaultZNear : cmd.zNear;
            float far = cmd.zFar <= 0 ? main3DCamera.defaultZFar : cmd.zFar;
            main3DCamera.zNear = near;
            main3DCamera.zFar = far;
        }

        private void ExecCmdChangeCameraFov(CmdChangeCameraFov cmd)
        {
            if (main3DCamera == null) return;
            // Zero or negative FOVs fall back to the default, then the result is blended by lerp.
            // For example, begin 40, end 60 and lerp 0.25 give 40 + 20 × 0.25 = 45.
            float begin = cmd.beginFov <= 0 ? main3DCamera.defaultFov : cmd.beginFov;
            float end = cmd.endFov <= 0 ? main3DCamera.defaultFov : cmd.endFov;
            float fov = begin + (end - begin) * lerp;
            main3DCamera.fov = fov;
        }

        private void ExecCmdChangeFogColor(CmdChangeFogColor cmd)
        {
            if (main3DCamera == null) return;
            // A color whose red, green and blue are all at or below zero (black, whatever its
            // alpha) counts as unset and is replaced by the default fog color before blending with
            // lerp.
            var begin = (cmd.fogColorBegin.r <= 0 && cmd.fogColorBegin.g <= 0 && cmd.fogColorBegin.b <= 0) ? main3DCamera.defaultFogColor : cmd.fogColorBegin;
            var end = (cmd.fogColorEnd.r <= 0 && cmd.fogColorEnd.g <= 0 && cmd.fogColorEnd.b <= 0) ? main3DCamera.defaultFogColor : cmd.fogColorEnd;
            var col = Color.Lerp(begin, end, lerp);
            main3DCamera.fogColor = col;
        }

        private void ExecCmdChangeFogDist(CmdChangeFogDist cmd)
        {
            if (main3DCamera == null) return;
            // Each of the four distances falls back to its default when non-positive. Near and far
            // are then blended separately: nearBegin 10, nearEnd 30 and lerp 0.5 give a fog near
            // of 20.
            float nearBegin = cmd.fogNearBegin <= 0 ? main3DCamera.defaultFogNear : cmd.fogNearBegin;
            float farBegin = cmd.fogFarBegin <= 0 ? main3DCamera.defaultFogFar : cmd.fogFarBegin;
            float nearEnd = cmd.fogNearEnd <= 0 ? main3DCamera.defaultFogNear : cmd.fogNearEnd;
            float farEnd = cmd.fogFarEnd <= 0 ? main3DCamera.defaultFogFar : cmd.fogFarEnd;
            float near = nearBegin + (nearEnd - nearBegin) * lerp;
            float far = farBegin + (farEnd - farBegin) * lerp;
            main3DCamera.fogNear = near;
            main3DCamera.fogFar = far;
        }

        /// <summary>
        /// Tints the whole 3D scene rather than fighters. The command's reset flag is passed
        /// through to the scene, and nothing happens when no scene is loaded.
        /// </summary>
        public void ExecCmdSetSceneTintColor(CmdSetSceneTintColor cmd)
        {
            var scene = SceneManager.Instance.CurMain3DScene;
            if (scene == null) return;
            var color = new Color(cmd.r, cmd.g, cmd.b, 1.0f);
            scene.SetTintColor(color,cmd.reset);
        }

        /// <summary>
        /// 得到该tag标记的字符
        /// </summary>
        /// <param name="tag">tag标记</param>
        /// <returns></returns>
        private IEnumerable<Fighter> GetCharByTag(string tag)
        {
            // Every tag depends on the current action or on self, so without an action every tag
            // resolves to null.
            if (CurAction != null)
            {
                if (tag == "main_target")
                {
                    // Wraps the main defender in a list. If the action returns null, the list
                    // holds one null entry, which the callers' null checks skip.
                    return new List<Fighter>(1) { CurAction.GetMainDefender() };
                }
                if (tag == "targets")
                {
                    return CurAction.GetAllTargets();
                }
                if (tag == "defenders")
                {
                    return CurAction.GetAllDefenders();
                }
                if (tag == "self")
                {
                    // self is only meaningful while Update is executing that fighter's frame
                    // events.
                    return new List<Fighter>(1) { self };
                }
            }

            return null;
        }

        /// <summary>
        /// Maps a fighter slot to a world position in the given battlefield cell. Slots 6 and above
        /// are shifted by 3 in the grid list, so 0–5 map to 0–5 and 6–11 map to 9–14. For example,
        /// defender slot 7 reads grid entry 10.
        /// </summary>
        public Vector3 GetCellGridPos(int cellIdx, int gridIdx)
        {
            gridIdx = ((gridIdx >= 6) ? (gridIdx + 3) : (gridIdx));
            List<BattlefieldGrid> grid = battlefield.GetCellGrid(cellIdx);
            if (grid != null)
            {
                var targetGrid = grid[gridIdx];
                if (targetGrid != null)
                {
                    return targetGrid.pos;
                }
            }
            // Returned when the cell has no grid list or the grid entry is null, which places the
            // fighter at the world origin.
            return Vector3.zero;
        }

        /// <summary>
        /// Creates a fighter in the current round's cell from server role data and adds it to
        /// CharList straight away, before its model has loaded. Positions 0–5 make it an attacker.
        /// </summary>
        private Fighter AddChar(BattleRoleInfoData data)
        {
            var character = new Fighter();
            character.Init(MonsterManager.Singleton.GetModelId(data.templateId, data.fighterType, data.extraInfo));
            character.gridIdx = data.position;
            character.CellIdx = curBattleIdx;
            character.isAttacker = (character.gridIdx <= 5);
            character.TemplateId = data.templateId;
            character.CombineId = MonsterManager.Singleton.GetCombineId(data.templateId, data.fighterType);
            // A hero template is tried first and a monster template second. Only monsters change
            // the display scale: DisplayRate is a percentage, so 120 gives 1.2. If neither
            // template exists, the white label and scale 1 are kept.
            HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(data.templateId);
            Styles color = Styles.STYLE_WHITE_Label;
            float scaleRate = 1f;
            if (heroTemplate != null)
            {
                character.gender = heroTemplate.Gender;
                color = ColorType.GetColorByStar(heroTemplate.Star);
            }
            else
            {
                MonsterTemplate monsterTemplate = MonsterManager.Singleton.GetMonsterTemplate(data.templateId);
                if (monsterTemplate != null)
                {
                    character.gender = monsterTemplate.Gender;
                    color = ColorType.GetColorByStar(monsterTemplate.Star);
                    scaleRate = monsterTemplate.DisplayRate * 0.01f;
                }
            }
            if (character.uiNameBoard != null)
            {
                CharacterData characterinfo = PlayerModelLocator.Singleton.character;
                // The player's own hero is recognised by a matching template id on the attacker
                // side. Its board then shows the player's character name instead of the name from
                // the battle data.
                bool isOwnHero = (characterinfo != null && characterinfo.templateId == data.templateId && character.isAttacker);
                string name = isOwnHero ? PlayerModelLocator.Singleton.character.name : data.name;
                character.uiNameBoard.SetCharName(name, color);
                character.uiNameBoard.SetMaxHp(data.hpMax);
                character.uiNameBoard.SetCurrHp(data.hp);
                character.uiNameBoard.SetDefaultAnger(data.anger, 4);
            }
            // Everything below runs only after the model has loaded, including placement, facing,
            // scale, the intro pose and the shadow.
            character.model.Load(delegate
            {
                character.model.obj.transform.position = GetCellGridPos(character.CellIdx, character.gridIdx);
                // Attackers face +90° and defenders face −90° around Y, so the two sides face each
                // other.
                float y = (float)(character.isAttacker ? 90 : -90);
                character.model.obj.transform.rotation = Quaternion.Euler(0f, y, 0f);
                // Daily PVE fighters are always shown at double size, and so is the one
                // guide-battle model that GuideManager names. These override the monster's
                // DisplayRate.
                if (BattleResult.BattleType == RaidConstent.BattleType.Pve && BattleResult.CurPveBattleType == RaidConstent.PveBattleType.Daily)
                {
                    character.model.SetScale(2f);
                }
                else if (BattleResult.BattleType == RaidConstent.BattleType.Pvp && BattleResult.CurPvpBattleType == RaidConstent.PvpBattleType.Guide && character.model.name == GuideManager.Singleton.guideBattleScaleModel)
                {
                    character.model.SetScale(2f);
                }
                else
                {
                    character.model.SetScale(scaleRate);
                }
                character.ResetUiNameBorad();
                // Attackers of the first round play their Show entrance. Fighters added in later
                // rounds, and every defender, just take the "stand" pose.
                if (character.isAttacker && curBattleIdx == 0)
                {
                    character.Show();
                }
                else
                {
                    character.PlayAni("stand");
                }
                character.shadow = new ModelEntiy("Battle/shadow");
                character.shadow.Load(delegate
                {
                    // The shadow is parented to the model with zero offset and unit local scale,
                    // so it follows the fighter.
                    character.shadow.obj.transform.parent = character.model.obj.transform;
                    character.shadow.obj.transform.localPosition = Vector3.zero;
                    character.shadow.obj.transform.localScale = Vector3.one;
                }, false);
            }, false);
            CharList.Add(character);
            return character;
        }

        /// <summary>
        /// Destroys the fighter's objects before removing it from the list.
        /// </summary>
        public void RemoveChar(Fighter _char)
        {
            _char.Destroy();
            CharList.Remove(_char);
        }

        /// <summary>
        /// Finds the fighter at a slot (0–11) in the current round's cell. Fighters left over from
        /// earlier cells are skipped.
        /// </summary>
        public Fighter GetChar(int position)
        {
            for (int i = 0; i < CharList.Count; ++i)
            {
                Fighter character = CharList[i];
                if (character != null && character.CellIdx == curBattleIdx && character.gridIdx == position)
                {
                    return character;
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves each template id through FindChar. Missing ids are dropped, and a null list
        /// gives an empty result, never null.
        /// </summary>
        public List<Fighter> GetCombineChar(List<int> combineId)
        {
            List<Fighter> ret = new List<Fighter>();
            if (combineId == null)
            {
                return ret;
            }
            for (int i = 0; i < combineId.Count; i++)
            {
                int id = combineId[i];
                var chara = FindChar(id);
                if (chara != null)
                {
                    ret.Add(chara);
                }
            }
            return ret;
        }

        /// <summary>
        /// Positions 0–5 select the attacker slots 0–5. Any other value, including negatives or
        /// values above 11, selects the defender slots 6–11. Only fighters in the current round's
        /// cell are returned.
        /// </summary>
        public List<Fighter> GetFighterByCamp(int position)
        {
            var ret = new List<Fighter>();
            int firstGrid = 0;
            int lastGrid = 0;
            if (position >= 0 && position <= 5)
            {
                firstGrid = 0;
                lastGrid = 5;
            }
            else
            {
                firstGrid = 6;
                lastGrid = 11;
            }

            for (int i = 0; i < CharList.Count; ++i)
            {
                var character = CharList[i];
                if (character != null && character.CellIdx == curBattleIdx && character.gridIdx >= firstGrid && character.gridIdx <= lastGrid)
                {
                    ret.Add(character);
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the first fighter with this template id in any cell, with no round filter; -1
        /// means "no fighter" and returns null.
        /// </summary>
        public Fighter FindChar(int templateId)
        {
            if (templateId == -1)
            {
                return null;
            }

            for (int i = 0; i < CharList.Count; ++i)
            {
                var character = CharList[i];
                if (character.TemplateId == templateId)
                {
                    return character;
                }
            }
            return null;
        }

        /// <summary>
        /// Applies the anger effect flag to every non-null fighter from every round.
        /// </summary>
        public void SetAngerEffectEnable(bool value)
        {
            for (int i = 0; i < CharList.Count; ++i)
            {
                var character = CharList[i];
                if (character != null)
                {
                    character.SetAngerEffectEnable(value);
                }
            }
        }

        /// <summary>
        /// Resets every fighter with a model to a white tint, which removes any color that
        /// ExecCmdSetCharTintColor applied.
        /// </summary>
        public void SetFighteDefaultColor()
        {
            for (int i = 0; i < CharList.Count; ++i)
            {
                var character = CharList[i];
                if (character != null && character.model != null)
                {
                    character.model.SetTintColor(new Color(1f, 1f, 1f));
                }
            }
        }

        /// <summary>
        /// Starts a round. Attackers are created only in round 0 and are moved forward in later
        /// rounds, while defenders are created every round. The camera sequence then runs: the
        /// "chu_chang" entry in round 0, or RunToNextRound later, followed by battleStory and
        /// finally startStage.
        /// </summary>
        public void BattleBegin(int curRoundIndex, int totalBattleIndex, int totalRound, BattleRecordData curRoundInfoData,
            Action onEndCallback)
        {
            curBattleIdx = curRoundIndex;
            totalBattleIdx = totalBattleIndex;
            int count = curRoundInfoData.attackBattleRoles.Count;
            if (curBattleIdx == 0)
            {
                for (int t = 0; t < count; t++)
                {
                    AddChar(curRoundInfoData.attackBattleRoles[t]);
                }
            }
            for (int i = 0; i < curRoundInfoData.defanceBattleRoles.Count; i++)
            {
                AddChar(curRoundInfoData.defanceBattleRoles[i]);
            }
            // The final step of the round start: plays the round's battle UI animation, which
            // receives onEndCallback, and applies the guide battle speed.
            Action startStage = delegate
            {
                Logger.Battle("startStage");
                faceBattle.PlayBattleAnimation(curRoundIndex, totalRound, onEndCallback);
                GuideManager.Singleton.GuideBattleSpeed();
            };
            // Runs after the entry or advance camera. The pre-battle story plays only in round 0,
            // the in-battle story only in the last round when that is not round 0, and other
            // rounds start straight away.
            DelayManager.Callback battleStory = delegate
            {
                //初始化镜头
                UpdateRotatorCameraStatus();
                PlayRotator("map_rotator_01_" + curBattleIdx, false);
                if (curBattleIdx == 0)
                {
                    PlayBattleStory(BattleStoryType.SayBeforeBattle, startStage);
                }
                else if (curBattleIdx != 0 && curBattleIdx == totalBattleIdx - 1)
                {
                    PlayBattleStory(BattleStoryType.SayInBattle, startStage);
                }
                else
                {
                    startStage();
                }
            };
            if (curBattleIdx == 0)
            {
                // Only the first round reports the total action count to listeners, starting from
                // 0.
                NotificationManager.Instance.Notify("BATTLE_ACTION_CHANGE", 0, BattleResult.GetBattleTotalAction());
                // PanJun and WorldBoss battles show their bonus numbers over the attackers between
                // the entry camera and the story. The entry camera waits 0.55 s per attacker
                // instead of the clip's length, so 5 attackers wait 2.75 s.
                if (BattleResult.CurPveBattleType == RaidConstent.PveBattleType.PanJun ||
                    BattleResult.CurPveBattleType == RaidConstent.PveBattleType.WorldBoss)
                {
                    var func = new DelayManager.Callback( () => ShowPreNumber(battleStory));
                    PlayCamera("chu_chang", func, count * 0.55f);
                }
                else
                {
                    PlayCamera("chu_chang", battleStory, count * 0.55f);
                }
            }
            else
            {
                RunToNextRound(battleStory);
            }
        }

        /// <summary>
        /// Shows a story dialog for this battle type if one applies, and in every case ends by
        /// calling completeCallBack, either through ShowTalk or directly. Normal and FamousHero PVE
        /// stages show each talk once, because it is marked complete before it is shown.
        /// </summary>
        public void PlayBattleStory(BattleStoryType type, Action completeCallBack)
        {
            if (BattleResult.BattleType == RaidConstent.BattleType.Pve &&
                (BattleResult.CurPveBattleType == RaidConstent.PveBattleType.FamousHero || BattleResult.CurPveBattleType == RaidConstent.PveBattleType.Normal))
            {
                //显示dialog
                var raidTemplate = RaidManager.Instance.GetRaidStageTemplate(BattleResult.RaidStageTemplateId);
                // A missing stage template or an already-seen talk skips the dialog and continues
                // straight away.
                if (raidTemplate == null || GuideManager.Singleton.IsCompleteRaidTalk(raidTemplate.Id, type))
                {
                    if (completeCallBack != null)
                    {
                        completeCallBack();
                    }
                    return;
                }

                if (type == BattleStoryType.SayBeforeBattle)
                {
                    if (string.IsNullOrEmpty(raidTemplate.SayBeforeBattle))
                    {
                        if (completeCallBack != null)
                        {
                            completeCallBack();
                        }
                        return;
                    }

                    GuideManager.Singleton.CompleteRaidTalk(raidTemplate.Id, type);
                    // The stage's talk field holds a numeric dialog id as text, which is parsed
                    // before the talk is shown.
                    GuideManager.Singleton.ShowTalk(int.Parse(raidTemplate.SayBeforeBattle), completeCallBack, false);
                }
                else if (type == BattleStoryType.SayInBattle)
                {
                    if (string.IsNullOrEmpty(raidTemplate.SayInBattle))
                    {
                        if (completeCallBack != null)
                        {
                            completeCallBack();
                        }
                        return;
                    }

                    GuideManager.Singleton.CompleteRaidTalk(raidTemplate.Id, type);
                    GuideManager.Singleton.ShowTalk(int.Parse(raidTemplate.SayInBattle), completeCallBack, false);
                }
                else if (type == BattleStoryType.SayAfterBattle)
                {
                    if (string.IsNullOrEmpty(raidTemplate.SayAfterBattle))
                    {
                        if (completeCallBack != null)
                        {
                            completeCallBack();
                        }
                        return;
                    }

                    GuideManager.Singleton.CompleteRaidTalk(raidTemplate.Id, type);
                    GuideManager.Singleton.ShowTalk(int.Parse(raidTemplate.SayAfterBattle), completeCallBack, false);
                }
                else if (completeCallBack != null)
                {
                    completeCallBack();
                }
            }
            else if (BattleResult.BattleType == RaidConstent.BattleType.Pvp && BattleResult.CurPvpBattleType == RaidConstent.PvpBattleType.Guide)
            {
                if (type == BattleStoryType.SayBeforeBattle)
                {
                    // In the guide PVP battle, the pre-battle talk is shown after a 1-unit delay
                    // from GameUtils.DelayExcute. There is no in-battle talk, so that type goes
                    // straight to the callback.
                    GameUtils.DelayExcute(1, () => GuideManager.Singleton.ShowTalk(GuideManager.Singleton.guideBattleBeforeDialogId, completeCallBack, false));
                }
                else if (type == BattleStoryType.SayAfterBattle)
                {
                    GuideManager.Singleton.ShowTalk(GuideManager.Singleton.guideBattleAfterDialogId, completeCallBack, false);
                }
                else if (completeCallBack != null)
                {
                    completeCallBack();
                }
            }
            else if (completeCallBack != null)
            {
                completeCallBack();
            }
        }

        /// <summary>
        /// Shows bonus numbers over each attacker that has hero data, then continues to func after
        /// a 1-unit delay. Other battle types call func straight away.
        /// </summary>
        private void ShowPreNumber(DelayManager.Callback func)
        {
            if (BattleResult.BattleType == RaidConstent.BattleType.Pve &&
                BattleResult.CurPveBattleType == RaidConstent.PveBattleType.PanJun)
            {
                for (var i = 0; i < CharList.Count; i++)
                {
                    var chara = CharList[i];
                    if (chara.isAttacker)
                    {
                        var attackData = BattleController.Instance.GetAttackerDataByPos(chara.gridIdx);
                        if (attackData != null && attackData.HeroData != null)
                        {
                            int improveLevel = HeroManager.Singleton.GetHeroProperty(attackData.HeroData, Constant.RoleProperties.HERO_IMPROVE_LEVEL);
                            // The bonus count is the hero's improve level plus one. A full attack
                            // scales the second bubble by 2.5, so improve level 3 gives 4 and then
                            // 10.
                            int count = improveLevel + 1;
                            chara.ShowPreNumber(1, count, BubbleType.FIGHT_PAN_JUN);
                            bool isFullMp = (BattleResult.PanjunAttckType == BattleResult.PanjunAtkType.FullAtk);
                            if (isFullMp)
                                chara.ShowPreNumber(2, count * 2.5f, BubbleType.FIGHT_PAN_JUN);
                            else
                                chara.ShowPreNumber(2, count, BubbleType.FIGHT_PAN_JUN);
                        }
                    }
                }
                BattleUtils.CreateDelayTimer(1, func);
            }
            else if (BattleResult.BattleType == RaidConstent.BattleType.Pve &&
                     BattleResult.CurPveBattleType == RaidConstent.PveBattleType.WorldBoss)
            {
                for (var i = 0; i < CharList.Count; i++)
                {
                    var chara = CharList[i];
                    if (chara.isAttacker)
                    {
                        var attackData = BattleController.Instance.GetAttackerDataByPos(chara.gridIdx);
                        if (attackData != null && attackData.HeroData != null)
                        {
                            // count is the bubble slot, not a value. A hit inspire takes slot 1
                            // and moves the next slot to 3, so a lucky inspire uses slot 3 after a
                            // hit or slot 1 on its own. Both bubbles show the value 1.
                            var count = 1;
                            if (WorldBossLocator.Instance.hitInspire)
                            {
                                chara.ShowPreNumber(count, 1, BubbleType.FIGHT_WORLD_BOSS_HIT);
                                count += 2;
                            }
                            if (WorldBossLocator.Instance.luckyInspire)
                            {
                                chara.ShowPreNumber(count, 1, BubbleType.FIGHT_WORLD_BOSS_LUCKY);
                            }
                        }
                    }
                }
                BattleUtils.CreateDelayTimer(1, func);
            }
            else if (func != null)
            {
                func.Invoke();
            }
        }

        /// <summary>
        /// Zero-valued anger and attack-fly bubbles are skipped. Any other bubble takes the next
        /// pooled bubble in round-robin order, wrapping back to 0 before the index would run past
        /// the pool.
        /// </summary>
        public void ShowBubble(Fighter target, BubbleType buType, float num, string customStr = "")
        {
            if ((buType == BubbleType.FIGHT_NU_QI || buType == BubbleType.FIGHT_ATK_FLY) && SysUtils.IsEqual(num, 0))
            {
                return;
            }
            if (mCurrBubbleIndex >= listBubble.Count)
            {
                mCurrBubbleIndex = 0;
            }
            FaceBattleBubble bubble = listBubble[mCurrBubbleIndex];
            target.ShowBubble(bubble, buType, num, customStr);
            mCurrBubbleIndex++;
        }

        /// <summary>
        /// Waits 1.5 s before the victory sequence: stops the battle music, plays the win sound,
        /// runs the round's "sheng_li_" camera clip (which calls func when it ends) and plays
        /// "victory" on every fighter still alive.
        /// </summary>
        public void PlayVictory(DelayManager.Callback func)
        {
            DelayManager.Callback callback = delegate
            {
                BattleResult.ExitBattleStopMusic();
                BattleResult.PlayBattleResultSound(true);
                PlayCamera("sheng_li_" + curBattleIdx, func);
                for (int i = 0; i < CharList.Count; i++)
                {
                    Fighter character = CharList[i];
                    if (!character.IsDie)
                    {
                        character.PlayAni("victory");
                    }
                }

            };
            BattleUtils.CreateDelayTimer(1.5f, callback);
        }

        /// <summary>
        /// Advances the attackers from the previous round's cell to the current one while the
        /// round's "di_fu_01_" cutscene clip plays. The clip's length drives both the wait before
        /// func and the movement timing, and camera control stays disabled until the timer fires.
        /// </summary>
        private void RunToNextRound(DelayManager.Callback func)
        {
            faceBattle.SetButtonVisible(false);
            cameraTouchRotator.ChangeControlType(CameraTouchRotator.ControlType.DISABLE);
            cameraTouchRotator.Reset();
            cameraTouchRotator.camera.anim.Freeze();
            string text = "di_fu_01_" + curBattleIdx;
            cutScene.anim.Play(text, 2f);
            Animation animation = cutScene.anim.Animation;
            float totalTime = animation[text].length;
            // The buttons and the rotator control come back only when func is given. With a null
            // func, both stay off after the advance.
            DelayManager.Callback callback = delegate
            {
                if (func != null)
                {
                    faceBattle.SetButtonVisible(true);
                    UpdateRotatorCameraStatus();
                    func();
                }

            };
            BattleUtils.CreateDelayTimer(totalTime, callback);
            for (int i = 0; i < CharList.Count; i++)
            {
                Fighter character = CharList[i];
                // Only attacker slots 0–5 advance. Dead attackers are revived and living ones get
                // their name board reset, and everyone's buffs are cleared.
                if (character.gridIdx <= 5)
                {
                    if (character.IsDie)
                    {
                        character.Relive();
                    }
                    else if (character.uiNameBoard != null)
                    {
                        character.uiNameBoard.ResetDefault();
                    }
                    character.ClearAllBuff();
                    character.CellIdx = curBattleIdx;
                    // The start position comes from the previous cell and the end position from
                    // the current cell, in the same slot.
                    Vector3 srcPos = GetCellGridPos(character.CellIdx - 1, character.gridIdx);
                    Vector3 dstPos = GetCellGridPos(character.CellIdx, character.gridIdx);
                    // Rounds 0 and 1 move straight to the target in 90% of the clip. Round 2 stops
                    // 5 units short on X in 65% of the clip, then covers the last stretch in 30%.
                    // For example, a 4 s clip gives 2.6 s plus 1.2 s. Other rounds only update the
                    // cell here.
                    if (curBattleIdx == 0 || curBattleIdx == 1)
                    {
                        character.StartMove(srcPos, dstPos, totalTime * 0.9f, null, null, character.StopMove);
                    }
                    else if (curBattleIdx == 2)
                    {
                        Action onEndCallback = delegate
                        {
                            character.StartMove(new Vector3(dstPos.x - 5f, dstPos.y, dstPos.z), dstPos, totalTime * 0.3f, null, null, character.StopMove);
                        };
                        character.StartMove(srcPos, new Vector3(dstPos.x - 5f, dstPos.y, dstPos.z), totalTime * 0.65f, null, null, onEndCallback);
                    }
                }
            }
        }

        /// <summary>
        /// Plays a cutscene camera clip and calls func after delayTime. A delay of about zero
        /// (magnitude 0.0001 or less) means "wait for the clip's full length".
        /// </summary>
        public void PlayCamera(string animationName, DelayManager.Callback func, float delayTime = 0f)
        {
            Logger.Battle(animationName);
            cutScene.anim.Play(animationName, 1f);
            Animation animation = cutScene.anim.Animation;
            float totalTime = Math.Abs(delayTime) > 0.0001 ? delayTime : animation[animationName].length;
            BattleUtils.CreateDelayTimer(totalTime, func);
        }

        /// <summary>
        /// Level 0 stops the shake, level 1 plays "shake_2" and level 2 plays "shake_3". Any other
        /// level leaves the current shake running.
        /// </summary>
        public void PlayShakeCamera(int shakeLevel)
        {
            if (shakeLevel == 0)
            {
                cameraShaker.camera.anim.Play("stop", 1f);
            }
            else if (shakeLevel == 1)
            {
                cameraShaker.camera.anim.Play("shake_2", 1f);
            }
            else if (shakeLevel == 2)
            {
                cameraShaker.camera.anim.Play("shake_3", 1f);
            }
        }

        /// <summary>
        /// When isStop is true, the animation name is only logged: touch control is disabled and
        /// the rotator animation frozen. Otherwise, control follows the battle setting and the
        /// named clip plays.
        /// </summary>
        public void PlayRotator(string animationName, bool isStop)
        {
            Logger.Battle(animationName + ":" + isStop);
            if (cameraTouchRotator == null || cameraTouchRotator.camera == null || cameraTouchRotator.camera.anim == null)
            {
                return;
            }
            if (isStop)
            {
                cameraTouchRotator.ChangeControlType(CameraTouchRotator.ControlType.DISABLE);
                cameraTouchRotator.camera.anim.Freeze();
            }
            else
            {
                UpdateRotatorCameraStatus();
                cameraTouchRotator.camera.anim.Play(animationName, 1f);
            }
        }

        /// <summary>
        /// Sets touch rotation to ANYWHERE when the battle allows camera rotation and to DISABLE
        /// otherwise. Nothing happens before the rotator exists or after teardown.
        /// </summary>
        public void UpdateRotatorCameraStatus()
        {
            if (cameraTouchRotator == null)
            {
                return;
            }
            CameraTouchRotator.ControlType type = (!BattleStateData.IsCanRotatorCamera) ? CameraTouchRotator.ControlType.DISABLE : CameraTouchRotator.ControlType.ANYWHERE;
            cameraTouchRotator.ChangeControlType(type);
        }

        /// <summary>
        /// Passes the skill name display straight to the battle UI, which calls playEndCallBack
        /// when it finishes.
        /// </summary>
        public void ShowSkillName(int camp, SkillTemplate skillTemplate, string modelId, int templateId, EventDelegate.Callback playEndCallBack)
        {
            faceBattle.PlaySkillNameAnimation(camp, skillTemplate, modelId, templateId, playEndCallBack);
        }

        /// <summary>
        /// Sends both sides' names and power values to the battle UI.
        /// </summary>
        public void InitPowerAndName(string attackerName, int attackerPower, string defancerName, int defancerPower)
        {
            faceBattle.InitPowerAndName(attackerName, attackerPower, defancerName, defancerPower);
        }

        /// <summary>
        /// Selects which stage talk PlayBattleStory shows: before the first round, in the last
        /// round, or after the battle.
        /// </summary>
        public enum BattleStoryType
        {
            SayBeforeBattle,
            SayInBattle,
            SayAfterBattle
        }
    }
}
