using System;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.World.UI;
using UnityEngine;
using Assets.Scripts.Game.Moudles.Battle.BattleAction;

namespace Assets.Scripts.Core.World.Scene
{
    public class UI3dScene : Base3dScene
    {
        public UI3dScene()
        {
            SceneCamera = LayerManager.Instance.UI3dCamera;
        }
        /// <summary>
        /// Turning off the UI camera, showing the main face UI again and resetting the main scene light
        /// reverse what LoadScene and the scene itself changed.
        /// </summary>
        public override void Clear()
        {
            base.Clear();

            if (SceneCamera != null)
            {
                SceneCamera.gameObject.SetActive(false);
            }
            FaceUIManager.Instance.Show(Assets.Scripts.Game.Constant.FaceUIType.MAIN_FACE);
            SceneManager.Instance.CurMain3DScene.ResetLight();

            GameUtils.ClearResource();
        }

        public override void LoadScene(string _name, Action<GameObject> callBack, bool isAsync = false)
        {
            base.LoadScene(_name, callBack, isAsync);
            // The main face UI stays hidden while this scene is loaded; Clear shows it again.
            FaceUIManager.Instance.Hide(Assets.Scripts.Game.Constant.FaceUIType.MAIN_FACE);
        }
    }
}
