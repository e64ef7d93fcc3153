/*
 * Wraps an existing bottom-left home object as a UIWindow and adds nothing beyond the base
 * initialisation.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.Moudles.Home
{
    public class FaceBottomLeft : UIWindow
    {
        public FaceBottomLeft(UnityEngine.GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
        }
    }
}
