/*
 * Builds and manages the UI layer hierarchy. Init locates the UI root and the cameras by object
 * name and creates one child container per GameLayerType, named after the enum value. Every later
 * lookup finds those containers by that name, so Init must run first. Panel depths are banded by
 * layer, starting at the layer value times ten, and GetLayerNextDepth renumbers a layer's active
 * panels so that new ones stack above them. Clean hides views, windows and scenes and then
 * destroys layer contents, and the background helpers fit a widget to the device's aspect ratio
 * against a 1280 by 720 reference.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.World.UI;
using UnityEngine;

namespace Assets.Scripts.Core.World
{
    /// <summary>
    ///  UI 层级管理器 与WindowManager配合使用 用于窗口刷新感知场景的变化
    /// </summary>
    public class LayerManager : BaseManager
    {
        /// <summary>
        /// Selects how SetBackgroundSize fits a background: ShowAll keeps the whole image inside
        /// the screen, and NoBorder enlarges it until no screen edge is left uncovered.
        /// </summary>
        public enum BackGroundScale
        {
            ShowAll = 0,
            NoBorder,
        }

        public GameObject UIRootObject;

        public Camera UICamera;
        public Camera TopCamera;
        public Camera Main3dCamera;
        public Camera UI3dCamera;

        /// <summary>
        /// Refreshed from Screen.width and Screen.height by IsNormalScale and by the background
        /// sizing methods before each use.
        /// </summary>
        public float DeviceWidth;
        public float DeviceHeight;
        public Vector3 UIRootScale = Vector3.one;
        /// <summary>
        /// Reference resolution, ratio about 1.778, that the background sizing compares the device
        /// against.
        /// </summary>
        public float StandardWidth = 1280;
        public float StandardHeight = 720;
        private BackGroundScale ScaleType = BackGroundScale.NoBorder;
        public static LayerManager Instance
        {
            get { return SingletonProvider<LayerManager>.Instance; }
        }

        public override void Init()
        {
            if (UIRootObject == null)
            {
                // UIRootScale is captured only when the root is looked up here, not when
                // UIRootObject was assigned beforehand.
                UIRootObject = GameObject.Find("UI Root");
                UIRootScale = UIRootObject.transform.localScale;
            }
            if (this.UICamera == null)
            {
                this.UICamera = GameObject.Find("UICamera").GetComponent<Camera>();
            }
            if (TopCamera == null)
            {
                TopCamera = GameObject.Find("TopCamera").GetComponent<Camera>();
            }

            if (Main3dCamera == null)
            {
                Main3dCamera = GameObject.Find("Main3dCamera").GetComponent<Camera>();
            }

            if (UI3dCamera == null)
            {
                UI3dCamera = GameObject.Find("UI3dCamera").GetComponent<Camera>();
            }

            Array arrayLayers = Enum.GetValues(typeof(GameLayerType));
            foreach (GameLayerType layer in arrayLayers)
            {
                // The container is named after the enum value because GetLayerContainer finds it
                // by layer.ToString(); renaming it breaks that lookup.
                GameObject rootObj = new GameObject(layer.ToString());
                rootObj.layer = UIRootObject.layer;
                UIWidget uiWidget = rootObj.AddComponent<UIWidget>();
                // The widget depth equals the layer value, so roots stack in enum order.
                uiWidget.depth = (int) layer;
                rootObj.transform.SetParent(UIRootObject.transform, false);
            }

        }

        public override void Update()
        {
            
        }

        public override void Reset()
        {
          
        }

        public override void Destroy()
        {
        }


        public void Clean(Dictionary<string,bool> exclude=null)
        {
           
            // Views, windows and scenes are hidden before any of their objects are destroyed.
            FaceUIManager.Instance.HideAllView();
            WindowManager.HideAllWindow(true,true);
            SceneManager.Instance.HideAllScene(true, true);

            Array arrayLayers = Enum.GetValues(typeof(GameLayerType));
            List<Transform> removeObjs = new List<Transform>();
            string name = string.Empty;
            foreach (GameLayerType layer in arrayLayers)
            {
                Transform container = GetLayerContainer(layer);
                foreach (Transform trans in container)
                {
                    // With no exclude map every child of every layer is collected for destruction.
                    // With a map, excluded names and everything in TopLayer and TipLayer survive.
                    if (exclude != null)
                    {
                        // Unity appends (Clone) to instantiated objects, so exclude keys are
                        // matched against the prefab name; only the keys are read, never the bool
                        // values.
                        name = trans.name.Replace("(Clone)", string.Empty);
                        if (exclude.ContainsKey(name))
                        {
                            continue;
                        }

                        if (layer == GameLayerType.TopLayer || layer == GameLayerType.TipLayer)
                        {
                            continue;
                        }
                        removeObjs.Add(trans);
                    }
                    else
                    {
                        removeObjs.Add(trans);
                    }
                }
                // Children are collected first and destroyed only after the foreach over the
                // container has finished.
                for (int i = 0; i < removeObjs.Count; i++)
                {
                    UnityEngine.Object.Destroy(removeObjs[i].gameObject);
                }
            }
            removeObjs.Clear();
            arrayLayers = null;
            removeObjs = null;
        }

        /// <summary>
        /// Adds the layer.尝试把界面的panel按层级写入UI Panel中
        /// </summary>
        /// <param name="layer">Layer.</param>
        /// <param name="go">Go.</param>
        public void AddToLayer(GameLayerType layer, GameObject go)
        {
            UIPanel[] pannels = go.GetComponentsInChildren<UIPanel>(true);
            if (pannels.Length > 0)
            {
                // Panels, inactive ones included, keep their relative order and are renumbered
                // consecutively from the layer's next free depth; e.g. with next depth 23, panels
                // at depths 1 and 0 become 24 and 23.
                int depth = GetLayerNextDepth(layer);
                Array.Sort(pannels, SortPanel);
                for (int i = 0; i < pannels.Length; i++)
                {
                    pannels[i].depth = depth;
                    depth++;
                }
            }
        }
        private int SortPanel(UIPanel left,UIPanel right)
        {
            return left.depth.CompareTo(right.depth);
        }

        /// <summary>
        /// Adds to layer.
        /// </summary>
        /// <param name="layer">Layer.</param>
        /// <param name="panel">Panel.</param>
        public void AddToLayer(GameLayerType layer, UIPanel panel)
        {
            if (panel != null)
            {
                // Unlike the GameObject overload, this sets the panel to the layer's base depth
                // without looking at other panels, so panels added this way share one depth.
                int depth = (int)layer * 10;
                panel.depth = depth;
            }
        }

        /// <summary>
        /// Hides the layer.
        /// </summary>
        /// <param name="layer">Layer.</param>
        public void HideLayer(GameLayerType layer)
        {
            // FaceUIManager uses HideLayer and ShowLayer to hide or show the whole face layer.
            Transform rootTransform = this.GetLayerContainer(layer);
            rootTransform.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the layer.
        /// </summary>
        /// <param name="layer">Layer.</param>
        public void ShowLayer(GameLayerType layer)
        {
            Transform rootTransform = this.GetLayerContainer(layer);
            rootTransform.gameObject.SetActive(true);
        }

        /// <summary>
        /// Gets the next depth.
        /// </summary>
        /// <returns>The next depth.</returns>
        /// <param name="layer">Layer.</param>
        public int GetLayerNextDepth(GameLayerType layer)
        {
            Transform rootTransform = this.GetLayerContainer(layer);

            // The layer value times ten is the base. E.g. layer value 2 with active panels at
            // depths 5, 3 and 9 sorts them to 3, 5, 9, renumbers them 20, 21, 22 and returns 23.
            int depth = (int)layer * 10;
            List<UIPanel> panelList = new List<UIPanel>();
            for (int i = 0; i < rootTransform.childCount; i++)
            {
                Transform t = rootTransform.GetChild(i);
                // Only inactive top-level children are skipped; inactive panels inside an active
                // child are still counted.
                if (!t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                panelList.AddRange(new List<UIPanel>(t.GetComponentsInChildren<UIPanel>(true)));
            }

            if (panelList.Count > 0)
            {
                panelList.Sort(SortPanel);
                for (int j = 0; j < panelList.Count; j++)
                {
                    // This rewrites the depths of panels already on screen, closing any gaps
                    // between them.
                    if (panelList[j].depth != depth)
                    {
                        panelList[j].depth = depth;
                    }
                    depth++;
                }
            }

            return depth;
        }

        /// <summary>
        /// Gets the layer container.
        /// </summary>
        /// <returns>The layer container.</returns>
        /// <param name="layer">Layer.</param>
        public Transform GetLayerContainer(GameLayerType layer)
        {
            // Returns null when no direct child of the UI root has the layer's name, e.g. before
            // Init.
            return UIRootObject.transform.FindChild(layer.ToString());
        }

        public int GetUILayer()
        {
            // This is the Unity layer index of the UI camera's object, not a GameLayerType.
            return UICamera.gameObject.layer;
        }

        public bool IsNormalScale()
        {
            DeviceWidth = Screen.width;
            DeviceHeight = Screen.height;
            // Width over height is used directly, so the result is true only for landscape ratios
            // from 1.5 to 1.9; 1920 by 1080 gives 1.778 and true, while 1024 by 768 gives 1.333
            // and false.
            float ratio = DeviceWidth / DeviceHeight;
            return Math.Abs(ratio - 1.7f) <= 0.2f;
        }

        //根据适配方式调整背景比例
        public void SetBackgroundSize(UIWidget widget)
        {
            // ScaleType 0 is ShowAll. Because ScaleType is set only by its initializer, calls here
            // go to the NoBorder branch.
            if (ScaleType == 0)
            {
                SetBackgroundSizeForShowAll(widget);
            }
            else if (ScaleType == BackGroundScale.NoBorder)
            {
                SetBackgroundSizeForNoBorder(widget);
            }
        }

        //完整显示画面，四周会出现黑边
        public void SetBackgroundSizeForShowAll(UIWidget widget)
        {
            if (widget != null)
            {
                DeviceWidth = Screen.width;
                DeviceHeight = Screen.height;
                // Long side over short side, so portrait and landscape screens are compared the
                // same way against the reference ratio.
                float nativeRatio = DeviceWidth > DeviceHeight
                    ? DeviceWidth/DeviceHeight
                    : DeviceHeight/DeviceWidth;
                float ratio = StandardWidth/StandardHeight;
                float scale = 1.0f;
                // A screen wider than the reference is fit to height. E.g. 2340 by 1080 gives
                // 2.167 against 1.778 and scale 1.5, so width (1920+2)/1.5 truncates to 1281 and
                // height 1082/1.5 to 721.
                if (nativeRatio > ratio)
                {
                    scale = DeviceHeight/StandardHeight;
                    widget.width = (int) ((DeviceHeight*ratio + 2)/scale);
                    widget.height = (int) ((DeviceHeight + 2)/scale);
                }
                else
                {
                    // Otherwise the fit is to width. E.g. 1024 by 768 gives scale 0.8, so width
                    // 1026/0.8 truncates to 1282 and height (576+2)/0.8 to 722.
                    scale = DeviceWidth/StandardWidth;
                    widget.width = (int) ((DeviceWidth + 2)/scale);
                    widget.height = (int) ((DeviceWidth/ratio + 2)/scale);
                }
            }
        }

        //等比放大，直到四周没有黑边为止
        public void SetBackgroundSizeForNoBorder(UIWidget widget)
        {
            if (widget != null)
            {
                DeviceWidth = Screen.width;
                DeviceHeight = Screen.height;
                float backGroundWidth = widget.width;
                float backGroundHeight = widget.height;
                float ratio = StandardWidth/StandardHeight;
                float nativeRatio = DeviceWidth > DeviceHeight ? DeviceWidth/DeviceHeight : DeviceHeight/DeviceWidth;
                float widgetScale = 0;
                float screenScale = 0;
                // screenScale is how much taller or wider the screen is than the reference ratio, and
                // widgetScale is how far the widget already exceeds the reference size.
                if (nativeRatio > ratio)
                {
                    // E.g. 2340 by 1080 with a 1280 by 720 widget gives screenScale 2.167/1.778 =
                    // 1.219 and widgetScale 1, so the widget's localScale is multiplied by 1.219
                    // below.
                    screenScale = nativeRatio/ratio;
                    widgetScale = backGroundWidth/StandardWidth;
                }
                else
                {
                    screenScale = ratio/nativeRatio;
                    widgetScale = backGroundHeight/StandardHeight;
                }

                // The widget is only ever enlarged, by the shortfall screenScale/widgetScale. Since
                // localScale is multiplied, repeated calls compound.
                if (widgetScale < screenScale)
                {
                    screenScale /= widgetScale;
                    widget.transform.localScale *= screenScale;
                }
            }
        }
    }
}
