/*
 * Plays the full-screen card shown either on entering a raid chapter or after finishing it, chosen
 * by MissonEnterLocator.Instance.isPassWindow. OnData accepts either RaidInfoData, whose template
 * is looked up by id, or a RaidTemplate directly, and then RefreshUi builds the chosen mode.
 * Clicks on the background go to OnClose, which does nothing while isCanClick is false. Otherwise,
 * in enter mode it opens stage selection with the same data, in finish mode it returns to the map,
 * and in both modes it destroys the window.
 */
using System;
using UnityEngine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Mission
{
    
    /// <summary>
    /// 通关副本和进入副本界面
    /// </summary>
    public class WindowEnterAndFinishMisson : UIWindow
    {

        private UILabel titleLabel;
        private TypewriterEffect titleTypewriter;
        /// <summary>
        /// 通关描述
        /// </summary>
        private UILabel passDesLabel;
        TypewriterEffect descTypewriter;
        /// <summary>
        /// 副本图片
        /// </summary>
        private Widget.Image textureImage;

        /// <summary>
        /// 副本模板数据
        /// </summary>
        private RaidTemplate raidTemplate;

        private RaidInfoData raidInfoData;
        
        /// <summary>
        /// 通关标签
        /// </summary>
        private UISprite passMissionSprite;
        /// <summary>
        /// Tween用来改变图片位置
        /// </summary>
        private TweenPosition tweenPosition;
        /// <summary>
        /// Tween用来改变图片Scale
        /// </summary>
        private TweenScale tweenScale;
        /// <summary>
        /// 点击屏幕继续
        /// </summary>
        private GameObject continueObj;

        private UIWidget centerUiWidget;

        /// <summary>
        /// 触发动画是否结束，触发结束才可接下一步事件(点击继续)
        /// </summary>
        private bool isCanClick = false;

        private UILabel contentContinueLabel;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLabel = FindChildComponent<UILabel>("Title");

            passDesLabel = FindChildComponent<UILabel>("LabelPassDes");
            // The description label carries its own TypewriterEffect from the prefab; the title
            // gets one added at runtime in RefreshUi.
            descTypewriter = passDesLabel.GetComponent<TypewriterEffect>();

            textureImage = FindChildComponent<Widget.Image>("TextureBg");

            passMissionSprite = FindChildComponent<UISprite>("SpritePassMisson");
            tweenPosition = passMissionSprite.GetComponent<TweenPosition>();
            tweenScale = passMissionSprite.GetComponent<TweenScale>();

            continueObj = FindChild("Continue");

            centerUiWidget = FindChildComponent<UIWidget>("CenterContent");

            contentContinueLabel = FindChildComponent<UILabel>("Label_Continue");

            AddChildMouseClickEvent("TextureBg", OnClose);

            // Both the finish description and the pass stamp start hidden, and RefreshUi decides
            // which one to show.
            passDesLabel.gameObject.SetActive(false);
            passMissionSprite.gameObject.SetActive(false);
        }

        protected override void OnData()
        {
            base.OnData();
            if (Data == null)
            {
                return;
            }

            // raidInfoData stays null when Data is a RaidTemplate, and OnClose relies on that to
            // pick what to pass on.
            RaidInfoData rd = Data as RaidInfoData;
            raidInfoData = rd;
            if (rd != null)
            {
                raidTemplate = RaidManager.Instance.GetRaidTemplate(rd.raidTemplateId);
                RefreshUi();//刷新ui
            }
            else if (Data is RaidTemplate)
            {
                raidTemplate = (RaidTemplate)Data;
                RefreshUi();
            }
        }

        private void RefreshUi()
        {
            // The pivot is reset to Center on each refresh because enter mode switches it to Left.
            // Any title typewriter left from a previous refresh is destroyed, so a fresh one
            // restarts the text and its finish callback is not doubled.
            titleLabel.pivot = UIWidget.Pivot.Center;
            if (titleTypewriter != null)
            {
                GameObject.Destroy(titleTypewriter);
            }
            if(!MissonEnterLocator.Instance.isPassWindow)
            {
                centerUiWidget.transform.localPosition = Vector3.zero;
                passDesLabel.gameObject.SetActive(false);
                passMissionSprite.gameObject.SetActive(false);
                // The index is zero-based, so the first raid in the stage map is shown as chapter
                // 1.
                int index = RaidManager.Instance.IndexOfRaidFromRaidStageMap(raidTemplate.Id);
                titleLabel.text = Lang.GetValue(MoudleName.raid, "mainChapterCount2", index + 1, raidTemplate.RaidName);
                titleLabel.pivot = UIWidget.Pivot.Left;
                textureImage.Source = ResourcePath.GetMap(raidTemplate.MapId.ToString());
                // Enter mode is clickable at once; only the continue hint waits for the title
                // typewriter to finish, at 6 characters per second.
                isCanClick = true;
                continueObj.SetActive(false);
                contentContinueLabel.text = Lang.GetValue(MoudleName.common, "clickContinue");

                titleTypewriter = titleLabel.gameObject.AddComponent<TypewriterEffect>();
                titleTypewriter.fadeInTime = 0.2f;
                titleTypewriter.charsPerSecond = 6;
                titleTypewriter.onFinished.Add(new EventDelegate(() => //显示完成提示继续
                {
                    continueObj.SetActive(true);
                }));
            }
            else
            {
                // Finish mode lifts the centre block 90 units to make room for the description.
                centerUiWidget.transform.localPosition = new Vector3(0,90,0);
                passDesLabel.gameObject.SetActive(true);
                passMissionSprite.gameObject.SetActive(false);

                titleLabel.text = raidTemplate.RaidName;
                textureImage.Source = ResourcePath.GetMap(raidTemplate.MapId.ToString());
                continueObj.SetActive(false);
                contentContinueLabel.text = Lang.GetValue(MoudleName.raid, "gotoNextChapter");

                isCanClick = false;//动画结束后才可点击

                if (!string.IsNullOrEmpty(raidTemplate.FinishRaidWord))
                {
                    // FinishRaidWord is a format string filled with the player's character name.
                    passDesLabel.text = string.Format(raidTemplate.FinishRaidWord, PlayerModelLocator.Singleton.character.name);

                    // After the description finishes typing, a 0.5 second delay passes. Then the
                    // pass stamp restarts its position and scale tweens, the continue hint
                    // appears, and clicking is enabled.
                    descTypewriter.ResetToBeginning();
                    descTypewriter.onFinished.Add(new EventDelegate(() =>
                    { 
                        GameUtils.DelayExcute(0.5f, () =>
                        {
                            passMissionSprite.gameObject.SetActive(true);
                            tweenPosition.ResetToBeginning();
                            tweenPosition.enabled = true;
                            tweenPosition.PlayForward();

                            tweenScale.ResetToBeginning();
                            tweenScale.enabled = true;
                            tweenScale.PlayForward();

                            continueObj.SetActive(true);

                            isCanClick = true;

                            // The finish callbacks are cleared once they have run, so the next
                            // refresh adds exactly one again.
                            descTypewriter.onFinished.Clear();
                        });
                    }));
                }
                else
                {
                    // With no finish text no typewriter callback runs, so clicking is allowed
                    // straight away.
                    passDesLabel.text = string.Empty;
                    continueObj.SetActive(true);
                    isCanClick = true;
                }
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            //通关动画时点击直接跳过
            if (!isCanClick)
            {
                return;
            }

            Hide();
            if (MissonEnterLocator.Instance.isPassWindow)
            {
                WindowManager.CurrentWindow = WindowType.WINDOW_SELECTMAP;
            }
            else
            {
                // The same object OnData received is passed on, so stage selection gets the
                // RaidInfoData when there was one and the bare template otherwise.
                WindowManager.ShowWindow(WindowType.WINDOW_SELECT_MISSION, raidInfoData != null ? (object)raidInfoData : raidTemplate);
                GuideManager.Singleton.CheckStageLock();

                if (!string.IsNullOrEmpty(raidTemplate.TheySayWhat))
                {
                    // TheySayWhat holds a numeric talk id as text; int.Parse throws if it is not a
                    // number.
                    GuideManager.Singleton.ShowTalk(int.Parse(raidTemplate.TheySayWhat), null);
                }
            }
            // The window is destroyed after every accepted click, in either mode.
            Destroy();
        }

    }
}
