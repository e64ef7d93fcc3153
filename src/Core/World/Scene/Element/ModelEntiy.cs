/*
 * Wraps one model instance: the constructor creates its Anim, and Load instantiates the prefab of
 * the same name once, scales it by its configured base scale, parents it under the main scene's
 * model root, indexes its child transforms and renderers by name, collects the tintable materials
 * and binds the animation before handing the instance to the callback. Later calls toggle
 * renderers, tint, scale and tick the animation through those indexes, and Destroy clears every
 * index and destroys the instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Moudles.Battle.BattleAction;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.Scene.Element;

namespace Assets.Scripts.Core.World.Scene.Element
{
    public class ModelEntiy : Node
    {

        public GameObject obj { get; private set; }

        public string name { get; private set; }

        public bool isAnimated { get; private set; }

        public Anim anim { get; private set; }



        /// <summary>
        /// Multiplier from the ModelScale config for this name; stays 1 when no row exists.
        /// </summary>
        private float baseScale = 1;
        /// <summary>
        /// The first renderer seen for each name wins; later renderers with the same name are not
        /// stored, so ShowPart and Enable never reach them.
        /// </summary>
        private Dictionary<string, Renderer> partDict = new Dictionary<string, Renderer>(16);
        private List<Material> mtrlList = new List<Material>(8);

        public ModelEntiy(string _name)
        {
            isAnimated = false;
            anim = new Anim(_name);
            name = _name;
        }
        /// <summary>
        /// Returns without calling callBack when the model is already loaded; callBack also never
        /// runs when the prefab fails to load.
        /// </summary>
        public void Load(Action<GameObject> callBack, bool isAsync = false)
        {
            if (obj != null)
            {
                return;
            }

            AssetsManager.Instance.LoadModelPrefab(name, (GameObject obj) =>
            {
                // Destroy sets name to null, so a load that completes after Destroy instantiates
                // nothing.
                if (obj != null && !string.IsNullOrEmpty(name))
                {
                    this.obj = UnityEngine.Object.Instantiate(obj) as GameObject;
                    var modelScale = FrameEventManager.Instance.GetModelScaleConfig(name);
                    if (modelScale != null)
                    {
                        baseScale = modelScale.Scale;
                        // Must follow the assignment to this.obj, since SetScale returns early
                        // without an object; with a base scale of 1.2 the local scale becomes
                        // (1.2, 1.2, 1.2).
                        SetScale(1);
                    }

                    if (null != SceneManager.Instance.CurMain3DScene)
                    {
                        this.obj.transform.parent = SceneManager.Instance.CurMain3DScene.ModelRoot.transform;
                        this.obj.layer = SceneManager.Instance.CurMain3DScene.ModelRoot.layer;
                    }

                    // The array includes the root transform itself; the first transform of each
                    // name is the one the Node indexer returns.
                    var transforms = this.obj.GetComponentsInChildren<Transform>();
                    for (int i = 0; i < transforms.Length; i++)
                    {
                        if (transDict.ContainsKey(transforms[i].name) == false)
                        {
                            transDict.Add(transforms[i].name, transforms[i]);
                        }
                    }
                    Renderer[] renders = this.obj.GetComponentsInChildren<Renderer>();
                    foreach (Renderer rend in renders)
                    {
                        if (partDict.ContainsKey(rend.name) == false)
                        {
                            partDict.Add(rend.name, rend);
                        }
                        rend.useLightProbes = true;
                        // Reading Renderer.materials gives this renderer its own material
                        // instances, so tinting one model leaves others made from the same prefab
                        // unchanged.
                        Material[] materials = rend.materials;
                        if (materials != null && materials.Length > 0)
                        {
                            for (int i = materials.Length, j = 0; j < i; j++)
                            {
                                Material mtrl = materials[j];
                                if (mtrl != null && mtrl.shader != null)
                                {
                                    // Only materials with these two shaders are tinted by
                                    // SetTintColor.
                                    if (mtrl.shader.name == "Custom/Model" || mtrl.shader.name == "Custom/Model_Outline")
                                    {
                                        mtrlList.Add(mtrl);
                                    }
                                }
                            }
                        }
                    }
                    isAnimated = anim.Bind(this.obj);
                    if (callBack != null)
                    {
                        callBack(this.obj);
                    }
                }
            }, isAsync);
        }

        /// <summary>
        /// Clearing name also turns a still-pending Load callback into a no-op.
        /// </summary>
        public void Destroy()
        {
            name = null;
            transDict.Clear();
            partDict.Clear();
            mtrlList.Clear();
            anim.Clear();
            if (obj != null)
            {
                GameObjectHelper.DestroyObject(obj, false, true);
                obj = null;
            }
        }
        /// <summary>
        /// Switches renderers and the animation component but leaves the GameObject active.
        /// </summary>
        public void Enable(bool enable)
        {
            if (anim != null && anim.Animation != null)
            {
                anim.Animation.enabled = enable;
            }
            foreach (var item in partDict)
            {
                item.Value.enabled = enable;
            }
        }
        public void ShowPart(string partName, bool show)
        {
            Renderer renderer = null;
            if (!this.partDict.TryGetValue(partName, out renderer)) return;
            renderer.enabled = show;
        }
        /// <summary>
        /// A delay equal to 0 by SysUtils.IsEqual tints at once; otherwise the tint is applied when
        /// a battle delay timer fires.
        /// </summary>
        public void SetTintColor(Color color, float delay)
        {
            DelayManager.Callback callback = () =>
            {
                SetTintColor(color);
            };

            if (SysUtils.IsEqual(delay, 0f))
            {
                callback.Invoke();
            }
            else
            {
                BattleUtils.CreateDelayTimer(delay, callback);
            }
        }
        public void SetTintColor(Color color)
        {
            for (int i = 0; i < mtrlList.Count; i++)
            {
                mtrlList[i].SetColor("_tintColor", color);
            }
        }
        /// <summary>
        /// The given scale is relative to baseScale: with baseScale 1.2, SetScale(0.5) gives a
        /// uniform local scale of 0.6. Does nothing before Load has created the object.
        /// </summary>
        public void SetScale(float scale)
        {
            if (this.obj == null) return;
            float tempScale = baseScale * scale;
            this.obj.transform.localScale = new Vector3(tempScale, tempScale, tempScale);
        }
        public void Update()
        {
            anim.Update();
        }
        /// <summary>
        /// A transform reparented through the Node indexer snaps to its new parent's origin with no
        /// local rotation.
        /// </summary>
        protected override void OnChangeParent(Transform childTrans, Transform parentTrans)
        {
            childTrans.localPosition = Vector3.zero;
            childTrans.localRotation = Quaternion.identity;
        }
        /// <summary>
        /// Example: "Model/npc_01 (Clone)" becomes "npc_01 (Clone)" after the last slash, then
        /// "npc_01" at the first space; the cut at '(' handles "npc_01(Clone)" with no space.
        /// </summary>
        public static string TrimModelName(string modelName)
        {
            int post = modelName.LastIndexOf('/');
            if (post != -1) modelName = modelName.Substring(post + 1);
            //去除 ", TYPE_NORMAL, EULARANGLE_FORWARD, 1, 0.0, 0"
            post = modelName.IndexOf(' ');
            if (post != -1) modelName = modelName.Substring(0, post);
            //去除 "(Clone)"
            post = modelName.IndexOf('(');
            if (post != -1) modelName = modelName.Substring(0, post);
            return modelName;
        }
    }

}
