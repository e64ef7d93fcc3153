/*
 * Shows a window of six dice faces and sends a lucky-dice roll with the face the player clicks.
 * Each PointItem wraps a child object named "SelectPoint_" plus its number and reports that number
 * back through SelectPointCallBack. If TreasureHoleManager reports a store, the roll waits for the
 * player to confirm an alert. Otherwise it is sent at once. SelectedPoint carries the chosen face
 * from the click to the alert's answer.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Core.Manager;


namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class WindowLuckyDice : UIWindow
    {
        /// <summary>
        /// Number of faces built in OnInitComponents, so child objects SelectPoint_1 through
        /// SelectPoint_6 are looked up.
        /// </summary>
        private readonly int PointCount = 6;

        private UILabel titleLabel = null;

        private UILabel tipLabel;

        private SimpleButton closeBtn;

        private readonly List<PointItem> PointList = new List<PointItem>();

        /// <summary>
        /// Holds the clicked face so OnSkipShopCallBack, which only receives a bool, can still send
        /// it; stays 0 until a face is clicked.
        /// </summary>
        private int SelectedPoint = 0;



        public WindowLuckyDice()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.titleLabel = this.FindChildComponent<UILabel>("Label_Title");
            this.titleLabel.text = Lang.GetValue(MoudleName.treasureHole, "luckyDice");

            this.tipLabel = this.FindChildComponent<UILabel>("Label_Tip"); ;
            this.tipLabel.text = Lang.GetValue(MoudleName.treasureHole, "selectDiceTip");

            this.closeBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Close");
            this.closeBtn.Label = Lang.GetValue(MoudleName.common, "btnClose");


            // The loop starts at 1 so i serves as both the child name suffix and the face value,
            // e.g. i = 3 finds "SelectPoint_3" and shows sprite "dice_3".
            for (int i = 1; i <= this.PointCount; i++)
            {
                var point = new PointItem(this.FindChild("SelectPoint_" + i), this.SelectPointCallBack);
                // Setting PointNum also changes the item's sprite, not just the stored number.
                point.PointNum = i;
                this.PointList.Add(point);
            }

            AddChildMouseClickEvent("IconButton_Close", OnClose);

            UIView.AddMouseClickEvent(this.closeBtn.gameObject, OnClose);
        }


        protected override void OnShow()
        {
            base.OnShow();
        }

        protected override void OnDestroy()
        {

            base.OnDestroy();
        }


        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        void SelectPointCallBack(int point)
        {

            this.SelectedPoint = point;

            // With a store present the roll is deferred until the alert is answered; both paths
            // end by sending the roll, notifying GC_RICHMAN_BTNS_GRAY and hiding the window.
            if (TreasureHoleManager.Singleton.HasStore)
            {
                string skipTip = Lang.GetValue(MoudleName.treasureHole, "shopSkipTip");

                TipManager.Instance.Alert(-1, skipTip, true
                    , this.OnSkipShopCallBack, Lang.GetValue(MoudleName.common, "confirm")
                    , Lang.GetValue(MoudleName.common, "cancel"), Lang.GetValue(MoudleName.treasureHole, "shopSkipTitle"), string.Empty, false, false);
            }
            else
            {
                Message.Message.RichmanCGMessage.CG_RICH_ROLL_LUKY_DICE(point);
                NotificationManager.Instance.Notify("GC_RICHMAN_BTNS_GRAY");
                this.Hide();
            }
        }

        void OnSkipShopCallBack(bool ok)
        {
            // Cancelling sends nothing and leaves the window open, so another face can be picked.
            if (ok)
            {
                Message.Message.RichmanCGMessage.CG_RICH_ROLL_LUKY_DICE(this.SelectedPoint);
                NotificationManager.Instance.Notify("GC_RICHMAN_BTNS_GRAY");
                this.Hide();
            }

        }

    }


    public class PointItem : UIView
    {
        private UISprite pointSprite;

        private int _pointNum;

        private Action<int> OnSelectCallBack;

        /// <summary>
        /// The click is later registered on the child named like this root, so the root object
        /// itself is the clickable face.
        /// </summary>
        public PointItem(GameObject root, Action<int> callBackAction)
        {
            this.ViewRoot = root;
            this.OnSelectCallBack = callBackAction;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.pointSprite = this.FindChildComponent<UISprite>("bg_sprite");

            AddChildMouseClickEvent(this.ViewRoot.name, OnSelectItem);
        }

        public int PointNum
        {
            get
            {
                return this._pointNum;
            }
            set
            {
                this._pointNum = value;
                // The sprite name is built from the number, e.g. 5 gives "dice_5".
                this.pointSprite.spriteName = "dice_" + this._pointNum;
            }
        }

        private void OnSelectItem(object sender, EventArgs e)
        {
            // Hands this item's number to the window's handler.
            this.OnSelectCallBack(this.PointNum);
        }
    }
}
