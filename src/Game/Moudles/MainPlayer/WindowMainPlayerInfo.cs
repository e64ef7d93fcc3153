/*
 * The player info window brings together a character summary, the resource property panel and
 * three restore rows for energy, stamina and attack flags. OnInitComponents localizes the static
 * titles, wires the buttons and wraps named children in their view classes. Each OnShow calls
 * RefreshUi: current and max values come from PlayerModelLocator, seconds to the next point from
 * RestoreManager and seconds per point from the recover template, and all of these go to the
 * restore rows. After that the property panel is shown. The buttons open other windows or, after a
 * confirm dialog, log the player out.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Home;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.Template.Level;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.MainPlayer
{
    public class WindowMainPlayerInfo :UIWindow
    {
        private MainPlayerPropertyInfo mainPlayerProperty;
        private UIMainCharInfo mainCharInfo;
        private UIMainPlayerRestoreItem energyMainPlayerRestore;
        private UIMainPlayerRestoreItem staminaMainPlayerRestore;
        private UIMainPlayerRestoreItem attackFlagMainPlayerRestore;

        private UILabel titleMainLbl;

        private SimpleButton accountBtn;
        private SimpleButton bindAccountBtn;
        private SimpleButton headChangeButton;
        private SimpleButton settingButton;
        private SimpleButton atlasButton;
        private UILabel playerLvlLabel;
        private UILabel titleFightLabel;
        private UILabel curEnergyTitle;
        private UILabel nextEnergyTitle;
        private UILabel fullEnergyTitle;
        private UILabel curStaminaTitle;
        private UILabel nextStaminaTitle;
        private UILabel fullStaminaTitle;
        private UILabel curAttackTitle;
        private UILabel nextAttackTitle;
        private UILabel fullAttackTitle;
        private BoxCollider headChangeBtnCollider;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // Titles are localized once at init, with a colon appended.
            this.curEnergyTitle = this.FindChildComponent<UILabel>("CurEnergyTitle");
            this.curEnergyTitle.text = Lang.GetValue(MoudleName.roleProperties, "energy") + ":";
            this.nextEnergyTitle = this.FindChildComponent<UILabel>("NextEnergyTitle");
            this.nextEnergyTitle.text = Lang.GetValue(MoudleName.roleProperties, "energyMaxTime") + ":";
            this.fullEnergyTitle = this.FindChildComponent<UILabel>("FullEnergyTitle");
            this.fullEnergyTitle.text = Lang.GetValue(MoudleName.roleProperties, "energyMaxTotalTime") + ":";

            this.curStaminaTitle = this.FindChildComponent<UILabel>("CurStaminaTitle");
            this.curStaminaTitle.text = Lang.GetValue(MoudleName.roleProperties, "endurance") + ":";
            this.nextStaminaTitle = this.FindChildComponent<UILabel>("NextStaminaTitle");
            this.nextStaminaTitle.text = Lang.GetValue(MoudleName.roleProperties, "enduranceMaxTime") + ":";
            this.fullStaminaTitle = this.FindChildComponent<UILabel>("FullStaminaTitle");
            this.fullStaminaTitle.text = Lang.GetValue(MoudleName.roleProperties, "enduranceMaxTotalTime") + ":";

            this.curAttackTitle = this.FindChildComponent<UILabel>("CurAttackTitle");
            this.curAttackTitle.text = Lang.GetValue(MoudleName.roleProperties, "zhengtaoling") + ":";
            this.nextAttackTitle = this.FindChildComponent<UILabel>("NextAttackTitle");
            this.nextAttackTitle.text = Lang.GetValue(MoudleName.roleProperties, "zhengtaolingTime") + ":";
            this.fullAttackTitle = this.FindChildComponent<UILabel>("FullAttackTitle");
            this.fullAttackTitle.text = Lang.GetValue(MoudleName.roleProperties, "zhengtaolingTotalTime") + ":";
            this.titleMainLbl = this.FindChildComponent<UILabel>("TitleMainLbl");
            this.titleMainLbl.text = Lang.GetValue(MoudleName.atlas, "playerInfo");
            AddChildMouseClickEvent("Close", OnClose);
            AddChildMouseClickEvent("HeadChangeBtn", OnChangeHead);
            AddChildMouseClickEvent("SettingBtn", OnSetting);
            AddChildMouseClickEvent("HeroAtlasBtn", OnHeroAtlas);
            AddChildMouseClickEvent("AccountBtn", OnAccount);

            // Each child view wraps an existing named child; the three restore rows share one
            // class and differ only in the data RefreshUi passes in.
            this.mainPlayerProperty = new MainPlayerPropertyInfo(FindChild("LayerProperties"));
            this.energyMainPlayerRestore = new UIMainPlayerRestoreItem(FindChild("RestoreEnergy"));
            this.staminaMainPlayerRestore = new UIMainPlayerRestoreItem(FindChild("RestoreStamina"));
            this.attackFlagMainPlayerRestore = new UIMainPlayerRestoreItem(FindChild("RestoreAttackFlag"));

            // Clicking the character summary toggles the same change-head window as the
            // HeadChangeBtn handler.
            this.mainCharInfo = new UIMainCharInfo(FindChild("LayerMainChar"), () =>
            {
                WindowManager.ToggleView(Constant.WindowType.WINDOW_CHANGE_CHAR_HEAD, null);
            });
            this.mainCharInfo.SetBarValueStyle(UIMainCharInfo.ExpBarValueStyle.Slash);

            this.headChangeButton = this.FindChildComponent<SimpleButton>("HeadChangeBtn");
            this.headChangeButton.Label = Lang.GetValue(MoudleName.atlas, "btnChangeHeadPortrait");
            // The collider is resized to 120 by 130 with its centre 60 up, so in local units the
            // hit area spans y from -5 to 125.
            headChangeBtnCollider = this.headChangeButton.transform.GetComponentInChildren<BoxCollider>();
            headChangeBtnCollider.size = new Vector3(120,130,0);
            headChangeBtnCollider.center=new Vector3(0,60,0);

            this.accountBtn = this.FindChildComponent<SimpleButton>("AccountBtn");
            this.accountBtn.Label = Lang.GetValue(MoudleName.atlas, "btnAccountNum");
            this.bindAccountBtn = this.FindChildComponent<SimpleButton>("BindAccountBtn");
            this.bindAccountBtn.Label = Lang.GetValue(MoudleName.login, "bindquicker");
            // The bind button starts hidden; when shown and clicked, OnBindAccount opens the
            // account window in bind mode.
            this.bindAccountBtn.IsActive = false;
            AddChildMouseClickEvent("BindAccountBtn", OnBindAccount);

            this.settingButton = this.FindChildComponent<SimpleButton>("SettingBtn");
            this.settingButton.Label = Lang.GetValue(MoudleName.atlas, "btnSet");
            this.atlasButton = this.FindChildComponent<SimpleButton>("HeroAtlasBtn");
            this.atlasButton.Label = Lang.GetValue(MoudleName.atlas, "btnAtlas");

            this.playerLvlLabel = this.FindChildComponent<UILabel>("PlayerLvlLabel");
            // Fills the localized level format's argument with an empty string, so only the label
            // text remains.
            this.playerLvlLabel.text = string.Format(Lang.GetValue(MoudleName.heroWindow, "textLevel"), string.Empty);

            this.titleFightLabel = this.FindChildComponent<UILabel>("TitleFightLabel");
            this.titleFightLabel.text = Lang.GetValue(MoudleName.roleProperties, "atkValue");
        }

        /// <summary>
        /// Child views are destroyed here because they are not windows. This includes the restore
        /// rows, which hide their countdowns in their own OnDestroy.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.mainCharInfo.Destroy();
            this.energyMainPlayerRestore.Destroy();
            this.staminaMainPlayerRestore.Destroy();
            this.attackFlagMainPlayerRestore.Destroy();
        }

        private void OnHeroAtlas(object sender, System.EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_HERO_ATLAS, null);
        }

        /// <summary>
        /// Opens a confirm/cancel alert. Only the confirm result reaches OnExitCallBack with ok
        /// true.
        /// </summary>
        private void OnAccount(object sender, System.EventArgs e)
        {
            TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.atlas, "confirmOutGame"), true, OnExitCallBack,
                Lang.GetValue(MoudleName.common, "confirm"), Lang.GetValue(MoudleName.common, "cancel"),
                Lang.GetValue(MoudleName.atlas, "exsitGame"), string.Empty, false, false);
        }

        private void OnExitCallBack(bool ok)
        {
            if (ok)
            {
                LoginController.Instance.Logout(true);
            }
        }

        /// <summary>
        /// Data is refreshed before the property panel is shown, and the panel is passed its own
        /// root's parent transform.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            this.RefreshUi();
            mainPlayerProperty.Show(this.mainPlayerProperty.ViewRoot.transform.parent);
            
        }

        private void OnSetting(object sender, System.EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_SYSTEMSETTING, null);
        }

        private void OnChangeHead(object sender, System.EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_CHANGE_CHAR_HEAD, null);
        }


        private void OnBindAccount(object sender, System.EventArgs e)
        {
            WindowManager.ShowWindow(Constant.WindowType.WINDOW_CREATE_ACCOUNT, Login.WindowReg.OpenType.BIND);
        }

        /// <summary>
        /// Each restore row gets (current, max, seconds to next point, seconds per point). Example:
        /// energy 50 of 60, 90 seconds to the next point and 360 per point means full in 90 + 9 ×
        /// 360 = 3330 seconds. The values are a snapshot taken at show time.
        /// </summary>
        private void RefreshUi()
        {
            this.mainCharInfo.RefreshUi();

            RecoverBaseTemplate baseTemplate = LevelUpManager.Instance.GetRecoverBaseTemplate();


            int eMax = PlayerModelLocator.Singleton.GetProperty((Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENERGY_MAX));
            int sMax = PlayerModelLocator.Singleton.GetProperty((Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENDUR_MAX));
            int aMax = PlayerModelLocator.Singleton.GetProperty((Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ATTACK_FLAG_MAX));

            int eCur = PlayerModelLocator.Singleton.GetProperty((Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENERGY));
            int sCur = PlayerModelLocator.Singleton.GetProperty((Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENDURANCE));
            int aCur = PlayerModelLocator.Singleton.GetProperty((Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ATTACK_FLAG));

            int eTime = RestoreManager.Instance.EnergyNextRestoreSeconds;
            int sTime = RestoreManager.Instance.StaminaNextRestoreSeconds;
            int aTime = RestoreManager.Instance.AtkFlagNextRestoreSeconds;

            this.energyMainPlayerRestore.SetData(eCur, eMax, eTime, baseTemplate.EnergyRecoverTimeSecs);
            this.staminaMainPlayerRestore.SetData(sCur, sMax, sTime, baseTemplate.EnduranceRecoverTimeSecs);
            this.attackFlagMainPlayerRestore.SetData(aCur, aMax, aTime, baseTemplate.AtkFlagRecoverTimeSecs);
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            Hide();
        }
    }
}
