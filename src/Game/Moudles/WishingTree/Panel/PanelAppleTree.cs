/*
 * Drives the wish-tree screen: up to eight apples at fixed positions, plus pick, refresh and
 * one-key buttons. setTreeData rebuilds the apples from a package list, and setBtnData fills the
 * cost and free-count labels and caches the costs the click handlers test against the player's
 * gold. The handlers only check gold and send a request message. Apple state changes happen in
 * setRefresh, setPickResult and setTreeData when they are called from outside. A single pick ends
 * in a prize tip, while a multi-pick opens the one-key window after two seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Moudles.WishingTree.Item;
using Assets.Scripts.Game.Template.WishTree;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Object = System.Object;

namespace Assets.Scripts.Game.Moudles.WishingTree.Panel
{
    public class PanelAppleTree : UIView
    {
        /// <summary>
        /// This is reused as the loop's current apple by setTreeData, setRefresh and setPickResult.
        /// </summary>
        private ItemApple itemApple;
        private GameObject appList;
        /// <summary>
        /// One slot position per package index under AppleList; setTreeData places package i at
        /// arrPos[i], so packageList must hold at most eight packages.
        /// </summary>
        private readonly Vector3[] arrPos = new[] {new Vector3(-362, -132), new Vector3(-184, -81), new Vector3(-99, 4), new Vector3(-39, -113), new Vector3(106, -95),new Vector3(218, -127),new Vector3(230, 47),new Vector3(389, -80)};
        private SimpleButton pickButton;
        private SimpleButton refreshButton;
        private SimpleLabel pickLabel;
        private SimpleLabel refreshLabel;
        private SimpleLabel oneKeyLabel;
        private UISprite oneKeyButton;
        private UIEffect uiEffect;
        private UISprite pickSprite;
        private List<ItemApple> listApple;
        /// <summary>
        /// These costs are cached by setBtnData and compared with the player's TotalGold in the
        /// click handlers.
        /// </summary>
        private int pickGold;
        private int refreshGold;
        private int onekeyNeedGold;
        /// <summary>
        /// Number of free refreshes left; while it is 1 or more, OnRefreshHandler sends the request
        /// whatever the gold.
        /// </summary>
        private int leftRefreshTimes;
        static Action<bool> acy;
        public PanelAppleTree(GameObject root)
        {
            this.ViewRoot = root;        
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            pickButton = FindChildComponent<SimpleButton>("PickButton");
            refreshButton = FindChildComponent<SimpleButton>("RefreshButton");
            pickLabel = FindChildComponent<SimpleLabel>("PickLabel");
            refreshLabel = FindChildComponent<SimpleLabel>("RefreshLabel");
            oneKeyLabel = FindChildComponent<SimpleLabel>("OneKeyLabel");
            oneKeyButton = FindChildComponent<UISprite>("OneKeyButton");
            // The tree effect starts hidden and is loaded only on refresh; the cost labels stay
            // hidden until setBtnData fills them.
            uiEffect = new UIEffect(FindChild("UIEffect").transform);
            uiEffect.IsActive = false;
            pickLabel.IsActive = false;
            refreshLabel.IsActive = false;
            appList =  FindChild("AppleList");
            listApple = new List<ItemApple>();
            AddMouseClickEvent(pickButton.gameObject,OnPickHandler);
            AddMouseClickEvent(refreshButton.gameObject,OnRefreshHandler);
            AddMouseClickEvent(oneKeyButton.gameObject,OnOneKeyHandler);
        }

        private void OnPickHandler(object sender,EventArgs e)
        {
            // If gold is below pickGold, a bubble shows and nothing is sent; otherwise only the
            // pick request goes out, with no local change.
            if (PlayerModelLocator.Singleton.TotalGold < pickGold)
            {
                
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.wishTree, "noEnoughMoney"));
                return;
            }
            WishtreeCGMessage.CG_WISH_TREE_PICK();
        }

        private void OnRefreshHandler(object sender, EventArgs e)
        {
            // The bubble shows only when gold is short and no free refresh is left. For example,
            // 10 gold against a cost of 20 with 0 free refreshes is blocked, but with 1 free
            // refresh left the request is sent.
            if (PlayerModelLocator.Singleton.TotalGold < refreshGold&&leftRefreshTimes<1)
            {
                
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.wishTree, "noEnoughMoney"));
                return;
            }
            // The tree effect is reloaded on every refresh and given a 3-second CustomDestroy; the
            // refresh request is sent right away, without waiting for it.
            uiEffect.IsActive = true;
            uiEffect.Load("eff_619_fudaishu",UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            uiEffect.SetShaderRenderQueue(3100,false);
            uiEffect.CustomDestroy(3.0f);
            WishtreeCGMessage.CG_WISH_TREE_REFRESH();
        }

        private void OnOneKeyHandler(object sender, EventArgs e)
        {
            if (PlayerModelLocator.Singleton.TotalGold < onekeyNeedGold)
            {
                
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.wishTree, "noEnoughMoney"));
                return;
            }
            // The one-key cost is formatted into the "moneyPickAll" text, and the pick-all request
            // is sent only if the player confirms the alert.
            string content = Lang.GetValue(MoudleName.wishTree, "moneyPickAll",new object[]{onekeyNeedGold});
            TipManager.Instance.Alert(-1, content, true, (isOk) =>
            {
                if (isOk) WishtreeCGMessage.CG_WISH_TREE_PICK_ALL();
            }, Lang.GetValue(MoudleName.common, "confirm"), Lang.GetValue(MoudleName.common, "thinkAgain"),Lang.GetValue(MoudleName.wishTree, "oneKeyPick"));
        }

        public void setTreeData(List<WishTreePackageData> packageList)
        {
            // Old apples are destroyed and cleared before new ones are built, so repeated calls
            // never stack apple objects under AppleList.
            Dictionary<int, WishTreePackageConfig> wishTreePackageConfigs = WishTreeManager.Singleton.GetWishTreePackageConfigs();
            foreach (var item in listApple)
            {
                item.Destroy();
                item.Clear();
            }
            listApple.Clear();
            WishTreePackageConfig _config;
            bool yes = true;
            // Each package i gets a new apple at arrPos[i], with its config looked up by package
            // id.
            for (int i = 0; i < packageList.Count; i++)
            {
                itemApple = new ItemApple(appList.transform);
                itemApple.LocalPostion = arrPos[i];
                wishTreePackageConfigs.TryGetValue(packageList[i].packageId, out _config);
                itemApple.setConfigData(packageList[i], _config);
                listApple.Add(itemApple);
                // The one-key button stays visible only if no package arrives with state 1. One
                // picked package hides it, and an empty list leaves it shown.
                if (packageList[i].packageState == 1)
                {
                    yes = false;
                }
            }
            setOneKeyButtonState(yes);
        }
        public void setRefresh() 
        {
            // Marks every apple as picked and hides it at once, with no effects; the apples stay
            // in listApple until setTreeData replaces them.
            for (int i = 0; i < listApple.Count; i++)
            {
                itemApple = listApple[i];
                itemApple.packageData.packageState = 1;
                itemApple.IsActive = false;
            }
        }

        public void setBtnData(int pickNeedGold, int _leftRefreshTimes,int refreshNeedGold, int _onekeyNeedGold = 0)
        {
            leftRefreshTimes = _leftRefreshTimes;
             // A cost of zero or less means a free pick: the "pickTimes" caption with a fixed
             // count of 1 and no gold icon, at x = -300. A positive cost is cached for
             // OnPickHandler and shown with the gold icon at x = -240.
             if (pickNeedGold<=0)
             {
                 pickLabel.Title = Lang.GetValue(MoudleName.wishTree,"pickTimes");
                 pickLabel.IconName = string.Empty;
                 pickLabel.Content = 1+ string.Empty;
                 pickLabel.transform.localPosition = new Vector3(-300, -23);
             }else
             {
                 pickGold = pickNeedGold;
                 pickLabel.Title = string.Empty;
                 pickLabel.IconName = "icon_gold";
                 pickLabel.Content = pickNeedGold + string.Empty;
                 pickLabel.transform.localPosition = new Vector3(-240, -23);
             }
             pickLabel.IsActive = true;
             // Free refreshes show as a count at x = 56; for example, 2 shows "2" and leaves
             // refreshGold unchanged. At zero, the gold cost is cached for OnRefreshHandler and
             // shown with the gold icon at x = 106.
             if (leftRefreshTimes>0)
             {
                 refreshLabel.Title =Lang.GetValue(MoudleName.wishTree,"refreshTims");
                 refreshLabel.IconName = string.Empty;
                 refreshLabel.Content = leftRefreshTimes + string.Empty;
                 refreshLabel.transform.localPosition = new Vector3(56, -23);
             }
             else
             {
                 refreshGold = refreshNeedGold;
                 refreshLabel.Title = string.Empty;
                 refreshLabel.IconName = "icon_gold";
                 refreshLabel.Content = refreshNeedGold+ string.Empty;
                 refreshLabel.transform.localPosition = new Vector3(106, -23);
             }
             refreshLabel.IsActive = true;
            
            // The one-key cost is always shown with the gold icon; a caller that omits it gets 0.
            onekeyNeedGold = _onekeyNeedGold;
            oneKeyLabel.Title = string.Empty;
            oneKeyLabel.IconName = "icon_gold";
            oneKeyLabel.Content = onekeyNeedGold + string.Empty;
            oneKeyLabel.IsActive = true;
        }

        public void setPickResult(List<int> list)
        {
            int packageId=0;
            // For one id, the matching apple plays its effect, is marked picked and hides after
            // 1.5 seconds with a prize tip, and the one-key button is hidden. An id that matches
            // no apple does nothing.
            if (list.Count == 1)
            {
                packageId = list[0];
                foreach (var item in listApple)
                {
                    if (item.packageData.packageId == packageId)
                    {
                        item.LoadEffct();
                        item.packageData.packageState = 1;

                        StartCoroutine(SetAppleHide(item,false));
                        setOneKeyButtonState(false);
                        return;
                    }
                }
            }
            else if (list.Count > 0)
            {
                // For several ids, each matching apple plays its effect and hides after 1.5
                // seconds without a tip, and the one-key window opens with the whole id list after
                // 2 seconds. An empty list does nothing.
                for (int i = 0; i < listApple.Count; i++)
                {
                    itemApple = listApple[i];
                    if (list.Contains(listApple[i].packageData.packageId))
                    {
                        itemApple.LoadEffct();
                        itemApple.packageData.packageState = 1;
                        StartCoroutine(SetAppleHide(itemApple, true));
                    }
                }
                StartCoroutine(WaitAndReFresh(list));
            }
        }

        /// <summary>
        /// The one-key label and button are always shown or hidden together.
        /// </summary>
        private void setOneKeyButtonState(bool bo)
        {
            oneKeyLabel.gameObject.SetActive(bo);
            oneKeyButton.gameObject.SetActive(bo);
        }

        IEnumerator WaitAndReFresh(List<int> list)
        {
            yield return new WaitForSeconds(2f);
            WindowManager.ToggleView(Constant.WindowType.WINDOW_WISHINGTREEONEKEY, list);
       
        }
        /// <summary>
        /// After 1.5 seconds the apple hides; when isHide is false, a prize tip for the apple's
        /// reward id follows, which is how single picks show their reward.
        /// </summary>
        IEnumerator SetAppleHide(ItemApple itemApple,bool isHide)
        {
            yield return new WaitForSeconds(1.5f);
                itemApple.IsActive = false;
            if (!isHide)
            {
                WindowPrizeTip.OpenPrizeTip(itemApple.config.RewardId, string.Empty);
            }
        }

        /// <summary>
        /// Clear calls Clear on each apple, while OnDestroy calls Destroy on each. Either one
        /// empties listApple, so whichever runs second finds no apples to handle.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            if (uiEffect != null)
                uiEffect.Clear();
            if (listApple != null)
            {
                foreach (ItemApple itemApple in listApple)
                {
                    itemApple.Clear();
                }
                listApple.Clear();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (uiEffect != null)
                uiEffect.Clear();
            if (listApple != null)
            {
                foreach (ItemApple itemApple in listApple)
                {
                    itemApple.Destroy();
                }
                listApple.Clear();
            }
        }
    }
}
