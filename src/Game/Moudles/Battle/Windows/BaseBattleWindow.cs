/*
 * Shared base for the battle result windows: it wires a background click to closing and the Replay
 * button to replaying, and on memory settings above LOW it builds a blurred backdrop. That
 * backdrop is a RenderTexture created in OnInitComponents, filled by the 3D scene camera from
 * OnShow, and released in OnHide, which also clears the camera's target. Winning windows call
 * PlayWinAni from OnShow, and WindowBattleWin also calls ShowResultAni. Derived windows override
 * OnClose to route elsewhere and then call the base, which hides the window. Hiding normally
 * returns the game from the battle state to the home state; OnReplay clears isExit first, so that
 * one hide skips the return and restarts the battle instead.
 */
using System;
using UnityEngine;

using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Moudles.Mission;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.State;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

using Logger   = Assets.Scripts.Core.Utils.Logger;
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    public class BaseBattleWindow : UIWindow
    {
        // 效果
        protected UIEffect uiEffectFront = null;

        /// <summary>
        /// Effect drawn behind the result content. Both effects are built lazily by PlayWinAni and
        /// cleared and nulled in OnHide, so each showing recreates them.
        /// </summary>
        protected UIEffect uiEffectBack = null;

        // 当前界面模糊背后战斗场景
        private RenderTexture texture = null;

        /// <summary>
        /// 战斗胜利是否退出
        /// </summary>
        private bool isExit = true; 

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // A background click goes through OnClose, so a derived window's routing runs before
            // the hide.
            AddChildMouseClickEvent("BackGround", new EventHandler<EventArgs>(this.OnClose));
            AddChildMouseClickEvent("Replay", new EventHandler<EventArgs>(this.OnReplay));
            // The blur layer is only built above the LOW memory setting; otherwise texture stays
            // null and OnShow and OnHide skip the camera redirection.
            if (AppManager.Instance.MemMode > Assets.Scripts.Game.Constant.AppConstant.SettingLevelEnum.LOW)
            {
                UITexture tex = this.FindChildComponent<UITexture>("BackGround", null);
                // The new child is sized to match the background and drawn at depth -1, below
                // widgets of higher depth, showing the camera output through the Blurs shader.
                GameObject blurBg = new GameObject();
                blurBg.name = "blurBg";
                blurBg.transform.parent = tex.transform;
                UITexture blurTex = blurBg.AddComponent<UITexture>();
                blurTex.width = tex.width;
                blurTex.height = tex.height;
                blurTex.depth = -1;
                blurTex.color = new Color(0.4862745f, 0.4862745f, 0.4862745f);
                blurTex.shader = Shader.Find("Blurs");

                // Same pixel size as the background, with a 16-bit depth buffer; the scene camera
                // renders into it once OnShow assigns it.
                texture = new RenderTexture(tex.width, tex.height, 16, RenderTextureFormat.ARGB32);
                blurTex.mainTexture = texture;
            }
        }

        protected void PlayWinAni()
        {
            // Each effect is created only if absent, so a second call within one showing does not
            // stack effects.
            if (uiEffectFront == null)
            {
                GameObject effFrontObj = new GameObject("UIEffectFront");
                effFrontObj.transform.parent = ViewRoot.transform;
                effFrontObj.transform.localPosition = new Vector3(2.0f, 180.0f, 0.0f);
                uiEffectFront = new UIEffect(effFrontObj.transform);
                uiEffectFront.Load("eff_519_zdshengli-qian", UIEffect.EffectLayerType.TransparentFX, true, 0.64f);
            }

            if (uiEffectBack == null)
            {
                GameObject effBackObj = new GameObject("UIEffectBack");
                effBackObj.transform.parent = ViewRoot.transform;
                effBackObj.transform.localPosition = new Vector3(0.0f, 88.0f, 0.0f);
                uiEffectBack = new UIEffect(effBackObj.transform);
                uiEffectBack.Load("eff_519_zdshengli-hou", UIEffect.EffectLayerType.UI, false, 0.44f);
                uiEffectBack.SetShaderRenderQueue(3001, false);
            }
        }

        protected void ShowResultAni()
        {
            GameObject winResult = FindChild("Result", null);

            if (winResult == null)
                return;

            // The Result child is snapped to (0, 95) at full size. After a 0.7 s delay it shrinks
            // to 0.8 and slides back to its laid-out position over 0.2 s, with both tweens
            // starting together.
            Vector3 targetScale = Vector3.one * 0.8f;

            Vector3 targetPos = winResult.transform.localPosition;
            winResult.transform.localPosition = new Vector3(0f, 95f, 0f);
            winResult.transform.localScale = Vector3.one;

            UITweener wResultScale = TweenScale.Begin(winResult, 0.2f, targetScale);
            wResultScale.animationCurve = UITools.GetUiCurve(UICurveType.SUI_CURVE_BOUNCE_OUT);
            // The list is cleared before adding, so handlers from an earlier run on this tweener
            // do not fire again; the true flag makes ScaleWinEnd a one-shot handler.
            wResultScale.onFinished.Clear();
            wResultScale.delay = 0.7f;
            EventDelegate.Add(wResultScale.onFinished, new EventDelegate.Callback(ScaleWinEnd), true);

            UITweener wPos = TweenPosition.Begin(winResult, 0.2f, targetPos);
            wPos.animationCurve = UITools.GetUiCurve(UICurveType.SUI_CURVE_BOUNCE_IN);
            wPos.delay = 0.7f;
        }

        protected void ScaleWinEnd()
        {
            
        }

        protected override void OnShow()
        {
            base.OnShow();

            if (texture != null)
            {
                // Redirects the 3D scene camera into the blur texture, so the backdrop shows the
                // live battle scene behind the window.
                SceneManager.Instance.CurMain3DScene.SceneCamera.targetTexture = texture;
            }
        }

        protected override void OnHide()
        {
            base.OnHide();

            Destroy();

            // When not replaying, hiding shows the loading screen and switches from the battle
            // state to the home state, then plays cached messages and resets the battle result.
            if (isExit)
            {
                SceneManager.Instance.ShowLoading(true, string.Empty, 1.0f, true, 0f, true);
                State.StateMachine.Instance.SetActiveState(GameStateType.GT_HOME, GameStateType.GT_BATTLE, new HomeStateParam());
                CommonHandler.PlayCacheMessage();
                BattleResult.Reset();
                BattleResult.ExitBattlePanelPlayMusic();
            }
            // Reset here, so a replay's suppression applies to that one hide only.
            isExit = true;

            if (texture != null)
            {
                texture.Release();//Destroy(texture)will cause render error
                texture = null;
            }

            if (uiEffectFront != null)
            {
                uiEffectFront.Clear();
                uiEffectFront = null;
            }

            if (uiEffectBack != null)
            {
                uiEffectBack.Clear();
                uiEffectBack = null;
            }

            // therport and home using same scene now. if not set, reportcamera can  not restore correctly.
            SceneManager.Instance.CurMain3DScene.SceneCamera.targetTexture = null;
       }

        protected virtual void OnClose(object sender, EventArgs e)
        {
            // Clicks are ignored while the window is inactive, so a second click cannot hide it
            // again.
            if (!IsActive)
            {
                return;
            }
            Hide();
        }

        protected void OnReplay(object sender, EventArgs e)
        {
            // Must be cleared before Hide, because OnHide reads it to decide whether to leave the
            // battle.
            isExit = false;
            Hide();
            // Passed to UpdateLoadingProgress with a target of 0.7. If BattleController cannot
            // start the replay, the window is hidden and the loading screen dismissed.
            EventDelegate.Callback replayCB = () =>
            {
                if (!BattleController.Instance.Replay())
                {
                    Hide();
                    SceneManager.Instance.HideLoading();
                }
            };
            SceneManager.Instance.ShowLoading(true, string.Empty, 0.0F, true, 0.5f, true);
            SceneManager.Instance.UpdateLoadingProgress(0.7F, replayCB, 0.5f);
        }
    }
}
