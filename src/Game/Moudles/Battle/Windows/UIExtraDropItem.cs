/*
 * Builds one drop entry inside a result panel and fills it with an icon, a base count and an extra
 * count. The constructor loads the "Mission/UIExtraDropItem" prefab and moves it under the given
 * parent. OnInitComponents binds the image, sprite and two count labels and hooks a click on the
 * root. SetData writes to those bound fields, so it must run after OnInitComponents. A click asks
 * ShopManager for item details, using the template id and type stored by the most recent SetData
 * call.
 */
namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    using Assets.Scripts.Common;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Template;
    using Assets.Scripts.Game.Widget;
    using System;
    using UnityEngine;

    public class UIExtraDropItem : UIView
    {
        private Image dropImage;
        private UISprite dropSprite;
        private UILabel baseDropLbl;
        private UILabel extraDropLbl;
        /// <summary>
        /// Stored by SetData so the click handler can describe the same item later; both stay 0
        /// until SetData runs.
        /// </summary>
        private int templateId;
        private int rewardType;

        public UIExtraDropItem(Transform parent)
        {
            // Loading is callback based, so the object is moved under parent only when the
            // callback fires.
            Load("Mission/UIExtraDropItem", o =>
            {
                GameUtils.MoveToParent(parent, o.transform);
            });
        }

        private void OnItemClicked(object sender, EventArgs e)
        {
            ShopManager.Singleton.ShowItemInfo(this.templateId, this.rewardType);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.dropImage = base.FindChildComponent<Image>("DropImage");
            this.dropSprite = base.FindChildComponent<UISprite>("DropSprite");
            this.baseDropLbl = base.FindChildComponent<UILabel>("BaseRewardCount");
            this.extraDropLbl = base.FindChildComponent<UILabel>("ExtraRewardCount");
            UIView.AddMouseClickEvent(base.ViewRoot, new EventHandler<EventArgs>(this.OnItemClicked));
        }

        public void SetData(int dropType, int dropTempId, int baseDrop, int extraDrop)
        {
            this.templateId = dropTempId;
            this.rewardType = dropType;
            // Count 0 is passed because this RewardData is read only for its icon fields, not for
            // an amount.
            RewardData data = new RewardData((RewardConstent.RewardType) dropType, dropTempId, 0);
            // Type 0x63 shows a sprite named by data.Money, and every other type shows data.Source
            // in the Image; exactly one of the two is active afterwards.
            if (dropType == 0x63)
            {
                this.dropSprite.spriteName = data.Money;
                this.dropSprite.gameObject.SetActive(true);
                this.dropImage.gameObject.SetActive(false);
            }
            else
            {
                this.dropImage.Source = data.Source;
                this.dropSprite.gameObject.SetActive(false);
                this.dropImage.gameObject.SetActive(true);
            }
            // The two counts are shown separately and are not summed here; the caller supplies the
            // base part already split out.
            this.baseDropLbl.text = baseDrop.ToString();
            this.extraDropLbl.text = extraDrop.ToString();
        }
    }
}
