/*
 * Drives the worship window of a guild building, where a member worships by spending contribution
 * (type 1) or gold (type 2). OnShow sends a building request, reads the building level, the
 * player's gold and personal contribution, then calls RefreshUi for the template-based labels.
 * GC_GUILD_GUANGONG_INFO delivers today's three counters, and ReturnCanBaiType uses them to choose
 * the worship type that RefreshButtonStatus shows. OnCanBai checks the player's resources and
 * sends the worship; gold worships first go through a confirmation dialog. The worship reply plays
 * the success effects, opens the prize tip after a delay and lowers the local counters so the
 * button stays correct without a new info message.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Home;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.activity;
using Assets.Scripts.Game.Template.engage;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowGuanGongDian : UIWindow
    {
        private UILabel label_LvValue;
        private UILabel greetTimeTipLbl;
        private UILabel costNumLbl;
        private SimpleButton simpleButton_CanBai;
        private UILabel todayGreetTimeNumLbl;
        private UILabel label_ConstructionNeedValue;
        private UILabel label_LevelUpNeedValue;
        private UILabel label_CanBaidRewardValue;
        private Transform todayGreetLblTrans;
        private TimerClock nextTimeClock;
        private UILabel nextGreetTimeLbl;
        private GameObject speakGreet;
        private UILabel speekGreetTipLbl;
        private bool isInit;
        private MammonConfigTemplate mammonConfigTemplate;
        private MammonTemplate mammonTemplate;
        private BtnColorGrayControl greetMoneyBtnGray;
        private SimpleButton rewardPreviewBtn;
        private Image goldImage;
        private Core.World.RenderUI.UIEffect uiEffect;
        private TweenRotation tweenRotation;
        private GuildTemplate guildTemplate;
        /// <summary>
        /// Count taken from the info message. When it is 0 or less, ReturnCanBaiType forces a gold
        /// worship, and a successful contribution worship lowers it by one, clamped at 0.
        /// </summary>
        private int todayFactionTotalCanBai;
        /// <summary>
        /// The member's contribution worships left. At 0, ReturnCanBaiType picks a gold worship.
        /// </summary>
        private int todayGongXianCanBai;
        private int todayGoldCount;//今日金币拜祭次数
        /// <summary>
        /// Set in OnCanBai when the player clicks. The worship reply reads it to decide which
        /// counters to lower, so it holds the type of the last click, not of the reply.
        /// </summary>
        private int canBaiType;//0拜祭 1 贡献拜祭  2 金钱拜祭
        /// <summary>
        /// Copied from the guild template in RefreshUi. It stays 0 until RefreshUi has run, and
        /// OnCanBai compares the personal contribution against it.
        /// </summary>
        private int needContribNum;//拜祭需要贡献值
        private int curBuildLevel; //当前建筑等级

        private UISprite goldUiSprite;
        private UIHomeCurrencyItem goldenItem;

        private UILabel label_GXValue;

        private UILabel label_Title;
        private UILabel label_ConstructionNeed;
        private UILabel label_LevelUpNeed;
        private UILabel label_CanBaiReward;
        private UILabel TodayGreetLbl;
        private UILabel GreetTipLbl;
        public WindowGuanGongDian()
        {

        }

        #region 初始化

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            label_LvValue = FindChildComponent<UILabel>("Label_LvValue");
            greetTimeTipLbl = FindChildComponent<UILabel>("GreetTimeTipLbl");
            costNumLbl = FindChildComponent<UILabel>("CostNumLbl");
			simpleButton_CanBai = FindChildComponent<SimpleButton>("SimpleButton_CanBai");
			todayGreetTimeNumLbl = FindChildComponent<UILabel>("TodayGreetTimeNumLbl");
			label_ConstructionNeedValue = FindChildComponent<UILabel>("Label_ConstructionNeedValue");
			label_LevelUpNeedValue = FindChildComponent<UILabel>("Label_LevelUpNeedValue");
			label_CanBaidRewardValue = FindChildComponent<UILabel>("Label_CanBaidRewardValue");
            rewardPreviewBtn = FindChildComponent<SimpleButton>("SimpleButton_RewardPreview");
                     
            todayGreetLblTrans = FindChildComponent<Transform>("TodayGreetLbl");
            uiEffect = new Core.World.RenderUI.UIEffect(FindChild("UIEffect").transform);            
            goldImage = FindChildComponent<Image>("Image_Gold");
            goldUiSprite = FindChildComponent<UISprite>("Sprite_GoldIcon");
            label_Title = FindChildComponent<UILabel>("Label_Title");
            label_Title.text = Lang.GetValue(MoudleName.faction, "labelGuangongDianTitle");
            label_ConstructionNeed = FindChildComponent<UILabel>("Label_ConstructionNeed");
            label_ConstructionNeed.text = Lang.GetValue(MoudleName.faction, "labelContribTitle");
            label_LevelUpNeed = FindChildComponent<UILabel>("Label_LevelUpNeed");
            label_LevelUpNeed.text = Lang.GetValue(MoudleName.faction, "labelLevelUpNeedTitle");
            label_CanBaiReward = FindChildComponent<UILabel>("Label_CanBaiReward");
            label_CanBaiReward.text = Lang.GetValue(MoudleName.faction, "todayTotalLeftNum");
            TodayGreetLbl = FindChildComponent<UILabel>("TodayGreetLbl");        
             TodayGreetLbl.text  = Lang.GetValue(MoudleName.faction,"todayTotalGoldLeftNum");
            GreetTipLbl = FindChildComponent<UILabel>("GreetTipLbl");        
            GreetTipLbl.text = Lang.GetValue(MoudleName.faction, "tipMoreReward"); 
			
			// OnAddGolden is this item's add action and opens the recharge window.
			goldenItem = new UIHomeCurrencyItem(FindChild("Have_Gold"),OnAddGolden);

            label_GXValue = FindChildComponent<UILabel>("Label_GXValue");
          

            // The tween on the gold image spins it after a successful worship. The delayed step in
            // the reply handler turns it off and zeroes the rotation again.
            tweenRotation = goldImage.GetComponent<TweenRotation>();
			
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddMouseClickEvent(simpleButton_CanBai.gameObject, OnCanBai);
            AddMouseClickEvent(rewardPreviewBtn.gameObject, OnRewardPreview);			
            
            NotificationManager.Instance.Subscribe("GC_GUILD_GUANGONG_INFO", GC_GUILD_GUANGONG_INFO);
            NotificationManager.Instance.Subscribe("GC_GUILD_GUANGONG_WORSHIP", GC_GUILD_GUANGONG_WORSHIP);
            // Both property-change ids go to OnGoldenChanged, which rereads TotalGold for the gold
            // item. All five subscriptions are undone one-for-one in OnDestroy.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + 409, OnGoldenChanged);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + 410, OnGoldenChanged);
            NotificationManager.Instance.Subscribe("GC_UPDATE_GUILD_PROP", GC_UPDATE_GUILD_PROP);
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_GUILD_GUANGONG_INFO", GC_GUILD_GUANGONG_INFO);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_GUANGONG_WORSHIP", GC_GUILD_GUANGONG_WORSHIP);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + 409, OnGoldenChanged);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + 410, OnGoldenChanged);
            NotificationManager.Instance.UnSubscribe("GC_UPDATE_GUILD_PROP", GC_UPDATE_GUILD_PROP);
			
        }

        #endregion
        #region Show Hide
        protected override void OnShow()
        {
            base.OnShow();
            // Also reads the building level straight away, so the level label uses the locally
            // stored value at show time rather than the reply to this request.
            GuildCGMessage.CG_GUILD_BUILDING(3);
            curBuildLevel = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_GuanGongDian);
            int hasGolden = PlayerModelLocator.Singleton.TotalGold;
            goldenItem.SetValue(hasGolden);
            label_GXValue.text = GuildModelLocator.Singleton.curSelfContirb.ToString();//个人贡献
            // The three info counters are not reset here. Until a new GC_GUILD_GUANGONG_INFO
            // arrives, RefreshUi shows the values from the previous show.
            RefreshUi();
        }
        #endregion

        private void OnAddGolden()
        {
			// Opens the recharge window with the fixed argument 1.
			WindowManager.ToggleView(Constant.WindowType.WINDOW_RECHARGE, 1);
           
        }

		private void OnGoldenChanged(MessageObject eb){
			goldenItem.SetValue(PlayerModelLocator.Singleton.TotalGold);
		}

        /// <summary>
        /// Refreshes both contribution labels whenever the guild properties change, and ignores a
        /// null message.
        /// </summary>
        private void GC_UPDATE_GUILD_PROP(MessageObject eb)
        {
            if (eb == null)
            {
                return;
            }
            label_GXValue.text = GuildModelLocator.Singleton.curSelfContirb.ToString();//个人贡献
            label_ConstructionNeedValue.text = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curTotalContirb);
        }
        #region 信息接收

        private void GC_GUILD_GUANGONG_INFO(MessageObject eb)
        {
            if (eb == null)
            {
                return;
            }
            // MsgValue must be an object[] whose first three entries are boxed ints, in this
            // order: the total count, the member's contribution count and today's gold count. Any
            // other element type throws on unboxing.
            object[] msg = (object[])eb.MsgValue;
            object num = msg[0];
            todayFactionTotalCanBai = (int)num;
            object gongxian = msg[1];
            todayGongXianCanBai = (int)gongxian;
            object goldcountObj = msg[2];
            todayGoldCount = (int)goldcountObj;

            todayGreetTimeNumLbl.text = ((int)goldcountObj) + string.Empty;

            label_CanBaidRewardValue.text = todayFactionTotalCanBai + Lang.GetValue(MoudleName.faction, "labelFen");

            // The counters decide the worship type, so the button label and enabled state are
            // rebuilt from them here.
            RefreshButtonStatus();
           
        }

        #endregion
        #region UI刷新
        private void RefreshUi()
        {

            guildTemplate = GuildManager.Singleton.GetGuildTemplate();
            // The same template also supplies the time-window text and the cost text.
            // needContribNum keeps its value for OnCanBai.
            int property = guildTemplate.TodayWorshipNeedContrib;
            needContribNum = property;
            if (guildTemplate != null)
            {
				greetTimeTipLbl.text = string.Format(Lang.GetValue(MoudleName.faction, "labelTimeCanbai"), guildTemplate.GuanGongStartTime, guildTemplate.GuanGongEndTime);
                costNumLbl.text = Lang.GetValue(MoudleName.faction, "labelCostGX") + guildTemplate.TodayWorshipNeedContrib;              
            }

            label_ConstructionNeedValue.text = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curTotalContirb);
            label_LvValue.text = curBuildLevel.ToString();
            // When the level is one below levelUpLimit, the label shows "--" instead of a cost.
            // For example, with levelUpLimit 10 the label reads "--" at level 9. Any other level
            // reads BuildingLevelUpNeedContrib from the level-up template for the current level.
            if (GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_GuanGongDian) == GuildModelLocator.Singleton.levelUpLimit - 1)
            {
                label_LevelUpNeedValue.text = "--";
            }
            else
            {
                label_LevelUpNeedValue.text = DataTypeHelper.formatRound(GuildManager.Singleton.GetLevelUpTemplateByBuildingIdAndLevel(FactionBuildingType.Faction_GuanGongDian, curBuildLevel).BuildingLevelUpNeedContrib);
            }

            label_CanBaidRewardValue.text = todayFactionTotalCanBai + Lang.GetValue(MoudleName.faction, "labelFen");
        }
        #endregion

        #region 按钮事件
        private void OnClose(object sender, System.EventArgs e)
        {
            Hide();

        }

        private void RefreshButtonStatus()
        {
            // A type-1 result hides the gold icon and today's gold label and uses the plain label.
            // A type-2 result shows both and formats the gold cost into the label. The template
            // supplies that cost, and it falls back to 0 when the template is missing.
            int type = ReturnCanBaiType();
            if (type == 1)
            {
                goldUiSprite.gameObject.SetActive(false);
                simpleButton_CanBai.Label = Lang.GetValue(MoudleName.faction, "btnCanbai");
                todayGreetLblTrans.gameObject.SetActive(false);
            }

            if (type == 2)
            {
                int goldValue = 0; //金币拜祭需要额外付出金币数
                GuildTemplate template = GuildManager.Singleton.GetGuildTemplate();
                if (template != null)
                {
                    goldValue = template.TodayWorshipNeedCurrencyGold;
                }
                string format = string.Format(Lang.GetValue(MoudleName.faction, "btnCanbaio"), goldValue);
                simpleButton_CanBai.Label = format;
                todayGreetLblTrans.gameObject.SetActive(true);
                goldUiSprite.gameObject.SetActive(true);
            }

            // A contribution worship keeps the button enabled; a gold worship needs gold worships
            // left today.
            if (type == 2 && todayGoldCount <= 0)
            {
                simpleButton_CanBai.isEnabled = false;
            }
            else
            {
                simpleButton_CanBai.isEnabled = true;
            }
        }

        private void OnCanBai(object sender, System.EventArgs e)
        {
            int selfGXValue = GuildModelLocator.Singleton.curSelfContirb;
            // needContribNum comes from RefreshUi, so this check uses the template value read at
            // the last show.
            bool enoughGongXian = selfGXValue >= needContribNum;
            int guanGongType = ReturnCanBaiType();
            // The type is saved before any early return, so a click that fails a check still
            // overwrites the type the next reply will use.
            canBaiType = guanGongType;
            if (guanGongType == 1 && !enoughGongXian)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipGongxianBuzu"));
                return;
            }

            // The gold check runs whether or not gold worships are left today. With 0 left and
            // enough gold, the flow falls through to the daily-limit bubble below.
            if(guanGongType==2)
            {
                 int selfGold=PlayerModelLocator.Singleton.TotalGold;
                 GuildTemplate template = GuildManager.Singleton.GetGuildTemplate();
                    int goldValue = 0;
                    if (template != null)
                    {
                        goldValue = template.TodayWorshipNeedCurrencyGold;
                    }
                 if(selfGold<goldValue)
                 {
                    //金币不足提示 
                     BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipNoGold"));
                     return;
                 }
                
            }

            // A contribution worship is sent at once. A gold worship needs gold worships left
            // today, and it is sent only after the player accepts the cost dialog.
            if (guanGongType == 1 || todayGoldCount > 0)
            {
                if (guanGongType == 2)
                {
                    // The callback captures the local guanGongType, so the confirmed request
                    // carries the type chosen at click time.
                    GameUtils.CostGoldConfirmDelegate callback = () =>
                    {
                        GuildCGMessage.CG_GUILD_GUANGONG_WORSHIP(guanGongType);
                    };
                    GuildTemplate template = GuildManager.Singleton.GetGuildTemplate();
                    int goldValue = template.TodayWorshipNeedCurrencyGold;

                    string desString = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "factionGuangongdianDes"), goldValue);
                    string payTitleString = Lang.GetValue(MoudleName.gamealertConfirm, "factionGuangongdianTitle");
                    GameUtils.CostGoldConfirm(desString, payTitleString, callback);
                }
                else
                {
                    GuildCGMessage.CG_GUILD_GUANGONG_WORSHIP(guanGongType);
                }
                

            }
            else
            {
                // Only reached for a gold worship with no gold worships left today.
                // RefreshButtonStatus normally disables the button in that state.
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipTodayCanbaiLimit"));
            }

            
            
        }

        private int ReturnCanBaiType()
        {
            // Chooses contribution while the member has contribution worships and the total count
            // is above 0, otherwise gold. With contribution 2 and total 0 the result is 2. With
            // contribution 1 and total 5 it is 1. Before any info message all counters are 0, so
            // the result is 2.
            int guanGongType = todayGongXianCanBai == 0 ? 2 : 1;
            if (todayFactionTotalCanBai <= 0)
            {
                guanGongType = 2;
            }
            return guanGongType;
        }


        private void GC_GUILD_GUANGONG_WORSHIP(MessageObject eb)
        {
            if (eb == null)
            {
                return;
            }
            object[] msg = (object[])eb.MsgValue;
            object result = msg[0];
            object errorCode = msg[1];

            // The result must be a boxed byte, and 1 means success. On any other value, the second
            // entry's ToString() text is shown as a bubble.
            byte resultVal = (byte)result;
            if (resultVal == 1)
            {

                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipCanBaiSuccess"));
               
                tweenRotation.enabled = true;
                tweenRotation.ResetToBeginning();
                tweenRotation.PlayForward();
                // Loads the effect, forces its render queue, and destroys it after 1.5 seconds,
                // the same delay as the prize step below.
                uiEffect.Load("eff_532_yinbiben", Core.World.RenderUI.UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                uiEffect.SetShaderRenderQueue(3100, false);
                uiEffect.CustomDestroy(1.5f);
                // The drop id is read from the level-up template for the level stored at show time
                // and parsed as an int inside the delayed step.
                string dropId = GuildManager.Singleton.GetLevelUpTemplateByBuildingIdAndLevel(FactionBuildingType.Faction_GuanGongDian, curBuildLevel).BuildingEffect.Param2st;
                // After 1.5 seconds this stops the spin, resets the gold image to zero rotation
                // and opens the prize tip for that drop.
                GameUtils.DelayExcute(1.5f, delegate
                {
                    tweenRotation.enabled = false;
                    goldImage.transform.localEulerAngles = Vector3.zero;
                    WindowPrizeTip.OpenPrizeTip(int.Parse(dropId));

                });



                // A contribution worship lowers the member's contribution count, clamped to 0;
                // a gold worship lowers today's gold count.
                if (canBaiType == 1)
                {
                    todayGongXianCanBai = todayGongXianCanBai - 1;
                    if (todayGongXianCanBai <= 0)
                    {
                        todayGongXianCanBai = 0;
                    }
                }
                if (canBaiType == 2)
                {
                    todayGoldCount = todayGoldCount - 1;
                    todayGreetTimeNumLbl.text = todayGoldCount.ToString();
                }
                // Example: with a contribution count of 1 and a total of 3, a successful type-1
                // worship leaves 0 and 2. The RefreshButtonStatus call below then switches the
                // button to gold worship.
                if (canBaiType == 1)
                {
                    todayFactionTotalCanBai = todayFactionTotalCanBai - 1;
                    if (todayFactionTotalCanBai <= 0)
                    {
                        todayFactionTotalCanBai = 0;
                    }
                    label_CanBaidRewardValue.text = todayFactionTotalCanBai + Lang.GetValue(MoudleName.faction, "labelFen");
                }

            }
            else
            {
                BubbleManager.Instance.ShowBubble(errorCode.ToString());
            }


            // Runs after both successes and failures, so the button always matches the counters as
            // they stand after this reply.
            RefreshButtonStatus();
        }

        private void OnRewardPreview(object sender, System.EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_GUANGONG_REWARD);
        }

        #endregion
    }
}
