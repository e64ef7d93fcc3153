/*
 * Daily sign-in tab. ContentDay fills a UIList with one UIDayItem per daily sign template and
 * scrolls the list to the current sign index. UIDayItem shows one day's first reward, its
 * VIP-double note and its sign state, and sends a sign request when clicked. UIDayRewardItem shows
 * a single reward's icon, name and count and opens item info when tapped. ContentDay wraps an
 * existing child object and its Show runs on every refresh of the owning window. It therefore uses
 * isFirst to set the data provider once and to update existing items in place after that.
 */
namespace Assets.Scripts.Game.Moudles.Daily
{
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Template.reward;
    using Assets.Scripts.Game.Template.sign;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    internal class ContentDay : UIWindow
    {
        private UIList list;
        /// <summary>
        /// True until the first Show; decides between setting the list's data and rewriting its
        /// existing items.
        /// </summary>
        private bool isFirst;

        public ContentDay(GameObject obj)
        {
            base.ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.list = this.FindChildComponent<UIList>("List", null);
            // The loading indicator turned on below stays visible until Show turns it off.
            this.list.Initialize<UIDayItem>(15);
			// Every reposition scrolls back to the current sign day.
			this.list.onReposition += onReposition;
            this.isFirst = true;
            this.SetLoading(true, 5, true, false);
        }

        internal void Show()
        {
            this.SetLoading(false, 5, true, false);
            // Sign type 1 is the daily list; onReposition passes the same type to GetSignIndex.
            List<SignTemplate> list = SignManager.Singleton.GetSignTemplateList(1);
            if (this.isFirst)
            {
                this.list.SetDataProvider<SignTemplate>(list, true, true);
                this.isFirst = false;
            }
            else
            {
                // Later calls rewrite items by position, template i into item i, and then scroll
                // explicitly.
                int index = 0;
                foreach (SignTemplate template in list)
                {
                    this.list.UpdateItemData(index, template, false);
                    index++;
                }
                onReposition();
            }
        }

        /// <summary>
        /// The scroll target is one below the sign index, so sign index 1 scrolls to item 0.
        /// </summary>
        private void onReposition()
        {
            this.list.MoveToIndex = SignManager.Singleton.GetSignIndex(1) - 1;
        }
    }

    internal class UIDayItem : ListItem
    {
        private UILabel timesLabel;
        private GameObject vipReward;
        private UILabel vipLabel;
        private UIRewardItem rewardItem;
        private Transform itemTrans;
        private SimpleButton okBtn;
        private GameObject finishObj;
        private GameObject noOpenObj;
        private SignTemplate signTemplate;

        public UIDayItem()
        {
            base.Load("Daily/UIDayItem", null);
        }

        /// <summary>
        /// Only the template's first reward is shown. Sign state 2 shows the sign button, 1 the
        /// finished mark and 3 the not-open mark; any other value hides all three.
        /// </summary>
        protected override void OnData()
        {
            base.OnData();
            signTemplate = this.Data as SignTemplate;
            timesLabel.text = Lang.GetValue(MoudleName.sign, "day", new object[] { signTemplate.SignIndex });
            vipReward.SetActive(signTemplate.VipDouble);
            vipLabel.text = Lang.GetValue(MoudleName.sign, "vipDouble", new object[] { signTemplate.VipLevel });
            RewardTemplate template = RewardManager.Instance.GetRewardTemplateById(signTemplate.RewardId);
            Template.reward.RewardInfo info = template.Rewards[0];
            rewardItem.SetData((RewardConstent.RewardType)info.RewardType, info.Id, info.Count);
            int signState = SignManager.Singleton.GetSignState(signTemplate.SignType, signTemplate.SignIndex);
            okBtn.IsActive = signState == 2;
            finishObj.SetActive(signState == 1);
            noOpenObj.SetActive(signState == 3);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            timesLabel = this.FindChildComponent<UILabel>("Label_Times", null);
            vipReward = FindChild("Vip", null);
            vipLabel = this.FindChildComponent<UILabel>("Label_Vip", null);
            itemTrans = FindChild("Item", null).transform;
            rewardItem = new UIRewardItem(itemTrans, true, true, RewardStyle.Normal, true);
            rewardItem.SetSize(95);
            okBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Ok", null);
            finishObj = FindChild("Finish", null);
            noOpenObj = FindChild("NoOpen", null);
            okBtn.Label = Lang.GetValue(MoudleName.sign, "btnSign", new object[0]);
            AddMouseClickEvent(okBtn.gameObject, OnClickSign);
            // Clears every display part, so an item shows nothing until OnData fills it.
            timesLabel.text = string.Empty;
            vipReward.SetActive(false);
            vipLabel.text = string.Empty;
            okBtn.IsActive = false;
            finishObj.SetActive(false);
            noOpenObj.SetActive(false);
        }

        /// <summary>
        /// Sends only the sign type, narrowed to a byte; no day index is sent.
        /// </summary>
        private void OnClickSign(object sender, EventArgs e)
        {
            SignCGMessage.CG_SIGN((byte)signTemplate.SignType);
        }
    }

    internal class UIDayRewardItem : UIView
    {
        private Image itemImage;
        private UILabel nameLabel;
        private UILabel countLabel;
        private Template.reward.RewardInfo rewardInfo;

        public UIDayRewardItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            itemImage = this.FindChildComponent<Image>("Image_Item", null);
            nameLabel = this.FindChildComponent<UILabel>("Label_ItemName", null);
            countLabel = this.FindChildComponent<UILabel>("Label_ItemCount", null);
            NGUITools.AddWidgetCollider(itemImage.gameObject);
            AddMouseClickEvent(itemImage.gameObject, OnClickItem);
        }
        /// <summary>
        /// Converts the reward info into RewardData for the icon, name and count, and keeps the
        /// info for the click handler.
        /// </summary>
        internal void SetData(Template.reward.RewardInfo rewardInfo)
        {
            this.rewardInfo = rewardInfo; 
            RewardData rewardData = new RewardData((RewardConstent.RewardType)rewardInfo.RewardType, rewardInfo.Id, rewardInfo.Count);
            itemImage.Source = rewardData.Source;
            nameLabel.text = rewardData.Name;
            countLabel.text = rewardData.Count.ToString();
        }

        /// <summary>
        /// Opens item info with the reward id and type stored by SetData.
        /// </summary>
        private void OnClickItem(object sender, EventArgs e)
        {
            ShopManager.Singleton.ShowItemInfo(rewardInfo.Id, rewardInfo.RewardType);
        }
    }
}
