using System;
using Assets.Scripts.Core.Load;
using Assets.Scripts.Game;
using Assets.Scripts.Game.UI.Event;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Core.World.UI
{
    public class UIClickScreen : MonoBehaviour
    {
        private Action callBack = null;
        public void SetClickCallBack(Action callBack)
        {
            this.callBack = callBack;
        }

        /// <summary>
        /// GetMouseButtonDown is true only on the frame the button is pressed, so the callback fires
        /// once per click.
        /// </summary>
        private void Update()
        {
            if (Input.GetMouseButtonDown(0) == true)
            {
                if (this.callBack != null)
                {
                    this.callBack();
                }
            }
        }
        
        public void Close()
        {
            // Clearing the callback is enough to stop it. The component stays on its object.
            callBack = null;
        }
    }
}
