/*
 * Wraps an existing currency widget. The constructor takes the ready GameObject and calls Init at
 * once, which finds its Label and, if present, an Extend child whose click invokes the supplied
 * callback.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Utils;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Home
{
    //人物货币展示
    public class UIHomeCurrencyItem : UIView
    {
        private readonly Action onCallback;
        private UILabel valueLbl;

        public UIHomeCurrencyItem(GameObject viewRoot, Action callBack)
        {
            onCallback = callBack;
            ViewRoot = viewRoot;
            Init();
        }

        public UILabel Label { get { return valueLbl; } }

        public void SetValue(int value)
        {
            valueLbl.text = value.formatRound();
        }

        public void SetValue(int valueL,int valueR)
        {
            // Shows the pair as written, e.g. 30 and 120 become "30/120", without passing through
            // formatRound.
            valueLbl.text = valueL + "/" + valueR;
        }

        protected void Init()
        {
            valueLbl = ComponentTool.FindChildComponent<UILabel>("Label", ViewRoot);

            var extend = ComponentTool.FindChild("Extend", ViewRoot);
            // Only layouts with an Extend child get a click handler; otherwise the callback is
            // never reached.
            if (extend)
            {
                AddMouseClickEvent(extend, OnExtend);
            }
        }

        private void OnExtend(object sender, EventArgs e)
        {
            if (onCallback != null)
            {
                onCallback();
            }
        }
    }
}
