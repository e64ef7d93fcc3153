/*
 * Shows where a reward can be obtained. ShowFromWay stores the reward type, id and count in static
 * fields and toggles the window; OnShow reads those fields to draw the icon, name, star colour and
 * owned count. It then fills a list of UIFromItem rows from the product template's guides, or
 * shows a message when there are none. A row whose function is open offers a button that hides
 * this window and the wake-item windows, then jumps to that source.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.itemconf;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
namespace Assets.Scripts.Game.Moudles.Hero
{
    using System;
    using UnityEngine;
    internal class WindowFromWay : UIWindow
    {
        private UIRewardItem rewardItem;
        private UIPlus nameLabel;
        private SimpleLabel haveLabel;
        private UIList fromList;
        private UILabel noOpenLabel;
        /// <summary>
        /// Static so that values set by ShowFromWay are waiting for OnShow whenever the window is
        /// shown; each call overwrites the previous request.
        /// </summary>
        private static RewardConstent.RewardType rewardType;
        private static int rewardId;
        private static int rewardCount;

        public WindowFromWay()
            : base()
        {
            return;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.rewardItem = new UIRewardItem(this.FindChild("ItemIcon", null).transform, false, false, RewardStyle.Normal, true);
            this.rewardItem.SetSize(100);
            this.rewardItem.IsEnable = false;

            this.nameLabel = this.FindChildComponent<UIPlus>("Label_Name");
            this.haveLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Have");
            this.fromList = this.FindChildComponent<UIList>("FromList");
            this.fromList.Initialize<UIFromItem>(5);
            this.noOpenLabel = this.FindChildComponent<UILabel>("Label_OnOpen");

            this.haveLabel.Title = Lang.GetValue(MoudleName.fromway, "haveCount");
            this.noOpenLabel.text = Lang.GetValue(MoudleName.fromway, "noHaveWay");

            this.AddChildMouseClickEvent("IconButton_Close", this.OnClose);
            return;
        }

        protected override void OnShow()
        {
            base.OnShow();

            // RewardData is built only to resolve the display name, star and owned count; the icon
            // receives the raw type, id and count.
            RewardData rewardData = new RewardData(rewardType, rewardId, rewardCount);
            this.rewardItem.SetData(rewardType, rewardId, rewardCount);
            this.nameLabel.Text = rewardData.Name;
            this.nameLabel.Color = ColorType.GetColorByStar(rewardData.Star);
            this.haveLabel.Content = rewardData.HaveCount.ToString();

            ProductTemplate productTemplate = ItemManager.Singleton.GetProductTemplate(rewardId, rewardType);

            // A missing template and an empty guide list are treated the same way: the list is
            // hidden and the no-way label is shown instead.
            bool isNoProductWay = productTemplate == null || productTemplate.ProductGuides.Count == 0;
            this.fromList.gameObject.SetActive(!isNoProductWay);
            this.noOpenLabel.gameObject.SetActive(isNoProductWay);
            if (!isNoProductWay)
            {
                this.fromList.SetDataProvider(productTemplate.ProductGuides, true);
            }

            return;
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
            return;
        }
    
        /// <summary>
        /// Entry point for other windows; count defaults to 0. The statics are set before the
        /// toggle, so the next OnShow reads this request.
        /// </summary>
        public static void ShowFromWay(RewardConstent.RewardType theRewardType, int id, int count = 0)
        {
            rewardType = theRewardType;
            rewardId = id;
            rewardCount = count;
            WindowManager.ToggleView(WindowType.WINDOW_FROM_WAY);
        }
    }

    internal class UIFromItem : ListItem
    {
        private Image iconImage;
        private UILabel nameLabel;
        private UILabel descLabel;
        private UILabel noOpenLabel;
        private SimpleButton gotoBtn;

        /// <summary>
        /// Source bound by OnData; OnClickGoto returns early while it is null.
        /// </summary>
        private ProductWay productWay;

        public UIFromItem()
            : base()
        {
            // Each row loads its own prefab when it is constructed.
            this.Load("Hero/UIFromItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.iconImage = this.FindChildComponent<Image>("Image_Icon");
            this.nameLabel = this.FindChildComponent<UILabel>("Label_FromName");
            this.descLabel = this.FindChildComponent<UILabel>("Label_FromDesc");
            this.noOpenLabel = this.FindChildComponent<UILabel>("Label_NoOpen");
            this.gotoBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Goto");

            this.gotoBtn.Label = Lang.GetValue(MoudleName.fromway, "btnGoto");
            this.noOpenLabel.text = Lang.GetValue(MoudleName.fromway, "noOpen");

            UIView.AddMouseClickEvent(this.gotoBtn.gameObject, this.OnClickGoto);
            return;
        }

        protected override void OnData()
        {
            base.OnData();
            // Data is expected to be a ProductWay; the row icon is looked up by the source's
            // function id.
            this.productWay = this.Data as ProductWay;

            this.nameLabel.text = this.productWay.Name;
            this.descLabel.text = this.productWay.Desc;
            this.iconImage.Source = LevelUpManager.Instance.GetFuncIcon(this.productWay.FuncId);

            // When the function is not open, the goto button is hidden and the not-open label is
            // shown in its place.
            bool isOpen = JumpUIManager.Singleton.IsOpenFunc(this.productWay);
            this.noOpenLabel.gameObject.SetActive(!isOpen);
            this.gotoBtn.IsActive = isOpen;
            return;
        }

        private void OnClickGoto(object sender, EventArgs e)
        {
            if (this.productWay == null)//策划配置有问题
                return;
            // Sources of OpenType 3 also require the consume activity level to be open; if it is
            // not, the click does nothing and every window stays open.
            if (this.productWay.OpenType == 3)
            {//商店活动
                if (!ActivitysManager.Singleton.IsConsumeActivityLevelOpen(this.productWay.FuncId))
                    return;
            }

            // Hide this window and the wake-item windows before jumping, so the target UI is not
            // left underneath them.
            WindowManager.HideWindow(WindowType.WINDOW_FROM_WAY);
            WindowManager.HideWindow(WindowType.WINDOW_WAKEITEM_INFO);
            WindowManager.HideWindow(WindowType.WINDOW_WAKEITEM_COMPOSE);
            WindowManager.HideWindow(WindowType.WINDOW_WAKEITEM_CHECK);
            WindowManager.HideWindow(WindowType.WINDOW_WAKEITEM_PREVIEW);
            JumpUIManager.Singleton.Jump(this.productWay);
            return;
        }
    }
}
