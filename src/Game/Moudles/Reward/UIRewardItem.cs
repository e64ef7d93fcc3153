/*
 * Shows one reward as a tile. The tile is loaded from a prefab chosen by style and placed under a
 * given parent. The constructor stores the display flags and starts the load; OnInitComponents
 * finds the child widgets, hides parts per those flags and wires click and drag handling. SetData
 * builds a RewardData and copies its icon, money sprite, name, star color, frame and fragment
 * marker into the widgets. It also records the type and id that a click passes to the shop
 * manager's item info.
 */
namespace Assets.Scripts.Game.Moudles.Reward
{
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using UnityEngine;

    public class UIRewardItem : UIView
    {
        private UIWidget widget;
        private UISprite bgSprite;
        private UIPlus nameLbl;
        private UILabel countLbl;
        private Image iconImage;
        private UISprite moneySprite;
        private UISprite fragSprite;
        private readonly bool showName;
        private readonly bool showCount;
        private readonly bool showIcon;
        private readonly bool isIconClickEnabled;
        private readonly bool hasDrag;
        private readonly RewardStyle rewardStyle;
        private RewardConstent.RewardType rewardType;
        private readonly int rewardCount;
        private int rewardId;

        /// <summary>
        /// The prefab is "Reward/UIRewardItem" for Normal style and "Reward/UIHRewardItem" for any
        /// other style; once loaded it is set to the parent's layer and then moved under the
        /// parent.
        /// </summary>
        public UIRewardItem(Transform parent, bool showName = true, bool showCount = true, RewardStyle style = RewardStyle.Normal, bool showIcon = true, bool isIconClickEnabled = true, bool hasDrag = false)
        {
            this.showName = showName;
            this.showCount = showCount;
            this.rewardStyle = style;
            this.showIcon = showIcon;
            this.isIconClickEnabled = isIconClickEnabled;
            this.hasDrag = hasDrag;
            string path = "Reward/";
            path = path + ((style == RewardStyle.Normal) ? "UIRewardItem" : "UIHRewardItem");
            base.Load(path, delegate (GameObject o) {
                NGUITools.SetLayer(o, parent.gameObject.layer);
                GameUtils.MoveToParent(parent, o.transform);
            });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.widget = base.ViewRoot.GetComponent<UIWidget>();
            this.nameLbl = base.FindChildComponent<UIPlus>("Name");
            this.countLbl = base.FindChildComponent<UILabel>("Count");
            this.iconImage = base.FindChildComponent<Image>("Icon");
            this.bgSprite = base.FindChildComponent<UISprite>("Frame");
            this.moneySprite = base.FindChildComponent<UISprite>("Money");
            this.fragSprite = base.FindChildComponent<UISprite>("Frag");
            // Only Normal tiles open item info on click, unless the caller turned clicks off.
            if (this.rewardStyle == RewardStyle.Normal && this.isIconClickEnabled)
            {
                AddMouseClickEvent(base.ViewRoot, new EventHandler<EventArgs>(this.OnItemClicked));
            }
            // A tile inside a scroll view passes drags on to it.
            if (this.hasDrag)
            {
                base.ViewRoot.AddComponent<UIDragScrollView>();
            }
            // Widgets missing from the prefab are skipped; those present are shown or hidden from
            // the constructor flags, and the fragment marker starts hidden until SetData sets it.
            if (this.nameLbl)
            {
                this.nameLbl.gameObject.SetActive(this.showName);
            }
            if (this.countLbl)
            {
                this.countLbl.gameObject.SetActive(this.showCount);
            }
            if (this.iconImage)
            {
                this.iconImage.gameObject.SetActive(this.showIcon);
            }
            if (this.fragSprite)
            {
                this.fragSprite.gameObject.SetActive(false);
            }
        }

        private void OnItemClicked(object sender, EventArgs e)
        {
            ShopManager.Singleton.ShowItemInfo(this.rewardId, (int) this.rewardType);
        }

        public void SetData(RewardConstent.RewardType type, int id, int count = 0)
        {
            this.rewardType = type;
            this.rewardId = id;
            // Every display value comes from RewardData, built anew on each call. The count label
            // is written even when showCount hid it. Example: a Currency reward has an empty
            // Source and a money sprite name, so the icon is hidden and the money sprite shown.
            RewardData data = new RewardData(type, id, count);
            this.countLbl.text = count.ToString();
            if (this.iconImage)
            {
                this.iconImage.gameObject.SetActive(this.showIcon && !string.IsNullOrEmpty(data.Source));
                this.iconImage.Source = data.Source;
            }
            if (this.moneySprite != null)
            {
                this.moneySprite.gameObject.SetActive(!string.IsNullOrEmpty(data.Money));
                this.moneySprite.spriteName = data.Money;
            }
            // Normal-style names are colored by star; other styles only get the text and keep the
            // label's own color.
            if (this.nameLbl && (this.rewardStyle == RewardStyle.Normal))
            {
                this.nameLbl.Text = data.Name;
                this.nameLbl.Color = ColorType.GetColorByStar(data.Star);
            }
            else
            {
                this.nameLbl.Text = data.Name;
            }
            if (this.bgSprite != null)
            {
                // The frame sprite is chosen from the same star value as the name color.
                this.bgSprite.spriteName = ColorType.GetFrameByStar(data.Star);
            }
            if (this.fragSprite != null)
            {
                this.fragSprite.gameObject.SetActive(data.IsFrag);
            }
        }

        public void ChangeName(string newName)
        {
            this.nameLbl.Text = newName;
        }

        public void SetNameLabel(UILabel.Overflow overflow, int width)
        {
            // The name widget is a UIPlus; overflow and width are set on the UILabel on the same
            // object.
            UILabel component = this.nameLbl.GetComponent<UILabel>();
            component.overflowMethod = overflow;
            component.width = width;
        }

        /// <summary>
        /// Makes the frame and the root widget a square of the given side; DropInfosDisplay calls
        /// this only for Normal style, passing its iconSize.
        /// </summary>
        public void SetSize(int size = 100)
        {
            if (this.bgSprite != null)
            {
                this.bgSprite.width = size;
                this.bgSprite.height = size;
            }
            if (this.widget != null)
            {
                this.widget.width = size;
                this.widget.height = size;
            }
        }

        public bool IsEnable
        {
            set
            {
                // The click handler is registered on the root, so disabling the root's Collider
                // stops the tile from receiving clicks; there is no getter.
                base.ViewRoot.GetComponent<Collider>().enabled = value;
            }
        }
    }
}
