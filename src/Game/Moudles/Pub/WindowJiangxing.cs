/*
 * Runs the draw window for the country in PubManager.zhenyingCountry. It shows the fragment wheel,
 * the costs, the free and remaining draws, the lucky progress toward buying a hero, and a fading
 * preview that cycles through the lucky-buy heroes. OnOneCall and OnTenCall check a draw and send
 * the request. The GC_LOTTERY_CHOOSE_RESULT reply drives a timed animation that turns the wheel,
 * flies effects to the progress bar and then refreshes lucky or opens the reward window.
 * Subscriptions made in OnInitComponents are released in OnDestroy, and those made in OnShow are
 * released in OnHide.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.UI.Event;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Moudles.Bag;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Utils;

namespace Assets.Scripts.Game.Moudles.Pub
{
    class WindowJiangxing : UIWindow
    {
        private Assets.Scripts.Game.Widget.SimpleLabel moneyLabel;
        private UILabel leftTimeLabel;
        private UISprite countrySprite;

        private UILabel progressLabel;
        private UISlider progressBar;
        private UILabel fullTipLabel;
        private UIEffect boxEffect;


        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = true;
            moneyLabel = FindChildComponent<Assets.Scripts.Game.Widget.SimpleLabel>("SimpleLabel_Money");
            leftTimeLabel = FindChildComponent<UILabel>("Label_LeftTime");
            countrySprite = FindChildComponent<UISprite>("Sprite_Country");

            progressLabel = FindChildComponent<UILabel>("Label_Progress");
            progressBar = FindChildComponent<UISlider>("ProgressBar");
            fullTipLabel = FindChildComponent<UILabel>("Label_FullTip");

            roundList = FindChildComponent<RoundList>("RoundList");

            goldHeroImage = new TextureModel(FindChildComponent<UITexture>("Image_GoldHero"));
            tweenAlpha = FindChildComponent<TweenAlpha>("Image_GoldHero");

            boxEffect = new UIEffect(FindChild("Effect_Box").transform);

            oneBtn = FindChildComponent<IconButton>("IconButton_One");
            tenBtn = FindChildComponent<IconButton>("IconButton_Ten");

            callOneLabel = FindChildComponent<UILabel>("Label_CallOne");
            callTenLabel = FindChildComponent<UILabel>("Label_CallTen");

            oneCostLabel = FindChildComponent<SimpleLabel>("SimpleLabel_OneCost");
            tenCostLabel = FindChildComponent<SimpleLabel>("SimpleLabel_TenCost");
            oneFreeTipLabel = FindChildComponent<UILabel>("Label_OnFreeTip");
            callTimesLabel = FindChildComponent<UILabel>("Label_CallTimes");

            callTipLabel = FindChildComponent<UILabel>("Label_CallTip");

            callOneLabel.text = Lang.GetValue(MoudleName.pub, "jxCallOne");
            callTenLabel.text = Lang.GetValue(MoudleName.pub, "jxCallTen");
            callTipLabel.text = Lang.GetValue(MoudleName.pub, "jxGetTip");

            UIView.AddMouseClickEvent(oneBtn.gameObject, OnOneCall);
            UIView.AddMouseClickEvent(tenBtn.gameObject, OnTenCall);

            IconButton closeButton = FindChildComponent<IconButton>("IconButton_Close");
            UIView.AddMouseClickEvent(closeButton.gameObject, OnClose);

            UIView.AddMouseDragEvent(FindChild("Sprite_Drag"), OnDrag);

            AddChildMouseClickEvent("IconButton_xy", OnClickBox);

            UIView.AddMouseClickEvent(countrySprite.gameObject, OnClickHelp);

            // These four subscriptions last for the window's lifetime. The gold label refreshes
            // when either charged or gifted gold changes.
            NotificationManager.Instance.Subscribe(NotificationType.GC_LOTTERY_LUCKY_BUY_SUCC, GC_LOTTERY_LUCKY_BUY_SUCC);
            NotificationManager.Instance.Subscribe(NotificationType.GC_LOTTERY_COUNTRY_TIMES, GC_LOTTERY_COUNTRY_TIMES);

            NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_GOLDOFCHARGE, UpdateGold);
            NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_GOLDOFGIFT, UpdateGold);

        }

        protected override void OnShow()
        {
            base.OnShow();
            // Templates resolve in a chain: country, then country template, then lottery template
            // through LotteryId, then display template through DisplayDropId. Later handlers read
            // countryTemplate and zhenyingTemplate, so OnShow must run before any draw or box
            // click.
            countrySprite.spriteName = Assets.Scripts.Game.Manager.HeroManager.Singleton.GetHeroCountrySpriteName((sbyte)PubManager.Singleton.zhenyingCountry);
            countryTemplate = PubManager.Singleton.GetLotteryCountryTemplate(PubManager.Singleton.zhenyingCountry);
            zhenyingTemplate = PubManager.Singleton.GetLotteryTemplate(countryTemplate.LotteryId);
            Assets.Scripts.Game.Template.Lottery.DisplayTemplate displayDrowTemplate = PubManager.Singleton.GetDisplayTemplate(zhenyingTemplate.DisplayDropId);

            callType = PubManager.Singleton.CurrenCallType;


            zhenClock = TimerManager.Instance.Get(PubManager.zhenClockId);
            leftTimeLabel.text = string.Empty;
            // The handler is removed before being added, so repeated shows register it only once.
            // If the clock is missing or stopped, the time label stays empty.
            if (zhenClock != null && zhenClock.IsRunning)
            {
                zhenClock.OnUpdate -= OnUpdateZhenClock;
                zhenClock.OnUpdate += OnUpdateZhenClock;
            }

            // Each entry of DisplayCards is a hero template id that becomes one UIHeroChipItem's
            // Data.
            roundList.SetDataProvider<int, UIHeroChipItem>(displayDrowTemplate.DisplayCards);
            UpdateGold(null);

            UpdateCost();
            UpdateLucky(null);
            UpdateLeftTimes();


            string goldHeroName1 = string.Empty;
            string goldHeroName2 = string.Empty;
            int k = 0;
            // Only the first two lucky-buy hero names fill the tip. With a single hero the second
            // placeholder stays empty, and further heroes are ignored.
            foreach (int heroTemplateId in countryTemplate.LuckyBuyHeroIds)
            {
                Assets.Scripts.Game.Template.Hero.HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroTemplateId);
                if (k == 0)
                {
                    goldHeroName1 = heroTemplate.Name;
                }
                else if (k == 1)
                {
                    goldHeroName2 = heroTemplate.Name;
                }
                k++;
            }
            fullTipLabel.text = string.Format(Lang.GetValue(MoudleName.pub, "jxFullTip"), goldHeroName1, goldHeroName2);

            // Starting at index 0 begins the preview loop, which keeps itself going through the
            // tween's finished callback.
            goldHeroIndex = 0;
            UpdateGoldHero();

            // These two are subscribed on each show and removed in OnHide, so draw results and
            // free-count updates are handled only while the window is shown.
            NotificationManager.Instance.Subscribe(NotificationType.GC_LOTTERY_FREE_TIMES, GC_LOTTERY_FREE_TIMES);
            NotificationManager.Instance.Subscribe(NotificationType.GC_LOTTERY_CHOOSE_RESULT, GC_LOTTERY_CHOOSE_RESULT);

        }

        /// <summary>
        /// Index into countryTemplate.LuckyBuyHeroIds of the next hero to preview.
        /// </summary>
        int goldHeroIndex;

        /// <summary>
        /// Loads the current hero's model, then advances the index with wraparound (with three
        /// heroes: 0, 1, 2, 0, and so on). It replays the alpha tween with itself as the finished
        /// callback, so every completed fade loads the next hero.
        /// </summary>
        public void UpdateGoldHero()
        {
            Assets.Scripts.Game.Template.Hero.HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(countryTemplate.LuckyBuyHeroIds[goldHeroIndex]);
            goldHeroIndex++;
            if (goldHeroIndex == countryTemplate.LuckyBuyHeroIds.Count)
            {
                goldHeroIndex = 0;
            }
            goldHeroImage.Load(heroTemplate.Model.ToString(), 0f, 1.2f, 0f, 1f);


            EventDelegate myDelegate = new EventDelegate(UpdateGoldHero);
            tweenAlpha.ResetToBeginning();
            tweenAlpha.tweenFactor = 0; 
            // Removing the delegate before setting it keeps one callback per cycle rather than
            // letting them pile up.
            tweenAlpha.RemoveOnFinished(myDelegate);
            tweenAlpha.SetOnFinished(myDelegate);
            tweenAlpha.Play(true);
        }

        private Assets.Scripts.Game.Manager.PubManager.CallType callType;
        private Assets.Scripts.Game.Template.Lottery.LotteryCountryTemplate countryTemplate;
        private Assets.Scripts.Game.Template.Lottery.LotteryTemplate zhenyingTemplate;
        private TimerClock zhenClock;
        /// <summary>
        /// Runs on each clock update: it shows the prefixed remaining time while any is left and
        /// clears the label once it reaches zero.
        /// </summary>
        void OnUpdateZhenClock(float p)
        {
            if (zhenClock.LeftTime > 0)
            {
                leftTimeLabel.text = Lang.GetValue(MoudleName.pub, "leftTime") + "\n" + zhenClock.LeftTimeString;
            }
            else
            {
                leftTimeLabel.text = string.Empty;
            }

        }

        void OnDrag(object sender, EventArgs e)
        {
            DragEvent dragEvent = e as DragEvent;
            // A drag turns the wheel one step in the drag direction. Horizontal deltas from -1 to
            // 1 are ignored, so small jitters do not turn it.
            if (dragEvent.mDelta.x > 1)
            {
                roundList.Move(1);
            }
            else if (dragEvent.mDelta.x < -1)
            {
                roundList.Move(-1);
            }
        }

        private RoundList roundList;

        private TextureModel goldHeroImage;
        private TweenAlpha tweenAlpha;

        private IconButton oneBtn;
        private UILabel callOneLabel;
        private SimpleLabel oneCostLabel;
        private UILabel oneFreeTipLabel;
        private IconButton tenBtn;
        private UILabel callTenLabel;
        private SimpleLabel tenCostLabel;

        private UILabel callTimesLabel;
        private UILabel callTipLabel;

        /// <summary>
        /// Lucky value recorded when a single draw is sent; OneResult subtracts it from the new
        /// value to report the gain.
        /// </summary>
        int callForeLucky;

        void OnOneCall(object sender, EventArgs e)
        {
            // A free draw skips both the remaining-times check and the gold check. Otherwise at
            // least one draw must remain and total gold must cover CostGold.
            if (PubManager.Singleton.countryLotteryFreeTimes <= 0)
            {
                if (PubManager.Singleton.zhenyingLeftTimes <= 0)
                {
                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.pub, "jxTimesMax"), null);
                    return;
                }
                if (zhenyingTemplate.CostGold > Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.TotalGold)
                {
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipNoGold"));
                    return;
                }
            }

            // The callback passed to SendCallMsg turns loading on, and GC_LOTTERY_CHOOSE_RESULT
            // turns it off.
            PubManager.Singleton.SendCallMsg(callType, 1, () =>
                {
                    SetLoading(true, 5);
                });
            callForeLucky = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LUCKY);

        }


        void OnTenCall(object sender, EventArgs e)
        {
            // Ten draws need at least ten remaining times and enough gold for TenCostGold; free
            // draws play no part here.
            if (PubManager.Singleton.zhenyingLeftTimes < 10)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.pub, "jxLessTenTimes"), null);
                return;
            }
            if (zhenyingTemplate.TenCostGold > Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.TotalGold)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipNoGold"));
                return;
            }
            PubManager.Singleton.SendCallMsg(callType, 10, () =>
            {
                SetLoading(true, 5);
            });
        }


        void GC_LOTTERY_CHOOSE_RESULT(MessageObject eb)
        {
            // The payload holds [0] the hero template ids, [1] the matching fragment counts and
            // [2] the lottery id. Results for any other lottery are dropped before loading is
            // cleared.
            object[] res1 = (object[])eb.MsgValue;
            List<int> heroTempIds = (List<int>)res1[0];
            List<int> counts = (List<int>)res1[1];
            int lotteryTemplateId = (int)res1[2];

            if (lotteryTemplateId != PubManager.Singleton.CurrentlotteryId)
            {
                return;
            }

            SetLoading(false, 5);
            // The lock taken here is released at the end of the animation in OneResult or
            // TenResult, or at once if OneResult finds no matching item.
            GuideManager.Singleton.EffectStageLock(true);
            // A single id means a single draw; any other count goes to TenResult.
            if (heroTempIds.Count == 1)
            {
                OneResult(heroTempIds[0], counts[0]);
            }
            else
            {
                TenResult(heroTempIds, counts);
            }
        }

        /// <summary>
        /// Finds the wheel item showing fragId and moves the wheel by it. After the move, the break
        /// effect plays at 0.2 s, a 0.5 s move effect to the progress bar starts at 0.5 s, and
        /// lucky refreshes at 1 s, just as the effect arrives.
        /// </summary>
        void OneResult(int fragId, int count)
        {
            bool find = false;
            foreach (MoveItem m in roundList.ItemList)
            {
                MoveItem target = m as MoveItem;
                if ((int)target.Data == fragId)
                {
                    find = true;
                    // Chooses the shorter way round: with 10 items, Pos 7 gives 10 - 7 = 3, Pos 3
                    // gives -3 and Pos 5 gives -5.
                    int movePos = roundList.ItemList.Count / 2 < target.Pos ? roundList.ItemList.Count - target.Pos : -target.Pos;
                    roundList.Move(movePos, () =>
                    {
                        GuideManager.Singleton.EffectStageLock(false);
                        Assets.Scripts.Core.Audio.AudioManager.Instance.PlayEffectSound(Assets.Scripts.Core.Audio.EffectAudioDefine.AudioEffectSoundType.OnCardlevelup); 
                        UIHeroChipItem chipItem = target as UIHeroChipItem;
                        GameUtils.DelayExcute(0.2f, () =>
                            {
                                chipItem.PlayBraekEffect();

                            });
                        // World position of the progress bar, matching PlayMoveEffect's non-local
                        // tween.
                        UnityEngine.Vector3 targetPos = progressBar.transform.position;
                        GameUtils.DelayExcute(0.5f, () =>
                            {
                                chipItem.PlayMoveEffect(targetPos, 0.5f);

                            });

                        GameUtils.DelayExcute(1f, () =>
                            {
                                UpdateLucky();
                            });

                        Assets.Scripts.Game.Template.Hero.HeroTemplate heroTemp = HeroManager.Singleton.GetHeroTemplate(fragId);
                        BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.pub, "jxCallSucc"));
                        BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.pub, "jxGetSilver", zhenyingTemplate.GiveSilver));
                        BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.pub, "jxGetHeroFrag", heroTemp.Name, count));
                        // Lucky gained by this draw: 45 now minus 40 recorded in OnOneCall gives
                        // 5. No bubble shows when nothing was gained.
                        int getLucky = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LUCKY) - callForeLucky;
                        if (getLucky > 0)
                        {
                            BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.pub, "jxGetLucky", getLucky));
                        }

                    });
                    // Only the first item whose Data matches is animated.
                    break;
                }
            }
            if (!find)
            {
                GuideManager.Singleton.EffectStageLock(false);
            }
        }

        /// <summary>
        /// Moves the wheel -6 steps, then flies every active item's effect to the progress bar for
        /// 0.3 s. Lucky refreshes when the effects land, and after 1 s the reward window opens and
        /// the lock is released.
        /// </summary>
        void TenResult(List<int> heroTempIds, List<int> count)
        {
            roundList.Move(-6, () =>
                {
                    UnityEngine.Vector3 targetPos = progressBar.transform.position;
                    foreach (MoveItem m in roundList.ItemList)
                    {
                        UIHeroChipItem target = m as UIHeroChipItem;
                        target.PlayMoveEffect(targetPos, 0.3f);
                    }
                    GameUtils.DelayExcute(0.3f, () =>
                        {
                            UpdateLucky();
                        });

                    GameUtils.DelayExcute(1f, () =>
                    {
                        List<Assets.Scripts.Game.Template.reward.RewardInfo> rewards = new List<Assets.Scripts.Game.Template.reward.RewardInfo>();

                        // Merges duplicate ids, with j indexing the parallel counts list. Ids [5,
                        // 5, 9] with counts [2, 1, 3] give rewards 5 x 3 and 9 x 3, in first-seen
                        // order.
                        int j = 0;
                        foreach (int heroTempId in heroTempIds)
                        {
                            bool find = false;
                            foreach (Assets.Scripts.Game.Template.reward.RewardInfo reward in rewards)
                            {
                                if (reward.Id == heroTempId)
                                {
                                    reward.Count += count[j];
                                    find = true;
                                    break;
                                }
                            }
                            if (!find)
                            {
                                Assets.Scripts.Game.Template.reward.RewardInfo temp = new Assets.Scripts.Game.Template.reward.RewardInfo()
                                {
                                    RewardType = (int)RewardConstent.RewardType.HeroFragmet,
                                    Id = heroTempId,
                                    Count = count[j],
                                };
                                rewards.Add(temp);
                            }
                            j++;
                        }
                        WindowManager.ToggleView(WindowType.WINDOW_JIANGXING_REWARD, rewards);
                        GuideManager.Singleton.EffectStageLock(false);
                    });
                    
                });
        }

        void OnClickBox(object sender, EventArgs e)
        {
            // Each lucky-buy hero is offered once. The chosen index is sent to the server and read
            // back in GC_LOTTERY_LUCKY_BUY_SUCC against the same list.
            List<Assets.Scripts.Game.Template.reward.RewardInfo> rewardList = new List<Assets.Scripts.Game.Template.reward.RewardInfo>();
            foreach (int heroTemId in countryTemplate.LuckyBuyHeroIds)
            {
                rewardList.Add(new Assets.Scripts.Game.Template.reward.RewardInfo()
                {
                    RewardType = (int)RewardConstent.RewardType.Hero,
                    Id = heroTemId,
                    Count = 1,
                });
            }

            WindowSelectItemReward.Open(rewardList, (selectIndex) =>
            {

                // The lucky threshold is checked only after the player picks a hero. Below it, a
                // bubble shows the required amount and nothing is sent.
                int lucky = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LUCKY);
                int luckyLimit = PubManager.Singleton.GetLotteryBaseTemplate.CostLuckyBuyHero;
                if (lucky < luckyLimit)
                {
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.pub, "jxLuckyShort", luckyLimit));
                    return;
                }

                Assets.Scripts.Game.Message.Message.LotteryCGMessage.CG_LOTTERY_LUCKY_BUY(PubManager.Singleton.CurrentlotteryId, selectIndex);
            });

        }


        void GC_LOTTERY_LUCKY_BUY_SUCC(MessageObject eb)
        {
            object[] res1 = (object[])eb.MsgValue;
            int lotteryID = (int)res1[0];
            int selectIndex = (int)res1[1];

            // selectIndex from the reply indexes LuckyBuyHeroIds, the same list the selection
            // window was built from.
            WindowManager.ToggleView(WindowType.Window_RECRUITHEROSUCCESS, countryTemplate.LuckyBuyHeroIds[selectIndex]);
            UpdateLucky();
        }

        void GC_LOTTERY_COUNTRY_TIMES(MessageObject eb)
        {
            // Stores the server's remaining-draw count, which the checks in OnOneCall and
            // OnTenCall read.
            PubManager.Singleton.zhenyingLeftTimes = (int)eb.MsgValue;
            UpdateLeftTimes();
        }

        void GC_LOTTERY_FREE_TIMES(MessageObject eb)
        {
            object[] res1 = (object[])eb.MsgValue;
            int lotteryTempID = (int)res1[0];
            int frees = (int)res1[1];
            // Updates for other lotteries are ignored. The stored value is 1 - frees: frees 0
            // gives 1 and shows the single draw as free, while frees 1 gives 0 and shows CostGold.
            if (lotteryTempID == zhenyingTemplate.Id)
            {
                PubManager.Singleton.countryLotteryFreeTimes = 1 - frees;
                UpdateCost();
            }
        }


        /// <summary>
        /// Refreshes the label and the bar from the lucky property: 30 of a 100 threshold gives a
        /// value of 0.3. At or above the threshold the box glow effect shows; below it the effect
        /// is hidden.
        /// </summary>
        void UpdateLucky(MessageObject eb = null)
        {
            int lucky = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LUCKY);
            int luckyLimit = PubManager.Singleton.GetLotteryBaseTemplate.CostLuckyBuyHero;
            progressLabel.text = Lang.GetValue(MoudleName.pub, "jxXingYun", lucky, luckyLimit);
            progressBar.value = (float)lucky / (float)luckyLimit;
            if (lucky >= luckyLimit)
            {
                boxEffect.IsActive = true;
                boxEffect.Load("eff_526_bxfaguang_05", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            }
            else
            {
                boxEffect.IsActive = false;
            }
        }

        void UpdateLeftTimes()
        {
            callTimesLabel.text = Lang.GetValue(MoudleName.pub, "jxCallTimes", PubManager.Singleton.zhenyingLeftTimes);
        }

        void UpdateCost()
        {
            
            // The single-draw cost shows only when no free draw remains, while the ten-draw cost
            // always shows.
            if (PubManager.Singleton.countryLotteryFreeTimes > 0)
            {
                oneCostLabel.IsActive = false;
                oneFreeTipLabel.text = Lang.GetValue(MoudleName.pub, "currentFree");
            }
            else
            {
                oneCostLabel.IsActive = true;
                oneCostLabel.IconName = MoneyType.GetMoneySpriteName((int)RewardConstent.CurrencyRewardType.ChargeCoins);
                oneCostLabel.Content = "x" + zhenyingTemplate.CostGold;
                oneFreeTipLabel.text = string.Empty;
            }

            tenCostLabel.IconName = MoneyType.GetMoneySpriteName((int)RewardConstent.CurrencyRewardType.ChargeCoins);
            tenCostLabel.Content = "x" + zhenyingTemplate.TenCostGold;
        }


        /// <summary>
        /// Ignores its argument, so it can serve both as a notification handler and as a direct
        /// refresh. It shows total gold as formatted by DataTypeHelper.formatRound.
        /// </summary>
        void UpdateGold(MessageObject eb = null)
        {
            moneyLabel.IconName = MoneyType.GetMoneySpriteName(2);
            moneyLabel.Content = DataTypeHelper.formatRound(Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.TotalGold);
        }

        private void OnClickHelp(object sender, EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_PUB_ZHENYING_INFO);
        }

        void OnClose(object sender, EventArgs e)
        {
            // Closing switches the current window back to the pub window.
            WindowManager.CurrentWindow = WindowType.WINDOW_PUB;
        }

        protected override void OnHide()
        {
            base.OnHide();
            // The 3D scene and all windows are cleared only when none of the four listed windows
            // is open.
            if (!WindowManager.IsActive(3701) && !WindowManager.IsActive(3702) && !WindowManager.IsActive(3703) && !WindowManager.IsActive(3706))
            {
                SceneManager.Instance.CurUI3DScene.Clear();
                WindowManager.ClearAllWindow();
            }
            // Detaches the clock handler and the show-time subscriptions, matching what OnShow
            // added.
            if (zhenClock != null)
            {
                zhenClock.OnUpdate -= OnUpdateZhenClock;
            }
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_LOTTERY_CHOOSE_RESULT, GC_LOTTERY_CHOOSE_RESULT);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_LOTTERY_FREE_TIMES, GC_LOTTERY_FREE_TIMES);
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Releases the subscriptions made in OnInitComponents.
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_LOTTERY_LUCKY_BUY_SUCC, GC_LOTTERY_LUCKY_BUY_SUCC);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_LOTTERY_COUNTRY_TIMES, GC_LOTTERY_COUNTRY_TIMES);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_GOLDOFCHARGE, UpdateGold);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_GOLDOFGIFT, UpdateGold);

        }

    }
}
