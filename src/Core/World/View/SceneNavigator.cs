/*
 * Navigator for scenes that sends SCENE_ENTER_START after every assignment to CurrentView, using
 * the base navigator for everything else.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.View;
using Assets.Scripts.Game.Constant;
using UnityEngine;

namespace Assets.Scripts.Core.World.View
{
    public class SceneNavigator:ViewNavigator
    {
        public SceneNavigator() : base()
        {

        }
        public override int CurrentView
        {
            get
            {
                return base.CurrentView;
            }
            set
            {
                base.CurrentView = value;
                // Sent as soon as the base setter returns, which can be before a view that is
                // still loading has been shown.
                NotificationManager.Instance.Notify(ViewNotifiType.SCENE_ENTER_START, null);
            }
        }
    }
}
