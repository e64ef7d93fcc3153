/*
 * Builds one reward cell of the rotary table from a prefab loaded under the given parent. SetData
 * fills it either as the bonus-pool cell or as an ordinary reward taken from the config's reward
 * template. SetPoolGoldData writes the pool's gold amount into the pool layout, and
 * SetUieffectShow plays or clears the hit effects. A click opens the bonus pool window for pool
 * cells and the reward info window otherwise; the type and config stored by SetData drive that
 * choice.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.LuckyWheel;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    // 奖池或中奖项
    public class RotaryRewardItem : UIView
    {
        private UILabel titleNameLabel;
        private UILabel countLbl;
        private Image iconImage;
        private UISprite moneySprite;
        private UISprite fragSprite;
        private UIEffect uiEffect;
        private UIEffect uiEffect_oneResult;//一次抽结果
        private int rotaryRewardType;
        private LuckyWheelBonusConfig bonusData;
        public RotaryRewardItem(Transform parent)
        {
            // The loaded prefab is put on the parent's layer before being moved under it, so it
            // renders on the same layer as its parent.
            Load("ConsumeActivities/RotaryTable/ItemRotaryReward", o =>
            {
                NGUITools.SetLayer(o, parent.gameObject.layer);
                GameUtils.MoveToParent(parent, o.transform);
            });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleNameLabel = FindChildComponent<UILabel>("TitleName");
            titleNameLabel.text = Lang.GetValue(MoudleName.rotaryTable, "bonusPool");
            countLbl = FindChildComponent<UILabel>("Count");
            iconImage = FindChildComponent<Image>("Icon");
            moneySprite = FindChildComponent<UISprite>("Money");
            fragSprite = FindChildComponent<UISprite>("Frag");
            uiEffect = new UIEffect(FindChild("UIEffect").transform);
            uiEffect_oneResult = new UIEffect(FindChild("UIEffectResult").transform);
            AddMouseClickEvent(ViewRoot, OnItemClicked);
        }

        public void SetData(LuckyWheelBonusConfig dataConfig)
        {
            bonusData = dataConfig;
            // A null config leaves the widgets as they were but clears bonusData, so later clicks
            // do nothing.
            if (bonusData == null)
            {
                return;
            }

            rotaryRewardType = dataConfig.BonusType;
            // The title label is shown only for the bonus pool cell.
            titleNameLabel.gameObject.SetActive(rotaryRewardType == (int)RotaryRewardType.BonusPool);
            if (rotaryRewardType == (int)RotaryRewardType.BonusPool)
            {
                moneySprite.spriteName = MoneyType.GetMoneySpriteName((int)RewardConstent.CurrencyRewardType.GivenCoins);
                iconImage.gameObject.SetActive(false);
                fragSprite.gameObject.SetActive(false);
                // Pool cells show a fixed percentage text instead of an amount; SetPoolGoldData
                // can later replace it with a gold value.
                countLbl.text = "50%";
                return;
            }

            // Only the first entry of the reward template is displayed; any further entries are
            // ignored.
            RewardInfo rewardInfo = RewardManager.Instance.GetRewardTemplateById(dataConfig.RewardId).Rewards[0];
            RewardData reward = new RewardData((RewardConstent.RewardType)rewardInfo.RewardType, rewardInfo.Id, rewardInfo.Count);

            countLbl.text = rewardInfo.Count.ToString();

            // The icon and the money sprite are each shown only when the reward supplies a
            // non-empty source or sprite name, so only the matching widget appears for the reward.
            if (iconImage)
            {
                iconImage.gameObject.SetActive(!string.IsNullOrEmpty(reward.Source));
                iconImage.Source = reward.Source;
            }

            if (moneySprite != null)
            {
                moneySprite.gameObject.SetActive(!string.IsNullOrEmpty(reward.Money));
                moneySprite.spriteName = reward.Money;
            }

            if (fragSprite != null)
            {
                fragSprite.gameObject.SetActive(reward.IsFrag);
            }
        }
        //奖池中显示钻石
        public void SetPoolGoldData(int gold)
        {
            // Switches to the pool layout regardless of what SetData chose, then writes the gold
            // amount as the count.
            titleNameLabel.gameObject.SetActive(true);
            moneySprite.spriteName = MoneyType.GetMoneySpriteName((int)RewardConstent.CurrencyRewardType.GivenCoins);
            iconImage.gameObject.SetActive(false);
            fragSprite.gameObject.SetActive(false);
            countLbl.text = gold.ToString();
        }

        public void SetUieffectShow(bool show)
        {
            if (show)
            {
                // The hit effect stays until SetUieffectShow(false) clears it. The burst effect is
                // set to destroy itself after half a second, so the false branch only needs to
                // clear the hit effect.
                uiEffect.Load("eff_624_UI_zhuanpan_zhongjiang_once", UIEffect.EffectLayerType.TransparentFX,false,0.44f);
                uiEffect.SetShaderRenderQueue(2900,false);

                uiEffect_oneResult.Load("eff_624_UI_zhuanpan_baozha_once", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                uiEffect_oneResult.CustomDestroy(0.5f);
            }
            else
            {
                uiEffect.Clear();
            }
        }

        /// <summary>
        /// Pool cells open the bonus pool window. Every other cell opens the item info window with
        /// its reward id.
        /// </summary>
        private void OnItemClicked(object sender, System.EventArgs e)
        {
            if (bonusData == null)
            {
                return;
            }

            if (rotaryRewardType == (int)RotaryRewardType.BonusPool)
            {
                WindowManager.ToggleView(Constant.WindowType.WINDOW_BONUSPOOL);
            }
            else
            {
                WindowManager.ToggleView(Constant.WindowType.WINDOW_BONUSITEMINFO, bonusData.RewardId);
            }
        }
    }
}
