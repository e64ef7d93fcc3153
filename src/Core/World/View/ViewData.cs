/*
 * Holds the registration record for one view, shared between the navigator and its load and close
 * callbacks. Create fills in the identity, looks up the parent container for the layer from
 * LayerManager and returns the same object so calls can be chained. State decides IsOpen and
 * IsActive. Regist with an int[] makes the record a container, putting the sub-window ids in
 * fullList and starting an empty openList.
 */
using Assets.Scripts.Core.Base;
using UnityEngine;
using System;
using Assets.Scripts.Core.World.View;

namespace Assets.Scripts.Core.World.View
{
    public class ViewData
    {
        public int ViewID = 0;

        public string PrefabName;

        public object Content= null;

        public Type ViewType = null;        
        /// <summary>
        /// 通过此字段传递的info参数测试，并不是windowManager直接产生的，而是使用其他方法产生的，
        /// 例如通过windowManager.getWindow(int windowID),获得的uiwindow对象
        /// </summary>
        public object Data = null;      

        /// <summary>
        /// Hidden by default. Actived means the view is on the stack but not yet shown, which
        /// IsActive counts and IsOpen does not.
        /// </summary>
        public int State = ViewStates.Hidden;      

        public GameLayerType Layer;       

        /// <summary>
        /// HideCurrentOpen only hides an open view whose level is the same as this one.
        /// </summary>
        public int ViewLevel = 0;  //界面层级

        public Transform Parent = null;
        public int[] fullList = null;
        public EventList<int> openList = null;

        public bool ExcludeRender = false;

        public ViewData()
        {

        }

        public void Regist(object Content)
        {
            if (Content is int[])
            {
                fullList = Content as int[];
                openList= new EventList<int>();
            }
        }

        public ViewData Create(int viewID, Type viewType, string prefabName, GameLayerType layer,bool excludeRender=false)
        {
            ViewID = viewID;
            ViewType = viewType;
            Layer = layer;
            PrefabName = prefabName;

            ExcludeRender = excludeRender;

            Parent = LayerManager.Instance.GetLayerContainer(layer);
            return this;
        }
        /// <summary>
        /// 是否打开
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return State == ViewStates.Open;
            }
        }
        /// <summary>
        /// 是否激活
        /// </summary>
        public bool IsActive
        {
            get
            {
                return State != ViewStates.Hidden;
            }
        }
    }
}
