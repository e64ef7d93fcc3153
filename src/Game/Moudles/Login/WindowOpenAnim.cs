/*
 * Plays the opening story slides before role creation. OnShow keeps the role template list from
 * Data, sorts GuideManager's show template ids and starts at index 0. Each ShowOpenAnim step shows
 * the background matching the template's Icon, then types out its content after 0.3 s. When typing
 * ends, an optional dialogue plays before clicks are allowed, and a timer is added whose
 * completion also advances. OnNext only advances once isCanClick is set. Passing the last id, or
 * pressing skip, calls End, which opens the create-role window with the list and destroys this
 * one.
 */
using Assets.Scripts.Game.Constant;
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Newbie;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Login
{
    class WindowOpenAnim : UIWindow
    {
        /// <summary>
        /// Number of background children, named Bg1 to Bg4.
        /// </summary>
        private int bgCount = 4;

        private UILabel contentLabel;
        private TypewriterEffect typewriter;
        private Image contetnBgImage;

        /// <summary>
        /// Backgrounds in name order: entry i is Bg(i+1), matched against a template Icon of i+1.
        /// </summary>
        private List<GameObject> bgList;

        private List<InitRoleTemplateData> roleTemplateList;

        /// <summary>
        /// Sorted template ids, one per slide; index is the current position.
        /// </summary>
        private List<int> ShowList;
        private int index;
        /// <summary>
        /// False while a slide is typing or its dialogue runs; clicks and timer completions do
        /// nothing until it is set.
        /// </summary>
        private bool isCanClick;
        private NewBieShowTemplate newBieShowTemplate;
        private TimerClock clock;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.contentLabel = this.FindChildComponent<UILabel>("Label_Content");
            this.typewriter = this.contentLabel.GetComponent<TypewriterEffect>();
            this.contetnBgImage = this.FindChildComponent<Image>("Image_ContentBg");
            contetnBgImage.IsActive = false;
            this.bgList = new List<GameObject>();
            for (int i = 0; i < this.bgCount; i++)
            {
                GameObject bgGo = FindChild("Bg" + (i + 1));
                this.bgList.Add(bgGo);
            }
            // Clicking the blocking background advances, like the timer does.
            AddChildMouseClickEvent("Sprite_BlockBg", OnNext);
            AddChildMouseClickEvent("Skip", OnSkip);
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (Data == null)
            {
                return;
            }
            AudioManager.Instance.SetBackgroundSoundType(BackgroundAudioDefine.AudioBackgroundSoundType.LogIn);
            this.roleTemplateList = (List<InitRoleTemplateData>)Data;

            SceneManager.Instance.HideWaiting();
            SceneLogin scene = (SceneLogin)SceneManager.Instance.GetScene(SceneType.Scene_LOGIN);
            scene.IsActive = false;

            this.ShowList = GuideManager.Singleton.ShowTemplates;
            ShowList.Sort(GuideManager.GuideSort);
            // Restarts from the first slide each time the window is shown.
            index = 0;

            ShowOpenAnim();            
        }

        private void ShowOpenAnim()
        {
            // Past the last slide, the sequence hands over to role creation.
            if (index >= ShowList.Count)
            {
                End();
                return;
            }
            isCanClick = false;
            newBieShowTemplate = GuideManager.Singleton.GetNewBieShowTemplate(ShowList[index]);
            for (int i = 0; i < bgCount; i++)
            {
                // Only the background whose number equals Icon stays active; for example, Icon 2
                // shows Bg2 and hides the rest. An Icon outside 1 to 4 hides all of them.
                bgList[i].SetActive(i+1 == newBieShowTemplate.Icon);
            }

            contetnBgImage.IsActive = false;
            // The previous slide's text and box are cleared during the 0.3 s gap.
            contentLabel.text = string.Empty;

            GameUtils.DelayExcute(0.3f, () =>
            {
                // The window may have been hidden or destroyed during the delay, for example by a
                // skip.
                if (IsActive == false)
                {
                    return;
                }
                contetnBgImage.IsActive = true;
                contentLabel.text = newBieShowTemplate.Content;
                typewriter.ResetToBeginning();
                // The listeners of the previous step are cleared first, so each step has a single
                // handler on onFinished.
                typewriter.onFinished.Clear();
                typewriter.onFinished.Add(new EventDelegate(() =>
                {
                    // A DialogueId of 0 means there is no dialogue, so clicks are enabled at once.
                    if (newBieShowTemplate.DialogueId != 0)
                    {
                        GameUtils.DelayExcute(0.5f, () =>
                        {
                            GuideManager.Singleton.ShowTalk(newBieShowTemplate.DialogueId, () =>
                            {
                                isCanClick = true;
                            });
                        });
                    }
                    else
                    {
                        isCanClick = true;
                    }

                    // The timer is registered under the name "Click_OpenAnim"; OnNext and OnSkip
                    // stop it and remove it by that name.
                    clock = TimerManager.Instance.Add("Click_OpenAnim", 1, -1, 1);
                    clock.OnComplete += () => { OnNext(); };
                }));                
            });
        }

        /// <summary>
        /// The default arguments let the timer callback call this without event data.
        /// </summary>
        private void OnNext(object sender = null, EventArgs e = null)
        {
            if (isCanClick == false)
            {
                return;
            }
            if (clock != null)
            {
                clock.Stop();
                TimerManager.Instance.Remove("Click_OpenAnim");
            }

            index++;
            ShowOpenAnim();
        }

        /// <summary>
        /// Skip works even while clicks are locked, and ends the whole sequence.
        /// </summary>
        void OnSkip(object sender, EventArgs e)
        {
            if (clock != null)
            {
                clock.Stop();
                TimerManager.Instance.Remove("Click_OpenAnim");
            }
            End();
        }

        void End()
        {
            // Hands the template list on to the create-role window, which reads it as its Data.
            WindowManager.ShowWindow(Constant.WindowType.WINDOW_CREATE_ROLE, roleTemplateList);
            Destroy();
        }
    }
}
