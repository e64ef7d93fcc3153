/*
 * Shows one wish-tree package as a clickable apple on the tree. The constructor loads the apple
 * prefab and parents it under the given transform. OnInitComponents then wires up the sprite, a
 * looping idle effect, a hidden pick effect and a small reward icon. A panel calls setConfigData
 * to bind the package data and its config: the icon shows the first reward, and the apple hides
 * once the package state is 1. LoadEffct plays the pick burst, and a click opens the award window
 * for the config's reward id.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.WishTree;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Object = System.Object;

namespace Assets.Scripts.Game.Moudles.WishingTree.Item
{
    public class ItemApple : UIView
    {
        UISprite appleSprite ;
        public WishTreePackageData packageData;
        public WishTreePackageConfig config;
        UIEffect uiEffect;
        UIEffect pickEffect;
        private GameObject reward;
        private UIRewardItem uiReward;

        public ItemApple(Transform parent) 
        {
            string path = "WishingTree/Item_Apple";
            Load(path, (o)=>{
                // The prefab takes the parent's layer so it renders with the parent, and is then
                // moved under the given transform.
                NGUITools.SetLayer(o, parent.gameObject.layer);
                GameUtils.MoveToParent(parent,o.transform);
            });
        }


        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            appleSprite = FindChildComponent<UISprite>("Sprite_Bg");
            uiEffect = new UIEffect(FindChild("UIEffect").transform);
            uiEffect.Load("eff_619_fudai", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            uiEffect.SetShaderRenderQueue(3100,false);
            pickEffect = new UIEffect(FindChild("PickEffect").transform);
            pickEffect.IsActive = false;

            uiReward = new UIRewardItem(FindChild("Reward").transform, false, true, RewardStyle.Normal, true);
            uiReward.SetSize(60);
            uiReward.IsEnable = false;
            AddMouseClickEvent(appleSprite.gameObject, OnAppleHandler);
        }

        public void setConfigData(WishTreePackageData _packInfoData, WishTreePackageConfig _config)
        {
            packageData = _packInfoData;
            config = _config;
            pickEffect.IsActive = false;
            // Only the first entry of the template's Rewards drives the icon, so a template with
            // several rewards shows just that one here.
            RewardTemplate _rewardTemplate  =  RewardManager.Instance.GetRewardTemplateById(_config.RewardId);
            RewardInfo reward = _rewardTemplate.Rewards[0];
            uiReward.SetData((RewardConstent.RewardType)reward.RewardType, reward.Id, reward.Count);
            
            // State 1 is the value PanelAppleTree writes after a pick, so packages that are
            // already picked stay hidden.
            if (packageData.packageState == 1)
            {
                this.IsActive = false;
            }
            else
            {
                this.IsActive = true;
                // Colors 22, 23 and 24 select the sprites apple1 to apple3; any other value keeps
                // whatever sprite name the prefab or an earlier call left.
                switch (config.PackageColor)
                {
                    case 22:
                        appleSprite.spriteName = "apple1";
                        break;
                    case 23:
                        appleSprite.spriteName = "apple2";
                        break;
                    case 24:
                        appleSprite.spriteName = "apple3";
                        break;
                    default:
                        break;
                }
            }
            // When a "Count" child exists, its bottom anchor is pinned to -1 on every call.
            UILabel counter = FindChildComponent<UILabel>("Count");
            if (counter != null)
            {
                counter.bottomAnchor.absolute = (-1);
            }
        }
        private void OnAppleHandler(object sender,EventArgs e)
        {
            // Passes the config's reward id as window data; WindowWishTreeAward unboxes it as an
            // int in OnShow.
            WindowManager.ToggleView(Constant.WindowType.WINDOW_WISHINGTREEAWRAD, config.RewardId);
        }

        public void LoadEffct()
        {
            // Reactivates and reloads the pick burst on each call, then gives CustomDestroy a
            // 2-second delay; PanelAppleTree hides the apple 1.5 seconds after calling this.
            pickEffect.IsActive = true;
            pickEffect.Load("eff_616_huiju",UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            pickEffect.CustomDestroy(2.0f);
        }

        public override void Clear()
        {
            // The null checks cover a Clear that runs before OnInitComponents has created the
            // effects.
            base.Clear();
            if (pickEffect != null)
                pickEffect.Clear();
            if (uiEffect != null)
                uiEffect.Clear();
        }
    }
}
