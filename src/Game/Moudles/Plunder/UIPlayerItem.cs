/*
 * Renders one plunder target in the player list and starts a plunder against it. OnData copies the
 * PlunderRoleInfoData into the labels and six hero slots, decides whether the five-times button
 * shows, and registers the plunder button as a guide point. A single-plunder click checks
 * endurance, may ask for confirmation while the protection clock exists, then hides the plunder
 * windows and requests a PvP battle. A five-times click opens the result window instead. Both
 * click handlers read the roleInfoData stored by OnData.
 */
namespace Assets.Scripts.Game.Moudles.Plunder
{
    using System;
    using System.Collections.Generic;

    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Moudles.Battle;
    using Assets.Scripts.Game.Moudles.MainPlayer;
    using Assets.Scripts.Game.Moudles.Shop;
    using Assets.Scripts.Game.Template.Hero;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;

    internal class UIPlayerItem : ListItem
    {
        private UIPlus nameLabel;
        private UILabel levelLabel;
        private UILabel rateLabel;
        /// <summary>
        /// Six slots built from the children HeroItem0 to HeroItem5; the six-slot loop in OnData
        /// relies on this fixed count.
        /// </summary>
        private List<HeroItem> heroItems;
        private SimpleButton plunderBtn;
        private SimpleButton fiveBtn;

        private PlunderRoleInfoData roleInfoData;

        /// <summary>
        /// Protection clock looked up by name on each single-plunder click; it is null when no such
        /// timer is registered.
        /// </summary>
        private TimerClock aviodClock;

        public UIPlayerItem()
        {
            Load("Plunder/UIPlayerItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            nameLabel = FindChildComponent<UIPlus>("Label_PlayerName");
            levelLabel = FindChildComponent<UILabel>("Label_Level");
            rateLabel = FindChildComponent<UILabel>("Label_Rate");

            heroItems = new List<HeroItem>();
            for (var i = 0; i < 6; i++)
            {
                var item = new HeroItem(FindChild("HeroItem" + i));
                heroItems.Add(item);
            }

            plunderBtn = FindChildComponent<SimpleButton>("SimpleButton_Plunder");
            fiveBtn = FindChildComponent<SimpleButton>("SimpleButton_Five");

            plunderBtn.Label = Lang.GetValue(MoudleName.plunder, "btnPlunder");
            fiveBtn.Label = Lang.GetValue(MoudleName.plunder, "btnFive");

            AddMouseClickEvent(plunderBtn.gameObject, OnPlunderOne);
            AddMouseClickEvent(fiveBtn.gameObject, OnPlunderFive);
        }

        protected override void OnData()
        {
            base.OnData();

            if (Data == null)
            {
                return;
            }
            roleInfoData = Data as PlunderRoleInfoData;
            nameLabel.Text = roleInfoData.name;
            levelLabel.text = roleInfoData.lvl.ToString();
            rateLabel.text = roleInfoData.probabilityDesc;

            var leaderTemplate = HeroManager.Singleton.GetHeroTemplate(roleInfoData.leaderTempateId);
            // The name color comes from the leader's star rank, not from the player's level.
            nameLabel.Color = ColorType.GetColorByStar(leaderTemplate.Star);
            var count = roleInfoData.heroIds.Count;
            // Slots past the team size are hidden; with three heroIds, slots 0-2 show heroes and
            // slots 3-5 are deactivated.
            for (var i = 0; i < 6; i++)
            {
                var item = heroItems[i];
                if (i < count)
                {
                    item.IsActive = true;
                    var heroTemplate = HeroManager.Singleton.GetHeroTemplate(roleInfoData.heroIds[i]);
                    item.SetData(heroTemplate);
                }
                else
                {
                    item.IsActive = false;
                }
            }

            // When this check returns true, the five-times button is hidden whatever the count.
            // Otherwise it shows only if more than one plunder remains, so a plunderCount of 1
            // hides it.
            if (FuncOpenManager.Instance.CheckFunViewState((int)FuncType.PlunderFiveCount))
            {
                fiveBtn.IsActive = false;
            }
            else
            {
                fiveBtn.IsActive = roleInfoData.plunderCount > 1;
            }

            // The key includes ItemIndex so that each row registers its own guide point instead of
            // overwriting another row's.
            Assets.Scripts.Game.Message.ModelLocator.UIModelLocator.Singleton.AddUI("btn_plundergo" + ItemIndex,
                                                        new Assets.Scripts.Game.Message.ModelLocator.UIPointObject(plunderBtn.gameObject, OnPlunderOne, 0.2f));
        }

        void OnPlunderOne(object sender, EventArgs e)
        {
            //判断挑战次数
            var flag = roleInfoData.plunderCount == 1;

            // Re-read at click time, so a protection that started or ended since OnData is taken
            // into account.
            aviodClock = TimerManager.Instance.Get("PLUNDER_AVOID_CLOCK");

            // Too little endurance for one plunder opens the stamina purchase window and starts
            // nothing.
            if (PlunderManager.Singleton.PlunderNeedCost > Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_ENDURANCE))
            {
                WindowSimpleShop.OpenWindowBuyItem(WindowSimpleShop.StaminaBuyType);
                return;
            }

            // With exactly one plunder left while the protection clock exists, the player must
            // confirm the warning before the battle starts; declining does nothing.
            if (flag && aviodClock != null)
            {
                
                string message = Lang.GetValue(MoudleName.plunder, "protectTip3");

                TipManager.Instance.Alert(-1, message, true, isOk =>
                {
                    if (isOk)
                    {

                        //close normal
                        WindowManager.HideWindow(Constant.WindowType.WINDOW_PLUNDER);
                        WindowManager.HideWindow(Constant.WindowType.WINDOW_PLUNDER_LIST);

                        // The windows are hidden first. Then the battle type is set from PvP type
                        // 2 and level-up data caching begins before the battle request, the same
                        // order as the unconfirmed branch below.
                        BattleResult.SetBattleTypeViaPvPType(2);
                        WindowMainPlayerLevelUp.StartCacheData();
                        BattleResult.RequestPvpBattle(roleInfoData.roleId, 2);
                    }
                });
            }
            else
            {

                //close normal
                WindowManager.HideWindow(Constant.WindowType.WINDOW_PLUNDER);
                WindowManager.HideWindow(Constant.WindowType.WINDOW_PLUNDER_LIST);

                BattleResult.SetBattleTypeViaPvPType(2);
                WindowMainPlayerLevelUp.StartCacheData();
                BattleResult.RequestPvpBattle(roleInfoData.roleId, 2);
            }
        }

        void OnPlunderFive(object sender, EventArgs e)
        {
            // CheckFun gates the feature; when it fails, nothing happens here.
            if (FuncOpenManager.Instance.CheckFun(FuncType.PlunderFiveCount))
            {
                if (PlunderManager.Singleton.PlunderNeedCost > Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_ENDURANCE))
                {
                    WindowSimpleShop.OpenWindowBuyItem(WindowSimpleShop.StaminaBuyType);
                    return;
                }

                WindowManager.HideWindow(Constant.WindowType.WINDOW_PLUNDER_LIST);
                WindowManager.ToggleView(Constant.WindowType.WINDOW_PLUNDER_RESULT, (int)roleInfoData.roleId);
            }
        }
    }
}
