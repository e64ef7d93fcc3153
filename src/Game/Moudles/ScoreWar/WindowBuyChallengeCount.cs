/*
 * Dialog for buying extra score-war challenges with gold. The plus and minus buttons change
 * mBuyCount by 1 or 10, and ShowPrice, run after each change, clamps the count to what the
 * player's VIP level still allows and totals the price from the buy-hit template ladder. OnBuy
 * asks for gold confirmation at that price and only then sends the purchase request and hides the
 * dialog.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.cross;
using Assets.Scripts.Game.Template.vip;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.ScoreWar
{
    class WindowBuyChallengeCount : UIWindow
    {
        private UILabel buyCountLabel;
        private UILabel priceLabel;
        private SimpleButton okBtn;
        private SimpleButton cancleBtn;

        private int mPrice;      //需要花费的元宝
        private int mBuyCount;   //购买剩余挑战次数

        public WindowBuyChallengeCount()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            var titleLabel = FindChildComponent<UILabel>("Label_Title");
            var costTitle = FindChildComponent<UILabel>("Label_CostTitle");
            buyCountLabel = FindChildComponent<UILabel>("Label_CurrentCount");
            priceLabel = FindChildComponent<UILabel>("Label_CostGold");
            okBtn = FindChildComponent<SimpleButton>("SimpleButton_Ok");
            cancleBtn = FindChildComponent<SimpleButton>("SimpleButton_Cancle");
            titleLabel.text = Lang.GetValue(MoudleName.scoreWar, "buyChallengeCount");
            costTitle.text = Lang.GetValue(MoudleName.scoreWar, "costGold");
            okBtn.Label = Lang.GetValue(MoudleName.common, "confirm");
            cancleBtn.Label = Lang.GetValue(MoudleName.common, "cancel");
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddChildMouseClickEvent("Sprite_Add10", OnAddTen);
            AddChildMouseClickEvent("Sprite_Add", OnAdd);
            AddChildMouseClickEvent("Sprite_Cut10", OnCutTen);
            AddChildMouseClickEvent("Sprite_Cut", OnCut);
            AddMouseClickEvent(okBtn.gameObject, OnBuy);
            AddMouseClickEvent(cancleBtn.gameObject, OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Each opening starts from one purchase; ShowPrice clamps it to zero when none are
            // left.
            mBuyCount = 1;     //购买剩余挑战次数
            ShowPrice();
        }

        void OnBuy(object sender, EventArgs e)
        {
            // A count of zero means nothing can be bought, so the button only closes the dialog.
            if (mBuyCount > 0)
            {
                // The confirmation text shows the price last computed by ShowPrice.
                GameUtils.CostGoldConfirm(Lang.GetValue(MoudleName.raid, "activityTip4", mPrice), Lang.GetValue(MoudleName.scoreWar, "buyChallengeCount"), delegate
                {
                    // Sent only after the player confirms the gold cost.
                    CrossCGMessage.CG_CROSS_SCORE_BUY_CHALLENGE(mBuyCount);
                    this.Hide();
                });
            }
            else   //当显示没剩余挑战次数时
            {
                this.Hide();
            }
        }

        void OnAdd(object sender, EventArgs e)
        {
            Add();
        }

        void OnAddTen(object sender, EventArgs e)
        {
            Add(10);
        }

        /// <summary>
        /// 增加次数
        /// </summary>
        /// <param name="count"></param>
        void Add(int count = 1)
        {
            // No bounds are checked here; ShowPrice clamps the result.
            mBuyCount += count;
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

        /// <summary>
        /// 减少次数
        /// </summary>
        /// <param name="count"></param>
        void Cut(int count = 1)
        {
            mBuyCount -= count;
            ShowPrice();
        }

        private void ShowPrice()
        {
            // Number of challenges already bought; it is also the index of the next price step in
            // the template ladder.
            var buyTimes = CrossScoreWarModelLocator.Instance.totalBuyChallengeTimes;
            var vipLevel = PlayerModelLocator.Singleton.GetProperty((int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL);
            var vip = ActivitysManager.Singleton.GetVipLevelTemplate(vipLevel);
            // The VIP level sets the total number of purchases allowed.
            var totalCount = vip.CrossBattleAttackBuytTimes;
            //剩余可以购买的次数
            var remainCount = totalCount - buyTimes;
            // Clamps the count to 0..remaining; with 10 allowed and 8 bought, a request for 11
            // becomes 2 and a count of -9 becomes 0.
            mBuyCount = mBuyCount < 0 ? 0 : mBuyCount;
            mBuyCount = mBuyCount > remainCount ? remainCount : mBuyCount;
            buyCountLabel.text = mBuyCount.ToString();
            // The price is recomputed from zero on every change.
            mPrice = 0;
            var templates = CrossScoreWarManager.Singleton.GetCrossScoreBuyHitTemplates();
            var templateCount = templates.Count;
            if (templateCount > 0 && buyTimes < totalCount)
            {
            	// Each purchase costs the template at its overall purchase index, and indexes past
            	// the ladder reuse its last step; with costs 10, 20, 30, 1 already bought and 3
            	// more, the price is 20 + 30 + 30 = 80.
            	for (int i = buyTimes; i < buyTimes+mBuyCount; i++)
            	{
                    if (i < templateCount)
                    {
                        mPrice += templates[i].CostYuanBao;
                    }
                    else
                    {
                        mPrice += templates[templateCount - 1].CostYuanBao;
                    }
            	}
            }
            priceLabel.text = mPrice.ToString();
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
