/*
 * Unity entry point that hands the whole game to GameWorld. Awake forces landscape orientation,
 * Start calls GameWorld.Init, and Update, OnGUI and OnDestroy forward to GameWorld inside a
 * try/catch that logs the message and stack trace instead of letting the exception escape. For
 * Huawei builds, pausing hides the platform popup window and resuming shows it again.
 */
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Moudles;
using UnityEngine;
using System;
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Core.Audio;
namespace Assets.Scripts.Game
{
    public class Main : MonoBehaviour
    {

        public bool IsPreview = true;

        void Awake()
        {
            //适配ipad 横屏
            Screen.orientation = ScreenOrientation.Landscape;
        }

        void Start()
        {
            // Init runs in Start, after every Awake call in the scene has finished.
            GameWorld.Instance.Init(this);
        }

        void Update()
        {
 
            // An exception skips the managers after the failing one for this frame only; the next
            // frame calls Update again from the start.
            try
            {
                GameWorld.Instance.Update();

            }
            catch (Exception e)
            {
                Debug.LogError("app Update exception: " + e.Message + " " + e.StackTrace);
            }
        }

        void OnGUI()
        {
            try
            {
                GameWorld.Instance.OnGUI();
            }
            catch (Exception e)
            {

                Debug.LogError("app OnGUI exception: " + e.Message + " " + e.StackTrace);
            }
        }

        void OnDestroy()
        {

            try
            {
                GameWorld.Instance.Destroy();
            }
            catch (Exception e)
            {

                Debug.LogError("app Destroy exception: " + e.Message + " " + e.StackTrace);
            }
        }

        void OnApplicationQuit()
        {
        }


        void OnApplicationPause(bool pause)
        {
            // Only Huawei reacts to pause and resume; other SDKs ignore it.
            if (PlatformConfig.SdkType == PlatformConfig.SDKs.huawei)
            {
                if (pause)
                {
                    if (PlatformManager.Instance.CurPlatform != null)
                    {
                        PlatformManager.Instance.CurPlatform.HidePoupWindow();
                    }
                }
                else
                {
                    if (PlatformManager.Instance.CurPlatform != null)
                    {
                        PlatformManager.Instance.CurPlatform.ShowPoupWindow();
                    }
                }
            }
        }
    }
}
