/*
 * Drives a legend description panel that slides open and closed with a TweenPosition when the
 * HeroLegend child is clicked. SetData fills the text and resets the panel to closed. When the
 * window shown before was the enter-and-finish mission window, SetData instead opens the panel and
 * starts a timer whose completion closes it again, unless the player has clicked in the meantime.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using System;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Mission
{
    public class UILegendItem : Core.World.UI.UIWindow
    {
        #region º¯Êý¶¨Òå

        public UILegendItem(GameObject root)
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            AddChildMouseClickEvent("HeroLegend", OnClickOpen);
            this.legendDesc = this.FindChildComponent<UILabel>("LegendDesLbl");
            this.tweenPosition = this.FindChildComponent<TweenPosition>("LegendDesc");
        }

        public void SetData(string desc)
        {
            // Detaching the old handler stops repeated SetData calls from stacking ClickComplete
            // on the clock.
            if (this.clock != null)
            {
                this.clock.OnComplete -=   ClickComplete;
            }
            this.legendDesc.text = desc;
            // Reset the tween to its start position and the open flag so every SetData begins from
            // the closed state.
            this.tweenPosition.tweenFactor = 0f;
            this.tweenPosition.transform.localPosition = this.tweenPosition.from;
            this.isOpen = false;
            bool fromMissionWindow = WindowManager.PreviousView == Constant.WindowType.WINDOW_ENTERANDFINISHMISSON;

            if(fromMissionWindow)
            {
                this.tweenPosition.enabled = true;
                this.isFristShow = true;
                this.isOpen = true;
                this.tweenPosition.PlayForward();
                this.clock =   TimerManager.Instance.Add(this.clockId, 5.0, -1.0, 1, 1000);
                this.clock.OnComplete +=   ClickComplete;
            }
            else
            {
                this.tweenPosition.enabled = false;
            }
        }

    	private void ClickComplete()
        {
            // Any click clears isFristShow, so the timer only closes a panel it opened itself and
            // the player has not toggled. The ViewRoot check skips a destroyed view.
            if (ViewRoot && isFristShow && isOpen)
            {
                this.tweenPosition.Play(false);
                this.isOpen = false;
                this.isFristShow = false;
            }
        }

        private void OnClickOpen(object sender, EventArgs e)
        {
            this.isFristShow = false;
            // Each click flips the state and plays the tween forward to open or backward to close.
            this.isOpen = !this.isOpen;
            this.tweenPosition.Play(this.isOpen);
        }
        #endregion

        #region ×Ö¶Î
        UILabel legendDesc;

        bool isOpen;

        TweenPosition tweenPosition;

        bool isFristShow = true;

        string clockId = "Legend_Clock";

        TimerClock clock;
        #endregion
    }

}
