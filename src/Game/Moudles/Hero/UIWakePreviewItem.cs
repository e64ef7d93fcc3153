/*
 * Shows the material cost of one hero awake step as a list row. The row's Data is an awake
 * template id, which OnData resolves through HeroAwakeManager into the awake template and its base
 * template. The four child slots EquipItem1 to EquipItem4 are wrapped in UIPreviewEquipItem
 * instances at init, and OnData fills them in order from CostItemIds. Each slot looks up its awake
 * item template and shows the star frame, the icon and the owned count, greys itself when none are
 * owned, and opens the item info window on click.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    /// <summary>
    /// 突破预览 
    /// </summary>
    class UIWakePreviewItem : ListItem
    {
        /// <summary>
        /// Shows the AwakeStar and AwakeLevel of the base template linked to the current awake
        /// template.
        /// </summary>
        UILabel itemTitleLabel;

        List<UIPreviewEquipItem> itemList;

        public UIWakePreviewItem()
            : base()
        {
            Load("Hero/UIWakePreviewItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            itemTitleLabel = this.FindChildComponent<UILabel>("Label_ItemTitle");
            itemList = new List<UIPreviewEquipItem>();
            // Exactly four slots are built, so cost entries past the fourth are never shown.
            for (int i = 0; i < 4; i++)
            {
                UIPreviewEquipItem preview = new UIPreviewEquipItem(this.FindChild("EquipItem" + (i + 1)));
                itemList.Add(preview);
            }
        }

        protected override void OnData()
        {
            base.OnData();
            // Data must be a boxed int holding an awake template id, or this cast throws.
            int heroWakeId = (int)Data;
            Template.awake.HeroAwakeTemplate awakeTemp = Manager.HeroAwakeManager.Singleton.GetHeroAwakeTemplate(heroWakeId);
            Template.awake.HeroAwakeBaseTemplate awakeBaseTemp = Manager.HeroAwakeManager.Singleton.GetHeroAwakeBaseTemplate(awakeTemp.AwakeBaseId);
            int index = 0;
            int length = awakeTemp.CostItemIds.Count;
            foreach (UIPreviewEquipItem item in itemList)
            {
                // Slot i is shown only if cost entry i exists and is non-zero; e.g. CostItemIds
                // [5, 0, 7] shows slot 1, hides slot 2, shows slot 3 and hides slot 4.
                if (index < length && awakeTemp.CostItemIds[index] != 0)
                {
                    item.IsActive = true;
                    item.SetData(awakeTemp.CostItemIds[index]);
                }
                else
                {
                    item.IsActive = false;
                }
                index++;
            }
            itemTitleLabel.text = Lang.GetValue(MoudleName.heroWindow, "heroWakeStarLevel", awakeBaseTemp.AwakeStar, awakeBaseTemp.AwakeLevel);

        }
    }

    class UIPreviewEquipItem : ListItem
    {
        private Widget.SimpleLabel haveCountLabel;
        private Widget.Image itemImage;
        private UISprite frameSprite;

        private Template.item.AwakeItemTemplate awakeItemTemplate;

        /// <summary>
        /// Wraps a child object that already exists instead of loading a prefab, so ViewRoot is
        /// assigned directly.
        /// </summary>
        public UIPreviewEquipItem(GameObject obj) : base()
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            itemImage = this.FindChildComponent<Widget.Image>("Image_Icon");
            frameSprite = this.FindChildComponent<UISprite>("Sprite_Bg1");
            haveCountLabel = this.FindChildComponent<Widget.SimpleLabel>("SimpleLabel_HaveCount");
            haveCountLabel.Title = Lang.GetValue(MoudleName.heroWindow, "wakeHaveCount");
            UIView.AddMouseClickEvent(ViewRoot, OnClockInfo);

        }

        public void SetData(int costId)
        {
            awakeItemTemplate = Manager.ItemManager.Singleton.GetAwakeItemTemplate(costId);
            frameSprite.spriteName = ColorType.GetFrameByStar(awakeItemTemplate.Star);
            itemImage.Source = ResourcePath.GetItemImage(awakeItemTemplate.IconId.ToString());
            int ownCount = Manager.ItemManager.Singleton.GetAwakeItemCountByTemplateId(costId);
            haveCountLabel.Content = ownCount.ToString();
            // The whole slot is greyed when the owned count is zero or below.
            StyleManager.Singleton.SetObjectGray(ViewRoot, ownCount <= 0);
        }

        private void OnClockInfo(object sender, System.EventArgs e)
        {
            // Opens the info for the template stored by the most recent SetData call.
            Moudles.Bag.WindowWakeItemInfo.ShowInfo(awakeItemTemplate, 1, 0, 0);
        }
    }
}
