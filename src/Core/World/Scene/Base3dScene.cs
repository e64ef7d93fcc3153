/*
 * Loads one named 3D scene prefab at a time under the "Game Root" object, then wires it up: it
 * reparents the scene camera into the prefab's camera group, statically batches meshes, applies a
 * lightmap and applies fog and ambient settings. LoadScene always calls Clear first, and its
 * prefab callback ignores any prefab whose name no longer matches the current scene name. After
 * instantiation, the named child groups are looked up once and later shown or hidden by quality
 * settings. Tinting swaps shaders on a material list that is gathered lazily, and ResetLight
 * reapplies the stored lighting config.
 */
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Game.Constant;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Core.World.Scene
{
    /// <summary>
    /// 场景
    /// </summary>
    public class Base3dScene
    {
        /// <summary>
        /// 场景对象
        /// </summary>
        public GameObject Scene { get { return scene; } }

        /// <summary>
        /// The three root objects are looked up by name once, in the constructor.
        /// </summary>
        private GameObject viewRoot;
        private GameObject modelRoot;
        private GameObject effectRoot;
        /// <summary>
        /// These groups are direct children of the instantiated scene, found by FindSceneObj, and
        /// stay null when the prefab lacks them.
        /// </summary>
        private GameObject cameraGroup;
        private GameObject sceneGroup;
        private GameObject effectParticleGroup;
        private GameObject npcGroup;

        /// <summary>
        /// 场景摄像机
        /// </summary>
        public Camera SceneCamera;
        private GameObject scene;
        /// <summary>
        /// Makes LoadMaterial fill mtrlList only once per loaded scene; Clear resets it.
        /// </summary>
        private bool isLoadMaterial = false;
        private bool isCombine = false;

        private string scenePath = string.Empty;

        /// <summary>
        /// Kept so ResetLight can reapply the same values; may be null.
        /// </summary>
        private SceneConfigData sceneConfigData;
        public string name { get; private set; }

        public bool IsEnable { get; private set; }

        public Base3dScene()
        {
            viewRoot = GameObject.Find("Game Root");
            viewRoot.SetActive(true);
            modelRoot = GameObject.Find("Model_Group");
            effectRoot = GameObject.Find("Effect_Group");

            mtrlList = new List<Material>(256);
        }

        public GameObject ModelRoot
        {
            get
            {
                return modelRoot;
            }
        }

        public GameObject EffectRoot
        {
            get
            {
                return effectRoot;
            }
        }


        public GameObject ViewRoot
        {
            get
            {
                return viewRoot;
            }
        }


        public List<Material> mtrlList { get; private set; }

        /// <summary>
        /// 更新环境配置参数
        /// </summary>
        /// <param name="data"></param>
        public void UpdateConfigData(SceneConfigData data)
        {
            // Stored before the null check, so a null config is remembered and ResetLight then
            // changes no render settings.
            sceneConfigData = data;
            if (data == null) return;
            SceneConfigData.SetCamera(SceneCamera, data);
            RenderSettings.fogStartDistance = data.fogStartDistance;
            RenderSettings.fogEndDistance = data.fogEndDistance;

            // An all-zero RGB counts as not set and keeps the current fog colour, whatever the
            // alpha: (0,0,0,1) changes nothing, while (0.1,0,0,1) is applied.
            if (data.fogColor.r > 0 || data.fogColor.g > 0 || data.fogColor.b > 0)
            {
                RenderSettings.fogColor = data.fogColor;
            }
            if (data.ambientLight.r > 0 || data.ambientLight.g > 0 || data.ambientLight.b > 0)
            {
                RenderSettings.ambientLight = data.ambientLight;
            }
            // A zero or negative density keeps the current value, but fog mode and the fog switch
            // below are applied every time.
            if (data.fogDensity > 0)
            {
                RenderSettings.fogDensity = data.fogDensity;
            }
            RenderSettings.fogMode = data.fogMode;
            RenderSettings.fog = data.fog;
        }

        /// <summary>
        /// 清除
        /// </summary>
        public virtual void Clear()
        {
            IsEnable = false;
            // The camera may sit inside the scene's camera_group, so it is moved back under
            // viewRoot before the scene object is destroyed.
            if (SceneCamera != null)
            {
                SceneCamera.transform.parent = viewRoot.transform;
            }
            if (Scene != null)
            {
                GameObjectHelper.DestroyObject(Scene, true, true);
                scene = null;
            }
            // Lighting from the previous scene is dropped so the next scene starts without it.
            LightmapSettings.lightmaps = null;
            LightmapSettings.lightProbes = null;
            name = null;
            scenePath = null;
            cameraGroup = null;
            effectParticleGroup = null;
            mtrlList.Clear();
            isLoadMaterial = false;
        }

        /// <summary>
        /// 加载场景
        /// </summary>
        /// <param name="_name">场景名</param>
        /// <param name="callBack">加载回调</param>
        public virtual void LoadScene(string _name, Action<GameObject> callBack, bool isAsync = false)
        {
            // Clearing first and then setting name makes name the identity that the load callback
            // checks against.
            Clear();
            name = _name;
            scenePath = name;
            IsEnable = true;
            AssetsManager.Instance.LoadScenePrefab(scenePath, (GameObject obj) =>
            {
                // A null prefab, or a Clear or newer LoadScene that ran in the meantime, leaves
                // callBack uncalled. For example, if "A" is requested, then "B", and A's prefab
                // arrives, "A" != "B", so the stale prefab is logged and skipped.
                if (obj != null && !string.IsNullOrEmpty(name))
                {
                    if (obj.name != name)
                    {
                        Debug.Log("clear Fail");
                        return;
                    }
                    scene = (GameObject.Instantiate(obj) as GameObject);
                    Scene.transform.parent = this.ViewRoot.transform;
                    // Only the root object's layer is set; children keep their own layers.
                    if (SceneCamera != null) Scene.layer = SceneCamera.gameObject.layer;

                    // These lookups use plain child names, so only direct children of the scene
                    // root are matched.
                    effectParticleGroup = FindSceneObj("effect_particle");
                    npcGroup = FindSceneObj("npc");
                    cameraGroup = FindSceneObj("camera_group");
                    sceneGroup = FindSceneObj("scene_group");

                    // The camera takes on the group's pose by being zeroed in local space.
                    if (cameraGroup != null && SceneCamera != null)
                    {
                        SceneCamera.transform.parent = cameraGroup.transform;
                        SceneCamera.transform.localPosition = Vector3.zero;
                        SceneCamera.transform.localRotation = Quaternion.identity;
                    }

                    if (SceneCamera != null)
                    {
                        SceneCamera.gameObject.SetActive(true);
                    }

                    // This runs after the group lookups because batching depends on sceneGroup.
                    MeshCombine();

                    if (callBack != null)
                    {
                        callBack(Scene);
                    }
                }
            }, isAsync);

            // The lightmap request starts right after the prefab request rather than in its
            // callback, so the two may complete in either order.
            LoadLight();
        }

        /// <summary>
        /// 加载光照贴图
        /// </summary>
        public void LoadLight()
        {
            // After Clear the name is null, so nothing is loaded.
            if (string.IsNullOrEmpty(name)) return;
            AssetsManager.Instance.LoadSceneLightMap(name, (Texture2D obj) =>
            {
                if (obj != null)
                {
                    // This replaces every lightmap with a single entry that uses only the far map,
                    // in Single mode.
                    LightmapData[] lightmap = new[] { new LightmapData() };
                    lightmap[0].lightmapFar = obj;
                    LightmapSettings.lightmaps = lightmap;
                    LightmapSettings.lightmapsMode = LightmapsMode.Single;
                }
            });
        }

        private void MeshCombine()
        {
            // Batching runs only if the scene has a scene_group; lower devices batch just that
            // group, and others batch the whole scene.
            if (sceneGroup != null)
            {
                if (AppManager.Instance.IsLower())
                {
                    StaticBatchingUtility.Combine(sceneGroup);
                }
                else
                {
                    StaticBatchingUtility.Combine(this.Scene);
                }
            }
        }

        public void SetEnable(bool status)
        {
            if (Scene != null)
            {
                // The comparison is with activeInHierarchy, so SetActive can still be called when
                // the object is active itself but has an inactive parent.
                if (status != Scene.activeInHierarchy)
                {
                    Scene.SetActive(status);
                }
            }
        }

        public void SetGroupEnable(AppConstant.SettingLevelEnum showLevel)
        {
            AppConstant.SettingLevelEnum memMode = AppManager.Instance.MemMode;

            // The check compares the enums by their underlying order: a memory mode below the
            // required level, or the low-device flag, hides the particles.
            if (memMode < showLevel || AppManager.Instance.IsPubLowDevice)
            {
                SetParticleGroupEnable(false);
            }
            else
            {
                SetParticleGroupEnable(true);
            }

            // NPCs are hidden on lower devices whatever showLevel is.
            if (AppManager.Instance.IsLower())
            {
                SetNpcGroupEnable(false);
            }
            else
            {
                SetNpcGroupEnable(true);
            }
        }

        public void SetParticleGroupEnable(bool status)
        {
            if (effectParticleGroup != null)
            {
                if (status != effectParticleGroup.gameObject.activeInHierarchy)
                {
                    effectParticleGroup.gameObject.SetActive(status);
                }
            }
        }

        public void SetNpcGroupEnable(bool status)
        {
            if (npcGroup != null)
            {
                if (status != npcGroup.gameObject.activeInHierarchy)
                {
                    npcGroup.gameObject.SetActive(status);
                }
            }
        }

        private void LoadMaterial()
        {
            if (isLoadMaterial) return;
            // The group is looked up again here, so this works even before MeshCombine has set it.
            sceneGroup = FindSceneObj("scene_group");
            if (sceneGroup != null)
            {
                Renderer[] Renderers = sceneGroup.GetComponentsInChildren<Renderer>();
                foreach (Renderer render in Renderers)
                {
                    foreach (Material mtrl in render.materials)
                    {
                        if (mtrl == null || mtrl.shader == null) continue;
                        // Only Mobile/Diffuse materials are collected. Because the list is built
                        // before any shader swap, a later reset still finds the materials that
                        // were switched to Custom/Model.
                        if (mtrl.shader.name != "Mobile/Diffuse") continue;
                        mtrlList.Add(mtrl);
                    }
                }
            }
            isLoadMaterial = true;
        }

        public void SetTintColor(Color color, bool reset)
        {
            LoadMaterial();
            foreach (Material mtrl in mtrlList)
            {
                // A reset restores the original shader and ignores color.
                if (reset)
                {
                    mtrl.shader = Shader.Find("Mobile/Diffuse");
                }
                else
                {
                    mtrl.shader = Shader.Find("Custom/Model");
                    // The tint is set after the swap, on the property the new shader reads.
                    mtrl.SetColor("_tintColor", color);
                }
            }
        }

        public void ResetLight()
        {
            // The steps run in this order: show the scene, request the lightmap, then reapply the
            // stored fog, ambient and camera config.
            this.SetEnable(true);
            this.LoadLight();
            this.UpdateConfigData(sceneConfigData);
        }

        public GameObject FindSceneObj(string name)
        {
            // Returns null when there is no scene or no direct child with that name; the parameter
            // hides the name property here.
            if (Scene == null) return null;
            Transform trans = this.Scene.transform.Find(name);
            if (trans == null) return null;
            return trans.gameObject;
        }
    }
}
