/*
 * A popup describing one treasure fragment, whose Data is a TreasureDebrisTemplate. It shows the
 * fragment's name and description, colours the name by the star of the treasure the fragment
 * builds, and shows the owned count from PlunderManager next to a fragment reward icon of size
 * 108. The get-way button passes the fragment id to WindowFromWay, and the close button hides the
 * window.
 */
using System;
using Assets.Scripts;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.Moudles.Reward;

namespace Assets.Scripts.Game.Moudles.Plunder
{
    class WindowFragDetail : UIWindow
    {
        // 宝物碎片名字
        private UIPlus nameLabel;
        // 奖励品
        private UIRewardItem rewardItem;
        // 拥有宝物碎片的数量
        private UILabel countLabel;
        // 描述
        private UILabel descLabel;

        // 前往按钮
        private SimpleButton getBtn;

        // 宝物碎片模板
        private TreasureDebrisTemplate treasureDebrisTemplate;

        #region 生命周期处理
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            nameLabel = FindChildComponent<UIPlus>("Label_Name");
            rewardItem = new UIRewardItem(FindChild("Item").transform, false);
            rewardItem.SetSize(108);
            rewardItem.IsEnable = false;
            countLabel = FindChildComponent<UILabel>("Label_Count");
            descLabel = FindChildComponent<UILabel>("Label_Desc");
            getBtn = FindChildComponent<SimpleButton>("SimpleButton_GetWay");
            // The button text comes from the common language table, not the plunder one.
            getBtn.Label = UI.Lang.GetValue(MoudleName.common, "btnGetWay");


            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddMouseClickEvent(getBtn.gameObject, OnClickGetWay);
        }

        protected override void OnData()
        {
            base.OnData();

            treasureDebrisTemplate = Data as TreasureDebrisTemplate;
            // Any other Data type sets the stored template to null and returns, leaving the labels
            // as last filled.
            if (treasureDebrisTemplate == null)
            {
                return; 
            }

            nameLabel.Text = treasureDebrisTemplate.Name;
            descLabel.text =treasureDebrisTemplate.Desc;

            // The name colour comes from the target treasure, not the fragment, so every fragment
            // of one treasure shares that treasure's star colour.
            TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(treasureDebrisTemplate.TargetTreasureId);
            nameLabel.Color = ColorType.GetColorByStar(template.Star);
            // The owned count is read when the data is set and is not refreshed while the window
            // stays open.
            countLabel.text = PlunderManager.Singleton.GetChipCount(treasureDebrisTemplate.Id).ToString();
            rewardItem.SetData(RewardConstent.RewardType.TreasureFragment, treasureDebrisTemplate.Id);
        }

        /// <summary>
        /// 点击前往获得途径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickGetWay(object sender, EventArgs e)
        {
            // Uses the template stored by the most recent OnData call.
            WindowFromWay.ShowFromWay(RewardConstent.RewardType.TreasureFragment, treasureDebrisTemplate.Id);
        }
        #endregion

        /// <summary>
        /// 点击关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
