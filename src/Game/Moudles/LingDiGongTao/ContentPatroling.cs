/*
 * ContentPatroling builds the patrol panel for one lingdi from a LingdiInfoData and its
 * LingdiTemplate. SetData picks the layout from the status. While patrolling it starts one
 * countdown for the patrol and one for the next reward; once finished it shows the reward model
 * instead. SetDrop rebuilds a timestamped log and a merged reward list from every reward index
 * reached so far. The clock callbacks and the zhenya reply both change the shared lingdiInfoData
 * and then rerun SetData. UILingdiSoilderModel drives each soldier figure, toggling a random
 * speech tip on a three-second clock unless the figure is shown as a rioter.
 */
namespace Assets.Scripts.Game.Moudles.LingDiGongTao
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.RenderUI;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Template.Hero;
    using Assets.Scripts.Game.Template.Lingdi;
    using Assets.Scripts.Game.Template.reward;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    internal class ContentPatroling : UIWindow
    {
        /// <summary>
        /// Shows rewardInfos; rebuilt by SetDrop and also handed to the reward window when the get
        /// button is clicked.
        /// </summary>
        private DropInfosDisplay rewarDisplay;
        private UILabel stateLabel;
        private SimpleButton getBtn;
        private IconButton roitBtn;
        private UIScrollView msgView;
        private UITable table;
        private UILabel messageLabel;
        private SimpleLabel nextTimeLabel;
        private LingdiInfoData lingdiInfoData;
        private LingdiTemplate lingdiTemplate;
        private HeroTemplate heroTemplate;
        /// <summary>
        /// Counts down the rest of the patrol; its completion switches the window to the finished
        /// layout.
        /// </summary>
        private TimerClock partolClock;
        /// <summary>
        /// Counts down to the next reward drop; each completion refreshes the log and may start the
        /// next interval.
        /// </summary>
        private TimerClock nextRewardClock;

        private GameObject rewardRoot;
        private UIRenderModel rewardModelChar;
        private UITexture rewardBodyTexture;
        private UILabel rewardModelLabel;
        private GameObject patrolRoot;
        private UITexture patrolBodyTexture;
        private UIRenderModel patrolModelChar;
        private HeroPartolMove heroPartolMove;
        private UILabel partrolModeLabel;
        private List<UILingdiSoilderModel> soilderModels;
        private UIEffect patrolEffect;
        private UIEffect heroEffect;
        private Timer zhenYaTimer;
        /// <summary>
        /// Merged drop list built by SetDrop: one entry per distinct reward type and id, plus a
        /// final hero fragment entry.
        /// </summary>
        private List<RewardInfo> rewardInfos;
        public ContentPatroling()
        {
            Load("LingDiGongTao/Content_Patroling", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // The constructor arguments configure how the drop icons are laid out; 92 is passed as
            // given.
            rewarDisplay = new DropInfosDisplay(FindChild("RewardsDisplay"), true, true, RewardStyle.Normal, 92, true, true);
            stateLabel = FindChildComponent<UILabel>("Label_State");
            getBtn = FindChildComponent<SimpleButton>("SimpleButton_Get");
            roitBtn = FindChildComponent<IconButton>("IconButton_Zhenya");
            getBtn.Label = Lang.GetValue(MoudleName.lingdi, "patrolBtnGet");
            msgView = FindChildComponent<UIScrollView>("ScrollView_Message");
            // The table inside the scroll view is repositioned after each log rebuild so the
            // message text lays out again.
            table = msgView.GetComponentInChildren<UITable>();
            messageLabel = FindChildComponent<UILabel>("Label_Message");
            nextTimeLabel = FindChildComponent<SimpleLabel>("SimpleLabel_NextTime");

            rewardRoot = FindChild("Reward");
            rewardBodyTexture = FindChildComponentByPath<UITexture>("Reward/Model/Body");
            rewardModelLabel = FindChildComponentByPath<UILabel>("Reward/Model/Sprite_TipBg/Label_ModelTip");
            rewardModelLabel.text = Lang.GetValue( MoudleName.lingdi, "patrolRewardTip");

            patrolRoot = FindChild("Patrol");
            patrolBodyTexture = FindChildComponentByPath<UITexture>("Patrol/Model/Body");
            partrolModeLabel = FindChildComponentByPath<UILabel>("Patrol/Model/Label_ModelTip");
            heroPartolMove = FindChildComponentByPath<HeroPartolMove>("Patrol/Model");
            patrolEffect = new UIEffect(FindChild("UIEffect_Patrol").transform);
            heroEffect = new UIEffect(FindChild("UIEffect_Hero").transform);
            soilderModels = new List<UILingdiSoilderModel>();
            // The prefab holds exactly three soldier figures, named Model1 to Model3, so the loop
            // builds names from i + 1.
            for (int i = 0; i < 3; i++)
            {
                UILingdiSoilderModel soilderModel = new UILingdiSoilderModel(FindChild("Model" + (i + 1)));
                soilderModels.Add(soilderModel);
            }

            AddMouseClickEvent(getBtn.gameObject, OnClickGet);
            AddMouseClickEvent(roitBtn.gameObject, OnClickRoit);
        }

        /// <summary>
        /// Can be called many times on the same window: by the caller, when the patrol clock
        /// completes, and after a zhenya reply. Each call first resets buttons, roots and effects,
        /// then builds the layout for the current status.
        /// </summary>
        internal void SetData(LingdiInfoData lingdiInfoData, LingdiTemplate lingdiTemplate)
        {
            // Subscribes to the zhenya reply; OnHide unsubscribes.
            NotificationManager.Instance.Subscribe(NotificationType.GC_LINGDI_ZHENYA_SUCC, GC_LINGDI_ZHENYA_SUCC);

            this.lingdiInfoData = lingdiInfoData;
            this.lingdiTemplate = lingdiTemplate;

            heroTemplate = HeroManager.Singleton.GetHeroTemplate(lingdiInfoData.heroTemplateId);
            getBtn.IsActive = false;
            roitBtn.IsActive = false;
            rewardRoot.SetActive(false);
            patrolRoot.SetActive(false);
            // Detaches this window's handlers from the previous clocks so that a repeated SetData
            // does not attach the same handler twice.
            if (partolClock != null)
            {
                partolClock.OnUpdate -= UpdatePartolClock;
                partolClock.OnComplete -= CompletedPartolClock;
            }
            if(nextRewardClock != null)
            {
                nextRewardClock.OnUpdate -= UpdateNextRewardClock;
                nextRewardClock.OnComplete -= CompletedNextRewardClock;
            }

            // The get button appears only when viewing one's own lingdi. It is enabled, and not
            // grayed, only once the patrol has finished.
            getBtn.IsActive = LingDiManager.Singleton.currentType == LingDiManager.LingdiType.self;
            getBtn.isEnabled = lingdiInfoData.status == (int)LingDiManager.LingdiStatus.patrolFinish;
            StyleManager.Singleton.SetObjectGray(getBtn.gameObject, !getBtn.isEnabled);

            patrolEffect.IsActive = false;
            heroEffect.IsActive = false;
            if (lingdiInfoData.status == (int)LingDiManager.LingdiStatus.patroling)
            {
               bool isRioting = LingDiManager.Singleton.IsCityRioting(lingdiInfoData);
               // The zhenya button is offered only while the city is rioting and the viewer is
               // looking at a friend's lingdi.
               roitBtn.IsActive = isRioting && LingDiManager.Singleton.currentType == LingDiManager.LingdiType.friend;
               // patrolRestTime is scaled by 0.001 before it is passed, e.g. 90000 becomes 90.0.
               // The clock name includes the template id, so each lingdi has its own patrol clock.
               partolClock = TimerManager.Instance.Add(LingDiManager.Clock_LingdiPartol + lingdiInfoData.tempateId, (float)lingdiInfoData.patrolRestTime * 0.001f, -1, 1, 1000);
               partolClock.OnUpdate += UpdatePartolClock;
               partolClock.OnComplete += CompletedPartolClock;

               // The reward interval is passed without scaling, unlike patrolRestTime above.
               int nextRewardTime = LingDiManager.Singleton.GetNextRewardTime(lingdiInfoData);
               nextRewardClock = TimerManager.Instance.Add(LingDiManager.Clock_LingdiReward, nextRewardTime, -1, 1, 1000);
               nextRewardClock.OnUpdate += UpdateNextRewardClock;
               nextRewardClock.OnComplete += CompletedNextRewardClock;

                // A riot replaces the normal marching scene with the riot scene; both reuse
                // patrolRoot and the same hero model slot.
                if (isRioting)
               {
                   SetRiotEffect();
               }
               else
               {
                   SetPartolEffect();
               }
            }
            else if (lingdiInfoData.status == (int)LingDiManager.LingdiStatus.patrolFinish)
            {
                stateLabel.text = Lang.GetValue(MoudleName.lingdi, "patrolSuccTip");
                nextTimeLabel.Title = string.Empty;
                nextTimeLabel.Content = Lang.GetValue(MoudleName.lingdi, "patrolSuccTip2");
                SetRewardEffect();
            }

            // Runs for every status, so the log and the reward list are also shown when the lingdi
            // is neither patrolling nor finished.
            SetDrop();
        }

        /// <summary>
        /// Runs on each clock tick and writes the patrolling text and the remaining time on two
        /// lines.
        /// </summary>
        private void UpdatePartolClock(float obj)
        {
            stateLabel.text = Lang.GetValue(MoudleName.lingdi, "patrolingTip") + "\n" + partolClock.LeftTimeString;
        }

        private void CompletedPartolClock()
        {
            stateLabel.text = Lang.GetValue(MoudleName.lingdi, "patrolSuccTip");
            // The value 3 is assumed to match LingdiStatus.patrolFinish. SetData is then re-run so
            // the screen rebuilds in its completed layout: the get button is enabled, the reward
            // model is shown and the final log line is added.
            lingdiInfoData.status = 3;
            SetData(lingdiInfoData, lingdiTemplate);
        }

        private void UpdateNextRewardClock(float obj)
        {
            // The title is set on every tick because CompletedNextRewardClock clears it.
            nextTimeLabel.Title = Lang.GetValue(MoudleName.lingdi, "nextRewardTime");
            nextTimeLabel.Content = nextRewardClock.LeftTimeString;
        }

        private void CompletedNextRewardClock()
        {
            nextTimeLabel.Title = string.Empty;
            nextTimeLabel.Content = Lang.GetValue(MoudleName.lingdi, "patrolSuccTip2");
            // The reward clock is started again only while further rewards remain. When
            // GetNextRewardTime returns zero or less, the label keeps the completion text and the
            // clock is not restarted. TimerManager.Add restarts the clock of the same name, which
            // keeps its update and complete handlers, so its later ticks update this window.
            int nextRewardTime = LingDiManager.Singleton.GetNextRewardTime(lingdiInfoData);
            if (nextRewardTime > 0)
            {
                SetDrop();
                nextRewardClock = TimerManager.Instance.Add(LingDiManager.Clock_LingdiReward, nextRewardTime, -1, 1, 1000);
            }
        }

        /// <summary>
        /// Walks every drop index from 0 up to and including the current patrol index. For each
        /// index it adds a timestamped drop line, a riot line if that index rioted, and a zhenya
        /// line if that riot was resolved. Example: if indices 0 and 1 use templates that both give
        /// the same reward type and id with count 5, the list holds one entry with count 10.
        /// </summary>
        private void SetDrop()
        {
            int currentIndex = LingDiManager.Singleton.GetCurrentPartolIndex(lingdiInfoData);
            // Accumulates the whole log text; lines after the first are joined with newlines.
            string dropDetailItemColor = string.Empty;
            // NGUI hex colors: the log body uses dropDetailColor, and each timestamp is tinted
            // newColor.
            string dropDetailColor = "F1D1A1";
            string newColor = "00FFF6";
            rewardInfos = new List<RewardInfo>();
            List<int> currentRiotList = LingDiManager.Singleton.GetCurrentRiotList(lingdiInfoData);
            for (int i = 0; i <= currentIndex; i++)
            {
                string timeString = TimeUtils.GET_H_M_S(LingDiManager.Singleton.GetDropTimeByIndex(lingdiInfoData, i));
                // Indices beyond the received template ids get no drop line, but can still get
                // riot and zhenya lines.
                if (i < lingdiInfoData.patrolRewardTemplateId.Count)
                {
                    int templateId = lingdiInfoData.patrolRewardTemplateId[i];
                    LingdiDropTemplate lingdiDropTemplate = LingDiManager.Singleton.GetdLingdiDropTemplate(templateId);
                    dropDetailItemColor += i == 0 ? string.Empty : "\n";
                    // The template description is a format string whose argument is the hero name,
                    // colored by the hero's star.
                    dropDetailItemColor += string.Format("[{0}][{1}][-]", newColor, timeString) + string.Format(lingdiDropTemplate.Desc, ColorType.GetColorByStar(heroTemplate.Star, heroTemplate.Name));
                    bool isNew = true;

                    // Linear search that merges this drop into an existing entry with the same
                    // reward type and id.
                    foreach (RewardInfo rewardInfo in rewardInfos)
                    {
                        if (rewardInfo.RewardType == lingdiDropTemplate.RewardType && rewardInfo.Id == lingdiDropTemplate.RewardTemplateId)
                        {
                            rewardInfo.Count += lingdiDropTemplate.RewardCount;
                            isNew = false;
                            break;
                        }
                    }

                    if (isNew)
                    {
                        RewardInfo rewardInfo = new RewardInfo();
                        rewardInfo.RewardType = lingdiDropTemplate.RewardType;
                        rewardInfo.Id = lingdiDropTemplate.RewardTemplateId;
                        rewardInfo.Count = lingdiDropTemplate.RewardCount;
                        rewardInfos.Add(rewardInfo);
                    }
                }

                if (currentRiotList.Contains(i))
                {
                    dropDetailItemColor += "\n";
                    dropDetailItemColor += string.Format("[{0}][{1}][-]", newColor, timeString) + lingdiTemplate.BaodongDesc;
                }

                // A non-null result marks a riot at this index that has been resolved; its line
                // shows the resolution time and the name of the player who resolved it.
                BaodongInfoData baodongInfo = LingDiManager.Singleton.GetZhenyaTimeByIndex(lingdiInfoData, i);
                if (baodongInfo != null)
                {
                    dropDetailItemColor += "\n";
                    dropDetailItemColor += string.Format("[{0}][{1}][-]", newColor, TimeUtils.GET_H_M_S(baodongInfo.zhenyaTime))  + string.Format(lingdiTemplate.ZhenyaDesc, baodongInfo.zhenyaPlayerName);
                }
            }

            // A finished patrol adds a closing summary line, stamped with the time of the last
            // drop index.
            if (lingdiInfoData.status == (int)LingDiManager.LingdiStatus.patrolFinish)
            {
                string timeString = TimeUtils.GET_H_M_S(LingDiManager.Singleton.GetDropTimeByIndex(lingdiInfoData, currentIndex));
                // Integer division to whole hours, e.g. 5400 seconds gives 1 and 7200 gives 2.
                int time = LingDiManager.Singleton.GetPartolTotalTime(lingdiInfoData) / 3600;
                dropDetailItemColor += "\n";
                dropDetailItemColor += string.Format("[{0}][{1}][-]", newColor, timeString) + Lang.GetValue(MoudleName.lingdi, "patrolSuccTip3", time, ColorType.GetColorByStar(heroTemplate.Star, string.Format("[{0}]", heroTemplate.Name)), lingdiInfoData.dropChipCount);
            }

            // The hero fragment entry is appended after the merge loop, so it is never combined
            // with the drops above.
            RewardInfo drainInfo = new RewardInfo();
            drainInfo.RewardType = (int)RewardConstent.RewardType.HeroFragmet;
            drainInfo.Id = heroTemplate.Id;
            drainInfo.Count = lingdiInfoData.dropChipCount;
            rewardInfos.Add(drainInfo);

            // Wraps the whole log in the body color; the inner [-] tags close only the timestamp
            // colors.
            messageLabel.text = string.Format("[{0}]{1}[-]", dropDetailColor, dropDetailItemColor);
            rewarDisplay.Clear();
            rewarDisplay.ShowDrops(rewardInfos);
            table.Reposition();
        }

        /// <summary>
        /// Picks one random robot template per soldier figure and runs the hero across the wide
        /// path, from x = -750 to 750 over 5.
        /// </summary>
        private void SetPartolEffect()
        {
            patrolRoot.SetActive(true);
            int count = soilderModels.Count;
            List<LingdiRobotTemplate> robotTemplateList = LingDiManager.Singleton.GetRondomRobotTemplateList(count);
            // Resets the hero's position before the move starts, so a repeated call begins from
            // the center rather than from where the last run stopped.
            heroPartolMove.transform.localPosition = Vector3.zero;
            partrolModeLabel.gameObject.SetActive(true);
            partrolModeLabel.text = Lang.GetValue(MoudleName.lingdi, "patrolingTip") + "...";
            for (int i = 0; i < count; ++i)
            {
                UILingdiSoilderModel soilderModel = soilderModels[i];
                // The index is the stagger delay, so figure 0 appears first and the others follow
                // one by one.
                soilderModel.SetData(robotTemplateList[i], false, i);
            }

            // The hero effect is loaded only in the callback, after the model exists.
            patrolModelChar = LingDiManager.CreateModel(patrolModelChar, heroTemplate.Model, patrolBodyTexture, "run", delegate (UIRenderModel model)
            {
                heroPartolMove.Move(model, new Vector3(-750, -100, 0), new Vector3(750, -100, 0), 5f);
                heroEffect.IsActive = true;
                heroEffect.Load("eff_546_xunluoman", UIEffect.EffectLayerType.UI, false);
                heroEffect.SetShaderRenderQueue(3100, false);
            });


        }

        /// <summary>
        /// The riot layout puts the riot model on every soldier figure, hides the patrol tip, and
        /// runs the hero along a shorter, faster path from -350 to 350 over 1.2.
        /// </summary>
        private void SetRiotEffect()
        {
            patrolRoot.SetActive(true);
            int count = soilderModels.Count;
            LingdiBaseTemplate lingdiBaseTemplate = LingDiManager.Singleton.LingdiBaseTemplate;
            partrolModeLabel.gameObject.SetActive(false);
            for (int i = 0; i < count; ++i)
            {
                UILingdiSoilderModel soilderModel = soilderModels[i];
                // Uses the two-argument overload, so riot figures appear at once and get no tip
                // clock.
                soilderModel.SetData(lingdiBaseTemplate.BaodongHeroModel, true);
            }

            patrolModelChar = LingDiManager.CreateModel(patrolModelChar, heroTemplate.Model, patrolBodyTexture, "run", delegate (UIRenderModel model) 
            {
                heroPartolMove.Move(model, new Vector3(-350, -100, 0), new Vector3(350, -100, 0), 1.2f);

                heroEffect.IsActive = true;
                heroEffect.Load("eff_546_xunluoman", UIEffect.EffectLayerType.UI, false);
                heroEffect.SetShaderRenderQueue(3100, false);
            });

            patrolEffect.IsActive = true;
            patrolEffect.Load("eff_545_bao2", UIEffect.EffectLayerType.UI, false);
            // Queue 3110 is above the hero effect's 3100, so the riot effect draws over the hero
            // effect.
            patrolEffect.SetShaderRenderQueue(3110, false);
        }

        private void SetRewardEffect()
        {
            rewardRoot.SetActive(true);
            // Shows the hero standing still in the reward area; no callback is needed.
            rewardModelChar = LingDiManager.CreateModel(rewardModelChar, heroTemplate.Model, rewardBodyTexture, "stand", null);
        }

        private void OnClickGet(object sender, EventArgs e)
        {
            Assets.Scripts.Core.World.WindowManager.ToggleView(Constant.WindowType.WINDOW_PARTOL_REWARD, rewardInfos);
        }

        private void OnClickRoit(object sender, EventArgs e)
        {
            // Sends the zhenya request for this lingdi and the viewed friend; the result arrives
            // through GC_LINGDI_ZHENYA_SUCC.
            LingdiCGMessage.CG_LINGDI_ZHENYA(lingdiTemplate.Id, LingDiManager.Singleton.friendUuid);
        }

        /// <summary>
        /// Hides the zhenya button at once, plays the riot effect, and after a delay of 2 records
        /// the result, rebuilds the window and shows the reward tip.
        /// </summary>
        private void GC_LINGDI_ZHENYA_SUCC(MessageObject eb)
        {
            // The message payload is an object array whose element 1 holds the zhenya time as a
            // long.
            object[] objs = (object[])eb.MsgValue;
            long zhenyaTime = (long)objs[1];
            roitBtn.IsActive = false;

            patrolEffect.IsActive = true;
            patrolEffect.Load("eff_550_baodong", UIEffect.EffectLayerType.TransparentFX, false);

           // The timer is kept so that OnHide can cancel it if the window closes during the delay.
           zhenYaTimer = GameUtils.DelayExcute(2f, delegate ()
            {
                patrolEffect.IsActive = false;
                List<int> currentRiotList = LingDiManager.Singleton.GetCurrentRiotList(lingdiInfoData);
                // The last entry of the current riot list is treated as the riot that was just
                // resolved.
                int lastIndex = currentRiotList[currentRiotList.Count - 1];
                foreach (BaodongInfoData baodongInfoData in lingdiInfoData.baodongInfo)
                {
                    if (baodongInfoData.baodongIndex == lastIndex)
                    {
                        baodongInfoData.zhenyaTime = zhenyaTime;
                        break;
                    }
                }

                // The recorded zhenyaTime makes SetDrop add a zhenya line for that index, and the
                // status is checked again for the new layout.
                SetData(lingdiInfoData, lingdiTemplate);

                RewardInfo rewardInfo = new RewardInfo();
                rewardInfo.RewardType = (int)RewardConstent.RewardType.Currency;
                rewardInfo.Id = (int)RewardConstent.CurrencyRewardType.GivenCoins;
                rewardInfo.Count = LingDiManager.Singleton.LingdiBaseTemplate.ZhenyaGiveYuanbao;

                string name = PlayerModelLocator.Singleton.character.name;
                int sex = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SEX);
                // A sex value of 1 selects the "boy" wording; any other value selects "girl".
                string sexTip = sex == 1 ? "boy" : "girl";
                Moudles.Reward.WindowGoldRewardTip.OpenTip(new List<RewardInfo>() { rewardInfo }, Lang.GetValue(MoudleName.lingdi, "zhenyaRewardTitle"), Lang.GetValue(MoudleName.lingdi, "zhenyaeRewardText"), sexTip, name, false);
            });
        }

        /// <summary>
        /// Stops every soldier tip clock, cancels a pending zhenya delay and removes the reply
        /// subscription. The patrol and reward clocks keep running here; only OnDestroy stops them.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            int count = soilderModels.Count;
            for (int i = 0; i < count; i++)
            {
                UILingdiSoilderModel soilderModel = soilderModels[i];
                soilderModel.ClearClock();
            }

            if (zhenYaTimer != null)
            {
                DelayManager.Instance.Destroy(zhenYaTimer);
            }

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_LINGDI_ZHENYA_SUCC, GC_LINGDI_ZHENYA_SUCC);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Reuses OnHide for the shared cleanup, then detaches and stops both countdown clocks.
            OnHide();
            if (partolClock != null)
            {
                partolClock.OnUpdate -= UpdatePartolClock;
                partolClock.OnComplete -= CompletedPartolClock;
                partolClock.Stop();
            }

            if (nextRewardClock != null)
            {
                nextRewardClock.OnUpdate -= UpdateNextRewardClock;
                nextRewardClock.OnComplete -= CompletedNextRewardClock;
                nextRewardClock.Stop();
            }
        }
    }

    /// <summary>
    /// Wraps one soldier figure built on an existing GameObject. When not rioting, it alternates a
    /// speech tip between shown and hidden every 3 through its own clock.
    /// </summary>
    internal class UILingdiSoilderModel : UIView
    {
        private UIRenderModel soilderModel;
        private UITexture soilderBodyTexture;
        private UILabel soilderLabel;
        private UISprite bgSprite;
        private LingdiRobotTemplate lingdiRobotTemplate;
        private bool isRiot;
        private TimerClock clock;
        /// <summary>
        /// Whether the tip is currently shown; each toggle flips it.
        /// </summary>
        private bool isShowTip;

        public UILingdiSoilderModel(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            soilderBodyTexture =FindChildComponent<UITexture>("Body");
            soilderLabel = FindChildComponent<UILabel>("Label_ModelTip");
            bgSprite = FindChildComponent<UISprite>("Sprite_TipBg");
            AddMouseClickEvent(ViewRoot, OnClickItem);
        }

        /// <summary>
        /// Sets the robot template at once but creates the model only after a delay of i. Its cry
        /// lines feed SetTip.
        /// </summary>
        public void SetData(LingdiRobotTemplate lingdiRobotTemplate, bool isRiot, int i)
        {
            this.lingdiRobotTemplate = lingdiRobotTemplate;
            RestTip();
                GameUtils.DelayExcute(i, delegate ()
                                      {
                                           SetData(lingdiRobotTemplate.ModelId, isRiot);
                                       });
        }

        /// <summary>
        /// Replaces the model, hides the tip and stops any running clock. It restarts the clock
        /// only for non-riot figures.
        /// </summary>
        public void SetData(string modelId, bool isRiot)
        {
            this.isRiot = isRiot;
            soilderModel = LingDiManager.CreateModel(soilderModel, modelId, soilderBodyTexture, "stand", null);
            RestTip();
            ClearClock();
            if (!isRiot)
            {
                AddClock();
            }
        }

        private void RestTip()
        {
            isShowTip = false;
            bgSprite.gameObject.SetActive(false);
        }

        /// <summary>
        /// Clicks on a riot figure are ignored. Otherwise the click flips the tip and restarts the
        /// 3 countdown, so an automatic toggle does not follow right after a click.
        /// </summary>
        private void OnClickItem(object sender, EventArgs e)
        {
            if (isRiot)
            {
                return;
            }
            isShowTip = !isShowTip;
            SetTip();
            ClearClock();
            AddClock();
        }

        public void SetTip()
        {
            bgSprite.gameObject.SetActive(isShowTip);
            if (isShowTip)
            {
                // The integer overload of Random.Range excludes its upper bound, so the index
                // always lies within CryContent.
                int counter = UnityEngine.Random.Range(0, lingdiRobotTemplate.CryContent.Count);
                soilderLabel.text = lingdiRobotTemplate.CryContent[counter];
            }
        }

        private void AddClock()
        {
            // The clock name includes the GameObject name, such as Model1, so each figure gets its
            // own clock.
            clock = TimerManager.Instance.Add("LingdiSoilder" + ViewRoot.name, 3.0f, -1, 1, 1000);
            clock.OnComplete += OnComplete;
        }

        /// <summary>
        /// Flips the tip and re-arms the clock; this keeps the show and hide cycle running.
        /// </summary>
        private void OnComplete()
        {
            isShowTip = !isShowTip;
            SetTip();
            ClearClock();
            AddClock();
        }

        public void ClearClock()
        {
            // Stops the clock and detaches the handler, so a stopped clock can no longer toggle
            // the tip.
            if (clock != null)
            {
                clock.Stop();
                clock.OnComplete -= OnComplete;
            }
        }
    }
}
