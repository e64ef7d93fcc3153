/*
 * Pools off-screen render targets, each a RenderTexture with its own orthographic camera, and
 * hands them out under string names. Add reuses a free pooled unit of the same texture size or
 * builds a new one, sizes its camera and maps the name to it. Remove disables the unit and returns
 * it to the pool without freeing it. Each unit sits at its own grid point under one persistent
 * root, and Init must run before any unit is built because units read root and GetUnitPos.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Manager;
using UnityEngine;

namespace Assets.Scripts.Core.World.RenderUI
{
    public class RenderTextureManager : BaseManager
    {
        public const int UNIT_MAX_ROW_NUM = 10;
        public const int UNIT_MAX_COL_NUM = 10;
        public const float UNIT_MAX_SIZE = 100;
        public const string LAYERNAME = "Default";
        public static Vector3 UNIT_BASE_POS = new Vector3(-500, -500, -500);

        GameObject rootObj;
        Dictionary<string, RenderTextureUnit> unitDict = new Dictionary<string, RenderTextureUnit>();
        /// <summary>
        /// Every unit ever built, in creation order; a unit's index here is the idx passed to its
        /// constructor, which fixes its grid position.
        /// </summary>
        List<RenderTextureUnit> unitPool = new List<RenderTextureUnit>(64);

        public static RenderTextureManager Instance
        {
            get { return SingletonProvider<RenderTextureManager>.Instance; }
        }

        public Transform root { get; private set; }

        public override void Init()
        {
            rootObj = GameObject.Find("Render_texture_group");
            if (rootObj == null)
            {
                rootObj = new GameObject("Render_texture_group");
            }
            GameObject.DontDestroyOnLoad(rootObj);
            root = rootObj.transform;
            root.position = Vector3.zero;
            root.rotation = Quaternion.identity;
            // Expects an object named "Game Root" to exist; Find returns null otherwise and
            // reading .transform throws.
            rootObj.transform.parent = GameObject.Find("Game Root").transform;
        }

        public void SetActive(bool value)
        {
            if (root != null)
            {
                root.gameObject.SetActive(value);
                if (value)
                {
                    // Re-showing the group lets each UI render unit restore itself, e.g.
                    // UIRenderModel restarts its animation.
                    UIRenderTextureManager.Instance.ReLife();
                }
            }
        }

        public override void Destroy()
        {
            unitDict.Clear();
            for (int i = 0; i < unitPool.Count; ++i)
            {
                unitPool[i].Destroy();
            }
            unitPool.Clear();
        }

        public bool Add(string name, int texWidth, int texHeight, float cameraWidth, float cameraHeight)
        {
            // A name already in use is refused and the unit mapped to it is left as it is.
            if (unitDict.ContainsKey(name))
            {
                return false;
            }

            RenderTextureUnit unit = null;
            // Takes the first free unit whose texture size matches exactly, because a unit's
            // RenderTexture is created once in its constructor and never resized.
            for (int i = 0; i < unitPool.Count; ++i)
            {
                if (!unitPool[i].used && unitPool[i].texWidth == texWidth && unitPool[i].texHeight == texHeight)
                {
                    unit = unitPool[i];
                    break;
                }
            }

            if (unit == null)
            {
                // The new unit's index is the current pool count, so no two units share a grid
                // position.
                unit = new RenderTextureUnit(unitPool.Count, texWidth, texHeight);
                unitPool.Add(unit);

                int totalCount = 0;
                for (int i = 0; i < unitPool.Count; ++i)
                {
                    totalCount += unitPool[i].texWidth * unitPool[i].texHeight * 6;
                }
            }

            unit.Enable(cameraWidth, cameraHeight);
            unitDict.Add(name, unit);

            return true;
        }

        public void Remove(string name)
        {
            RenderTextureUnit unit = null;
            if (!unitDict.TryGetValue(name, out unit))
            {
                return;
            }

            unit.Disable();
            unitDict.Remove(name);
        }

        public RenderTextureUnit Get(string name)
        {
            RenderTextureUnit unit = null;
            unitDict.TryGetValue(name, out unit);
            return unit;
        }

        /// <summary>
        /// Puts obj and its descendants on the layer the unit cameras render;
        /// GetComponentsInChildren without arguments skips inactive descendants, so they keep their
        /// layer.
        /// </summary>
        public void SetCullLayer(GameObject obj)
        {
            Transform[] childTrans = obj.GetComponentsInChildren<Transform>();
            for (int i = 0; i < childTrans.Length; i++)
            {
                if (childTrans[i].gameObject != null)
                {
                    childTrans[i].gameObject.layer = LayerMask.NameToLayer(LAYERNAME);
                }
            }
        }

        public void SetRoot(Transform trans)
        {
            if (trans == null)
            {
                return;
            }

            trans.parent = root;
        }

        /// <summary>
        /// Spreads indices over a 10 by 10 grid of layers spaced 100 apart from UNIT_BASE_POS; e.g.
        /// idx 123 gives x = 3, y = 12 % 10 = 2, z = 12 / 10 = 1, so (300, 200, 100) + (-500, -500,
        /// -500) = (-200, -300, -400).
        /// </summary>
        public Vector3 GetUnitPos(int idx)
        {
            int x = idx % UNIT_MAX_ROW_NUM;
            int y = (idx / UNIT_MAX_ROW_NUM) % UNIT_MAX_COL_NUM;
            int z = (idx / UNIT_MAX_ROW_NUM) / UNIT_MAX_COL_NUM;

            Vector3 offset = new Vector3(x, y, z) * UNIT_MAX_SIZE;
            return UNIT_BASE_POS + offset;
        }
    }
}
