/*
 * Confirmation window for recasting a fashion. It shows what the recast returns and the gold it
 * costs, and on confirm sends the reborn request for the item's uuid. Data must be a List<object>
 * in a fixed order: the owned CommonItemData, the AvatarItemTemplate, the returned gold as an int,
 * and a List<GameObjectParamData> of returned items. Only the item data is kept between OnShow and
 * OnClickOk.
 */
using UnityEngine;
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Widget;
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Fashion
{
    class WindowRecastView : UIWindow
    {
        private UILabel tipLabel;
        private DropInfosDisplay dropInfosDisplay;
        private SimpleLabel goldLabel;
        /// <summary>
        /// Set in OnShow and read in OnClickOk to identify the item to recast.
        /// </summary>
        private CommonItemData commonItemData;

        public WindowRecastView()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            UILabel titleLabel = FindChildComponent<UILabel>("Label_Title");
            tipLabel = FindChildComponent<UILabel>("Label_Tip");
            dropInfosDisplay = new DropInfosDisplay(FindChild("Prizes"), true, true, RewardStyle.Normal, 108, true, true);
            goldLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Gold");

            tipLabel.text = Lang.GetValue(MoudleName.fashion, "recastPreview");

            SimpleButton okBtn = FindChildComponent<SimpleButton>("SimpleButton_Ok");
            SimpleButton cancelBtn = FindChildComponent<SimpleButton>("SimpleButton_Cancel");

            okBtn.Label = Lang.GetValue(MoudleName.common, "confirm");
            cancelBtn.Label = Lang.GetValue(MoudleName.common, "cancel");

            AddMouseClickEvent(okBtn.gameObject, OnClickOk);
            AddMouseClickEvent(cancelBtn.gameObject, OnClose);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();

            // The casts depend on this order; a wrong type or a shorter list throws here.
            List<object> recastData = (List<object>)Data;
            commonItemData = (CommonItemData)recastData[0];
            AvatarItemTemplate avatarItemTemplate = (AvatarItemTemplate)recastData[1];
            int gold = (int)recastData[2];
            List<GameObjectParamData> itemDatas = (List<GameObjectParamData>)recastData[3];

            List<RewardInfo> rewards = new List<RewardInfo>();
            // The returned gold is listed first, as a reward entry with type 99 and id 3, ahead of
            // the item entries of type 1.
            rewards.Add(new RewardInfo() { RewardType = 99, Id = 3, Count = gold });
            foreach (GameObjectParamData itemData in itemDatas)
            {
                rewards.Add(new RewardInfo() { RewardType = 1, Id = itemData.templateId, Count = itemData.count });
            }

            dropInfosDisplay.ShowDrops(rewards);
            // The cost label uses FashionManager.RecastGold, which is separate from the returned
            // gold passed in Data.
            goldLabel.Content = FashionManager.Singleton.RecastGold.ToString();

            // The name is coloured by star before it is inserted into the tip text.
            string name = ColorType.GetColorByStar(avatarItemTemplate.Star, avatarItemTemplate.Name, false);
            tipLabel.text = Lang.GetValue(MoudleName.fashion, "recastGetTip", name);
        }

        private void OnClickOk(object sender, EventArgs e)
        {
            // The request is sent and the window hides at once, without waiting for a reply.
            LianhuaCGMessage.CG_REBORN_AVATAR(commonItemData.uuid);
            Hide();
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
