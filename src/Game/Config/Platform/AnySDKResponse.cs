/*
 * Component whose Init checks for a handheld device and, either way, returns without further work.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Config.Platform
{
    public class AnySDKResponse : MonoBehaviour
    {
        public void Init()
        {
            if (SystemInfo.deviceType == DeviceType.Handheld)
            {
                return;
            }
        }
    }
}
