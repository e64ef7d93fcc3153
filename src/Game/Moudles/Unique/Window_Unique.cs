/*
 * Shows the player's progress in a three-stage challenge mode: star totals, reset counts and
 * costs, accumulated attribute bonuses and the status of each stage. OnInitComponents binds the
 * widgets, subscribes to notifications and then requests the mode info. RefreshView stores the
 * status code and UniqueInfoDataData from each reply, and ResetView passes them through the base,
 * level, star, property and battle-end updates. Fields such as stat, uniqueInfo, isResetStatus,
 * MaxBattlePower and the reset counters are written by those updates and read later by the button
 * handlers, so a click acts on the last refresh. Delayed callbacks go into timerList and are
 * cancelled on hide, and every subscription is removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.Moudles.Guide;
using Assets.Scripts.Game.Utils;

namespace Assets.Scripts.Game.Moudles.Unique
{
    public class Window_Unique : UIWindow
    {
        /// <summary>
        /// 功能开启组件
        /// </summary>
        private UIFuncOpenView funcOpenView;

        /// <summary>
        /// Values compared with the int stat taken from the info message. Fighter and Add show the
        /// three stage models, Fail shows the NPC talk with the reset cost and chest, and Pass
        /// shows the closing NPC talk.
        /// </summary>
        public enum UniqueStatus
        {
            Fighter = 1,
            Add = 2,
            Fail = 3,
            Pass = 4
        }

        #region 组件变量
        // 过关条件
        private UILabel passLabel;
        // 当前星数
        private UILabel currentStarLabel;
        //当前剩余星数
        private UILabel currentLeftStarLabel;
        //历史星数
        private UILabel historyStarLabel;
        //威名
        private UILabel prestigeLabel;
        //重置星数
        private UILabel resetLabel;
        //重置钱
        private UILabel glodLabel;
        // 重置/一扫3星 按钮
        private SimpleButton starBtn;

        /// <summary>
        /// Holds the gold reset-cost display. UpdateStarView always makes it visible exactly when
        /// resetLabel is hidden, and hidden when resetLabel is visible.
        /// </summary>
        private GameObject reset_StarContent;

        /// <summary>
        /// These starting values hold only until UpdateStarView recomputes all three from the raid
        /// template and uniqueInfo.resetCount. That happens on every ResetView with non-null info
        /// and on every reset reply.
        /// </summary>
        private int leftResetCount = 10;
        private int freeResetCount = 1;
        private int maxRestCount = 3;

        private GameObject iconButton_Box;
		private GameObject iconButton_Rank;

        private GameObject iconButton_Shop;

        private GameObject iconButton_Item;

        // 关卡状态
        private int stat;
        // 是否为重置当前状态
        private bool isResetStatus = false;

        #endregion

        // 三个情人关卡
        private ModelContent modelContent0;
        private ModelContent modelContent1;
        private ModelContent modelContent2;

        // 前置情人关卡信息
        private UniqueInfoDataData uniqueInfo;

        private UIEffect UICloudsEffect;

        // 动画引用
        private TweenPosition boxTweenPosition;

        private List<Timer> timerList = new List<Timer>();

        // NPC对话
        private UINPCTalk npcTalk;

        private UILabel itemCountLabel;
        private Image iconImage;
        private UISprite moneySprite;
        private UISprite frameSprite;
        private UISprite fragSprite;

        // 右边 领取大礼包按钮上的crytal图标物件——商店活动
        private UISprite mysteryShopFlag;

        private UILabel Label_UniqueTitle;

        private UILabel Label_ChaTitle;

        private UILabel Label_AttTitle;

        private UILabel Label_SelfCanUseAttName;

        private UILabel Label_RewardName;

        private UILabel Label_SelfCurAttName;

        private UILabel Label_SelfHisAttName;

        private UILabel Label_SelfWMAttName;

        /// <summary>
        /// Highest recommended power among the third difficulty entries of the current stage group.
        /// It is rebuilt only in UpdateLeveView, and OnStar blocks the sweep while the player's
        /// power is below it.
        /// </summary>
        private int MaxBattlePower = 0;

        private UIList attrUiList;

        /// <summary>
        /// Reward notification held until UpdateBattleEndView reads it and sets it back to null.
        /// </summary>
        private MessageObject rewardData;

        /// <summary>
        /// Confirm callback for the free-reset alert. The reset request goes out only when the
        /// player confirms, and the server's reply comes back through RefreshResetView.
        /// </summary>
        private static System.Action<bool> acr = new System.Action<bool>(result =>
        {
            if (result)
            {
                RaidCGMessage.CG_UNIQUE_RESET();
            }
        });

        /// <summary>
        /// Confirm callback for the paid-reset alert. It sends the same request as acr, only when
        /// the result is true.
        /// </summary>
        private static System.Action<bool> acs = new System.Action<bool>(result =>
        {
            if (result)
            {
                RaidCGMessage.CG_UNIQUE_RESET();
            }
        });

        /// <summary>
        /// Info from before the latest RefreshView. A win animation uses it to report the
        /// curStageId the player just cleared, since the new info already points at the next stage.
        /// </summary>
        private UniqueInfoDataData lastStageUniqueInfoData;

        /// <summary>
        /// Payload of star count and previous stage id, built in UpdateBattleEndView and handed to
        /// the reward window by OpenUniqueReward.
        /// </summary>
        object[] data;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            ClearLabelContent();
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = true;

            // 初始化功能开启组件
            funcOpenView = new UIFuncOpenView(this);
            List<int> menuIds = new List<int> { (int)Assets.Scripts.Game.Manager.FuncType.Unique };
            funcOpenView.StartMoniterFuncOpen(menuIds, false);

            RaidUIManager.Instance.Init();

            // 按钮
            AddChildMouseClickEvent("IconButton_Close", OnClickClose);

            passLabel = FindChildComponent<UILabel>("Label_PassContent");
            // The three models are created hidden and get their indices 0 to 2. These indices
            // match the order of templates in UpdateLeveView.
            modelContent0 = new ModelContent(FindChild("ModelContent0"));
            modelContent1 = new ModelContent(FindChild("ModelContent1"));
            modelContent2 = new ModelContent(FindChild("ModelContent2"));

            modelContent0.SetIndex(0);
            modelContent1.SetIndex(1);
            modelContent2.SetIndex(2);

            modelContent0.IsActive = false;
            modelContent1.IsActive = false;
            modelContent2.IsActive = false;

            npcTalk = new UINPCTalk(FindChild("UINPCTalk"));
            npcTalk.IsActive = false;

            currentStarLabel = FindChildComponent<UILabel>("Label_CurrentValue");
            currentLeftStarLabel = FindChildComponent<UILabel>("Label_LeftValue");
            historyStarLabel = FindChildComponent<UILabel>("Label_HistoryValue");

            starBtn = FindChildComponent<SimpleButton>("SimpleButton_Star");
            starBtn.Label = Lang.GetValue(MoudleName.unique, "btnReset");
            AddMouseClickEvent(starBtn.gameObject, OnStar);

            resetLabel = FindChildComponent<UILabel>("Label_StarContent");
            glodLabel = FindChildComponent<UILabel>("Label_GlodValue");

            reset_StarContent = FindChild("Reset_StarContent");
            
            UILabel goldLabel = FindChildComponent<UILabel>("Label_SelfAttName");
            goldLabel.text = Lang.GetValue(MoudleName.unique, "btnResetGold");

            iconButton_Box = FindChild("IconButton_Box");
            boxTweenPosition = FindChildComponent<TweenPosition>("IconButton_Box");

            iconButton_Rank = FindChild("IconButton_Rank");

            iconButton_Shop = FindChild("IconButton_MysteryShop");

            iconButton_Item = FindChild("ItemIcon1");

			AddMouseClickEvent (iconButton_Box, OnClickBox);
			AddMouseClickEvent (iconButton_Rank, OnClickRank);
            AddMouseClickEvent(iconButton_Shop, OnClickShop);
            AddMouseClickEvent(iconButton_Item, OnClickItem);

            itemCountLabel = FindChildComponent<UILabel>("Label_Count");
            iconImage = FindChildComponent<Image>("Image_Icon");
            moneySprite = FindChildComponent<UISprite>("Sprite_Money");
            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
            fragSprite = FindChildComponent<UISprite>("Sprite_Frag");

            mysteryShopFlag = FindChildComponent<UISprite>("MysteryShopFlag");
            mysteryShopFlag.gameObject.SetActive(false);

            prestigeLabel = FindChildComponent<UILabel>("Label_PowerValue");

            Label_UniqueTitle = FindChildComponent<UILabel>("Label_UniqueTitle");
            Label_UniqueTitle.text = Lang.GetValue(MoudleName.unique, "uniqueTitle");

            Label_ChaTitle = FindChildComponent<UILabel>("Label_ChaTitle");
            Label_ChaTitle.text = Lang.GetValue(MoudleName.unique, "challengeRecord");

            Label_AttTitle = FindChildComponent<UILabel>("Label_AttTitle");
            Label_AttTitle.text = Lang.GetValue(MoudleName.unique, "curAttrExtra");

            Label_SelfCanUseAttName = FindChildComponent<UILabel>("Label_SelfCanUseAttName");
            Label_SelfCanUseAttName.text = "(" + Lang.GetValue(MoudleName.unique, "curCanUse") + ")";

            Label_RewardName = FindChildComponent<UILabel>("Label_RewardName");
            Label_RewardName.text = Lang.GetValue(MoudleName.unique, "UniqueSecReward");

            Label_SelfCurAttName = FindChildComponent<UILabel>("Label_SelfCurAttName");
            Label_SelfCurAttName.text = Lang.GetValue(MoudleName.unique, "curRecord");

            Label_SelfHisAttName = FindChildComponent<UILabel>("Label_SelfHisAttName");
            Label_SelfHisAttName.text = Lang.GetValue(MoudleName.unique, "historyRecord");

            Label_SelfWMAttName = FindChildComponent<UILabel>("Label_SelfWMAttName");
            Label_SelfWMAttName.text = Lang.GetValue(MoudleName.roleProperties, "weiming");

            attrUiList = FindChildComponent<UIList>("AttrList");
            attrUiList.Initialize<AttrContent>(8);

            UICloudsEffect = new UIEffect(FindChild("UICloudsEffect").transform);
            UICloudsEffect.Load("eff_549_huanjing-yun", UIEffect.EffectLayerType.UI, false, 0.44f);  
            UICloudsEffect.SetShaderRenderQueue(3200, false);

            //消息监听
            NotificationManager.Instance.Subscribe(NotificationType.GC_UNIQUE_INFO, RefreshView);

            NotificationManager.Instance.Subscribe(NotificationType.GC_UNIQUE_RESET, RefreshResetView);

            NotificationManager.Instance.Subscribe(NotificationType.GC_GET_REWARD_OPENPANEL, OpenRewardPanel);

            NotificationManager.Instance.Subscribe(NotificationType.SUBPANEL_CLOSE, ShowPanel);

            NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_PRESTIGE, UpdatePrestige);
            // The request is sent after subscribing, so the reply reaches RefreshView.
            RaidCGMessage.CG_REQ_UNIQUE_INFO();

            // Registers the shop button under a locator key, so other code can find it and trigger
            // the same click.
            UIModelLocator.Singleton.AddUI("btn_uniqueshop", new UIPointObject(iconButton_Shop, (o, e) => OnClickShop(o, e)));
        }

        private void OnStar(object sender, System.EventArgs e)
        {

            // One button with two roles, chosen by isResetStatus in UpdateStarView. In the reset
            // role, a free confirm is offered while free resets remain, then a paid confirm while
            // paid resets remain, otherwise a bubble. In the sweep role, a power check is followed
            // by the star window.
            if (isResetStatus)
            {
				// Before the first info reply the reset role does nothing.
				if(uniqueInfo == null)
				{
					return;
				}
                RaidBaseTemplate raidtemplate = RaidManager.Instance.GetBaseRaidTemplate();
                List<int> restIntList = raidtemplate.ResetCost;
                if (freeResetCount > 0)
                {
                    string freeContent = Lang.GetValue(MoudleName.unique, "resetFreeQue");

                    TipManager.Instance.Alert(-1, freeContent, true, acr, null, null, Lang.GetValue(MoudleName.unique, "resetTiShi"));
                }
                else
                {
                    if (leftResetCount > 0)
                    {
                        // Cost is taken by the number of resets already used. For example, with
                        // ResetCost [a, b, c], DailyFreeResetCount 1 and resetCount 1, the free
                        // count is 0, the left count is 2 and the cost is b. A positive
                        // leftResetCount means resetCount is below the list length as it was at
                        // the last UpdateStarView.
                        int cost = restIntList[uniqueInfo.resetCount];

                        string content = Lang.GetValue(MoudleName.unique, "resetQue", cost, leftResetCount);

                        TipManager.Instance.Alert(-1, content, true, acs, null, null, Lang.GetValue(MoudleName.unique, "resetTiShi"), "icon_gold");
                    }
                    else
                    {
                        BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.unique, "cantReset"));
                    }
                }

            }
            else
            {
                // The power check compares against MaxBattlePower from the last UpdateLeveView.
                // When that value is 0, any non-negative power passes.
                if (!isResetStatus)
                {
                    if (MaxBattlePower > PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_POWER))
                    {
                        BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.unique, "bubbleTip"));
                        return;
                    }
                }
                // With no info yet the sweep click only passes the power check and opens nothing.
                if (uniqueInfo != null) {
                    WindowManager.ToggleView(WindowType.WINDOW_UNIQUESTAR, uniqueInfo);
                }
            }
        }

        private void OnClickBox(object sender, System.EventArgs e)
        {
            if (uniqueInfo != null)
            {
                WindowManager.ToggleView(WindowType.WINDOW_UNIQUEREWARDLIST, uniqueInfo);
            }
        }

        private void OnClickRank(object sender, System.EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_STARRANKING, 2);
        }

        private void OnClickShop(object sender, System.EventArgs e)
        {
            //go shop
            WindowManager.ToggleView(WindowType.WINDOW_SHOP_UNIQUE, null);

        }

        private void OnClickItem(object sender, System.EventArgs e)
        {
            if (uniqueInfo != null)
            {
                WindowManager.ToggleView(WindowType.WINDOW_UNIQUEGOODS, uniqueInfo);
            }
        }

        /// <summary>
        /// Only stores the message. The reward animation waits until UpdateBattleEndView runs
        /// during the next ResetView, after fresh info has arrived.
        /// </summary>
        private void OpenRewardPanel(MessageObject eb)
        {
            rewardData = eb;
        }

        /// <summary>
        /// 刷新视图
        /// </summary>
        private void RefreshView(MessageObject eb)
        {
            // The message value must be an object array holding the int status at index 0 and the
            // info at index 1. Other shapes make these casts throw. The previous info is kept
            // before it is overwritten.
            object[] values = (object[])eb.MsgValue;
            stat = (int)values[0];

            if (uniqueInfo != null)
                lastStageUniqueInfoData = uniqueInfo; // 保存上一阶段的状态

            uniqueInfo = (UniqueInfoDataData)values[1];

            ResetView();
        }

        /// <summary>
        /// 刷新重置数据
        /// </summary>
        /// <param name="eb"></param>
        private void RefreshResetView(MessageObject eb)
        {
            // Only the reset count of the current info changes in place, and only the star view is
            // redrawn. Stage models and attributes stay as they were, and a reply that arrives
            // before any info is ignored.
            if (uniqueInfo != null)
            {
               uniqueInfo.resetCount = (int)eb.MsgValue;
               UpdateStarView();
            }
        }

        /// <summary>
        /// 更新试图状态
        /// </summary>
        private void ResetView()
        {
            // The order matters. UpdateLeveView sets the model statuses and MaxBattlePower, and
            // UpdateStarView then reads those statuses to decide whether the box shows. With no
            // info yet, as on the first OnShow, the whole refresh is skipped.
            if (uniqueInfo != null)
            {
                UpdateBaseView();
                if (!RaidModelLocator.Instance.isFinish)
                {
                    UpdateLeveView();
                }
                else
                {
                    // When the finished flag is set, all three models are shown without new
                    // statuses and the third receives the end star count. UpdateBattleEndView
                    // clears the flag after a win.
                    modelContent0.IsActive = true;
                    modelContent1.IsActive = true;
                    modelContent2.IsActive = true;
                    modelContent2.SetFloorPassData(RaidModelLocator.Instance.TheEndStarCount);
                }

                UpdateStarView();
                UpdatePropertyView();
                UpdateBattleEndView();

                if (RaidModelLocator.Instance.isUniqueBattleLose)
                {
                    // The lose flag is cleared before the delay is scheduled, so the goods window
                    // opens once, one second later, per recorded loss.
                    RaidModelLocator.Instance.isUniqueBattleLose = false;
                    DelayManager.Callback cb = new DelayManager.Callback(()=>
                    {
                        WindowManager.ToggleView(WindowType.WINDOW_UNIQUEGOODS, uniqueInfo);
                    });
                    timerList.Add(GameUtils.DelayExcute(1f, cb));
                }
            }
            
        }

        private void OpenUniqueReward()
        {
            WindowManager.ToggleView(WindowType.WINDOW_UNIQUEGETREWARD, data);
            // Runs 1.6 seconds after a win, 0.6 seconds after the box tween starts. It puts the
            // box button at a fixed local position once the reward window is toggled.
            iconButton_Box.transform.localPosition = new Vector3(-68, -116, 0);
        }

        /// <summary>
        /// 战斗结束刷新界面
        /// </summary>
        private void UpdateBattleEndView()
        {
            // While a battle status other than NONE is current, the method returns without
            // touching rewardData, so the reward stays pending for a later refresh.
            if (uniqueInfo == null || BattleResult.CurBattleStatus != BattleResult.BATTLESTATUS.NONE)
                return;

            if (rewardData != null)
            {
                object[] objs = (object[])rewardData.MsgValue;
                int starNum = (int)objs[0];
                bool win = (bool)objs[1];

                // 播放领取新关卡奖励动画
                if (win)
                {
                    object[] udata = new object[2];
                    udata[0] = starNum;
                    // With no earlier snapshot, the stage slot of the payload stays null.
                    if (lastStageUniqueInfoData != null)
                        udata[1] = lastStageUniqueInfoData.curStageId; 

                    data = udata;
                    RaidModelLocator.Instance.isFinish = false;

                    DelayManager.Callback cb = new DelayManager.Callback(() =>
                    {
                        boxTweenPosition.ResetToBeginning();
                        boxTweenPosition.PlayForward();
                    });

                    timerList.Add(GameUtils.DelayExcute(1.0f, cb));
                    timerList.Add(GameUtils.DelayExcute(1.6f, OpenUniqueReward));
                }
                rewardData = null;
            }
            else
            {
                // Buff selection opens by itself only in Add status, with the star window closed,
                // and only when the buff window's Data is not this same info object. This
                // reference comparison stops the same info from reopening it, while a new object
                // from RefreshView opens it again.
                if (stat == (int)UniqueStatus.Add &&
                    !WindowManager.IsOpen(WindowType.WINDOW_UNIQUESTAR) &&
                    WindowManager.GetWindow(WindowType.WINDOW_UNIQUESELECTBUFF).Data != uniqueInfo) // 重打当前关卡
                {
                    WindowManager.ToggleView(WindowType.WINDOW_UNIQUESELECTBUFF, uniqueInfo);
                }
            }
        }

        /// <summary>
        /// 更新基本界面
        /// </summary>
        private void UpdateBaseView()
        {
            // The three labels show total, remaining and best star counts straight from the info,
            // and prestige is read from the player model.
            currentStarLabel.text = uniqueInfo.totalStarNum.ToString();
            currentLeftStarLabel.text = uniqueInfo.curStarNum.ToString();
            historyStarLabel.text = uniqueInfo.topStarNum.ToString();
            prestigeLabel.text = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_PRESTIGE).ToString();
        }

        private void UpdatePrestige(MessageObject eb)
        {
            // Prestige-change notifications redraw only this label, through the rounding
            // formatter.
            prestigeLabel.text = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_PRESTIGE));
        }

        /// <summary>
        /// 更新关卡
        /// </summary>
        private void UpdateLeveView()
        {
            // At most the first three templates of the group that contains curStageId are used,
            // and missing positions become null. The pass text comes from the first template's
            // first condition only. If that condition's type has no PassConditionTemplate, the
            // label keeps its earlier text.
            List<RaidStageTemplate> templates = RaidManager.Instance.GetUniqueTemplateList(uniqueInfo.curStageId);
            RaidStageTemplate template0 = templates.Count >= 1 ? templates[0] : null;
            RaidStageTemplate template1 = templates.Count >= 2 ? templates[1] : null;
            RaidStageTemplate template2 = templates.Count >= 3 ? templates[2] : null;
            MaxBattlePower = 0;




            if (template0 != null && template0.ConditionAndParam != null && template0.ConditionAndParam.Count > 0)
            {
                Assets.Scripts.Game.Template.Raid.PassConditionAndParam cond = template0.ConditionAndParam[0];

                if (cond != null)
                {
                    PassConditionTemplate tmp = RaidManager.Instance.GetPassConditionTemplate(cond.Type);
                    if (tmp != null)
                    {
                        passLabel.text = string.Format(tmp.Desc, cond.Param);
                    }
                }
            }
            else
            {
                passLabel.text = string.Empty;
            }
            // The talk bubble is hidden on every pass, and only the Fail and Pass branches below
            // show it again.
            npcTalk.IsActive = false;
            // 刷新关卡状态
            if (stat == (int)UniqueStatus.Fighter || stat == (int)UniqueStatus.Add)
            {
                // 根据curStageId，并找到对应的template
                modelContent0.IsActive = true;
                modelContent1.IsActive = true;
                modelContent2.IsActive = true;

                // Stages start Close, and a later match overrides an earlier one. For example,
                // curStageId equal to template1.Id gives Pass, Open, Close. An id that matches
                // none leaves all three Close.
                ModelContent.LevelStatus status0 = ModelContent.LevelStatus.Close;
                ModelContent.LevelStatus status1 = ModelContent.LevelStatus.Close;
                ModelContent.LevelStatus status2 = ModelContent.LevelStatus.Close;

                if (template0 != null && uniqueInfo.curStageId == template0.Id)
                {
                    status0 = ModelContent.LevelStatus.Open;
                }

                if (template1 != null && uniqueInfo.curStageId == template1.Id)
                {
                    status0 = ModelContent.LevelStatus.Pass;
                    status1 = ModelContent.LevelStatus.Open;
                }

                if (template2 != null && uniqueInfo.curStageId == template2.Id)
                {
                    status0 = ModelContent.LevelStatus.Pass;
                    status1 = ModelContent.LevelStatus.Pass;
                    status2 = ModelContent.LevelStatus.Open;
                }

                // Only templates with exactly three difficulty entries count, using entry 2.
                // Recommended powers of 5000, 8000 and 12000 across the three stages give 12000.
                if (template0 != null)
                {
                    if (template0.DifficultyGroup.Count == 3)
                    {
                        if (template0.DifficultyGroup[2] != null)
                        {
                            MaxBattlePower = System.Math.Max(MaxBattlePower, template0.DifficultyGroup[2].RecomPower);
                        }
                    }
                }

                if (template1 != null)
                {
                    if (template1.DifficultyGroup.Count == 3)
                    {
                        if (template1.DifficultyGroup[2] != null)
                        {
                            MaxBattlePower = System.Math.Max(MaxBattlePower, template1.DifficultyGroup[2].RecomPower);
                        }
                    }
                }

                if (template2 != null)
                {
                    if (template2.DifficultyGroup.Count == 3)
                    {
                        if (template2.DifficultyGroup[2] != null)
                        {
                            MaxBattlePower = System.Math.Max(MaxBattlePower, template2.DifficultyGroup[2].RecomPower);
                        }
                    }
                }

                // A missing template reaches SetData as null, together with the Close status.
                modelContent0.SetData(uniqueInfo, status0, template0);
                modelContent1.SetData(uniqueInfo, status1, template1);
                modelContent2.SetData(uniqueInfo, status2, template2);
            }
            else if (stat == (int)UniqueStatus.Fail) // 失败
            {
                // In Fail status the models are hidden and the NPC talks instead.
                modelContent0.IsActive = false;
                modelContent1.IsActive = false;
                modelContent2.IsActive = false;
                RaidStageTemplate icontemplate = new RaidStageTemplate();
                icontemplate.ModelId = "nvzhu_01";
                npcTalk.IsActive = true;
                RaidStageTemplate template = RaidManager.Instance.GetRaidStageTemplate(uniqueInfo.curStageId);
                // The talk line depends on the failed stage's position. A stage with
                // UniqueStageIndex 2 passes 1 as the argument to the language lookup.
                npcTalk.SetTalk(Lang.GetValue(MoudleName.unique, "npcTalk", template.UniqueStageIndex - 1));
            }
            else if (stat == (int)UniqueStatus.Pass) // 终点
            {
                // Pass status also hides the models and shows the closing talk line.
                modelContent0.IsActive = false;
                modelContent1.IsActive = false;
                modelContent2.IsActive = false;

                npcTalk.IsActive = true;
                npcTalk.SetTalk(Lang.GetValue(MoudleName.unique, "npcTalk2"));
            }
        }

        /// <summary>
        /// 更新重置数据
        /// </summary>
        private void UpdateStarView()
        {
            // Counts derive from the template. With ResetCost of length 3, DailyFreeResetCount 1
            // and resetCount 2, the result is maxRestCount 3, leftResetCount 1, and freeResetCount
            // -1 clamped to 0.
            RaidBaseTemplate raidtemplate = RaidManager.Instance.GetBaseRaidTemplate();
            List<int> restIntList = raidtemplate.ResetCost;
            maxRestCount = restIntList.Count;
            leftResetCount = maxRestCount - uniqueInfo.resetCount;
            freeResetCount = raidtemplate.DailyFreeResetCount - uniqueInfo.resetCount;
            freeResetCount = freeResetCount < 0 ? 0 : freeResetCount;

            // 功能是否开启
            bool isOneShot = FuncOpenManager.Instance.IsFuncOpen((int)Assets.Scripts.Game.Manager.FuncType.UniqueSweep);

            // When the sweep feature is open, the button sweeps in Fighter and Add status and
            // resets in Fail and Pass. When it is closed, the button always resets.
            if (isOneShot)
            {
                if (stat == (int)UniqueStatus.Fail || stat == (int)UniqueStatus.Pass)
                {
                    starBtn.Label = Lang.GetValue(MoudleName.unique, "btnReset");
                    isResetStatus = true;
                }
                else
                {
                    starBtn.Label = Lang.GetValue(MoudleName.unique, "oneShotThreeStars");
                    isResetStatus = false;
                }
            }
            else
            {
                starBtn.Label = Lang.GetValue(MoudleName.unique, "btnReset");
                isResetStatus = true;
            }

            // 刷新重置次数
            if (freeResetCount > 0)
            {
                // Free resets left show the free-count text. Otherwise, paid resets left in Fail
                // status hide the text so the gold cost shows, paid resets left in other statuses
                // show the remaining count, and none left shows the cannot-reset text.
                bool flag = false;
                resetLabel.text = Lang.GetValue(MoudleName.unique, "btnResetFree", freeResetCount);
                flag = true;
                resetLabel.gameObject.SetActive(flag);
                reset_StarContent.gameObject.SetActive(!flag);
            }
            else
            {
                bool flag = false;
                if (leftResetCount > 0)
                {
                    if (stat == (int)UniqueStatus.Fail)
                    {
                        resetLabel.text = string.Empty;
                        flag = false;
                    }
                    else 
                    {
                        resetLabel.text = Lang.GetValue(MoudleName.unique, "leftResetFree", leftResetCount);
                        flag = true;
                    }
                }
                else
                {
                    resetLabel.text = Lang.GetValue(MoudleName.unique, "cantReset");
                    flag = true;
                }
                resetLabel.gameObject.SetActive(flag);
                reset_StarContent.gameObject.SetActive(!flag);
            }

            // 非重置状态或存在未开启的关卡时显示领取按钮
            if (!isResetStatus || modelContent0.Status == ModelContent.LevelStatus.Close ||
                modelContent1.Status == ModelContent.LevelStatus.Close ||
                modelContent2.Status == ModelContent.LevelStatus.Close)
            {
                // The box shows in the sweep role or while any stage is Close. These statuses come
                // from the last SetData, which is stale when the method is reached from
                // RefreshResetView alone.
                iconButton_Box.SetActive(true);
            }
            else
            {
                iconButton_Box.SetActive(false);
            }

            // 失败时显示重置花费和宝箱
            if (stat == (int)UniqueStatus.Fail)
            {
                List<int> intList = RaidManager.Instance.GetBaseRaidTemplate().ResetCost;
                // The index is clamped to the last cost. With 3 costs and resetCount 5 the index
                // is 2.
                int index = uniqueInfo.resetCount <= intList.Count - 1 ? uniqueInfo.resetCount : intList.Count - 1;
                int glodCost = intList[index];
                glodLabel.text = glodCost.ToString();

                // The chest item shows in Fail status only while the button is in its reset role.
                iconButton_Item.SetActive(isResetStatus);

                // 闯关结束的宝箱内容
                GoodsTemplate template = ShopManager.Singleton.GetItemTemplateById(uniqueInfo.treasureGoodsId);
                if (template != null)
                {

                    itemCountLabel.text = uniqueInfo.treasureItemCount.ToString();

                    // RewardData is built with a count of 0 only to resolve the icon, money
                    // sprite, frame and fragment mark. The real count is shown separately.
                    RewardData data = new RewardData((RewardConstent.RewardType)template.ItemType, template.ItemId, 0);
                    iconImage.Source = data.Source;
                    moneySprite.spriteName = data.Money;
                    frameSprite.spriteName = ColorType.GetFrameByStar(data.Star);
                    fragSprite.gameObject.SetActive(data.IsFrag);
                }
                else 
                {
                    // Without a goods template the count reads 0 and the icon sprites keep what
                    // they showed before.
                    itemCountLabel.text = "0";
                }

            }
            else
            {
                iconButton_Item.SetActive(false);
            }
        }

        /// <summary>
        /// 刷新属性
        /// </summary>
        private void UpdatePropertyView()
        {
            // Each bonus in addAttrs becomes a name/value row, sorted with NameCompare and
            // replacing the list's contents. Empty bonuses give an empty list.
            List<AttrData> datas = new List<AttrData>();
            foreach (UniquePropertysData ups in uniqueInfo.addAttrs)
            {
                AttrData d = new AttrData();
                d.AttrName = PropertiesType.GetNameByKey(ups.effectPropKey) + ":";
                d.AttrValue = Assets.Scripts.Game.Constant.PropertiesType.GetBuffAttrValue(ups.effectPropKey, ups.effectPropVal);
                datas.Add(d);
            }
            datas.Sort(NameCompare);
            attrUiList.SetDataProvider(datas, true);
        }

        int NameCompare(AttrData left, AttrData right)
        {
            // Rows are ordered by name length only, shorter first. Names of equal length compare
            // as equal, and List.Sort does not keep their input order.
            int l = left.AttrName.Length;
            int r = right.AttrName.Length;
            if (l > r)
            {
                return 1;
            }
            else if (l < r)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// 关闭按钮事件
        /// </summary>
        private void OnClickClose(object sender, System.EventArgs e)
        {
            // Closing switches the current window to the challenge tower view instead of hiding
            // this one directly.
            WindowManager.CurrentWindow= WindowType.WINDOW_CHALLENGE_TOWER;
        }

        private void ShowPanel(MessageObject eb)
        {
            // 0:隐藏时显示, 1:是重打时显示, 2:关卡领取成功时显示
            if (eb.MsgValue != null)
            {
                // A value of 1 returns before the render-texture camera step below. A value of 0
                // reopens buff selection in Add status or rebuilds the stages in Pass status. A
                // value of 2 plays the three stage effects and rebuilds the stages one second
                // later, and a null value skips straight to the camera step.
                int value = (int)eb.MsgValue;
                if (value == 1) return;
                if (value == 0)
                {
                    if (stat == (int)UniqueStatus.Add &&
                        WindowManager.GetWindow(WindowType.WINDOW_UNIQUESELECTBUFF).Data != uniqueInfo) // 重打当前关卡
                    {
                        WindowManager.ToggleView(WindowType.WINDOW_UNIQUESELECTBUFF, uniqueInfo);
                    }
                    else if (stat == (int)UniqueStatus.Pass) // 重打第3关
                    {
                        UpdateLeveView();
                    }
                }

                if (value == 2)
                {
                    modelContent0.PlayUIEffect();
                    modelContent1.PlayUIEffect();
                    modelContent2.PlayUIEffect();

                    timerList.Add(GameUtils.DelayExcute(1f, UpdateLeveView));
                }
            }

            // The render-texture camera is switched back on only while this window is active.
            if (IsActive)
            {
                // 激活RT摄像机
                RenderTextureManager.Instance.SetActive(true);
            }
        }

        /// <summary>
        /// 右边 领取大礼包按钮上的crytal图标物件状态的刷新
        /// </summary>
        public void OnMysteryShopFlagChange() {
            // The flag shows while the prompt property is above zero and hides at zero or below.
            // Before initialization it does nothing.
            if (mysteryShopFlag == null)
            {
                return;
            }

            // 在神秘关卡有次数时显示
            int leftCount = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_WUSHUANG_SHOP_PROMPT);
            if (leftCount > 0)
            {
                mysteryShopFlag.gameObject.SetActive(true);
            }
            else
            {
                mysteryShopFlag.gameObject.SetActive(false);
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Showing redraws from cached info, which does nothing until the first reply, and then
            // refreshes the shop flag.
            ResetView();
            OnMysteryShopFlagChange();
        }

        protected override void OnHide()
        {
            // Hiding also closes the star window and cancels every pending delayed callback, so
            // the reward window or the goods window cannot open while this one is hidden. A stored
            // rewardData is kept for the next refresh.
            base.OnHide();
            modelContent0.Hide();
            modelContent1.Hide();
            modelContent2.Hide();
            WindowManager.HideWindow(WindowType.WINDOW_UNIQUESTAR);
            
            foreach(Timer timer in timerList)
            {
                if(timer != null)
                    DelayManager.Instance.Destroy(timer);
            }
            timerList.Clear();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Info is dropped and effects and models released before unsubscribing. Each
            // UnSubscribe must use the same key and handler as its Subscribe in OnInitComponents.
            uniqueInfo = null;

            UICloudsEffect.Clear();

            modelContent0.Destroy();
            modelContent1.Destroy();
            modelContent2.Destroy();

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_UNIQUE_INFO, RefreshView);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_UNIQUE_RESET, RefreshResetView);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GET_REWARD_OPENPANEL, OpenRewardPanel);
            NotificationManager.Instance.UnSubscribe(NotificationType.SUBPANEL_CLOSE, ShowPanel);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_PRESTIGE, UpdatePrestige);
        }

    }
}
