using Assets.Scripts.Core.Manager;
using Assets.Scripts.UI.Page;
using ProtoBuf;
using UnityEngine;
using Assets.Scripts.Core.Base;
using Facebook.Unity;

namespace Assets.Scripts.Game.Config.Device.RechargeIos
{
    public class RechargeUtils
    {
        /// <summary>
        /// Shared through SingletonProvider, so there is no instance field of its own.
        /// </summary>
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
