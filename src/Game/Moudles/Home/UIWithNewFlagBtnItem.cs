/*
 * Wraps an existing button root so that a click anywhere on it raises ItemClicked, and controls a
 * NewFlag child that starts hidden.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Home
{
    public class UIWithNewFlagBtnItem : UIView
    {
        public Action ItemClicked;

        private Transform newFlag;

        public UIWithNewFlagBtnItem(GameObject root)
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            AddMouseClickEvent(ViewRoot, OnItemClicked);
            newFlag = FindChildComponent<Transform>("NewFlag");
            // Starts hidden; owners call ShowNewFlag(true) to show it.
            ShowNewFlag(false);
        }

        private void OnItemClicked(object sender, EventArgs e)
        {
            if (ItemClicked!=null)
            {
                ItemClicked();
            }
        }

        /// <summary>
        /// Needs OnInitComponents to have found NewFlag first; until then newFlag is null.
        /// </summary>
        public void ShowNewFlag(bool show)
        {
            newFlag.gameObject.SetActive(show);
        }
    }
}
