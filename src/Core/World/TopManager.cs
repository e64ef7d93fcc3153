/*
 * Manager for top-layer views that forwards to a TopNavigator. Views are registered by integer id
 * with a view type and prefab name on the top layer, then shown, hidden or looked up by that id.
 * Update forwards each frame to the navigator. Reset hides all views and replaces the navigator,
 * so earlier registrations no longer apply.
 */
using System;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.World.View;
using UnityEngine;

namespace Assets.Scripts.Core.World
{
    public class TopManager : BaseManager
    {
        private TopNavigator<ViewData> topNavigator = new TopNavigator<ViewData>();

        public static TopManager Instance
        {
            get { return SingletonProvider<TopManager>.Instance; }
        }

        public override void Init()
        {
        }

        public override void Update()
        {
            topNavigator.Update();
        }

        public override void Reset()
        {
            topNavigator.HideAllView(true, true);
            topNavigator = new TopNavigator<ViewData>();
        }

        public override void Destroy()
        {
        }

        // topId为top的标识, T为继承自IView的类型, prefabName为预设的名称
        public void RegistTop<T>(int topId, string prefabName)
            where T : IView
        {
            Type type = typeof(T);
            topNavigator.RegistView(topId, type, prefabName, GameLayerType.TopLayer);
        }

        // 返回topId对应的UIWindow
        public UIWindow GetTop(int topId)
        {
            // Returns null when the registered view is not a UIWindow.
            return topNavigator.GetView(topId) as UIWindow;
        }

        public int CurrentTop
        {
            get { return topNavigator.CurrentView; }

            set { topNavigator.CurrentView = value; }
        }

        public void ShowTop(int topId, object data, Transform parent = null, int windowLevel = 0)
        {
            topNavigator.ShowView(topId, data, parent, windowLevel);
        }

        public void HideTop(int topId, bool destroy = false)
        {
            topNavigator.HideView(topId, destroy);
        }
    }
}
