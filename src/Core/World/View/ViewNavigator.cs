/*
 * Keeps a registry of views by integer id and opens and closes them through a list of active ids,
 * whose last entry is the current view. Callers register each view with RegistView, then open it
 * through ShowView, ToggleView or the CurrentView setter. The setter creates the IView when first
 * needed, loads its prefab if required and calls Show with callbacks that update ViewData.State
 * and move the id between ActiveViews and InActiveViews. HideView, HideAllView and HideCurrentOpen
 * close views, and Update ticks every active view. All of these share the ViewData records in
 * ViewMap.
 */
using Assets.Scripts.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Game;

namespace Assets.Scripts.Core.World.View
{
    public class ViewNavigator
    {
        /// <summary>
        /// Ids in the order they became active. The last one is CurrentView, and an id is added
        /// here as soon as its view starts loading.
        /// </summary>
        protected List<int> ActiveViews;

        /// <summary>
        /// Ids of views closed through the onClose callback. HideView with destroy set only
        /// destroys ids that are in this list.
        /// </summary>
        protected List<int> InActiveViews;
        protected Dictionary<int, ViewData> ViewMap = new Dictionary<int, ViewData>();

        /// <summary>
        /// Ids registered with excludeRender true. WindowNavigator reads this to decide whether any
        /// window counts as active.
        /// </summary>
        protected Dictionary<int, bool> ExcludeViews;
        public ViewNavigator()
        {
            PreviousView = -1;
            ActiveViews = new List<int>();
            InActiveViews = new List<int>();
            ExcludeViews = new Dictionary<int, bool>();
        }
        /// <summary>
        /// 清理掉所有的界面
        /// </summary>
        public void ClearAll(string info="")
        {
            Debug.Log("DO [ViewNavigator] ClearAll " + info);
        }
        /// <summary>
        /// 前一个界面
        /// </summary>
        public int PreviousView
        {
            get;
            private set;
        }

        /// <summary>
        /// Set to false only while ToggleView calls the CurrentView setter, so a toggled view opens
        /// without hiding the open view at its level.
        /// </summary>
        private bool bHideCurrent = true;
        /// <summary>
        /// 设置注册界面
        /// </summary>
        /// <param name="viewId"></param>
        public ViewData RegistView(int viewId,Type viewType,string prefabName,GameLayerType layer,bool excludeRender = false)
        {
            // A duplicate id keeps the first registration and returns null.
            if (!ViewMap.ContainsKey(viewId))
            {
                ViewData viewData = new ViewData().Create(viewId, viewType, prefabName,layer,excludeRender);
                ViewMap.Add(viewId, viewData);
                if(excludeRender)
                {
                    ExcludeViews.Add(viewId, excludeRender);
                }
                return viewData;
            }
            return null;
        }

        public ViewData GetViewData(int viewId)
        {
            // Unlike IsOpen and IsActive, indexing throws KeyNotFoundException for an id that was
            // never registered.
            return ViewMap[viewId];
        }

        /// <summary>
        /// 视图是否已经打开,用此方法判断页面是否在运行
        /// </summary>
        /// <param name="viewId"></param>
        /// <returns></returns>
        public bool IsOpen(int viewId)
        {
            if (ViewMap.ContainsKey(viewId))
            {
                return ViewMap[viewId].IsOpen;
            }
            return false;
        }
        /// <summary>
        /// 视图是否已激活，用此方法判断页面是否在导航器的导航栈中
        /// </summary>
        /// <param name="viewId"></param>
        /// <returns></returns>
        public bool IsActive(int viewId)
        {
            if (ViewMap.ContainsKey(viewId))
            {
                return ViewMap[viewId].IsActive;
            }
            return false;
        }

        public virtual IView GetView(int viewId)
        {
            if (ViewMap.ContainsKey(viewId))
            {
                var viewData = ViewMap[viewId];
                // One instance is created per id, using the parameterless constructor of ViewType,
                // and cached in Content until HideView destroys it.
                if (viewData.Content != null)
                {
                    return (IView)viewData.Content;
                }
                viewData.Content=Activator.CreateInstance(viewData.ViewType);
                IView view = viewData.Content as IView;
                if (view != null)
                {
                    view.ID = viewId;
                }
                return viewData.Content as IView;
            }

            return null;
        }

        /// <summary>
        /// 页面开始运行时调用
        /// 当所有页面静态加载回调完成后对应的View.Show()方法会被调用
        /// </summary>
        /// <param name="view"></param>
        protected virtual void OnViewOpen(IView view)
        {
        }

        /// <summary>
        /// 页面结束运行时调用
        /// 情况1: 在ViewNavigator.Hide()方法中调用
        /// 情况2: 在Page页面运行时被ViewNavigator.Clear()方法从导航栈中移除时在ViewNavigator.PopView()方法中调用
        /// </summary>
        /// <param name="view"></param>
        protected virtual void OnViewClose(IView view)
        {
        }

        public virtual int CurrentView
        {
            get
            {
                int count = ActiveViews.Count;
                if (count > 0)
                {
                    return ActiveViews[count - 1];
                }
                return -1;
            }
            set
            {
                // The value -1 opens nothing; it hides the open view at the level of the current
                // top view.
                if (value == -1)
                {
                    HideCurrentOpen(ViewMap[CurrentView].ViewLevel);
                }
                else if  (ViewMap.ContainsKey(value))
                {
                    // Open can only be reached through this callback, so between the setter and
                    // Show finishing the view is Actived: IsActive is true and IsOpen is false.
                    Action<IView> onOpen = (view) =>
                    {
                        ViewMap[view.ID].State = ViewStates.Open;

                        OnViewOpen(view);
                    };
                    // Closing clears the data given to ShowView and moves the id to InActiveViews,
                    // which is what allows HideView to destroy it.
                    Action<IView> onClose = (view) =>
                    {
                        ViewMap[view.ID].State = ViewStates.Hidden;
                        ViewMap[view.ID].Data = null;
                        ActiveViews.Remove(view.ID);
                        InActiveViews.Add(view.ID);

                        OnViewClose(view);
                    };

                    IView View = GetView(value);
                    ViewData _viewData = ViewMap[value];
                    
                    if (!IsActive(value))
                    {
                        // The id becomes the new top before loading starts, so a second call for
                        // the same id during the load skips this branch.
                        _viewData.State = ViewStates.Actived;
                        ActiveViews.Add(value);
                        InActiveViews.Remove(value);

                        if (!View.IsLoaded)
                        {
                            bool hideCurrent = bHideCurrent;
                            // The callback reads Parent, Layer and Data from ViewMap when it runs,
                            // so values set by a later ShowView before the load completes are the
                            // ones used.
                            View.Load(_viewData.PrefabName, (GameObject) =>
                                {
                                    // A view hidden while loading stays hidden until shown again.
                                    if (!ViewMap[View.ID].IsActive)
                                    {
                                        GameObject.SetActive(false);
                                        return;
                                    }
                                    // bHideCurrent is captured when the load starts, so
                                    // ToggleView's temporary false still applies when the
                                    // async callback runs.
                                    if (hideCurrent)
                                    {
                                        HideCurrentOpen(ViewMap[View.ID].ViewLevel);
                                    }
                                    View.Layer = ViewMap[View.ID].Layer;
                                    View.Show(ViewMap[View.ID].Parent, ViewMap[View.ID].Data, onOpen, onClose);
                                });
                        }
                        else
                        {
                            // The new view is already in ActiveViews but only Actived, so
                            // HideCurrentOpen passes over it and hides the open view at the same
                            // level, if there is one.
                            if (bHideCurrent)
                            {
                                HideCurrentOpen(ViewMap[View.ID].ViewLevel);
                            }
                            View.Layer = ViewMap[View.ID].Layer;
                            View.Show(ViewMap[View.ID].Parent, ViewMap[View.ID].Data, onOpen, onClose);
                        }
                    }
                    else if(IsOpen(value))
                    {
                        // An open view just receives the new Data. A view that is active but still
                        // loading picks it up from ViewData when its load finishes.
                        View.Data = _viewData.Data;
                    }
                }
            }
        }
        /// <summary>
        /// 隐藏当前已经打开的界面
        /// </summary>
        public void HideCurrentOpen(int currentLevel)
        {
            // Scans from the top of the stack and hides only the first open view with a matching
            // ViewLevel, leaving deeper views at that level open.
            int count = ActiveViews.Count;
            if (count > 0)
            {
                for (int i = count - 1; i >= 0; i--)
                {
                    int viewId = ActiveViews[i];
                    ViewData viewData = ViewMap[viewId];
                    if (viewData.ViewLevel == currentLevel && viewData.IsOpen)
                    {
                        HideView(viewId, false);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 显示界面 如果界面已经激活 调动的界面会被提升到栈顶
        /// </summary>
        /// <param name="viewId"></param>
        public void ShowView(int viewId, object data,  Transform parent = null, int viewLevel = 0)
        {
            if (ViewMap.ContainsKey(viewId))
            {
                // Unity's bool conversion on Transform means a null or destroyed parent keeps the
                // registered layer container.
                if (parent)
                {
                    ViewMap[viewId].Parent = parent;
                }
                ViewMap[viewId].ViewLevel = viewLevel;
                // Data and ViewLevel are stored before CurrentView is set because both the setter
                // and the load callback read them from ViewData.
                ViewMap[viewId].Data = data;
                CurrentView = viewId;
            }
        }

        /// <summary>
        /// 隐藏页面 如果页面是打开状态的话 可以指定是否传递Hide消息 如果界面已激活则从导航中移除 如果界面没打开则从导航中释放
        /// </summary>
        /// <param name="viewId"></param>
        public void HideView(int viewId, bool destroy = false, bool isForceClose = false)
        {
            if (ViewMap.ContainsKey(viewId))
            {
                ViewData view = ViewMap[viewId];
                IView Iview = GetView(viewId);
                if (view.IsOpen || isForceClose)
                {
                    // The state change and the move to InActiveViews are left to the onClose
                    // callback given to Show. PreviousView records this id.
                    Iview.Hide();
                    PreviousView = viewId;
                }
                else if (view.IsActive)
                {
                    // A view that is still loading is dropped from ActiveViews without going into
                    // InActiveViews. Its load callback then finds it inactive and deactivates the
                    // GameObject.
                    view.State = ViewStates.Hidden;
                    ActiveViews.Remove(viewId);
                }

                // destroy only acts on ids that are already in InActiveViews at this point.
                // Content is reset so the next GetView builds a new instance.
                if(destroy&&InActiveViews.Contains(viewId))
                {
                    Iview.Destroy();
                    view.Content = null;
                    InActiveViews.Remove(viewId);
                }
            }
        }
        /// <summary>
        /// 切换 如果页面是激活状态的话 调用页面的Toggle方法
        /// </summary>
        /// <param name="viewId"></param>
        public void ToggleView(int viewId,object data)
        {
            if (ViewMap.ContainsKey(viewId))
            {
                // A view that is active but still loading is not Open, so toggling it sets new
                // data instead of hiding it.
                if (ViewMap[viewId].IsOpen)
                {
                    HideView(viewId, false);
                }
                else
                {
                    bHideCurrent = false;
                    ViewMap[viewId].Data = data;
                    CurrentView = viewId;
                    bHideCurrent = true;
                }
            }
        }
        /// <summary>
        /// 隐藏导航栈中的所有界面 如果页面是打开状态的话 先调用页面的Hide方法
        /// </summary>
        public void HideAllView(bool containInActive=false,bool destroy=false)
        {
            int count = ActiveViews.Count;
            // count is read again on each pass and i is moved back by the number of ids removed,
            // so removals skip nothing. For example, with ActiveViews [5, 7], if hiding 5 removes
            // it, i goes to -1 and then 0, and 7 is hidden next.
            for (int i = 0; i < count; count = ActiveViews.Count, i++)
            {
                HideView(ActiveViews[i], destroy);
                int countAfterHide = ActiveViews.Count;
                i -= count - countAfterHide;
            }

            if(containInActive)
            {
                count = InActiveViews.Count;
                for (int i = 0; i < count; count = InActiveViews.Count, i++)
                {
                    HideView(InActiveViews[i], destroy);
                    int countAfterHide = InActiveViews.Count;
                    i -= count - countAfterHide;
                }
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public virtual void Update()
        {
            // Every active id is ticked, including views that are still loading.
            for (int i = 0; i < ActiveViews.Count;i++ )
            {
                int viewId = ActiveViews[i];
                IView view = GetView(viewId);
                view.Update();
            }
        }
    }
}
