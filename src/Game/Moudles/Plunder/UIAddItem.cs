/*
 * Shows one treasure slot that is either empty or filled. SetData with null shows the star-8 frame
 * and the add sprite with no icon. A CommonItemData shows its treasure's icon inside a frame
 * chosen by that treasure's star.
 */
using Assets.Scripts;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Plunder
{
    class UIAddItem : UIView
    {
        // 宝物框图
        private UISprite frameSprite;
        // 宝物Icon
        private Image iconImage;
        // 添加
        private UISprite addSprite;
        // 宝物数据
        public CommonItemData commonItemData;

		public UIAddItem(GameObject obj)
		{
			ViewRoot = obj;
		}

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            frameSprite = FindChildComponent<UISprite>("Frame");
            iconImage = FindChildComponent<Image>("Icon");
            addSprite = FindChildComponent<UISprite>("Add");
        }

        public void SetData(CommonItemData commonItemData)
        {
            this.commonItemData = commonItemData;

            // The data is stored even when null, so a null commonItemData in this public field
            // marks an empty slot.
            if (commonItemData == null)
            {
                frameSprite.spriteName = ColorType.GetFrameByStar(8);

                iconImage.gameObject.SetActive(false);
                addSprite.gameObject.SetActive(true);
            }
            else
            {
                // templateId is resolved as a treasure template; its Star picks the frame and its
                // IconId the image path.
                TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(commonItemData.templateId);

                frameSprite.spriteName = ColorType.GetFrameByStar(template.Star);
                iconImage.Source = ResourcePath.GetItemImage(template.IconId.ToString());

                iconImage.gameObject.SetActive(true);
                addSprite.gameObject.SetActive(false);
            }
        }
    }
}
