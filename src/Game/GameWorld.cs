/*
 * Holds the game's managers through start-up, per-frame work and shutdown, driven by the Unity
 * component Main, which forwards its Start, Update, OnGUI and OnDestroy calls here. Init stores
 * Main, initializes the managers in a fixed order and then activates the boot state. Update ticks
 * managers, then runs the registered frame actions, then handles the back key. Frame actions are
 * kept in one list shared by AddFrameAction, RemoveFrameAction and Update. Coroutines are
 * delegated to Main, so Init must run before any coroutine is started.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Load;
using UnityEngine;
using Assets.Scripts.Game;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Game.State;
using Assets.Scripts.Game.Moudles;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Game.Manager;
using System.Collections;

namespace Assets.Scripts.Game
{
    public class GameWorld
    {
        public static GameWorld Instance { get { return SingletonProvider<GameWorld>.Instance; } }
        public GameObject MainObj { get; private set; }
        public Main Main { get; private set; }

        /// <summary>
        /// Callbacks run once per Update in the order they were added; AddFrameAction ignores
        /// duplicates, so each delegate runs at most once per frame.
        /// </summary>
        List<Action> frameActionList = new List<Action>();

        public void Init(Main main)
        {
            // Main is assigned first because StartCoroutine and StopCoroutine call through it.
            Main = main;
            MainObj = main.gameObject;

            AppManager.Instance.Init();
            PlatformManager.Instance.Init();
            ResourceManager.Instance.Init();
            NotificationManager.Instance.Init();
            Assets.Scripts.Game.Message.ShowGCMsgManager.Singleton.InitData();
            TimerManager.Instance.Init();
            AudioManager.Instance.Init();
            VoiceManager.Instance.Init();
            LayerManager.Instance.Init();
            RenderTextureManager.Instance.Init();
            UIRenderTextureManager.Instance.Init();
            WindowManager.Instance.Init();
            Assets.Scripts.Core.World.SceneManager.Instance.Init();
            ViewFactory.Create();
            StateMachine.Instance.Init();
            StateMachineFactory.Create();
            // The boot state is activated only after every manager and both factories have been
            // set up, so it can rely on all of them.
            StateMachine.Instance.SetActiveState(GameStateType.GT_BOOT, GameStateType.GT_NOTHING, new BootStateParam());
        }

        public void Update()
        {
            ResourceManager.Instance.Update();
            NotificationManager.Instance.Update();
            TimerManager.Instance.Update();
            DelayManager.Instance.Update();
            StateMachine.Instance.Update();
            Assets.Scripts.Core.World.SceneManager.Instance.Update();
            TopManager.Instance.Update();
            UIRenderTextureManager.Instance.Update();
           
            // Count is re-read on each pass, so an action added by another action during this loop
            // still runs this frame; null entries are skipped.
            for (int i = 0; i < frameActionList.Count; i++)
            {
                var action = frameActionList[i];
                if(action != null)
                {
                    action.Invoke();
                }
            }
            // On Android, Unity reports the device back button as Escape.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // For these SDKs the platform handles leaving the game itself; every other SDK
                // first shows a confirmation alert whose answer goes to OnExitCallBack.
                if (PlatformConfig.SdkType == PlatformConfig.SDKs.uc || PlatformConfig.SdkType == PlatformConfig.SDKs.anysdk)
                {
                    //虚拟按钮的关闭分为2种情况,1种直接退出游戏(如此类情况:阿里SDK,只有Exit,UC有时也是直接调Exit),1种调Logout
                    if (PlatformManager.Instance.CurPlatform != null)
                    {
                        PlatformManager.Instance.CurPlatform.QuitGame();
                    }
                }
                else
                {
                    TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.preLoading, "quitGame"), true,
                        OnExitCallBack,
                        Lang.GetValue(MoudleName.preLoading, "ok"),
                        Lang.GetValue(MoudleName.preLoading, "cancel"), Lang.GetValue(MoudleName.preLoading, "quitGameTitle"), string.Empty, true, false);
                }
            }
        }

        /// <summary>
        /// Shuts the managers down and finally closes the chat and the network connection.
        /// </summary>
        public void Destroy()
        {
            ResourceManager.Instance.Destroy();
            NotificationManager.Instance.Destroy();
            TimerManager.Instance.Destroy();
            AudioManager.Instance.Destroy();
            VoiceManager.Instance.Destroy();
            RenderTextureManager.Instance.Destroy();
            UIRenderTextureManager.Instance.Destroy();
            LayerManager.Instance.Destroy();
            Assets.Scripts.Core.World.SceneManager.Instance.Destroy();
            StateMachine.Instance.Destroy();
            ChatManager.Singleton.Reset();
            GameConnection.Singleton.Close(false);
        }

        /// <summary>
        /// Unity can call OnGUI several times per frame, so the layer and window managers tick once
        /// per GUI event rather than once per frame.
        /// </summary>
        public void OnGUI()
        {
            LayerManager.Instance.Update();
            WindowManager.Instance.Update();
            PlatformManager.Instance.OnGUI();
        }

        private void OnExitCallBack(bool ok)
        {
            if (ok)
            {
                // For vivo the platform QuitGame call comes before the application quits; a
                // cancelled dialog does nothing.
                if (PlatformConfig.SdkType == PlatformConfig.SDKs.vivo)
                {
                    if (PlatformManager.Instance.CurPlatform != null)
                    {
                        PlatformManager.Instance.CurPlatform.QuitGame();
                    }
                }
                UnityEngine.Application.Quit();
            }
        }

        public GameState GetState(GameStateType type)
        {
            return StateMachine.Instance.GetState(type);
        }

        public void AddFrameAction(Action action)
        {
            // A delegate that is already registered is not added again.
            if(!frameActionList.Contains(action))
            {
                frameActionList.Add(action);
            }
        }

        public void RemoveFrameAction(Action action)
        {
            // Removing a delegate that was never added does nothing.
            if (frameActionList.Contains(action))
            {
                frameActionList.Remove(action);
            }
        }

        /// <summary>
        /// Coroutines run on Main's GameObject, so they stop when that object is disabled or
        /// destroyed.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Main.StartCoroutine(routine);
        }

        /// <summary>
        /// The same enumerator instance given to StartCoroutine must be passed here for the
        /// coroutine to stop.
        /// </summary>
        public void StopCoroutine(IEnumerator routine)
        {
            Main.StopCoroutine(routine);
        }

    }
}
