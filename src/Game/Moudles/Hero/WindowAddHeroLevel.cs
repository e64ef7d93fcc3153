/*
 * Lets the player pick heroes to consume for levelling up, working on a copy of the committed
 * selection. Each show copies HeroDetailManager.realCostList into testCostList and lists the
 * non-fighting heroes as UILevelHeroItem rows that edit that copy. Refresh runs on show and on
 * every TEST_LEVELUP_RESULT notice, and redraws the experience total and the count. Confirming
 * copies the working list back to realCostList and sends REAL_LEVELUP_RESULT. Closing discards the
 * working list.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Widget;

using System;
using System.Collections.Generic;

using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Moudles.Chat;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.Skill;
using Assets.Scripts.Core.World.RenderUI;


namespace Assets.Scripts.Game.Moudles.Hero
{
    class WindowAddHeroLevel : UIWindow
    {
        private SimpleLabel heroCountLabel;
        private SimpleLabel expLabel;
        private UIList heroList;
        private SimpleButton okBtn;


        public WindowAddHeroLevel()
            : base()
        {
        }


        protected override void OnInitComponents()
        {
            this.IsRenderUIByOnShow = true;
            this.IsDisableRenderUIByOnHide = false;

            base.OnInitComponents();
            this.heroCountLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_SelectCount", null);
            this.expLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_GetExp", null);
            this.okBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Ok", null);

            this.heroCountLabel.Title = Lang.GetValue(MoudleName.heroWindow, "selectHeroCount", new object[0]);
            this.expLabel.Title = Lang.GetValue(MoudleName.heroWindow, "getExpCount", new object[0]);
            this.okBtn.Label = Lang.GetValue(MoudleName.common, "confirm", new object[0]);

            this.heroList = this.FindChildComponent<UIList>("HeroList");
            this.heroList.Initialize<UILevelHeroItem>(5);

            AddChildMouseClickEvent("IconButton_Close", this.OnClose);
            UIView.AddMouseClickEvent(this.okBtn.gameObject, new EventHandler<EventArgs>(this.OnClickOk));

            // Subscribed once at init and removed only in OnDestroy, so Refresh stays hooked up
            // while the window is hidden.
            NotificationManager.Instance.Subscribe(HeroDetailManager.TEST_LEVELUP_RESULT, Refresh);

            UIModelLocator.Singleton.AddUI("btn_swallowcommit", new UIPointObject(this.okBtn,this.OnClickOk));
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();

            NotificationManager.Instance.UnSubscribe(HeroDetailManager.TEST_LEVELUP_RESULT, Refresh);

           
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The working list is a new list, so ticking rows changes only this copy until OK
            // commits it.
            HeroDetailManager.Singleton.testCostList = new List<long>(HeroDetailManager.Singleton.realCostList);
            this.heroList.SetDataProvider(HeroDetailManager.Singleton.GetNotFightHeros(),true, true);
            // Passes the working list to the manager before the first Refresh reads its totals.
            HeroDetailManager.Singleton.GetHeroLevelUpExp(HeroDetailManager.Singleton.testCostList);
            Refresh(null);
        }

        private void OnClickOk(object sender, EventArgs e)
        {
            // When IsContainPurple is set, the commit waits for the player's answer. Answering no
            // keeps the window open and the working list unchanged.
            if (HeroDetailManager.Singleton.IsContainPurple)
            {
                TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.heroWindow, "costLevelTip"), true,
                    delegate(bool isOk)
                    {
                        if (isOk)
                        {
                            this.Hide();
                            // Commits a copy, so later edits to testCostList do not touch the
                            // committed list. The window hides before the notice is sent.
                            HeroDetailManager.Singleton.realCostList = new List<long>(HeroDetailManager.Singleton.testCostList);
                            NotificationManager.Instance.Notify(HeroDetailManager.REAL_LEVELUP_RESULT);
                        }
                        return;
                    }
                    );
            }
            else
            {
                this.Hide();
                HeroDetailManager.Singleton.realCostList = new List<long>(HeroDetailManager.Singleton.testCostList);
                NotificationManager.Instance.Notify(HeroDetailManager.REAL_LEVELUP_RESULT);
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
            // Closing commits nothing, and the next OnShow rebuilds testCostList from
            // realCostList.
            this.heroList.ClearAllItem();
        }
        private void Refresh(MessageObject eb)
        {
            this.expLabel.Content = HeroDetailManager.Singleton.TargetExp.ToString();
            this.heroCountLabel.Content = HeroDetailManager.Singleton.testCostList.Count.ToString();
            
            int playerMaxLevel = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
            int currentLevel = HeroDetailManager.Singleton.TargetLevel;
            // Warns when the selected experience would take the hero past the player's own level,
            // for example target level 42 with the player at 40. The selection is left as it is.
            if (currentLevel > playerMaxLevel)
            {
               TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "heroExpFull"), null, CSS.Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
            }
        }
    }
}
