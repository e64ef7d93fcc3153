/*
 * Name of the notification that SceneNavigator sends when CurrentView is set.
 */
using Assets.Scripts.Core.Base;
using UnityEngine;

namespace Assets.Scripts.Core.World.View
{
    public class ViewNotifiType
    {
        public const string SCENE_ENTER_START = "SCENE_ENTER_START";
    }
}
