/*
 * Base class for NGUI views. Load instantiates a prefab asynchronously and assigns it to ViewRoot,
 * which activates it and calls OnInitComponents. Show places the root under a transform or a layer
 * container, activates it and calls OnAttachEvent; Hide deactivates it and calls OnDetachEvent.
 * Destroy stops coroutines, removes mouse-event components and destroys the object. Static helpers
 * attach UIMouseEvent components to the object that holds the collider, and coroutines run on a
 * DelegateCoroutine component that is added to the root when first needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.UI.Event;
using Assets.Scripts.Game.World.UI;
using UnityEngine;

namespace Assets.Scripts.Core.World.UI
{
    public class UIView
    {
        protected string PrefabName;
        protected GameObject mViewRoot;
        private GameLayerType mLayer;

        /// <summary>
        /// The root is reparented only when it has no parent yet, so a view that was already
        /// placed, for example one taken from the pool, keeps its placement. OnAttachEvent runs on
        /// every Show.
        /// </summary>
        public virtual void Show(Transform Parent)
        {
            if (this.ViewRoot != null)
            {
                if (this.ViewRoot.transform.parent == null)
                {
                    this.ViewRoot.transform.parent = Parent;
                    // Setting transform.parent keeps the world transform, so the local scale and
                    // position are reset to make the view sit at the container's origin.
                    this.ViewRoot.transform.localScale = Vector3.one;
                    this.ViewRoot.transform.localPosition = Vector3.zero;
                }
                this.ViewRoot.SetActive(true);
                this.OnAttachEvent();
            }
        }

        public virtual void Show(GameLayerType Layer)
        {
            if (this.ViewRoot != null)
            {
                // OnAttachEvent runs inside this call, so a layer show attaches once.
                Show(LayerManager.Instance.GetLayerContainer(Layer));
                // Layer is assigned after Show, and its setter also hands the root to
                // LayerManager.AddToLayer.
                this.Layer = Layer;
            }
        }

        /// <summary>
        /// The IsActive setter writes only when the state changes. OnDetachEvent runs on every
        /// call, even when the view is already hidden or was never shown.
        /// </summary>
        public virtual void Hide()
        {
            IsActive = false;
            this.OnDetachEvent();
        }

        /// <summary>
        /// Nothing happens when prefabName is null or a root already exists. The callback runs only
        /// when the asset loads as non-null, and by then the ViewRoot setter has already run
        /// OnInitComponents.
        /// </summary>
        public void Load(string prefabName, Action<GameObject> callback = null)
        {
            if (prefabName == null || IsLoaded == true)
            {
                return;
            }

            this.PrefabName = prefabName;
            AssetsManager.Instance.LoadUiPrefab(prefabName, (obj) =>
            {
                if (obj != null)
                {
                    // Instantiate produces a copy with no parent, which is why Show reparents a
                    // root whose parent is null.
                    this.ViewRoot = UnityEngine.Object.Instantiate(obj) as GameObject;
                    if (callback != null)
                    {
                        callback(this.ViewRoot);
                    }
                }
            });
        }

        public GameObject ViewRoot
        {
            get { return this.mViewRoot; }
            // Every non-null assignment forces the root active and runs OnInitComponents again.
            // Assigning null, as Destroy does, skips both.
            set
            {
                this.mViewRoot = value;
                if (this.mViewRoot != null)
                {
                    this.mViewRoot.SetActive(true);
                    this.OnInitComponents();
                }
            }
        }
        
        public bool IsLoaded
        {
            get { return this.ViewRoot != null; }
        }

        public bool IsActive
        {
            // The bool cast uses Unity's object test, so a destroyed root reads as inactive
            // instead of throwing.
            get { return (bool)this.ViewRoot && this.ViewRoot.activeSelf; }
            set
            {
                if (this.ViewRoot != null && this.ViewRoot.activeSelf != value)
                {
                    this.ViewRoot.SetActive(value);
                }
            }
        }

        public Vector3 LocalPostion
        {
            get { return this.ViewRoot ? this.ViewRoot.transform.localPosition : Vector3.zero; }
            set
            {
                if (this.ViewRoot)
                {
                    this.ViewRoot.transform.localPosition = value;
                }
            }
        }
        public GameLayerType Layer
        {
            get { return mLayer; }
            // When there is no root yet, the setter only stores the value and registers nothing.
            set
            {
                mLayer = value;
                if (this.ViewRoot != null)
                {
                    LayerManager.Instance.AddToLayer(mLayer, ViewRoot);
                }
            }
        }
        

        /// <summary>
        /// Coroutines and event components live on the root, so they are cleared before the root is
        /// destroyed. OnDetachEvent and OnDestroy run even when there was no root.
        /// </summary>
        public void Destroy()
        {
            if (this.ViewRoot != null)
            {
                this.StopAllCoroutines();
                this.ClearAllUiEvent();
                GameObjectHelper.DestroyObject(ViewRoot);
            }
            this.ViewRoot = null;
            this.OnDetachEvent();
            this.OnDestroy();
        }

        public virtual void Clear()
        {
        }

        //清除UI组件上的事件
        public void ClearAllUiEvent()
        {
            if (this.ViewRoot != null)
            {
                // Each RemoveEvent call destroys only the first component of its type that has a
                // handler, so any further components of the same type stay. Long-press components
                // are not touched here.
                RemoveEvent<UIMouseClick>(ViewRoot);
                RemoveEvent<UIMouseDoubleClick>(ViewRoot);
                RemoveEvent<UIMouseDrag>(ViewRoot);
                RemoveEvent<UIMousePress>(ViewRoot);
            }
        }
        public void Bind(UILabel label, BindArgs Param, object DefaultValue = null)
        {
            if (DefaultValue != null && label != null && Param.ModelClass != null)
            {
                // Reads the field by reflection when any DefaultValue is given, and uses
                // DefaultValue when the field is null. A missing field throws.
                object lValue = Param.ModelClass.GetType().GetField(Param.PropName
                    , System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic
                    | System.Reflection.BindingFlags.Instance).GetValue(Param.ModelClass);
                label.text = (lValue ?? DefaultValue).ToString();
            }

            // Registration with UIBind happens whether or not an initial value was written. There,
            // the label's instance id becomes the key.
            UIBind.Singleton.Bind(label, Param.ClassName, Param.PropName, Param.CallBack);
        }
        public void Bind(string CallbackKey, BindArgs Param, object DefaultValue = null)
        {
            // A fresh BindArgs built from DefaultValue, not Param, is passed once to the callback
            // before it is registered.
            if (DefaultValue != null && Param.CallBack != null)
            {
                BindArgs lArgs = new BindArgs(string.Empty, string.Empty, DefaultValue, null);
                Param.CallBack(lArgs);
            }
            UIBind.Singleton.Bind(CallbackKey, Param.ClassName, Param.PropName, Param.CallBack);
        }

        public void Bind(BindArgs Param, object DefaultValue = null)
        {
            this.Bind(Param.CallbackKey, Param, DefaultValue);
        }

        public void UnBindCallback(BindArgs Param)
        {
            UIBind.Singleton.UnBindCallback(Param, Param.CallbackKey);
        }

        public void UnBindCallback(BindArgs Param, UILabel UILabel)
        {
            // The key is the label's instance id string, the same key UIBind uses when binding a
            // label, so this removes that label's entry.
            UIBind.Singleton.UnBindCallback(Param, UILabel.GetInstanceID().ToString());
        }

        public void UnBind(BindArgs Param)
        {
            // This drops every callback bound to the class and property, not just one.
            UIBind.Singleton.UnBind(Param);
        }
        

        protected virtual void OnInitComponents()
        {
        }

        protected virtual void OnAttachEvent()
        {
        }

        protected virtual void OnDetachEvent()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// A null fromParent means the search starts at ViewRoot. The search is depth-first,
        /// includes the start object itself, and returns the first name match.
        /// </summary>
        public GameObject FindChild(string objName, GameObject fromParent = null)
        {
            GameObject parent = fromParent;
            if (parent == null)
            {
                parent = ViewRoot;
            }
            Transform fondObject = FindChild(parent.transform, objName);
            if (null != fondObject)
            {
                return fondObject.gameObject;
            }
            return null;
        }

        public T FindChildComponent<T>(string objName, GameObject fromParent = null) where T : Component
        {
            GameObject targetObj = FindChild(objName, fromParent);
            if (null != targetObj)
            {
                return targetObj.GetComponent<T>();
            }
            return null;
        }

        /// <summary>
        /// Only the root is searched, not its children.
        /// </summary>
        public T FindComponent<T>() where T : Component
        {
            return this.ViewRoot.GetComponent<T>();
        }

        public T FindChildComponentByPath<T>(string objPath) where T : Component
        {
            // Unlike FindChild, this resolves a path relative to the root (for example
            // "Panel/Title") rather than searching recursively by name.
            Transform fondObject = ViewRoot.transform.FindChild(objPath);
            if (null != fondObject)
            {
                return fondObject.gameObject.GetComponent<T>();
            }
            return null;
        }

        private Transform FindChild(Transform parent, string objName)
        {
            if (parent.name == objName)
            {
                return parent;
            }
            foreach (Transform child in parent)
            {
                Transform fondObject = FindChild(child, objName);
                if (null != fondObject)
                {
                    return fondObject;
                }
            }
            return null;
        }

        public void AddChildMouseClickEvent(string objName, System.EventHandler<EventArgs> action)
        {
            UIView.AddMouseClickEvent(FindChild(objName), action);
        }

        public void AddChildMouseDoubleClickEvent(string objName, System.EventHandler<EventArgs> action)
        {
            UIView.AddMouseDoubleClickEvent(FindChild(objName), action);
        }

        public static void AddMouseClickEvent(GameObject obj, System.EventHandler<EventArgs> action)
        {
            if (obj != null)
            {
                UIView.AddEvent<UIMouseClick>(obj, action);
            }
        }

        public static void AddMouseDoubleClickEvent(GameObject obj, System.EventHandler<EventArgs> action)
        {
            if (obj != null)
            {
                UIView.AddEvent<UIMouseDoubleClick>(obj, action);
            }
        }

        public static void AddMouseDragEvent(GameObject obj, System.EventHandler<EventArgs> action)
        {
            if (obj != null)
            {
                UIView.AddEvent<UIMouseDrag>(obj, action);
            }

        }

        public static void AddMousePressEvent(GameObject obj, System.EventHandler<EventArgs> action)
        {
            if (obj != null)
            {
                UIView.AddEvent<UIMousePress>(obj, action);
            }
        }

        /// <summary>
        /// 不能覆盖,会发送事件两次
        /// </summary>
        public static void AddEvent<T>(GameObject obj, System.EventHandler<EventArgs> action) where T : UIMouseEvent
        {

            // The component goes on the first BoxCollider found in obj or its children, because
            // NGUI delivers mouse events to the collider's object. When there is no collider, it
            // goes on obj itself.
            BoxCollider Collider = obj.GetComponentInChildren<BoxCollider>();
            if (Collider != null)
            {
                obj = Collider.gameObject;
            }

            // Adding is skipped when a component of type T under the target already holds the same
            // delegate, so registering one handler twice adds only one component. A different
            // handler adds a second component.
            T[] lArray = obj.GetComponentsInChildren<T>();
            if (lArray != null && lArray.Length > 0)
            {
                for (int i = 0; i < lArray.Length; i++)
                {
                    if (lArray[i].MouseEvent == action)
                    {
                        return;
                    }
                }
            }
            
            T componnet = obj.AddComponent<T>();
            componnet.MouseEvent = action;
        }

        public static void RemoveMouseClickEvent(GameObject obj, System.EventHandler<EventArgs> action)
        {
            if (obj != null)
            {
                UIView.RemoveEvent<UIMouseClick>(obj, action);
            }
        }

        /// <summary>
        /// Unlike RemoveEvent, this searches from obj without moving to the collider object, and
        /// destroys only the first component that holds the same delegate.
        /// </summary>
        public static void RemoveMouseLongPressEvent(GameObject obj, System.EventHandler<EventArgs> action)
        {
            if (obj != null)
            {
                UIMouseLongPress[] componnets = obj.GetComponentsInChildren<UIMouseLongPress>();
                for (int i = 0; i < componnets.Length; i++)
                {
                    if (componnets[i].MouseEvent == action)
                    {
                        GameObject.Destroy(componnets[i]);
                        break;
                    }
                }
            }
        }

        private static void RemoveEvent<T>(GameObject obj, System.EventHandler<EventArgs> action) where T : UIMouseEvent
        {

            BoxCollider Collider = obj.GetComponentInChildren<BoxCollider>();
            if (Collider != null)
            {
                obj = Collider.gameObject;
            }

            T[] componnets = obj.GetComponentsInChildren<T>();
            for (int i = 0; i < componnets.Length; i++)
            {
                if (componnets[i].MouseEvent == action)
                {
                    GameObject.Destroy(componnets[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// Removes the first component of type T that has any handler. Destroy is deferred until
        /// the end of the frame.
        /// </summary>
        private static void RemoveEvent<T>(GameObject obj) where T : UIMouseEvent
        {

            BoxCollider Collider = obj.GetComponentInChildren<BoxCollider>();
            if (Collider != null)
            {
                obj = Collider.gameObject;
            }

            T[] componnets = obj.GetComponentsInChildren<T>();
            for (int i = 0; i < componnets.Length; i++)
            {
                if (componnets[i].MouseEvent != null)
                {
                    GameObject.Destroy(componnets[i]);
                    break;
                }
            }
        }

        public void AddChildMouseLongPressEvent(string objName, System.EventHandler<EventArgs> action)
        {
            UIView.AddMouseLongPressEvent(FindChild(objName), action);
        }

        /// <summary>
        /// Long-press handlers replace each other instead of accumulating. DestroyImmediate removes
        /// the old component before the new one is added in the same frame, so the object ends with
        /// exactly one UIMouseLongPress.
        /// </summary>
        public static void AddMouseLongPressEvent(GameObject obj, System.EventHandler<EventArgs> action)
        {
            if (obj == null)
            {
                return;
            }

            BoxCollider Collider = obj.GetComponentInChildren<BoxCollider>();
            if (Collider != null)
            {
                obj = Collider.gameObject;
            }

            if (obj != null)
            {
                UIMouseLongPress componnet = obj.GetComponent<UIMouseLongPress>();
                if (null != componnet)
                {
                    GameObject.DestroyImmediate(componnet);
                }
                componnet = obj.AddComponent<UIMouseLongPress>();
                componnet.trigger = UIMouseLongPress.Trigger.OnLongPress;
                componnet.MouseEvent = action;
            }
        }

        protected void ClearLabelContent()
        {
            // Passing true includes inactive children. Buttons and SimpleLabels are cleared first,
            // then every UILabel, including the ones inside those widgets.
            Game.Widget.SimpleButton[] buttons = mViewRoot.GetComponentsInChildren<Game.Widget.SimpleButton>(true);
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Label = string.Empty;
            }
            Game.Widget.SimpleLabel[] simpleLabels = mViewRoot.GetComponentsInChildren<Game.Widget.SimpleLabel>(true);
            for (int i = 0; i < simpleLabels.Length; i++)
            {
                simpleLabels[i].Content = string.Empty;
                simpleLabels[i].Title = string.Empty;
            }
            UILabel[] labels = mViewRoot.GetComponentsInChildren<UILabel>(true);
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].text = string.Empty;
            }
        }

        /// <summary>
        /// 开启协程
        /// </summary>
        /// <param name="routine">协程方法</param>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unity cannot start a coroutine on an inactive object, so null is returned when there
            // is no root or the root is inactive in the hierarchy.
            if (this.ViewRoot == null || !this.ViewRoot.activeInHierarchy)
            {
                return null;
            }

            // The host component is added on first use and lives on the root. Deactivating the
            // root, as Hide does, therefore stops every running coroutine.
            DelegateCoroutine mono = this.ViewRoot.GetComponent<DelegateCoroutine>();
            if (mono == null)
            {
                mono = this.ViewRoot.AddComponent<DelegateCoroutine>();
            }
            return mono.StartCoroutine(routine);
        }

        /// <summary>
        /// 停止所有协程
        /// </summary>
        public void StopAllCoroutines()
        {
            if (this.ViewRoot == null)
            {
                return;
            }

            DelegateCoroutine mono = this.ViewRoot.GetComponent<DelegateCoroutine>();
            if (mono != null)
            {
                mono.StopAllCoroutines();
            }
        }

        IEnumerator Invoke_Impl(Action callback, float timeSecond)
        {
            yield return new WaitForSeconds(timeSecond);
            callback();
        }

        /// <summary>
        /// The delay uses scaled time. The callback is lost if the view is inactive when Invoke is
        /// called or becomes inactive before the delay ends.
        /// </summary>
        public void Invoke(Action callback, float timeSecond)
        {
            this.StartCoroutine(Invoke_Impl(callback, timeSecond));
        }
    }
}
