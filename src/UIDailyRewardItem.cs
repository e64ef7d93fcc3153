/*
 * Shows one reward as a small tile, either wrapping an existing object or loading its own prefab
 * under a parent. The loading constructor resolves the reward through RewardData up front. Once
 * the prefab is in place it fills the icon or money sprite, name, star color and frame.
 * RefreshRange can later write a min-max amount into the range label, and a click opens the shop
 * manager's item info for the stored type and id.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;

public class UIDailyRewardItem : UIView
{
    private Image iconImage;
    private UIPlus nameLbl;
    private UILabel rangeLbl;
    private UISprite frameSprite;
    private readonly RewardConstent.RewardType rewardType;
    private readonly int rewardId;
    private readonly int iconFSize;
    private UISprite moneySprite;

    public UIDailyRewardItem(GameObject root)
    {
        base.ViewRoot = root;
    }

    /// <summary>
    /// The reward is resolved before the prefab loads; the load callback then moves the tile under
    /// parent, copies the values in and sizes the frame square to iconSize, 91 by default.
    /// </summary>
    public UIDailyRewardItem(RewardConstent.RewardType type, int id, Transform parent, int iconSize = 0x5b, int count = 0)
    {
        this.rewardType = type;
        this.rewardId = id;
        this.iconFSize = iconSize;
        RewardData rewardData = new RewardData(type, id, count);
        base.Load("Reward/UIDailyItemReward", delegate (GameObject o) {
            GameUtils.MoveToParent(parent, o.transform);
            if (this.iconImage)
            {
                this.iconImage.gameObject.SetActive(!string.IsNullOrEmpty(rewardData.Source));
                this.iconImage.Source = rewardData.Source;
            }
            if (this.moneySprite != null)
            {
                this.moneySprite.gameObject.SetActive(!string.IsNullOrEmpty(rewardData.Money));
                this.moneySprite.spriteName = rewardData.Money;
            }
            this.nameLbl.Text = rewardData.Name;
            // With a positive count the range label shows the amount, right-aligned at a fixed
            // spot and raised to depth 80; with zero it stays disabled as OnInitComponents left
            // it.
            if (count > 0)
            {
                this.rangeLbl.enabled = true;
                this.rangeLbl.pivot = UIWidget.Pivot.Right;
                this.rangeLbl.transform.localPosition = new Vector3(41f, -20f);
                this.rangeLbl.depth = 80;
                this.rangeLbl.text = rewardData.Count.ToString();
            }
            this.nameLbl.Color = ColorType.GetColorByStar(rewardData.Star);
            this.frameSprite.spriteName = ColorType.GetFrameByStar(rewardData.Star);
            this.frameSprite.width = iconSize;
            this.frameSprite.height = iconSize;
        });
    }

    public void RefreshRange(int min, int max)
    {
        this.rangeLbl.enabled = true;
        // Examples: 500 and 3000 give "500-3000"; 5000 and 25000 give "5000-2" followed by the
        // textWan text; 20000 and 35000 give "2", textWan, "-3", textWan, since integer division
        // drops the remainder.
        string wanText = Lang.GetValue(MoudleName.common, "textWan");
        // Every pair of min and max matches one of the branches below.
        if (max < 0x2710)
        {
            this.rangeLbl.text = min + "-" + max;
        }
        else if (min >= 0x2710)
        {
            this.rangeLbl.text = ((min / 0x2710) + wanText) + "-" + ((max / 0x2710) + wanText);
        }
        else if ((min < 0x2710) && (max >= 0x2710))
        {
            this.rangeLbl.text = min + "-" + ((max / 0x2710) + wanText);
        }
    }

    protected override void OnInitComponents()
    {
        base.OnInitComponents();
        this.nameLbl = base.FindChildComponent<UIPlus>("Name");
        this.rangeLbl = base.FindChildComponent<UILabel>("Range");
        this.iconImage = base.FindChildComponent<Image>("Icon");
        this.frameSprite = base.FindChildComponent<UISprite>("Frame");
        this.moneySprite = base.FindChildComponent<UISprite>("Money");
        AddMouseClickEvent(base.ViewRoot, new EventHandler<EventArgs>(this.OnItemClicked));
        this.rangeLbl.enabled = false;
    }

    private void OnItemClicked(object sender, EventArgs e)
    {
        ShopManager.Singleton.ShowItemInfo(this.rewardId, (int) this.rewardType);
    }
}
