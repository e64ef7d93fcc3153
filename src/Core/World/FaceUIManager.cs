/*
 * Keeps a registry of face-layer views keyed by integer id, creating each view object only on its
 * first Show. Regist records the view type and prefab name in a ViewData. Show then instantiates
 * that type, loads its prefab and shows the window on GameLayerType.FaceLayer. Hide, HideAllView
 * and GetUIElement act only on views Show has already created. An id of -1 in Show or Hide toggles
 * the whole face layer through LayerManager instead of a single view.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.World.View;
using UnityEngine;


namespace Assets.Scripts.Core.World
{
    public class FaceUIManager : BaseManager
    {
        public static FaceUIManager Instance
        {
            get { return SingletonProvider<FaceUIManager>.Instance; }
        }
         
        /// <summary>
        /// Maps each registered id to its ViewData; Content stays null until the first Show for
        /// that id creates the view.
        /// </summary>
        private Dictionary<int,ViewData> ViewMap =new Dictionary<int,ViewData>();
        
        public override void Init()
        {
        }

        public override void Update()
        {
        }

        public override void Reset()
        {
            // Only the singleton slot is cleared here; ViewMap itself is not emptied by this
            // method.
            SingletonProvider<FaceUIManager>.Clear();
        }

        public override void Destroy()
        {
           
        }

        public void Show(int id=-1)
        {
            if (id != -1)
            {
                // Ids never passed to Regist are ignored without error.
                if (ViewMap.ContainsKey(id))
                {
                    UIWindow window=null;
                    ViewData viewData = ViewMap[id];
                    if (viewData.Content != null)
                    {
                        window = viewData.Content as UIWindow;
                        // Content that exists but is not a UIWindow makes every Show for this id a
                        // no-op.
                        if (window == null) return;
                        // A null ViewRoot means the prefab is not loaded yet, so showing waits for
                        // the Load callback; otherwise the window is shown at once.
                        if(window.ViewRoot==null)
                        {
                            window.Load(viewData.PrefabName, (gameObject) =>
                            {
                                window.Show();
                                window.Show(GameLayerType.FaceLayer);
                            });
                        }
                        else
                        {
                            window.Show();
                            window.Show(GameLayerType.FaceLayer);
                        }

                        return;
                    }
                    else
                    {
                        // Regist's new() constraint guarantees a parameterless constructor here.
                        // An object that is a UIView but not a UIWindow is stored in Content but
                        // never loaded.
                        ViewMap[id].Content = Activator.CreateInstance(viewData.ViewType);
                        window = ViewMap[id].Content as UIWindow;
                        if (window != null)
                        {
                            window.Load(viewData.PrefabName, (gameObject) =>
                            {
                                window.Show();
                                window.Show(GameLayerType.FaceLayer);
                            });
                        }
                    }
                }
            }
            else
            {
                LayerManager.Instance.ShowLayer(GameLayerType.FaceLayer);
            }
        }

        public void Hide(int id = -1)
        {
            if (id != -1)
            {
                if (ViewMap.ContainsKey(id))
                {
                    ViewData viewData = ViewMap[id];
                    // The type check also skips ids that were never shown, whose Content is still
                    // null.
                    if (viewData.Content is UIView)
                    {
                        UIView window = (UIView)viewData.Content;
                        window.Hide();
                    }
                }
            }
            else
            {
                LayerManager.Instance.HideLayer(GameLayerType.FaceLayer);
            }
        }

        public void Regist<T>(int id,string prefabName) where T : UIView, new()
        {
            // A duplicate id keeps its first registration, and the new type and prefab are
            // dropped.
            if(ViewMap.ContainsKey(id))return ;
            Type viewType = typeof (T);
            ViewData viewData = new ViewData().Create(id,viewType,prefabName,GameLayerType.FaceLayer,false);
            ViewMap.Add(id, viewData);
        }

        /// <summary>
        /// Returns null both for unknown ids and for registered views that Show has not created
        /// yet.
        /// </summary>
        public UIView GetUIElement(int id)
        {
            if (ViewMap.ContainsKey(id))
            {
                var view = ViewMap[id].Content;
                return view as UIView;
            }
            return null;
        }
    
        public void HideAllView()
        {
            // LayerManager.Clean calls this before it destroys layer contents.
            foreach (var value in ViewMap)
            {
                ViewData viewData = value.Value;
                if (viewData.Content is UIView)
                {
                    UIView window = (UIView)viewData.Content;
                    window.Hide();
                }
            }
        }
    }
}
