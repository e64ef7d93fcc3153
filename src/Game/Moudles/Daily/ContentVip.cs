/*
 * Luxury sign-in tab. It shows the drop rewards for a luxury sign, centring the drop row by
 * shifting it. It also shows a charge button while the luxury charge is missing, and a sign button
 * whose state depends on whether the sign is already done. The owning window calls Show with the
 * drop list and signed flag it holds. The buttons open the recharge window or send a type-2 sign
 * request.
 */
namespace Assets.Scripts.Game.Moudles.Daily
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    internal class ContentVip : UIWindow
    {
        private const int MaxVisibleDropCount = 5;
        private const float RewardItemInterval = 117f;
        private SimpleButton chargeBtn;
        private SimpleButton okBtn;
        private DropInfosDisplay dropInfosDisplay;
        private Vector3 dropsPosCached;

        public ContentVip(GameObject obj)
        {
            base.ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            dropInfosDisplay = new DropInfosDisplay(FindChild("Rewards", null), true, true, RewardStyle.Normal, 95, true, true);
            // Starting position of the drop row. Every Show restores it before adding any centring
            // offset, so offsets never build up across calls.
            dropsPosCached = dropInfosDisplay.ViewRoot.transform.localPosition;
            chargeBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Charge", null);
            okBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Ok", null);
            chargeBtn.Label = Lang.GetValue(MoudleName.sign, "btnCharge", new object[0]);
            okBtn.Label = Lang.GetValue(MoudleName.sign, "btnSign", new object[0]);
            AddMouseClickEvent(chargeBtn.gameObject, OnClickCharge);
            AddMouseClickEvent(okBtn.gameObject, OnClickSign);
            this.SetLoading(true, 5, true, false);
        }

        internal void Show(List<Message.Data.DropInfoData> dropList, bool luxuryHasSign)
        {
            this.SetLoading(false, 5, true, false);
            dropInfosDisplay.ViewRoot.transform.localPosition = dropsPosCached;
            int dropCount = 0;
            if (dropList != null)
            {
                dropCount = dropList.Count;
                // With fewer than five drops the row shifts right by half the width of the empty
                // slots, e.g. 3 drops move it 117 * 2 * 0.5 = 117 units. A null list leaves the
                // row at its cached position and its data unchanged.
                if (dropCount < 5)
                {
                    dropInfosDisplay.ViewRoot.transform.localPosition += (Vector3.right * 117f) * (5 - dropCount) * 0.5f;
                }
                dropInfosDisplay.Data = dropList.ToList<Message.Data.DropInfoData>();
            }
            bool luxuryChargeState = SignManager.Singleton.GetLuxuryChargeState(2);
            chargeBtn.IsActive = !luxuryChargeState;
            // When already signed, the button stays visible but disabled with the signed label.
            // Otherwise it shows only once the luxury charge is done.
            if(luxuryHasSign)
            {
                okBtn.IsActive = luxuryHasSign;
                okBtn.isEnabled = false;
                okBtn.Label = Lang.GetValue(MoudleName.sign, "hasSign", new object[0]);
            }
            else
            {
                okBtn.IsActive = luxuryChargeState && !luxuryHasSign;
                okBtn.Label = Lang.GetValue(MoudleName.sign, "btnSign", new object[0]);
                okBtn.isEnabled = true;
            }
        }

        private void OnClickCharge(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_RECHARGE, 1);
        }

        private void OnClickSign(object sender, EventArgs e)
        {
            SignCGMessage.CG_SIGN((byte)2);
        }
    }
}
