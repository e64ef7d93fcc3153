/*
 * Main hero screen with two tabs driven by a ToggleGroup. Index 0 lists owned heroes with a bag
 * capacity readout and break and sale buttons; index 1 lists hero fragments. OnMenuChange rebuilds
 * the selected tab from PlayerModelLocator. Notifications, the bound hero list and fragment
 * composition call back into it or into HeroChipRemindFlag, which also sets a home-screen flag.
 * Subscriptions made in OnInitComponents are undone in OnDestroy, and closing re-enables the main
 * 3D scene.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Hero
{
    public class WindowHero : UIWindow
    {
        private IconButton breakBtn;
        private IconButton saleBtn;
        private ToggleGroup menuGroup;
        private UIList heroList;
        private UIList soulList;
        private GameObject capacityObj;
        private SimpleLabel capacityLabel;
        /// <summary>
        /// Reminder sprites: heroRemindFlag marks a fragment that can be composed, breakRemindFlag
        /// a possible break; both start hidden.
        /// </summary>
        private UISprite heroRemindFlag;
        private UISprite breakRemindFlag;
        /// <summary>
        /// Kept so that OnDestroy can unbind the same binding made at init.
        /// </summary>
        private BindArgs bindArgs;

        public WindowHero()
            : base()
        {
        }
        protected override void OnInitComponents()
        {
            this.IsRenderUIByOnShow = true;
            this.IsDisableRenderUIByOnHide = true; 
            
            base.OnInitComponents();
            this.menuGroup = this.FindChildComponent<ToggleGroup>("MenuGroup");
            this.menuGroup.OnChange += new Action(this.OnMenuChange);
            // Expects at least two SimpleButtons under MenuGroup, in tab order: heroes first,
            // fragments second.
            SimpleButton[] comps = this.menuGroup.GetComponentsInChildren<SimpleButton>();
            comps[0].Label = Lang.GetValue(MoudleName.heroWindow, "heroTitle");
            comps[1].Label = Lang.GetValue(MoudleName.heroWindow, "heroFragTitle");

            this.heroRemindFlag = this.FindChildComponent<UISprite>("HeroRemindFlag");
            this.heroRemindFlag.gameObject.SetActive(false);

            this.heroList = this.FindChildComponent<UIList>("HeroList");
            this.soulList = this.FindChildComponent<UIList>("SoulList");
            this.heroList.Initialize<UIHeroItem>(8);
            this.soulList.Initialize<UISoulItem>(8);


            this.capacityObj = this.FindChild("Capacity");
            this.capacityLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Capacity");
            this.capacityLabel.Title = Lang.GetValue(MoudleName.common, "bagSize");

            this.breakBtn = this.FindChildComponent<IconButton>("IconButton_Break");
            this.breakRemindFlag = this.FindChildComponent<UISprite>("BreakFlag");
            this.breakRemindFlag.gameObject.SetActive(false);

            this.saleBtn = this.FindChildComponent<IconButton>("IconButton_Sale");
            IconButton closeBtn = this.FindChildComponent<IconButton>("IconButton_Close");

            UIView.AddMouseClickEvent(closeBtn.gameObject, this.OnClickClose);
            UIView.AddMouseClickEvent(this.breakBtn.gameObject, this.OnClickBreak);
            UIView.AddMouseClickEvent(this.saleBtn.gameObject, this.OnClickSale);

            // Each subscription has a matching UnSubscribe in OnDestroy; the bag-size key is the
            // property-change event name with the hero bag size property appended.
            NotificationManager.Instance.Subscribe("REFINE_RFRESHVIW", this.RefreshView);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_HERO_BAG_SIZE, this.OnChangeBagSize);
            NotificationManager.Instance.Subscribe("GC_HERO_COMPOSE_SUCC", this.GC_HERO_COMPOSE_SUCC);
            // A change to the bound heros list refreshes the view only while the hero tab is
            // selected; the fragment tab is refreshed from GC_HERO_COMPOSE_SUCC and RefreshView
            // instead.
            this.bindArgs = PlayerModelLocator.Singleton.GetBindListArg("heros", (BindArgs param) =>
            {
                if (this.menuGroup.SelectIndex == 0)
                {
                    this.OnMenuChange();
                }
            });
            this.Bind(this.bindArgs);

            // Select the hero tab at init; the OnChange handler is subscribed before this
            // assignment.
            this.menuGroup.SelectIndex = 0;
            UIModelLocator.Singleton.AddUI("btn_heroclose", new UIPointObject(closeBtn.gameObject, this.OnClickClose));
            UIModelLocator.Singleton.AddUI("btn_herobreak", new UIPointObject(this.breakBtn.gameObject, this.OnClickBreak, 0.2f));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("REFINE_RFRESHVIW", this.RefreshView);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_HERO_BAG_SIZE, this.OnChangeBagSize);
            NotificationManager.Instance.UnSubscribe("GC_HERO_COMPOSE_SUCC", this.GC_HERO_COMPOSE_SUCC);
            this.heroList.Clear();
            this.UnBind(this.bindArgs);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // If the hero tab is already selected, it is rebuilt directly; otherwise switching the
            // index to 0 leaves the rebuild to the OnChange handler.
            if (this.menuGroup.SelectIndex == 0)
            {
                this.OnMenuChange();
            }
            else
            {
                this.menuGroup.SelectIndex = 0;
            }
            HeroChipRemindFlag();
            HeroBreakRemindFlag();
            // Reset RefineManager and set its state to the hero refine type before OnClickBreak
            // can call OpenRefine.
            RefineManager.Singleton.Clear();
            RefineManager.Singleton.CurState = Game.Moudles.Refine.ContentRefine.RefineType.Hero;
        }
        private void HeroBreakRemindFlag()
        {
            // With the reminder switch off, the method returns without touching the flag, which
            // keeps its last state.
            bool isOpen = PlayerModelLocator.Singleton.OpenRemindFlagFunc();
            if (!isOpen)//提醒开关
                return;
            bool canBreak = RemindFlagManager.Singleton.CanHeroBreak();
            if (canBreak && this.breakRemindFlag != null)
            {
                this.breakRemindFlag.gameObject.SetActive(true);
            }
            else
            {
                this.breakRemindFlag.gameObject.SetActive(false);
            }
        }
        private void HeroChipRemindFlag()
        {
            var datas = PlayerModelLocator.Singleton.heroSpirits;
            bool canCompose = false;
            // Stop at the first fragment that can be composed: its count must reach ComposeCount
            // and the template must allow composing. For example, 30 of 50 fails, while 50 of 50
            // passes if CanCompose is true; fragments without a template are skipped.
            foreach (var d in datas)
            {
                var template = HeroManager.Singleton.GetHeroTemplate(d.templateId);
                if (template == null) continue;
                canCompose = d.count >= template.ComposeCount ? true : false;
                canCompose = canCompose && template.CanCompose;
                if (canCompose)
                {
                    break;
                }
            }
            if (canCompose)
            {
                this.heroRemindFlag.gameObject.SetActive(true);
            }
            else
            {
                this.heroRemindFlag.gameObject.SetActive(false);
            }
            // Home function flag 3 is lit when either a compose or a break is possible, without
            // the reminder switch check used in HeroBreakRemindFlag.
            bool heroBreak = RemindFlagManager.Singleton.CanHeroBreak();
            if (canCompose || heroBreak)
            {
                RemindFlagManager.Singleton.OnChangeHomeFuncFlagState(3, true);
            }
            else
            {
                RemindFlagManager.Singleton.OnChangeHomeFuncFlagState(3, false);
            }
        }
        private void OnMenuChange()
        {
            // Switching tabs clears the other list's items and swaps which list and controls are
            // visible. It then sorts the collection taken from PlayerModelLocator and passes it to
            // the visible list.
            if (this.menuGroup.SelectIndex == 0)
            {
                soulList.ClearAllItem();
                this.soulList.gameObject.SetActive(false);
                this.heroList.gameObject.SetActive(true);
                this.capacityObj.SetActive(true);
                var heros = PlayerModelLocator.Singleton.heros;
                heros.Sort(HeroManager.HeroCompare);
                heroList.SetDataProvider(heros, true);
                // Refresh the count/capacity readout, which is shown only on the hero tab.
                this.OnChangeBagSize(null);
                this.breakBtn.IsActive = true;
                this.saleBtn.IsActive = true;
            }
            else if (this.menuGroup.SelectIndex == 1)
            {
                heroList.ClearAllItem();
                this.heroList.gameObject.SetActive(false);
                this.soulList.gameObject.SetActive(true);
                this.capacityObj.SetActive(false);
                var chips = PlayerModelLocator.Singleton.heroSpirits;
                chips.Sort(HeroManager.HeroSpiritCompare);
                soulList.SetDataProvider(chips, true);
                this.breakBtn.IsActive = false;
                this.saleBtn.IsActive = false;
            }
        }

        private void GC_HERO_COMPOSE_SUCC(MessageObject eb)
        {
            // The fragment list is refreshed only if visible, but the reminder flag is recomputed
            // either way. MsgValue must be an object[] whose element 1 is the int passed to the
            // recruit success window.
            if (this.menuGroup.SelectIndex == 1)
            {
                var chips = PlayerModelLocator.Singleton.heroSpirits;
                chips.Sort(HeroManager.HeroSpiritCompare);
                soulList.SetDataProvider(chips, true);
            }
            HeroChipRemindFlag();
            object[] objs = (object[])eb.MsgValue;
            int id = (int)objs[1];
            WindowManager.ToggleView(WindowType.Window_RECRUITHEROSUCCESS, id);
        }

        private void RefreshView(MessageObject eb)
        {
            // Ignored while the window is inactive; OnShow rebuilds the tab when it opens again.
            if (!this.IsActive)
                return;
            this.OnMenuChange();
            HeroChipRemindFlag();
        }

        private void OnClickBreak(object sender, EventArgs e)
        {
            RefineManager.Singleton.OpenRefine();
        }

        private void OnClickSale(object sender, EventArgs e)
        {
            //卖武将
            WindowManager.CurrentWindow = WindowType.WINDOW_SALE_HERO;
        }

        private void OnChangeBagSize(MessageObject eb)
        {
            int bagCapacity = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_HERO_BAG_SIZE);

            // Shows owned heroes over capacity: for example, 45 heroes with bag size 60 gives
            // "45/60". The message argument is unused, so OnMenuChange can pass null.
            this.capacityLabel.Content = PlayerModelLocator.Singleton.heros.Count + "/" + bagCapacity;
        }

        private void OnClickClose(object sender, EventArgs e)
        {
            this.Hide();
            // Re-enable the main 3D scene on close; model resources are cleared only when no other
            // window is still active.
            SceneManager.Instance.CurMain3DScene.SetEnable(true);
            if (!WindowManager.Instance.IsHasActiveWindow())
            {
                GameUtils.ClearModelResource();
            }
        }
    }
}
