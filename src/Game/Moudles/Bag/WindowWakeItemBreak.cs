/*
 * A dialog for breaking awakening items down: OnShow takes an item template id from Data, shows
 * the item and how many the player holds, and starts the quantity at one. The plus and minus
 * buttons change the quantity by one or ten, kept between zero and the held count, and each change
 * goes through ShowPrice to redraw the quantity and the yield, SalePrice times quantity. Confirm
 * sends the decompose request with template id and quantity and hides the window. OnShow must run
 * with data first, because the template it loads is read by ShowPrice and OnBreak.
 */
namespace Assets.Scripts.Game.Moudles.Bag
{
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;

    class WindowWakeItemBreak : UIWindow
    {
        private UIPlus nameLabel;
        private Image itemImage;
        private UISprite frameSprite;
        private SimpleLabel haveCountLabel;
        private UILabel buyCountLabel;
        private SimpleLabel priceLabel;
        private SimpleButton okBtn;
        private SimpleButton cancleBtn;

        /// <summary>
        /// Last yield computed by ShowPrice.
        /// </summary>
        private int mPrice;
        /// <summary>
        /// Quantity to break; reset to one on each show.
        /// </summary>
        private int mBuyCount;
        /// <summary>
        /// Held count, read once in OnShow and used as the upper bound for the quantity; it is not
        /// refreshed while the window stays open.
        /// </summary>
        private int haveCount;
        /// <summary>
        /// Template of the shown item; ShowPrice reads its SalePrice and OnBreak reads its Id.
        /// </summary>
        private AwakeItemTemplate awakeItemTemplate;


        public WindowWakeItemBreak()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            UILabel titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.bag, "breakItemTitle");
            
            nameLabel = FindChildComponent<UIPlus>("Label_Name");
            itemImage = FindChildComponent<Image>("Image_Icon");
            haveCountLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Count");
            buyCountLabel = FindChildComponent<UILabel>("Label_CurrentCount");
            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
            priceLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Price");
            okBtn = FindChildComponent<SimpleButton>("SimpleButton_Ok");
            cancleBtn = FindChildComponent<SimpleButton>("SimpleButton_Cancle");

            haveCountLabel.Title = Lang.GetValue(MoudleName.bag, "currentHave");
            priceLabel.Title = Lang.GetValue(MoudleName.bag, "breakGetShenhun");
            okBtn.Label = Lang.GetValue(MoudleName.bag, "btnWakeBreak");
            cancleBtn.Label = Lang.GetValue(MoudleName.common, "cancel");

            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddChildMouseClickEvent("Sprite_Add10", OnAddTen);
            AddChildMouseClickEvent("Sprite_Add", OnAdd);
            AddChildMouseClickEvent("Sprite_Cut10", OnCutTen);
            AddChildMouseClickEvent("Sprite_Cut", OnCut);
            AddMouseClickEvent(okBtn.gameObject, OnBreak);
            AddMouseClickEvent(cancleBtn.gameObject, OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (Data == null)
            {
                return;
            }
            int templateId = (int) Data;
            awakeItemTemplate = ItemManager.Singleton.GetAwakeItemTemplate( templateId);
            nameLabel.Text = awakeItemTemplate.Name;
            nameLabel.Color = ColorType.GetColorByStar(awakeItemTemplate.Star);
            itemImage.Source = ResourcePath.GetItemImage(awakeItemTemplate.IconId.ToString());
            frameSprite.spriteName = ColorType.GetFrameByStar(awakeItemTemplate.Star);
            // The held count is read for the same template id that was shown.
            haveCount = ItemManager.Singleton.GetAwakeItemCountByTemplateId(templateId);
            haveCountLabel.Content = haveCount.ToString();
            
            mPrice = 0;
            // ShowPrice must run after the template is loaded, because it reads SalePrice from it.
            mBuyCount = 1;
            ShowPrice();
        }

        void OnBreak(object sender, EventArgs e)
        {
            // The window hides right after sending, without waiting for a reply.
            ItemCGMessage.CG_AWAKE_ITEM_DECOMPOSE(awakeItemTemplate.Id, mBuyCount);
            Hide();
        }

        void OnAdd(object sender, EventArgs e)
        {
            Add();
        }

        void OnAddTen(object sender, EventArgs e)
        {
            Add(10);
        }

        private void Add(int count = 1)
        {
            mBuyCount += count;
            // Upper clamp to the held count: holding 12 with a quantity of 5, the +10 button gives
            // 15, which is clamped to 12.
            mBuyCount = (mBuyCount > haveCount) ? haveCount : mBuyCount;
            ShowPrice();
        }

        void OnCut(object sender, EventArgs e)
        {
            Cut();
        }

        void OnCutTen(object sender, EventArgs e)
        {
            Cut(10);
        }

        private void Cut(int count = 1)
        {
            mBuyCount -= count;
            // Lower clamp at zero: a quantity of 3 minus 10 gives -7, which is clamped to 0.
            mBuyCount = (mBuyCount < 0) ? 0 : mBuyCount;
            ShowPrice();
        }

        private void ShowPrice()
        {
            buyCountLabel.text = mBuyCount.ToString();
            // The yield is recomputed from the template on every change, e.g. a SalePrice of 20
            // and a quantity of 3 give 60.
            mPrice = awakeItemTemplate.SalePrice * mBuyCount;
            priceLabel.IconName = MoneyType.GetMoneySpriteName(9);
            priceLabel.Content = mPrice.ToString();
        }

        void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
