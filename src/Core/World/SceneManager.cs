/*
 * Owns the main and UI 3D scenes, created in Init, and passes registered scene views through to a
 * SceneNavigator. It also drives two overlays instantiated under the loading layer: the loading
 * screen, whose tip and progress bar are filled by ShowLoading and the Update methods and which
 * HideLoading tweens to full before destroying, and the waiting indicator. Update checks the
 * waiting indicator each frame and, once its timeout has passed, calls the timeout callback and
 * hides it. Init must run before Reset and before the static wait helpers, which reach ShowWaiting
 * and HideWaiting only through the notification subscribed there.
 */
using System;
using UnityEngine;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.Scene.Element.Command;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World.View;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.World.Scene;
using Assets.Scripts.Game.Moudles.Battle.BattleAction;

namespace Assets.Scripts.Core.World
{
    public class SceneManager : BaseManager
    {

        private const string UI_LOADING = "Pre/Scene_Loading";
        private const string UI_WAIT = "Pre/Scene_Wait";
        /// <summary>
        /// Notification key that ShowWaitingAsync and HideWaitingAsync send and OnMsgHandle
        /// receives.
        /// </summary>
        private const string WAIT_MSG = "_WAIT_MSG";
        private GameObject loadingGameObject = null;
        private GameObject waitGameObject = null;
        /// <summary>
        /// Both in seconds of Time.realtimeSinceStartup; ShowWaiting sets them and Update compares
        /// against their sum.
        /// </summary>
        private float m_startShowTime = 0f;
        private float m_timeoutSecond = 0f;
        /// <summary>
        /// Replaced on every ShowWaiting call, so a call without a callback clears the previous
        /// one.
        /// </summary>
        private Action<string> waitTimeoutCallback;

        /// <summary>
        /// Reset replaces the navigator, so scenes registered earlier with RegistScene are lost and
        /// must be registered again.
        /// </summary>
        private SceneNavigator sceneNavigator = new SceneNavigator();
        public SceneManager() { }

        public static SceneManager Instance { get { return SingletonProvider<SceneManager>.Instance; } }

        /// <summary>
        /// Null until Init; UI3dScene.Clear also dereferences it to reset the light.
        /// </summary>
        public Main3dScene CurMain3DScene { get; private set; }
        public UI3dScene CurUI3DScene { get; private set; }

        public override void Init()
        {
            Assets.Scripts.Core.Manager.NotificationManager.Instance.Subscribe(WAIT_MSG, OnMsgHandle);
            CurMain3DScene = new Main3dScene();
            CurUI3DScene = new UI3dScene();
        }

        /// <summary>
        /// Real time ignores Time.timeScale, so a paused game still times out: shown at 100 s with
        /// a 30 s timeout, the indicator fires on the first frame after 130 s, and only while it is
        /// active in the hierarchy.
        /// </summary>
        public override void Update()
        {
            sceneNavigator.Update();

            // check wait- is timeout?
            if (null != waitGameObject && waitGameObject.activeInHierarchy
                && Time.realtimeSinceStartup > (m_startShowTime + m_timeoutSecond))
            {
                if (null != waitTimeoutCallback)
                {
                    waitTimeoutCallback(timeoutMsg);
                }
                HideWaiting();
            }
        }

        public override void Reset()
        {
            CurMain3DScene.Clear();
            CurUI3DScene.Clear();
            sceneNavigator = new SceneNavigator();
        }

        public override void Destroy()
        {
        }

        public void RegistScene<T>(int sceneId, string prefabName)
        where T : IView
        {
            Type controller = typeof(T);
            sceneNavigator.RegistView(sceneId, controller, prefabName, GameLayerType.SceneLayer);
        }

        public UIWindow GetScene(int sceneId)
        {
            return sceneNavigator.GetView(sceneId) as UIWindow;
        }

        public int CurrentScene
        {
            get { return sceneNavigator.CurrentView; }
            set { sceneNavigator.CurrentView = value; }
        }

        public void ShowScene(int sceneId, object data)
        {
            sceneNavigator.ShowView(sceneId, data);
        }

        public void HideScene(int sceneId, bool destroy = false)
        {
            sceneNavigator.HideView(sceneId, destroy);
        }

        public void HideAllScene(bool containInActive = false, bool destroy = false)
        {
            sceneNavigator.HideAllView(containInActive, destroy);
        }

        private GameObject LoadLoadingPrefabs(string prefabName, bool isActive = false)
        {
            // Resources.Load is synchronous, so the prefab is ready on return; it is placed under
            // the loading layer with unit scale at the local origin, inactive unless isActive is
            // true.
            GameObject loadingGameObject = (GameObject)GameObject.Instantiate(Resources.Load(prefabName));
            loadingGameObject.SetActive(isActive);
            loadingGameObject.transform.parent = LayerManager.Instance.GetLayerContainer(GameLayerType.LoadingLayer);
            loadingGameObject.transform.localScale = new Vector3(1, 1, 1);
            loadingGameObject.transform.localPosition = new Vector3(0, 0, 0);
            return loadingGameObject;
        }

        public bool IsShowLoading
        {
            get { return isShowLoading; }
        }
        private bool isShowLoading = true;
        private string timeoutMsg = "TIMEOUT";
        /// <summary>
        /// 显示加载界面
        /// </summary>
        /// <param name="showRandomTip">显示随机TIP</param>
        /// <param name="tipContent">TIP内容（不用随机TIP就必须传）</param>
        /// <param name="progress">进度条</param>
        /// <param name="isEnableBoxCollider">是否开启触摸屏蔽 默认开启</param>
        /// <param name="tweenTime">进度条变化时间 0不动画</param>
        public void ShowLoading(bool showRandomTip = true, string tipContent = "", float progress = 0, bool isEnableBoxCollider = true, float tweenTime = 0.5f, bool isClear = true)
        {
            // With isClear the existing screen is destroyed and rebuilt with a new tip; with
            // isClear false an existing screen keeps its tip and only moves its progress bar.
            isShowLoading = true;
            if (isClear) DestoryLoading();
            if (loadingGameObject == null)
            {
                loadingGameObject = LoadLoadingPrefabs(UI_LOADING);
                loadingGameObject.SetActive(true);
                UITexture background = loadingGameObject.FindChildComponent<UITexture>("Sprite_BlockBg");
                if (background != null)
                {
                    LayerManager.Instance.SetBackgroundSize(background);
                }
                // Disabling the collider on the background switches off the touch blocking the
                // screen gives by default.
                if (isEnableBoxCollider == false)
                {
                    BoxCollider boxcollider = loadingGameObject.FindChildComponent<BoxCollider>("Sprite_BlockBg");
                    boxcollider.enabled = false;
                }
                string tips = string.Empty;
                if (showRandomTip)
                {
                    // Random.Range with int bounds excludes the maximum, so the key is one of tip0
                    // through tip61.
                    tips = Lang.GetValue(MoudleName.system, "tip" + UnityEngine.Random.Range(0, 62));
                }
                else if (!string.IsNullOrEmpty(tipContent))
                {
                    tips = tipContent;
                }
                else
                {
                    tips = string.Empty;
                }
                UpdateLoadingTip(tips);
                UpdateLoadingProgress(progress, null, tweenTime);
            }
            else
            {
                UpdateLoadingProgress(progress, null, tweenTime);
            }
        }

        public void HideLoading()
        {
            isShowLoading = false;
            // The bar tweens to full over the default 0.5 s before the screen is destroyed; with
            // no screen showing, DestoryLoading runs at once. IsShowLoading turns false
            // immediately.
            UpdateLoadingProgress(1, DestoryLoading);
        }

        private void DestoryLoading()
        {
            if (loadingGameObject != null)
            {
                loadingGameObject.SetActive(false);
                loadingGameObject.DestroyObject(true);
            }
            loadingGameObject = null;
        }


        /// <summary>
        /// An empty content leaves the label as it was; nothing happens while no loading screen
        /// exists.
        /// </summary>
        public void UpdateLoadingTip(string content)
        {
            if (loadingGameObject != null)
            {
                if (!string.IsNullOrEmpty(content))
                {
                    var label = loadingGameObject.FindChildComponent<UILabel>("LoadingTip");
                    label.text = content;
                }
            }
        }

        public void UpdateLoadingProgress(float progress, EventDelegate.Callback callBack = null, float tweenTime = 0.5f)
        {
            if (loadingGameObject != null)
            {
                var progressBar = loadingGameObject.FindChildComponent<UIProgressBar>("LoadingBar");
                // A tween time under 0.01 s in either sign sets the bar at once, clamped to 0..1,
                // and runs the callback now.
                if (Math.Abs(tweenTime) < 0.01f)
                {
                    progressBar.value = Mathf.Clamp(progress, 0f, 1f);
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
                else
                {
                    var tweener = TweenBarValue.Begin(progressBar.gameObject, tweenTime, progress);
                    // Clearing onFinished drops any callback still waiting from an earlier tween,
                    // such as the destroy queued by HideLoading, so ShowLoading with isClear false
                    // during that tween keeps the screen.
                    tweener.onFinished.Clear();
                    if (callBack != null)
                    {
                        // The callback is added as one-shot, so it runs once when this tween
                        // finishes.
                        EventDelegate.Add(tweener.onFinished, callBack, true);
                    }
                }
            }
            else
            {
                // With no loading screen the callback still runs at once, so HideLoading always
                // clears the reference.
                if (callBack != null)
                {
                    callBack();
                }
            }
        }

        private void OnMsgHandle(MessageObject mo)
        {
            // MsgValue must be a bool; true shows the indicator with a 30 s timeout and no timeout
            // callback.
            if ((bool)mo.MsgValue) // SHOW
                ShowWaiting(30f);
            else
                HideWaiting();
        }

        /// <summary>
        /// Static so any code can request the indicator through the notification without holding
        /// the manager.
        /// </summary>
        public static void ShowWaitingAsync()
        {
            Assets.Scripts.Core.Manager.NotificationManager.Instance.Notify(WAIT_MSG, true);
        }

        public static void HideWaitingAsync()
        {
            Assets.Scripts.Core.Manager.NotificationManager.Instance.Notify(WAIT_MSG, false);
        }

        // waiting timeout 30 seconds.
        public void ShowWaiting(float timeoutSecond = 30.0f, Action<string> _timeoutCallback = null, string content = "")
        {
            if (null == waitGameObject)
                waitGameObject = LoadLoadingPrefabs(UI_WAIT, true);

            if (waitGameObject != null && !string.IsNullOrEmpty(content))
            {
                var label = waitGameObject.FindChildComponent<UILabel>("WaitTip");
                if (label != null)
                {
                    label.text = content;
                }
            }

            // Each call restarts the timer and replaces the callback, even when the indicator is
            // already showing.
            waitTimeoutCallback = _timeoutCallback;
            m_timeoutSecond = timeoutSecond;
            m_startShowTime = Time.realtimeSinceStartup;

            waitGameObject.SetActive(true);
        }

        /// <summary>
        /// Deactivating the object is what stops Update's timeout check, which only runs while the
        /// indicator is active in the hierarchy.
        /// </summary>
        public void HideWaiting()
        {
            if (null != waitGameObject)
            {
                m_startShowTime = 0.0f;
                waitGameObject.SetActive(false);
                waitGameObject.DestroyObject(false, false);
            }
        }
    }
}
