/*
 * A window type that adds nothing to UIWindow beyond a parameterless constructor.
 */
using UnityEngine;

using Assets.Scripts.Core.World.UI;

namespace Assets.Scripts.Game.Moudles.Battle
{
    public class SceneLoading : UIWindow
    {
        public SceneLoading()
        {
        }
    }
}
