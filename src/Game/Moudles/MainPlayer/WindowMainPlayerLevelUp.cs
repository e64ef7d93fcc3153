/*
 * Records the player's level, energy and endurance before a change and, once the change lands,
 * shows a window that compares the old values with the current ones. StartCacheData fills the
 * static snapshot and must run before ShowLevelUp or OnShow, which both read it. ShowLevelUp opens
 * the window only when the level really rose; otherwise it goes straight to RaidUIManager's cached
 * message window. While the window is shown, energy and endurance notifications keep their rows
 * current, and a list of UIFuncDisplayItem rows shows the functions tied to the new level. Hiding
 * the window unsubscribes, resumes the cached message flow unless a guide step skipped it, and
 * destroys the view.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.State;
using Assets.Scripts.Game.Template.Level;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.MainPlayer
{
    /// <summary>
    /// 升级窗口
    /// </summary>
    public class WindowMainPlayerLevelUp : UIWindow
    {
        /// <summary>
        /// List of UIFuncDisplayItem rows, filled in OnShow with the ids that GetFunIds returns for
        /// the current level.
        /// </summary>
        private UIList funcDisplayList;

        private UIPropChangedItem lvlChangedItem;

        private UIPropChangedItem energyChangedItem;

        private UIPropChangedItem staminaChangedItem;

        /// <summary>
        /// Static callback passed to ShowLevelUp; it is invoked every time ShowLevelUp runs,
        /// whether or not the window opens.
        /// </summary>
        private static Action mcallBack;

        //Effect
        private UIEffect uiEffectForward;
        private UIEffect uiEffectBack;

        /// <summary>
        /// Set by UIFuncDisplayItem.OnGuide to stop OnHide from reopening the cached message
        /// window; OnHide resets it to false every time it runs.
        /// </summary>
        public static bool IsLevelSkipMission = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public WindowMainPlayerLevelUp()
        {

        }

        /// <summary>
        /// Static snapshot shared by every instance: PreLvl, PreEnergy and PreStamina as they were
        /// when StartCacheData last ran.
        /// </summary>
        private static LevelUpInfoData lvlUpInfoData = null;

        /// <summary>
        /// Creates the snapshot on first use and then overwrites its three fields, so each call
        /// replaces the previous baseline.
        /// </summary>
        public static void StartCacheData()
        {
            if (lvlUpInfoData == null)
            {
                lvlUpInfoData = new LevelUpInfoData();
            }
            lvlUpInfoData.PreLvl = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
            lvlUpInfoData.PreEnergy = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENERGY);
            lvlUpInfoData.PreStamina = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENDURANCE);
        }

        /// <summary>
        /// Throws if StartCacheData has never run, because lvlUpInfoData is still null.
        /// </summary>
        public static void ShowLevelUp(bool isToggle = false, Action callBack = null)
        {
            mcallBack = callBack;
            int currentLv = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
            // Only a strict rise counts: snapshot level 5 and current level 6 opens the window,
            // while 5 and 5 does not.
            bool isLv = currentLv > lvlUpInfoData.PreLvl;
            // The callback runs before the level branch, so anything it does takes effect before
            // the window or the message window appears.
            if(mcallBack!=null)
            {
                mcallBack();
            }

            if (isLv)
            {
                // Lets guides triggered by level run before the window is shown.
                GuideManager.Singleton.CheckGuide(true, GuideTrigger.Trigger_Level);

                // With isToggle the window is switched through ToggleView; otherwise it is made
                // the current window directly.
                if (isToggle)
                    WindowManager.ToggleView(WindowType.WINDOW_MAIN_PLAYER_LEVELUP);
                else
                    WindowManager.CurrentWindow = WindowType.WINDOW_MAIN_PLAYER_LEVELUP;

            }
            else
            {
                // No level gain means no window, so the cached message window that OnHide would
                // normally resume is shown right away.
                RaidUIManager.Instance.ShowCachedMsgWindow();
            }
        }

        /// <summary>
        /// Runs the setup once: localized titles, the close button, the list, the three value rows,
        /// the two effects and the close-button guide point.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // 数值改变Label
            var LevelTitleLbl = FindChildComponent<UILabel>("LevelTitle");
            LevelTitleLbl.text = Lang.GetValue(MoudleName.roleProperties, "level");
            var EnergyTitleLbl = FindChildComponent<UILabel>("EnergyTitle");
            EnergyTitleLbl.text = Lang.GetValue(MoudleName.roleProperties, "energy");
            var StaminaTitleLbl = FindChildComponent<UILabel>("StaminaTitle");
            StaminaTitleLbl.text = Lang.GetValue(MoudleName.roleProperties, "endurance");

            

            var closeBtn = FindChildComponent<IconButton>("IconButton_Close");
            AddMouseClickEvent(closeBtn.gameObject, OnClose);

            funcDisplayList = FindChildComponent<UIList>("FunDispList");
            // Prepares the list with UIFuncDisplayItem as the row type and 5 as the Initialize
            // argument.
            funcDisplayList.Initialize<UIFuncDisplayItem>(5);

            lvlChangedItem = new UIPropChangedItem(FindChild("layer_level"));
            energyChangedItem = new UIPropChangedItem(FindChild("layer_energy"));
            staminaChangedItem = new UIPropChangedItem(FindChild("layer_stamina"));

            // The front and back effects are attached here but loaded only in OnShow, and only
            // when the device is not low-end.
            uiEffectForward = new UIEffect(FindChild("UIEffectForward").transform);
            uiEffectBack = new UIEffect(FindChild("UIEffectBack").transform);

            //注册新手引导点
            UIPointObject closePointObject = new UIPointObject(closeBtn.gameObject, OnClose, 0, false);
            closePointObject.contentOffset = new Vector3(-20, 100, 0);
            // Registers the close button under the guide key btn_levelupclose so guide steps can
            // point at it and trigger OnClose.
            UIModelLocator.Singleton.AddUI("btn_levelupclose", closePointObject);

        }

        protected override void OnShow()
        {
            base.OnShow();
            
            int currentLevel = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);

            // Each row shows the snapshot value next to the live property, for example level 5
            // next to level 6.
            lvlChangedItem.SetData(lvlUpInfoData.PreLvl, currentLevel);

            energyChangedItem.SetData(lvlUpInfoData.PreEnergy, PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENERGY));

            staminaChangedItem.SetData(lvlUpInfoData.PreStamina, PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENDURANCE));

            // Subscriptions are paired with the UnSubscribe calls in OnHide, so they last only
            // while the window is visible.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_ENERGY, OnEnegryChanged);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_ENDURANCE, OnEnduranceChanged);

            // The function list uses the current level, not the snapshot level.
            funcDisplayList.SetDataProvider(GetFunIds(currentLevel), true);


            // On low-end devices the method returns here, so neither effect is loaded or given a
            // render queue.
            if (AppManager.Instance.IsLower())
                return;

            uiEffectForward.Load("eff_510_wjjinjiecg-qian", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            uiEffectBack.Load("eff_510_wjjinjiecg-hou", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);

            uiEffectForward.SetShaderRenderQueue(4200);
            uiEffectBack.SetShaderRenderQueue(4200);
        }

        /// <summary>
        /// Refreshes the energy row whenever the energy property changes while the window is open;
        /// the null check skips it if no snapshot exists.
        /// </summary>
        private void OnEnegryChanged(MessageObject eb)
        {
            if (lvlUpInfoData != null)
            {
                energyChangedItem.SetData(lvlUpInfoData.PreEnergy, PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENERGY));
            }
        }

        /// <summary>
        /// Same as OnEnegryChanged, for the endurance row.
        /// </summary>
        private void OnEnduranceChanged(MessageObject eb)
        {
            if (lvlUpInfoData != null)
            {
                staminaChangedItem.SetData(lvlUpInfoData.PreStamina, PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENDURANCE));
            }
        }

        /// <summary>
        /// Walks down from the given level to the nearest level whose template has a non-empty
        /// ShowFuncIds. If level 10 has none and level 9 lists [3, 7], the result is [3, 7]; if
        /// nothing down to level 1 has any, the result is an empty list.
        /// </summary>
        private List<int> GetFunIds(int level)
        {
            LevelUpTemplate temp = LevelUpManager.Instance.GetLevelUpTemplate(level);
            if (temp.ShowFuncIds != null && temp.ShowFuncIds.Count > 0)
            {
                return temp.ShowFuncIds;
            }
            else
            {
                if (level > 1)
                {
                    level--;
                    return GetFunIds(level);
                }
                return new List<int>();
            }
        }

        /// <summary>
        /// The order matters: the cached message window is resumed before the flag is cleared, and
        /// the notifications are dropped before the view is destroyed.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            // When OnGuide has sent the player home, the cached message window is not shown here.
            if (!IsLevelSkipMission)
            {
                RaidUIManager.Instance.ShowCachedMsgWindow();
            }
            IsLevelSkipMission = false;

            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_ENERGY, OnEnegryChanged);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_ENDURANCE, OnEnduranceChanged);
            // Runs CheckFiveStar after every close of this window.
            FiveStarManager.Singleton.CheckFiveStar();
            Destroy();
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }

    /// <summary>
    /// One value row of the level-up window: a "before" label and an "after" label under the given
    /// root object.
    /// </summary>
    public class UIPropChangedItem : UIView
    {
        private UILabel preLbl;
        private UILabel afterLbl;

        public UIPropChangedItem(GameObject root)
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            preLbl = FindChildComponent<UILabel>("PreLbl");
            afterLbl = FindChildComponent<UILabel>("AfterLbl");
        }

        /// <summary>
        /// Writes both numbers as plain integers, with no formatting or comparison.
        /// </summary>
        public void SetData(int pre, int after)
        {
            preLbl.text = pre.ToString();
            afterLbl.text = after.ToString();
        }
    }

    /// <summary>
    /// 功能显示项
    /// </summary>
    public class UIFuncDisplayItem : ListItem
    {
        private Image iconImage;
        private TweenScale tweenScale;
        private TweenPosition tweenPosition;
        private UILabel nameLbl;
        private UILabel desLbl;
        private UILabel openLvlLbl;
        private UILabel openLbl;
        private SimpleButton gotoSimpleButton;

        /// <summary>
        /// Template of the shown function; OnGoto reads its Id and JumpUI.
        /// </summary>
        private LevelFunctionTemplate lvlFuncTemp;
        /// <summary>
        /// Set by the guide point callback when its data equals 1; OnGuide reads it to choose
        /// between returning home and a normal jump.
        /// </summary>
        private bool isOpenMainUI;
        public UIFuncDisplayItem()
        {
            Load("MainPlayer/UIFunDispItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            iconImage = FindChildComponent<Image>("Image_Icon");
            tweenScale = FindChildComponent<TweenScale>("Icon");
            tweenPosition = FindChildComponent<TweenPosition>("Icon");
            // Both tweens stay off until the unlock animation in OnData turns them on.
            tweenScale.enabled = false;
            tweenPosition.enabled = false;

            nameLbl = FindChildComponent<UILabel>("NameLbl");
            desLbl = FindChildComponent<UILabel>("DescLbl");
            openLvlLbl = FindChildComponent<UILabel>("OpenLvlLbl");
            openLbl = FindChildComponent<UILabel>("OpenLbl");

            gotoSimpleButton = FindChildComponent<SimpleButton>("SimpleButton_Goto");
            gotoSimpleButton.Label = Lang.GetValue(MoudleName.fromway, "btnGoto");
            AddMouseClickEvent(gotoSimpleButton.gameObject, OnGoto);

        }

        /// <summary>
        /// Closes every window and then jumps to the function's UI through JumpUIManager.
        /// </summary>
        private void OnGoto(object sender, EventArgs e)
        {
            WindowManager.HideAllWindow();
            JumpUIManager.Singleton.Jump(lvlFuncTemp.Id, lvlFuncTemp.JumpUI);
        }

        protected override void OnData()
        {
            base.OnData();

            // Data must be a boxed int here, or the cast throws.
            int id = (int)Data;
            lvlFuncTemp = LevelUpManager.Instance.GetLevelFunctionTemplate(id);
            nameLbl.text = lvlFuncTemp.Name;
            desLbl.text = lvlFuncTemp.Desc;
            iconImage.Source = LevelUpManager.Instance.GetFuncIcon(id);
            int level = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
            // A function counts as open only if FuncOpenManager reports it open and it is not
            // closed by the service.
            bool isFunOpen = FuncOpenManager.Instance.IsFuncOpen(id) && !FuncOpenManager.Instance.IsCloseFuncByService(id);
            // The goto button appears only for open functions that have a jump target; JumpUI 0
            // means there is nowhere to go.
            gotoSimpleButton.IsActive = isFunOpen && lvlFuncTemp.JumpUI != 0;
            // The open-level label is shown exactly when the goto button is hidden: for a closed
            // function it shows the required level, and for an open one without a target it shows
            // the already-open text.
            openLvlLbl.gameObject.SetActive(!gotoSimpleButton.IsActive);
            if (!isFunOpen)
            {
                openLvlLbl.text = Lang.GetValue(MoudleName.fromway, "openLevel", lvlFuncTemp.OpenLevel);
            }
            else
            {
                if (lvlFuncTemp.JumpUI == 0)
                {
                    openLvlLbl.text = Lang.GetValue(MoudleName.fromway, "alreadyOpen");
                }
            }
            // The "opened" label stays hidden unless the unlock animation below finishes.
            openLbl.gameObject.SetActive(false);

            // The animation plays only when the player's level equals the function's open level,
            // so it marks functions unlocked at this exact level.
            if (level == lvlFuncTemp.OpenLevel)
            {
                iconImage.IsActive = false;
                // The icon is hidden first, then after GameUtils.DelayExcute(1, …) it is shown
                // again and both tweens restart from their start points.
                GameUtils.DelayExcute(1, () =>
                {
                    iconImage.IsActive = true;
                    tweenScale.ResetToBeginning();
                    tweenScale.enabled = true;
                    tweenScale.PlayForward();

                    tweenPosition.enabled = true;
                    tweenPosition.ResetToBeginning();
                    tweenPosition.PlayForward();
                    // When the position tween ends, both tweens are turned off and the "opened"
                    // label appears with the already-open text.
                    tweenPosition.SetOnFinished(() =>
                    {
                        tweenScale.enabled = false;
                        tweenPosition.enabled = false;
                        openLbl.gameObject.SetActive(true);
                        openLbl.text = Lang.GetValue(MoudleName.fromway, "alreadyOpen");
                    });
                });
            }

            //注册新手引导点
            UIPointObject guidePointObject = new UIPointObject(gotoSimpleButton.gameObject, OnGuide,
                                                            0.2f, false, (data) => { isOpenMainUI = ((int)data == 1); }, false);
            // Each row registers its goto button under btn_levelupfunc plus its ItemIndex, so
            // guide steps can target a row by position; the callback stores whether the guide data
            // was 1.
            UIModelLocator.Singleton.AddUI("btn_levelupfunc" + ItemIndex, guidePointObject);
        }

        /// <summary>
        /// Guide handler for the goto button: with isOpenMainUI it leaves the window and moves from
        /// battle to home; otherwise it behaves like a normal goto click.
        /// </summary>
        private void OnGuide(object sender, EventArgs e)
        {
            if (isOpenMainUI)
            {
                // Set before HideAllWindow so that when the level-up window's OnHide runs, it
                // skips the cached message window; OnHide clears the flag again.
                WindowMainPlayerLevelUp.IsLevelSkipMission = true;
                isOpenMainUI = false;
                WindowManager.HideAllWindow();
                SceneManager.Instance.CurMain3DScene.SceneCamera.targetTexture = null;
                // Switches the state machine to home, passing GT_BATTLE as the second state and a
                // new HomeStateParam, and then clears resources, cached messages, battle results
                // and the loading screen.
                StateMachine.Instance.SetActiveState(GameStateType.GT_HOME, GameStateType.GT_BATTLE, new HomeStateParam());
                GameUtils.ClearResource();
                Assets.Scripts.Game.Message.Handler.CommonHandler.PlayCacheMessage();
                BattleResult.Reset();
                BattleResult.ExitBattlePanelPlayMusic();
                SceneManager.Instance.HideLoading();
                SceneManager.Instance.CurUI3DScene.Clear();
            }
            else
            {
                OnGoto(sender, e);
            }
        }
    }
}
