/*
 * Exposes the RechargeUtils held by SingletonProvider; Instance creates nothing itself and leaves
 * the object's lifetime to that provider.
 */
using Assets.Scripts.Core.Manager;
using UnityEngine;
using Assets.Scripts.Core.Base;

namespace Assets.Scripts.Game.Config.Device.RechargeIos
{
    public class RechargeUtils
    {
        public static RechargeUtils Instance
        {
            get
            {
                return SingletonProvider<RechargeUtils>.Instance;
            }
        }


        public void Request()
        {
            return;
        }

        void RefreshState(MessageObject eb)
        {
            return;
        }
    }
}
