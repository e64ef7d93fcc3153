/*
 * Offers window operations as static methods that forward to one static WindowNavigator, and
 * registers every window on the window layer. Each frame, Update ticks the navigator and then
 * turns the current main 3D scene on or off. Any other scene stays enabled, while the scene named
 * in the check is enabled only when no window counts as active, no UI 3D scene is loaded and no
 * loading screen is shown. ClearAllWindow tears down render textures, caches, every window and
 * resources in one pass.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.Scene;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.World.View;
using Assets.Scripts.Core.Utils;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Core.World
{
    public class WindowManager : BaseManager
    {
        public WindowManager()
        {
        }

        /// <summary>
        /// Static, so it is shared by all callers of the static methods. Reset swaps in a new
        /// navigator, which drops every registration and all view state.
        /// </summary>
        private static WindowNavigator windowNavigator = new WindowNavigator();

        public static WindowManager Instance
        {
            get { return SingletonProvider<WindowManager>.Instance; }
        }

        public override void Init()
        {

        }

        public override void Update()
        {
            windowNavigator.Update();

            Main3dScene scene = SceneManager.Instance.CurMain3DScene;
            if (scene == null)
            {
                return;
            }

            if (scene.name != "map_zhucheng_01")
            {
                scene.SetEnable(true);
            }
            else
            {
                UI3dScene ui3dScene = SceneManager.Instance.CurUI3DScene;
                bool isShowLoading = SceneManager.Instance.IsShowLoading;
                // Windows registered with excludeRender can leave this scene enabled, because of
                // how IsHasActiveWindow scans the stack.
                scene.SetEnable(!windowNavigator.IsHasActiveWindow() && ui3dScene.Scene == null&&!isShowLoading);
            }
        }

        public override void Reset()
        {
            windowNavigator = new WindowNavigator();
        }

        public override void Destroy()
        {

        }

        public bool IsHasActiveWindow()
        {
            return windowNavigator.IsHasActiveWindow();
        }

        #region 窗口处理
        /// <summary>
        /// 注册窗口
        /// </summary>
        /// <param name="windowId"></param>
        public static void RegistWindow(int windowId, Type type, string prefabName,bool excludeRender=false)
        {
            ViewData _viewData = windowNavigator.RegistView(windowId, type, prefabName, GameLayerType.WindowLayer, excludeRender);
            _viewData.Regist(type);
        }


        /// <summary>
        /// 判断当前分辨率比例是否为(720:1280)
        /// </summary>
        public static bool IsNormalScreen
        {
            get
            {
                // Cross-multiplies instead of dividing, and is true when width:height equals
                // 1280:720. For example, 1920x1080 gives 1382400 on both sides, while 720x1280
                // gives 518400 against 1638400.
                return Screen.width * 720 == Screen.height * 1280;
            }
        }
        /// <summary>
        /// 窗口是否已经打开,用此方法判断窗口是否在运行
        /// </summary>
        /// <param name="windowId"></param>
        /// <returns></returns>
        public static bool IsOpen(int windowId)
        {
            return windowNavigator.IsOpen(windowId);
        }
        /// <summary>
        /// 窗口是否已激活，用此方法判断窗口是否在导航器的导航栈中
        /// </summary>
        /// <param name="windowId"></param>
        /// <returns></returns>
        public static bool IsActive(int windowId)
        {
            return windowNavigator.IsActive(windowId);
        }

        public static UIWindow GetWindow(int windowId)
        {
            return windowNavigator.GetView(windowId) as UIWindow;
        }
        /// <summary>
        /// 获取当前项窗口(用于推出程序时判断)
        /// </summary>
        public static int CurrentWindow { get { return windowNavigator.CurrentView; } set { windowNavigator.CurrentView = value; } }
        /// <summary>
        /// The last window hidden through its Hide path, or -1 before any.
        /// </summary>
        public static int PreviousView { get { return windowNavigator.PreviousView; } }
        /// <summary>
        /// 显示窗口 如果窗口已经激活 调动的窗口会被提升到栈顶
        /// </summary>
        /// <param name="windowId"></param>
        public static void ShowWindow(int windowId, object data = null, Transform parent = null, int windowLevel = 0)
        {
            // windowLevel groups windows: opening one hides the open window at the same level,
            // unless the window was opened through ToggleView.
            windowNavigator.ShowView(windowId, data, parent, windowLevel);
        }

        /// <summary>
        /// 隐藏窗口 如果窗口是打开状态的话 可以指定是否传递Hide消息 如果窗口已激活则从导航中移除 如果窗口没打开则从导航中释放
        /// </summary>
        /// <param name="windowId"></param>
        public static void HideWindow(int windowId, bool destroy = false, bool isForceClose = false)
        {
            // A window that is still loading is just dropped from the stack. destroy only acts on
            // windows that have already closed into the inactive list.
            windowNavigator.HideView(windowId, destroy, isForceClose);
        }
        /// <summary>
        /// 切换 如果窗口是激活状态的话 调用窗口的Toggle方法
        /// </summary>
        /// <param name="windowId"></param>
        public static void ToggleView(int windowId, object data = null)
        {
            windowNavigator.ToggleView(windowId, data);
        }
        /// <summary>
        /// 隐藏导航栈中的所有窗口 如果窗口是打开状态的话 先调用窗口的Hide方法
        /// </summary>
        public static void HideAllWindow(bool containInActive=false,bool destroy=false)
        {
            windowNavigator.HideAllView(containInActive, destroy);
        }

        public static object GetWindowData(int windowId)
        {
            // For a container window, this is the sub-window id last requested through ShowWindow
            // or CurrentWindow.
            return windowNavigator.GetWindowData(windowId);
        }

        public static void SetWindowOpenList(List<int> windowIDs, bool update)
        {
            windowNavigator.SetWindowOpenList(windowIDs,update);
        }

        public static void SetWindowOpen(int windowId, bool open)
        {
            windowNavigator.SetWindowOpen(windowId, open);
        }
        #endregion
        /// <summary>
        /// 清理所有窗口
        /// </summary>
        public static void ClearAllWindow() 
        {
            // Render textures and the texture cache are released before windows are hidden and
            // destroyed. An exception stops the remaining steps, and only its message is logged.
            try
            {
                RenderTextureManager.Instance.Destroy();
                UIRenderTextureManager.Instance.Destroy();
                TextureModel.Cache.Clear();
                // Passing true, true also hides inactive windows and destroys those in the
                // inactive list.
                HideAllWindow(true,true);
                GameUtils.ClearResource();
            }
            catch(Exception ex)
            {
                Assets.Scripts.Core.Utils.Logger.Log(ex.Message);
            }
        }
    }
}
