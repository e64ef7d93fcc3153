/*
 * Shows one upgrade cost as an icon, a frame based on star count, and an owned/required count, and
 * opens an acquisition window when clicked. SetData chooses the icon and star count by reward
 * type, records the type and id, and colors the count by whether enough is owned. The click
 * handler then routes by the recorded type, using the item id for items and the hero template id
 * for heroes.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    /// <summary>
    /// 英雄升级消耗Item
    /// </summary>
    public class UIHeroUpCostItem : UIView
    {
        private UISprite bgSprite;
        private UIPlus stateLabel;
        private Image itemImage;
        /// <summary>
        /// Recorded by SetData so that the click handler routes by the same reward type used to
        /// draw the item.
        /// </summary>
        private RewardConstent.RewardType currentType;
        private HeroTemplate heroTemplate;
        private int costItemId;

        public UIHeroUpCostItem(GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            bgSprite = FindChildComponent<UISprite>("Sprite_Bg1");
            stateLabel = FindChildComponent<UIPlus>("LabelState");
            itemImage = FindChildComponent<Image>("Image_Icon");
            AddMouseClickEvent(ViewRoot, OnClickItemHandler);
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="temp">消耗模板</param>
        /// <param name="haveCount">拥有数量</param>
        /// <param name="wayType">类型</param>
        public void SetData(CostTemp temp, int haveCount, RewardConstent.RewardType wayType = RewardConstent.RewardType.Item)
        {
            costItemId = temp.CostItemId;
            int costCount = temp.CostCount;
            this.currentType = wayType;
            // Stays at 1 star for any reward type the switch does not handle, and is also used for
            // a hero id that has no template.
            int starNum = 1;
            switch (wayType)
            {
                case RewardConstent.RewardType.Item:
                    itemImage.Source = ResourcePath.GetItemImage(ItemManager.Singleton.GetItemIconByTempId(costItemId));
                    starNum = ItemManager.Singleton.GetItemStarByTempId(costItemId);
                    break;
                case RewardConstent.RewardType.Hero:
                    heroTemplate = HeroManager.Singleton.GetHeroTemplate(costItemId);
                    // A missing hero template falls back to the item image for the key "0".
                    // Otherwise the hero's head icon is used.
                    itemImage.Source = heroTemplate == null ? ResourcePath.GetItemImage("0") : ResourcePath.GetCharHead(heroTemplate.Icon.ToString());
                    starNum = heroTemplate == null ? 1 : heroTemplate.Star;
                    break;
                case RewardConstent.RewardType.ItemFragment:
                    itemImage.Source = ResourcePath.GetItemImage(ItemManager.Singleton.GetItemIconByTempId(costItemId));
                    starNum = ItemManager.Singleton.GetItemStarByTempId(costItemId);
                    break;
            }
            // For example, owning 3 of 5 shows "3/5" in the red style, while owning 5 or more
            // shows it in white.
            stateLabel.Text = haveCount + "/" + costCount;
            stateLabel.Color = haveCount >= costCount ? CSS.Styles.STYLE_WHITE_Label : CSS.Styles.STYLE_RED_TEXT_Label;
            bgSprite.spriteName = ColorType.GetFrameByStar(starNum);
        }

        private void OnClickItemHandler(object sender, System.EventArgs e)
        {
            switch (this.currentType)
            {
                case RewardConstent.RewardType.Item:
                    WindowFromWay.ShowFromWay(RewardConstent.RewardType.Item, this.costItemId);
                    break;
                case RewardConstent.RewardType.Hero:
                    // Uses the template loaded in SetData, so this case needs SetData to have
                    // found a hero template for costItemId.
                    WindowFromWay.ShowFromWay(RewardConstent.RewardType.Hero, this.heroTemplate.Id);
                    break;
            }
        }
    }
}
