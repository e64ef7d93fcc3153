/*
 * Displays one fragment of a treasure recipe. SetData looks up the fragment template and the owned
 * count from PlunderManager and shows the icon and count. When none are owned it greys the icon
 * and hides the count background. Clicking the slot opens the plunder list window with the
 * fragment's id when none are owned, or the fragment detail window with its template otherwise.
 */
using Assets.Scripts.Core.World;
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.UI;
using static CSS;

namespace Assets.Scripts.Game.Moudles.Plunder
{
    class UIComposeItem : UIView
    {
        // 宝物碎片ICON
        private Image itemImage;
        // 数量背景
        private UISprite countBgSprite;
        // 拥有的个数
        private UILabel countLabel;

        // 宝物碎片模板
        private TreasureDebrisTemplate treasureDebrisTemplate;
        // 是否没有碎片
        private bool isNone;

        public UIComposeItem(GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            itemImage = FindChildComponent<Image>("Image_Item");
            countLabel = FindChildComponent<UILabel>("Label_Count");
            countBgSprite = FindChildComponent<UISprite>("Sprite_CountBg");

            // The whole root is clickable, and the handler reads the template and isNone stored by
            // the latest SetData.
            AddMouseClickEvent(ViewRoot, OnShowItemDetail);
        }

        public void SetData(int templateId)
        {
            treasureDebrisTemplate = ItemManager.Singleton.GetTreasureDebrisTemplate(templateId);
            int count = PlunderManager.Singleton.GetChipCount(templateId);

            itemImage.Source = ResourcePath.GetItemImage(treasureDebrisTemplate.IconId.ToString());
            countLabel.text = count.ToString();
            // A count of exactly zero is what switches both the grey style and the click target.
            isNone = count == 0;
            countBgSprite.gameObject.SetActive(!isNone);

            StyleManager.Singleton.SetObjectGray(itemImage.gameObject, isNone);
        }

        /// <summary>
        /// 显示宝物碎片详情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnShowItemDetail(object sender, EventArgs e)
        {
            if (isNone)
            {
                // 宝物碎片来源
                WindowManager.ToggleView(Constant.WindowType.WINDOW_PLUNDER_LIST, treasureDebrisTemplate.Id);
            }
            else
            {
                // 宝物碎片详情
                WindowManager.ToggleView(Constant.WindowType.WINDOW_FRAG_DETAIL, treasureDebrisTemplate);
            }
        }

        /// <summary>
        /// Registers this slot under btn_composeitem plus its index, for example btn_composeitem2
        /// for the third slot, with the same click handler as a normal click.
        /// </summary>
        internal void SetIndex(int i)
        {
            Message.ModelLocator.UIModelLocator.Singleton.AddUI("btn_composeitem" + i, new Message.ModelLocator.UIPointObject(this.ViewRoot, OnShowItemDetail, 0.2f, false));
        }
    }
}
