using Assets.Scripts.Core.World;
using UnityEngine;

namespace Assets.Scripts.Game.Config.Platform
{
    /// <summary>
    /// Ends a payment that the SDK reports as failed: the waiting indicator shown for the payment
    /// is taken down and the code is logged.
    /// </summary>
    public class PayController
    {
        public static void PayFailure(MsgCode code)
        {
            SceneManager.Instance.HideWaiting();
            Debug.Log("pay failure: " + code);
        }
    }
}
