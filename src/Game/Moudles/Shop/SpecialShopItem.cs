/*
 * Shows one goods slot in the special shop. SetData looks up the goods template through
 * ShopManager and fills the reward icon, the name (colored by star), the price and the currency
 * icon, and it grays out the buy button once the goods has been bought. The owning window builds
 * each slot from a prefab child and calls SetData whenever its goods list or a buy result changes.
 * Clicking buy sends a request for one unit under ShopManager's current shop type; currency types
 * 1 and 2 go through a confirm dialog first.
 */
using System;
using UnityEngine;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Reward;


namespace Assets.Scripts.Game.Moudles.Shop
{
    public class SpecialShopItem : UIView
    {
        public UIPlus m_LabelName;
        private UIRewardItem rewardItem;
        private SimpleLabel moneyLabel;
        public SimpleButton buyBtn;
        /// <summary>
        /// Last value passed to SetData, possibly null. OnClickBuy reads the goods id and price
        /// from it.
        /// </summary>
        private GoodsItemData goodsItemData;
        /// <summary>
        /// Set to null when the template lookup fails, but left unchanged when SetData receives
        /// null.
        /// </summary>
        private GoodsTemplate goodTempalte;
        /// <summary>
        /// Built from the template and the item count. It supplies the name, star and count shown
        /// here, and the same values appear in the buy confirm text.
        /// </summary>
        private RewardData rewardData;

        public SpecialShopItem(GameObject rootObject)
        {
            this.ViewRoot = rootObject;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.ClearLabelContent();

            this.m_LabelName = this.FindChildComponent<UIPlus>("Label_Name");
            // The reward icon is built on the ItemIcon child's transform and sized to 115 before
            // any data arrives.
            this.rewardItem = new UIRewardItem(FindChild("ItemIcon").transform, false, true, RewardStyle.Normal);
            this.rewardItem.SetSize(115);
            this.moneyLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Price");
            // Clearing the title leaves only the currency icon and the amount in the price label.
            this.moneyLabel.Title = string.Empty;
            this.buyBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Buy");
            this.buyBtn.Label = Lang.GetValue(MoudleName.shop, "btnBuy");
            // Registered once, so each click acts on whatever SetData stored last.
            AddMouseClickEvent(this.buyBtn.gameObject, OnClickBuy);
        }


        /// <summary>
        /// 设置集市商品数据
        /// </summary>
        /// <param name="goodsItemData"></param>
        public void SetData(GoodsItemData goodsItemData)
        {
            // The data is stored before the null checks; a null or unknown goods clears the
            // labels and disables the button but leaves the slot's old reward icon in place.
            this.goodsItemData = goodsItemData;
            if (goodsItemData == null)
            {
                ClearSlot();
                return;
            }

            goodTempalte = ShopManager.Singleton.GetItemTemplateById(goodsItemData.goodsId);
            if (goodTempalte == null)
            {
                ClearSlot();
                return;
            }

            // The template's ItemType is cast directly to RewardType, so the two must share
            // numbering. The same type, ItemId and count feed both rewardData and the icon.
            RewardConstent.RewardType rewardType = (RewardConstent.RewardType)goodTempalte.ItemType;
            rewardData = new RewardData(rewardType, goodTempalte.ItemId, goodsItemData.itemCount);
            rewardItem.SetData(rewardType, goodTempalte.ItemId, goodsItemData.itemCount);
            this.m_LabelName.Text = rewardData.Name;
            this.m_LabelName.Color = ColorType.GetColorByStar(rewardData.Star);
            this.moneyLabel.IconName = MoneyType.GetMoneySpriteName(goodTempalte.CurrencyType);
            this.moneyLabel.Content = goodsItemData.primPrice.ToString();

            // Any buy count of 1 or more means sold out. With buyCount 0 the button stays colored
            // and enabled; with 1 it is grayed and disabled.
            bool isBuied = goodsItemData.buyCount >= 1;             //商品是否售罄
            StyleManager.Singleton.SetObjectGray(this.buyBtn.gameObject, isBuied);
            this.buyBtn.isEnabled = !isBuied;
        }

        /// <summary>
        /// Blanks the name and price and disables the buy button. The reward icon and currency icon
        /// keep their previous content.
        /// </summary>
        private void ClearSlot()
        {
            this.m_LabelName.Text = string.Empty;
            this.moneyLabel.Content = string.Empty;
            StyleManager.Singleton.SetObjectGray(this.buyBtn.gameObject, true);
            this.buyBtn.isEnabled = false;
        }

        /// <summary>
        /// 购买按钮。金币类货币先确认再购买，其他直接购买商品。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickBuy(object sender, EventArgs e)
        {
            // Ignores clicks until a SetData call has found a template.
            if (goodsItemData == null || goodTempalte == null)
                return;
            // Currency types 1 and 2 ask for confirmation; any other type sends the request at
            // once. The quantity is always 1, and the shop type comes from
            // ShopManager.CurrentShopType, which the window sets when shown.
            if (goodTempalte.CurrencyType == 1 || goodTempalte.CurrencyType == 2)
            {
                // goodTempalte and rewardData come from the last SetData that found a template;
                // the click does nothing until one has run.
                string content = Lang.GetValue(MoudleName.shop, "smBuyTip", goodsItemData.primPrice, rewardData.Name, rewardData.Count);
                string title = Lang.GetValue(MoudleName.shop, "smBuyTitle");
                // The buy request is sent only when the player confirms. The dialog shows the
                // template's currency icon.
                TipManager.Instance.Alert(-1, content, true, isOk => { if (isOk) StoreCGMessage.CG_BUY_GOODS((int)ShopManager.Singleton.CurrentShopType, goodsItemData.goodsId, 1); }, null, null, title, MoneyType.GetMoneySpriteName(goodTempalte.CurrencyType));
            }
            else
                StoreCGMessage.CG_BUY_GOODS((int)ShopManager.Singleton.CurrentShopType, goodsItemData.goodsId, 1);
        }
    }
}
