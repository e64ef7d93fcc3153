/*
 * The main 3D scene, bound at construction to the layer manager's main 3D camera.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Load;
using UnityEngine;
using Assets.Scripts.Game.Moudles.Battle.BattleAction;


namespace Assets.Scripts.Core.World.Scene
{
    public class Main3dScene : Base3dScene
    {
        public Main3dScene()
        {
            SceneCamera = LayerManager.Instance.Main3dCamera;
        }
    }
}
