/*
 * Offers the unique-mode treasure item for purchase. OnData replays the scale tween and shows the
 * star total, old and current price and item count from the UniqueInfoDataData. It looks up the
 * goods template to build the item's icon, frame and name, and sets the buy button to bought or
 * buyable. A buy click asks for gold confirmation, whose accept callback sends the buy request,
 * and the window hides at once. The GC_BUY_GOODS_RESULT subscription, taken in OnInitComponents
 * and dropped in OnDestroy, then marks the treasure bought when the result is for the treasure
 * shop.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Unique
{
    public class Window_UniqueGoods : Core.World.UI.UIWindow
    {
        UILabel starLabel;
        UIPlus nameLabel; //Label_Name
        UILabel oldLabel;
        UILabel newLabel;

        UILabel itemCountLabel;

        Image iconImage;
        UISprite moneySprite;
        //颜色框
        UISprite frameSprite;
        //碎片标志
        UISprite fragSprite;

        SimpleButton iconButton_buy;

        /// <summary>
        /// Data from the last OnData call; the result handler sets its treasureBuyOrNot flag.
        /// </summary>
        UniqueInfoDataData uniqueInfo;
        BtnColorGrayControl btnColorGrayControl;

        UILabel Label_RewardName;
        UILabel RewardDesTitle;
        UILabel RewardDesAfterLbl;
        UILabel RewardDesAfterLbl1;
        UILabel PrePriceTitle;
        UILabel CurPriceTitle;
        SimpleButton SimpleButton_Buy;

        TweenScale tweenScale;

        /// <summary>
        /// Built in OnData from the goods template and reused by OnClickBuy for the item name.
        /// </summary>
        Assets.Scripts.Game.Moudles.Reward.RewardData rewardData;

        public Window_UniqueGoods()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            ClearLabelContent();
            Label_RewardName = FindChildComponent<UILabel>("Label_RewardName");
            Label_RewardName.text = Lang.GetValue(MoudleName.unique, "UniqueSecReward");

            RewardDesTitle = FindChildComponent<UILabel>("RewardDesTitle");
            RewardDesTitle.text = Lang.GetValue(MoudleName.unique, "getRewardsPre");

            RewardDesAfterLbl = FindChildComponent<UILabel>("RewardDesAfterLbl");
            RewardDesAfterLbl.text = Lang.GetValue(MoudleName.unique, "getRewardsAft");

            RewardDesAfterLbl1 = FindChildComponent<UILabel>("RewardDesAfterLbl1");
            RewardDesAfterLbl1.text = Lang.GetValue(MoudleName.unique, "getRewardsAft1");

            PrePriceTitle = FindChildComponent<UILabel>("PrePriceTitle");
            PrePriceTitle.text = Lang.GetValue(MoudleName.unique, "prePrice");

            CurPriceTitle = FindChildComponent<UILabel>("CurPriceTitle");
            CurPriceTitle.text = Lang.GetValue(MoudleName.unique, "curPrice");

            SimpleButton_Buy = FindChildComponent<SimpleButton>("SimpleButton_Buy");
            SimpleButton_Buy.Label = Lang.GetValue(MoudleName.unique, "btnBuy");


            AddChildMouseClickEvent("IconButton_Close", OnClickClose);
            starLabel = this.FindChildComponent<UILabel>("StarLbl");
            nameLabel = this.FindChildComponent<UIPlus>("Label_Name");
            oldLabel = this.FindChildComponent<UILabel>("oldCount");
            newLabel = this.FindChildComponent<UILabel>("newCount");

            itemCountLabel = this.FindChildComponent<UILabel>("ItemCount");

            iconImage = FindChildComponent<Image>("Image_Icon");
            moneySprite = FindChildComponent<UISprite>("Sprite_Money");
            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
            fragSprite = FindChildComponent<UISprite>("Sprite_Frag");

            // Same child as SimpleButton_Buy; this reference is the one whose label tracks the
            // bought state.
            iconButton_buy = FindChildComponent<SimpleButton>("SimpleButton_Buy");
            iconButton_buy.Label = Lang.GetValue(MoudleName.unique, "btnBuy");
            AddChildMouseClickEvent("SimpleButton_Buy", OnClickBuy);

            // Grays out the same buy button; it is disabled once the treasure is bought.
            btnColorGrayControl = this.FindChildComponent<Assets.Scripts.Game.Widget.BtnColorGrayControl>("SimpleButton_Buy");

            tweenScale = this.FindChildComponent<TweenScale>("Tweener");

            // Subscribed once here and removed in OnDestroy, so purchase results reach this window
            // for its whole lifetime.
            NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
        }

        protected override void OnData()
        {
            base.OnData();
            // Restarting from the beginning replays the scale tween each time data is set.
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
            uniqueInfo = (UniqueInfoDataData)Data;
            starLabel.text = uniqueInfo.totalStarNum.ToString();

            oldLabel.text = uniqueInfo.treasurePrePrice.ToString();
            newLabel.text = uniqueInfo.treasureCurPrice.ToString();

            itemCountLabel.text = uniqueInfo.treasureItemCount.ToString();

            GoodsTemplate template = ShopManager.Singleton.GetItemTemplateById(uniqueInfo.treasureGoodsId);
            if (template != null)
            {
                // The template's item type is cast to a reward type to build the display data for
                // the item.
                rewardData = new RewardData((RewardConstent.RewardType)template.ItemType, template.ItemId, 0);
                //珍宝栏的宝物都是不叠加的，所以这里没有数量的显示
                iconImage.Source = rewardData.Source;
                moneySprite.spriteName = rewardData.Money;
                frameSprite.spriteName = ColorType.GetFrameByStar(rewardData.Star);
                nameLabel.Text = rewardData.Name;
                nameLabel.Color = ColorType.GetColorByStar(rewardData.Star);
                fragSprite.gameObject.SetActive(rewardData.IsFrag);
            }
            else
            {
                // Without a template, the name, icon and money sprite are cleared, while the
                // frame, the frag sprite and rewardData keep their previous state.
                nameLabel.Text = string.Empty;
                iconImage.Source = null;
                moneySprite.spriteName = string.Empty;
            }

            // A bought treasure shows the bought label and a disabled button.
            iconButton_buy.Label = uniqueInfo.treasureBuyOrNot ? Lang.GetValue(MoudleName.unique, "btnHaveBuy") : Lang.GetValue(MoudleName.unique, "btnBuy");
            btnColorGrayControl.IsEnabled = !uniqueInfo.treasureBuyOrNot;
        }

        private void GC_BUY_GOODS_RESULT(MessageObject eb)
        {
            // obs[0] is the shop type. Results from other shops are ignored, so buys elsewhere do
            // not mark the treasure bought.
            object[] obs = (object[])eb.MsgValue;
            int shopType = (int)obs[0];
            if (shopType != (int)ShopType.UniqueTreasure)
            {
                return;
            }
            // Marks the purchase locally without waiting for new data, then updates the label and
            // button to match.
            uniqueInfo.treasureBuyOrNot = true;
            iconButton_buy.Label = Lang.GetValue(MoudleName.unique, "btnHaveBuy");
            btnColorGrayControl.IsEnabled = !uniqueInfo.treasureBuyOrNot;
        }

        private void OnClickBuy(object sender, System.EventArgs e)
        {
            // Does nothing before any data arrives or once the treasure is bought.
            if (uniqueInfo != null && !uniqueInfo.treasureBuyOrNot)
            {
                // The template is looked up again; if none is found, the window just closes.
                GoodsTemplate template = ShopManager.Singleton.GetItemTemplateById(uniqueInfo.treasureGoodsId);
                if (template == null)
                {
                    Hide();
                    return;
                }
                int prices = uniqueInfo.treasureCurPrice;
                // The request for one item is sent only if the player accepts the gold
                // confirmation.
                GameUtils.CostGoldConfirmDelegate callbackOK = () =>
                {
                    StoreCGMessage.CG_BUY_GOODS((int)ShopType.UniqueTreasure, uniqueInfo.treasureGoodsId, 1);
                };
                string name = rewardData.Name;
                // The prompt formats the current price and the item name into the confirm text.
                string content = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "windowshopbuyDes"), prices, name);
                string title = Lang.GetValue(MoudleName.gamealertConfirm, "uniqueGoodsTitle");
                GameUtils.CostGoldConfirm(content, title, callbackOK);
                // The window closes right after the confirmation is shown, not after the purchase
                // result.
                Hide();
                NotificationManager.Instance.Notify(NotificationType.SUBPANEL_CLOSE, 0);
            }
        }

        private void OnClickClose(object sender, System.EventArgs e)
        {
            Hide();
        }



        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
        }
    }
}
