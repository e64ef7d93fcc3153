/*
 * Plays a scripted guide dialogue: Data gives a dialogue id and an is-guide flag, each dialogue is
 * a list of step ids, and each step holds a speaker half-body and a list of text lines. OnShow
 * resets the counters and forces Time.timeScale to 1. ShowHero loads the next step's speaker and
 * first line, ShowText shows one line, and NextStep, run on each background click, chooses between
 * another line, the next step and finishing. On finishing, a newbie guide waits for the server
 * reply in Complete before hiding, while any other dialogue hides at once; both paths restore the
 * cached time scale and end the guide step.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.Newbie;
using Assets.Scripts.Game.UI;

using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Guide
{

    public class TopGuideTalk : UIWindow
    {
        private TextureModel body;
        private UIPlus heroNamePlus;
        private GameObject heroInfoObj;
        private UILabel contentLabel;

        private DialogueTemplate dialogueTemplate;
        private DialogueStepTemplate stepTemplate;

        /// <summary>
        /// Index of the next entry in DialogueSteps to load; ShowHero increments it right after
        /// reading that entry.
        /// </summary>
        private int step;
        /// <summary>
        /// Index of the next line to show from the current step's Contents.
        /// </summary>
        private int contentCount;

        private bool isGuide;

        private string contentStr = string.Empty;
        private string heroName;

        /// <summary>
        /// Time scale saved in OnShow and restored on either finishing path.
        /// </summary>
        protected float CacheTimeScale = 1f;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = false;

            heroInfoObj = FindChild("HeroInfo");
            body = new TextureModel(FindChildComponent<UITexture>("Image_Hero"));
            heroNamePlus = FindChildComponent<UIPlus>("Label_Name");

            contentLabel = FindChildComponent<UILabel>("Label_Content");
            AddChildMouseClickEvent("Bg", OnClickNextStep);
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (Data == null)
            {
                return;
            }
            // Data layout: [0] dialogue id, [1] is newbie guide.
            List<object> list = (List<object>)Data;
            int dialogId = (int)list[0];
            isGuide = (bool)list[1];
            dialogueTemplate = GuideManager.Singleton.GetDialogueTemplate(dialogId);
            if (dialogueTemplate == null)
            {
                //新手引导显示对话出错时
                Hide();
                GuideManager.Singleton.End(isGuide);
                return;
            }

            step = 0;
            contentCount = 0;

            // Saved before forcing normal speed so the value from before the dialogue can be put
            // back when it ends.
            CacheTimeScale = Time.timeScale;
            Time.timeScale = 1f;
            ShowHero();
        }

        private void ShowHero()
        {
            // step is advanced before the null check, so a missing step template is skipped by
            // NextStep. NextStep treats a null stepTemplate as having no content left.
            stepTemplate = GuideManager.Singleton.GetDialogueStepTemplate(dialogueTemplate.DialogueSteps[step]);
            step++;
            if (stepTemplate == null)
            {
                NextStep();
                return;
            }

            // HalfBodyType 1 means the speaker is the player's own hero, whose name then comes
            // from the player character instead of the hero template.
            var player = stepTemplate.HalfBodyType == 1;

             int halfBodyId = !player ? stepTemplate.HalfBodyID : HeroManager.Singleton.GetPlayerHero().templateId;
             HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(halfBodyId);
             // With no hero template the speaker block is hidden, but the text line is still
             // shown.
             heroInfoObj.SetActive(heroTemplate != null);

             if (heroTemplate != null)
             {
                 body.Load(heroTemplate.Model, 0, 1.4f, 0, 1f, null, false, TextureLevelEnum.DEFAULT);

                 heroName = player ? PlayerModelLocator.Singleton.character.name : heroTemplate.Name;
                 heroNamePlus.Text = heroName;
                 heroNamePlus.Color = ColorType.GetColorByStar(heroTemplate.Star);
             }
             var halfBodyPosition = stepTemplate.HalfBodyPosition == 1;
             // HalfBodyPosition 1 places the speaker at x -375; any other value places it at x
             // 375.
             heroInfoObj.transform.localPosition = new Vector3(halfBodyPosition ? -375 : 375, 140);
             // Reset so ShowText starts from the first line of the newly loaded step.
             contentCount = 0;

             ShowText();
        }

        private void ShowText()
        {
            // The line is used as a format string: {0} becomes the player character's name colored
            // by the player hero's star, and the result is wrapped in a color tag.
            contentStr = stepTemplate.Contents[contentCount];
            int playerTemplateId = HeroManager.Singleton.GetPlayerHero().templateId;
            HeroTemplate tempHeroTemplate = HeroManager.Singleton.GetHeroTemplate(playerTemplateId);
            string playerHeroColor =
                ColorType.GetColorByStar(tempHeroTemplate.Star, PlayerModelLocator.Singleton.character.name, false);

            contentStr = string.Format(contentStr, playerHeroColor);
            contentLabel.text = string.Format("[D9A744]{0}[-]", contentStr);
            contentCount++;
        }

        private void OnClickNextStep(object sender, EventArgs e)
        {
            NextStep();
        }

        private void NextStep()
        {
            // The dialogue is on its last step when no step ids remain or the next id is 0; for
            // example, with DialogueSteps [11, 12, 0] and step 2 it counts as last.
            bool isLastStep = (step >= dialogueTemplate.DialogueSteps.Count ||
                               dialogueTemplate.DialogueSteps[step] == 0);
            // The step has no lines left when its template is null (the skip case from ShowHero),
            // the index passes the list, or the next line is empty.
            bool isLastContent = (stepTemplate == null || contentCount >= stepTemplate.Contents.Count ||
                                  string.IsNullOrEmpty(stepTemplate.Contents[contentCount]));
            if (isLastStep && isLastContent)
            {
                if (isGuide)
                {
                    // Subscribes only at the end, so Complete handles just the reply to this
                    // request; Complete unsubscribes once a matching reply arrives.
                    NotificationManager.Instance.Subscribe("GC_REQUEST_CURRENTNEWBIE", Complete);
                    NewbieCGMessage.CG_REQUEST_CURRENTNEWBIE(GuideManager.Singleton.guideStepId, GuideManager.Singleton.clickCount);
                }
                else
                {
                    Hide();
                    Time.timeScale = CacheTimeScale;
                    GuideManager.Singleton.End(isGuide);
                }
                return;
            }

            // More steps but no lines left moves to the next speaker; otherwise the next line of
            // the same step is shown.
            if (isLastContent)
            {
                ShowHero();
            }
            else
            {
                ShowText();
            }
        }

        private void Complete(MessageObject eb = null)
        {
            // Reply payload: [0] step id, [1] click count; both must equal the current values, or
            // the reply is ignored and the subscription stays.
            object[] msgValue = (object[])eb.MsgValue;
            int id = (int)msgValue[0];
            int clickCount = (int)msgValue[1];
            if (id == GuideManager.Singleton.guideStepId && clickCount == GuideManager.Singleton.clickCount)
            {
                // Incremented before hiding, so a repeated reply for the same count no longer
                // matches.
                GuideManager.Singleton.clickCount++;

                Hide();
                
                Time.timeScale = CacheTimeScale;
                GuideManager.Singleton.End(isGuide);

                NotificationManager.Instance.UnSubscribe("GC_REQUEST_CURRENTNEWBIE", Complete);
            }
        }
    }
}
