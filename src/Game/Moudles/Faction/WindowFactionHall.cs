/*
 * Runs the faction hall window: currency counters, guild level, contribution totals, upgrade cost,
 * five contribution options and a list of guild records, plus left and right indicator sprites
 * that follow the horizontal scroll position of the options. Showing the window refreshes the
 * labels from the guild and player models and requests the record list; the reply arrives through
 * GC_GUILD_DYNAMIC, which stores the list. Pressing an option's button sends a contribution
 * request, and GC_CONTRIB_GOLD handles the reply by putting a new record at the top and showing a
 * tip. Property-change and guild notifications keep the labels current while the window exists.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Common.Widget;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Home;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionHall : UIWindow
    {
        private UIHomeCurrencyItem coinItem;
        private UIHomeCurrencyItem goldenItem;
        private UIHomeCurrencyItem gongxianItem;

        private UILabel label_Title;
        private UILabel label_LevelTitle;
        private UILabel label_ConstructionTitle;
        private UILabel label_UpGradeNeededTitle;
        private UILabel label_WeekContribTitle;
        private UILabel label_Level;
        private UILabel label_Construction;
        private UILabel label_UpGradeNeeded;
        private UILabel label_GXValue;
        private UILabel label_WeekContrib;

        private FactionLevelContent levelContent1;
        private FactionLevelContent levelContent2;
        private FactionLevelContent levelContent3;
        private FactionLevelContent levelContent4;
        private FactionLevelContent levelContent5;

        private UIList dynamicList;
        private UIScrollView scrollView;
        /// <summary>
        /// Filled only by GC_GUILD_DYNAMIC; GC_CONTRIB_GOLD adds its new record to this same list
        /// object.
        /// </summary>
        private List<GuildRecordInfo> RecordInfoS;

        private UISprite sprite_Left;
        private UISprite sprite_Right;
        private float currentPosX;
        /// <summary>
        /// Scroll x bounds used by SetLeftAndRightFlag: at or above 150 the view counts as at its
        /// start, and at or below -388 as at its end.
        /// </summary>
        private float svStartPosX = 150;
        private float svOverPosX = -388;

        public WindowFactionHall()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // OnAddCoin has an empty body, so the coin counter's add action has no effect.
            coinItem = new UIHomeCurrencyItem(FindChild("Have_Coin"), OnAddCoin);
            goldenItem = new UIHomeCurrencyItem(FindChild("Have_Gold"), OnAddGolden);

            label_GXValue = FindChildComponent<UILabel>("Label_GXValue");
            label_Level = FindChildComponent<UILabel>("Label_Level");
            label_Construction = FindChildComponent<UILabel>("Label_Construction");
            label_UpGradeNeeded = FindChildComponent<UILabel>("Label_UpGradeNeeded");
            label_WeekContrib = FindChildComponent<UILabel>("Label_WeekContrib");

            label_Title = FindChildComponent<UILabel>("Label_Title");
            label_Title.text = Lang.GetValue(MoudleName.faction, "labelFactionHallTitle");
            label_LevelTitle = FindChildComponent<UILabel>("Label_LevelTitle");
            label_LevelTitle.text = Lang.GetValue(MoudleName.faction, "labelFactionLevelTitle");
            label_ConstructionTitle = FindChildComponent<UILabel>("Label_ConstructionTitle");
            label_ConstructionTitle.text = Lang.GetValue(MoudleName.faction, "labelContribTitle");
            label_UpGradeNeededTitle = FindChildComponent<UILabel>("Label_UpGradeNeededTitle");
            label_UpGradeNeededTitle.text = Lang.GetValue(MoudleName.faction, "labelLevelUpNeedTitle");
            label_WeekContribTitle = FindChildComponent<UILabel>("Label_WeekContribTitle");
            label_WeekContribTitle.text = Lang.GetValue(MoudleName.faction, "weekContrib");

            sprite_Left = FindChildComponent<UISprite>("Sprite_Left");
            sprite_Right = FindChildComponent<UISprite>("Sprite_Right");
            scrollView = FindChildComponent<UIScrollView>("ScrollView");
            // All four scroll events feed the view's current x into SetLeftAndRightFlag, so the
            // indicators follow the view during drag, during momentum and when it stops.
            scrollView.onDragFinished += OnSVDragFinish;
            scrollView.onDragStarted += onSVDragStarted;
            scrollView.onStoppedMoving += OnSVStopMoving;
            scrollView.onMomentumMove += onSVMomentumMove;
            levelContent1 = new FactionLevelContent(FindChild("Level1"));
            levelContent2 = new FactionLevelContent(FindChild("Level2"));
            levelContent3 = new FactionLevelContent(FindChild("Level3"));
            levelContent4 = new FactionLevelContent(FindChild("Level4"));
            levelContent5 = new FactionLevelContent(FindChild("Level5"));
            dynamicList = FindChildComponent<UIList>("DynamicList");
            // Rows are HallDynamicItem instances, and each one reads a GuildRecordInfo as its
            // data.
            dynamicList.Initialize<HallDynamicItem>(8);

            // These subscriptions are made once at init and removed only in OnDestroy, so they
            // stay live while the window is hidden. Ids 409 and 410 both refresh the gold counter.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + 412, OnSliverChanged);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + 409, OnGoldenChanged);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + 410, OnGoldenChanged);
            NotificationManager.Instance.Subscribe("GC_CONTRIB_GOLD", GC_CONTRIB_GOLD);
            NotificationManager.Instance.Subscribe("GC_UPDATE_GUILD_PROP", GC_UPDATE_GUILD_PROP);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + 455, OnGoldenContribChanged);
            AddChildMouseClickEvent("Close", OnClose);
        }

        protected override void OnAttachEvent()
        {
            base.OnAttachEvent();
            // The record reply is listened to only while events are attached, unlike the
            // subscriptions made at init.
            NotificationManager.Instance.Subscribe("GC_GUILD_DYNAMIC", GC_GUILD_DYNAMIC);
        }

        protected override void OnDetachEvent()
        {
            base.OnDetachEvent();
            NotificationManager.Instance.UnSubscribe("GC_GUILD_DYNAMIC", GC_GUILD_DYNAMIC);
        }

        /// <summary>
        /// Each scroll handler stores the current x in currentPosX and updates the indicators from
        /// it.
        /// </summary>
        private void onSVDragStarted()
        {
            currentPosX = scrollView.transform.localPosition.x;
            SetLeftAndRightFlag(currentPosX);
        }

        private void OnSVDragFinish()
        {
            currentPosX = scrollView.transform.localPosition.x;
            SetLeftAndRightFlag(currentPosX);
        }

        private void OnSVStopMoving()
        {
            currentPosX = scrollView.transform.localPosition.x;
            SetLeftAndRightFlag(currentPosX);
        }

        private void onSVMomentumMove()
        {
            currentPosX = scrollView.transform.localPosition.x;
            SetLeftAndRightFlag(currentPosX);
        }

        /// <summary>
        /// Worked cases: x 200 hides the left sprite and shows the right; x -400 shows the left and
        /// hides the right; x 0 shows both. Each call restarts the tweens of every sprite it shows.
        /// </summary>
        private void SetLeftAndRightFlag(float posX)
        {
            if (posX >= svStartPosX)
            {
                ShowLefAnim(false);
                ShowRightAnim(true);
                return;
            }
            if (posX <= svOverPosX)
            {
                ShowLefAnim(true);
                ShowRightAnim(false);
                return;
            }
            ShowLefAnim(true);
            ShowRightAnim(true);
        }

        private void OnSliverChanged(MessageObject eb)
        {
            coinItem.SetValue(PlayerModelLocator.Singleton.GetProperty(412));
        }

        private void ShowLefAnim(bool show)
        {
            sprite_Left.gameObject.SetActive(show);
            // Showing first resets alpha and scale, so each restart pulses from full opacity and
            // normal size. Alpha then ping-pongs to 0.2 over 1 second and scale to 1.1 over 2
            // seconds.
            if (show)
            {
                sprite_Left.alpha = 1;
                sprite_Left.transform.localScale = Vector3.one;
                TweenAlpha tweenAlpha = TweenAlpha.Begin(sprite_Left.gameObject, 1, 0.2f);
                tweenAlpha.style = UITweener.Style.PingPong;
                TweenScale tweenScale = TweenScale.Begin(sprite_Left.gameObject, 2, 1.1f * Vector3.one);
                tweenScale.style = UITweener.Style.PingPong;
            }
        }

        private void ShowRightAnim(bool show)
        {
            // Same steps as ShowLefAnim, applied to the right sprite.
            sprite_Right.gameObject.SetActive(show);
            if (show)
            {
                sprite_Right.alpha = 1;
                sprite_Right.transform.localScale = Vector3.one;
                TweenAlpha tweenAlpha = TweenAlpha.Begin(sprite_Right.gameObject, 1, 0.2f);
                tweenAlpha.style = UITweener.Style.PingPong;
                TweenScale tweenScale = TweenScale.Begin(sprite_Right.gameObject, 2, 1.1f * Vector3.one);
                tweenScale.style = UITweener.Style.PingPong;
            }
        }

        /// <summary>
        /// Both property ids 409 and 410 land here and show the model's total gold.
        /// </summary>
        private void OnGoldenChanged(MessageObject eb)
        {
            goldenItem.SetValue(PlayerModelLocator.Singleton.TotalGold);
        }

        private void GC_GUILD_DYNAMIC(MessageObject obj)
        {
            // MsgValue is an object array whose first element is the record list; keeping the
            // reference lets GC_CONTRIB_GOLD add to it later.
            object[] array = (object[])obj.MsgValue;
            RecordInfoS = (List<GuildRecordInfo>)array[0];

            dynamicList.SetDataProvider(RecordInfoS, true, true);
        }

        private void GC_UPDATE_GUILD_PROP(MessageObject eb)
        {
            if (eb == null)
                return;
            // Values come from the guild model, not from the message; the message only triggers
            // the refresh.
            label_GXValue.text = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curSelfContirb);
            label_Construction.text = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curTotalContirb);
            label_WeekContrib.text = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curWeekContrib);
        }

        private void GC_CONTRIB_GOLD(MessageObject eb)
        {
            if (eb == null)
                return;
            object[] objs = (object[])eb.MsgValue;
            // The first element is a result byte. 1 means success; any other value comes with an
            // error text at index 1.
            byte res = (byte)objs[0];
            if (res == 1)
            {
                var name = PlayerModelLocator.Singleton.GetStringProperty(502);
                // Both amounts come from the construction template whose id was stored in
                // contribType when the button was pressed, not from the reply.
                var contribTotal = GuildManager.Singleton.GetGuildConstructionTemplateByGuildId(GuildModelLocator.Singleton.contribType).GuildContrib;
                var contribPersonal = GuildManager.Singleton.GetGuildConstructionTemplateByGuildId(GuildModelLocator.Singleton.contribType).PersonContrib;
                GuildRecordInfo gri = new GuildRecordInfo
                {
                    recordType = 9,
                    guildRecordParams = new List<string>
                                {
                                    name,
                                    contribTotal.ToString()
                                }
                };
                // Reverse, add, reverse puts the new record first: [a, b] becomes [b, a], then [b,
                // a, g], then [g, a, b].
                RecordInfoS.Reverse();
                RecordInfoS.Add(gri);
                RecordInfoS.Reverse();
                // Rebinding and repositioning the list makes the new first row visible.
                dynamicList.SetDataProvider(RecordInfoS, true, true);
                dynamicList.Reposition();
                string str = string.Format(Lang.GetValue(MoudleName.faction, "tipContribSuccess"), contribTotal, contribPersonal);
                BubbleManager.Instance.ShowBubble(str);
                return;
            }
            object errText = objs[1];
            // Concatenating with an empty string turns the error object into text for the bubble.
            BubbleManager.Instance.ShowBubble(errText + string.Empty);
        }

        private void OnGoldenContribChanged(MessageObject eb)
        {
            // A non-null message triggers a full info refresh, which also resets the indicators
            // and the option buttons.
            if (eb == null)
                return;
            RefreshFactionInfo();
            label_Construction.text = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curTotalContirb).ToString();
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Property 412 feeds the coin counter, the same value OnSliverChanged shows.
            int exp = PlayerModelLocator.Singleton.GetProperty(412);
            int gol = PlayerModelLocator.Singleton.TotalGold;

            coinItem.SetValue(exp);
            goldenItem.SetValue(gol);
            //显示动态
            scrollView.ResetPosition();

            //刷新信息
            RefreshFactionInfo();
            //获取动态
            GuildCGMessage.CG_GUILD_DYNAMIC(1);
        }

        private void RefreshFactionInfo()
        {
            GuildData gDData = GuildModelLocator.Singleton.guidData;
            int guildBuildingLv = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Hall);
            // The level label shows the larger of the guild's level and the hall building's level,
            // so guild level 3 with the hall at 4 shows 4.
            if (gDData.level < guildBuildingLv)
            {
                label_Level.text = guildBuildingLv.ToString();
            }
            else
            {
                label_Level.text = gDData.level.ToString();
            }
            label_Construction.text = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curTotalContirb);
            label_WeekContrib.text = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curWeekContrib);
            // When the hall level equals levelUpLimit - 1, no further cost is shown: with a limit
            // of 6, hall level 5 shows "--". Otherwise the cost comes from the level-up template
            // for the current hall level.
            if (GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Hall) == GuildModelLocator.Singleton.levelUpLimit - 1)
            {
                label_UpGradeNeeded.text = "--";
            }
            else
            {
                label_UpGradeNeeded.text = DataTypeHelper.formatRound(GuildManager.Singleton.GetLevelUpTemplateByBuildingIdAndLevel(FactionBuildingType.Faction_Hall, GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Hall)).BuildingLevelUpNeedContrib);
            }
            label_GXValue.text = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curSelfContirb).ToString();

            // Each option is filled from the construction template with id 1 to 5, which also
            // re-checks its button state.
            levelContent1.SetData(1);
            levelContent2.SetData(2);
            levelContent3.SetData(3);
            levelContent4.SetData(4);
            levelContent5.SetData(5);

            // Indicators are set to the start state, matching the ResetPosition in OnShow.
            // OnGoldenContribChanged also calls this method, so the indicators reset there too
            // until the next scroll event.
            ShowLefAnim(false);
            ShowRightAnim(true);
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        private void OnAddGolden()
        {
            WindowManager.ToggleView((int)Constant.WindowType.WINDOW_RECHARGE, 1);
        }

        private void OnAddCoin()
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the subscriptions and scroll handlers added in OnInitComponents;
            // GC_GUILD_DYNAMIC is removed by OnDetachEvent instead.
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + 412, OnSliverChanged);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + 409, OnGoldenChanged);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + 410, OnGoldenChanged);
            NotificationManager.Instance.UnSubscribe("GC_CONTRIB_GOLD", GC_CONTRIB_GOLD);
            NotificationManager.Instance.UnSubscribe("GC_UPDATE_GUILD_PROP", GC_UPDATE_GUILD_PROP);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + 455, OnGoldenContribChanged);
            scrollView.onDragFinished -= OnSVDragFinish;
            scrollView.onDragStarted -= onSVDragStarted;
            scrollView.onStoppedMoving -= OnSVStopMoving;
            scrollView.onMomentumMove -= onSVMomentumMove;
        }

        /// <summary>
        /// Wraps one contribution option that already exists under the hall: the constructor takes
        /// an existing GameObject as ViewRoot instead of loading a prefab. SetData binds it to a
        /// construction template, and the button handler checks the player's state before sending a
        /// contribution request.
        /// </summary>
        internal class FactionLevelContent : UIWindow
        {
            private UILabel Label_CostTitle;
            private UILabel levelTitle;
            private UISprite sprite_CostItem;
            private UISprite sprite_CostNum;
            private UILabel label_CostNum;
            private UILabel label_FactionGet;
            private UILabel label_SelfGet;
            private SimpleButton createBtn;
            /// <summary>
            /// Set by SetData and read by the click handler, so SetData must run before a click.
            /// </summary>
            private GuildConstructionTemplate guildConstructionTemplate;

            private Transform transformVip;
            private UILabel label_VipValue;

            public FactionLevelContent(GameObject obj)
            {
                ViewRoot = obj;
            }

            protected override void OnInitComponents()
            {
                base.OnInitComponents();

                Label_CostTitle = FindChildComponent<UILabel>("Label_CostTitle");
                Label_CostTitle.text = Lang.GetValue(MoudleName.faction, "labelCost");
                levelTitle = FindChildComponent<UILabel>("Label_LevelTitle");
                sprite_CostItem = FindChildComponent<UISprite>("Sprite_CostItem");
                sprite_CostNum = FindChildComponent<UISprite>("Sprite_CostNum");
                label_CostNum = FindChildComponent<UILabel>("Label_CostNum");
                label_FactionGet = FindChildComponent<UILabel>("Label_FactionGet");
                label_SelfGet = FindChildComponent<UILabel>("Label_SelfGet");
                createBtn = FindChildComponent<SimpleButton>("CreateBtn");
                transformVip = FindChildComponent<Transform>("Sprite_Vip");
                // The VIP marker starts hidden; SetData shows it only when the option needs a VIP
                // level above zero.
                transformVip.gameObject.SetActive(false);
                label_VipValue = FindChildComponent<UILabel>("Label_VipValue");
                AddChildMouseClickEvent("CreateBtn", OnCreateClick);
            }

            public void SetData(int index)
            {
                // A missing template leaves every widget of this option as it was.
                guildConstructionTemplate = GuildManager.Singleton.GetGuildConstructionTemplateByGuildId(index);
                if (guildConstructionTemplate != null)
                {
                    levelTitle.text = GuildManager.Singleton.GetConstrutionNameByType(guildConstructionTemplate.Id);
                    sprite_CostItem.spriteName = MoneyType.GetMoneySpriteName(guildConstructionTemplate.CurrencyType);
                    sprite_CostNum.spriteName = MoneyType.GetMoneySpriteName(guildConstructionTemplate.CurrencyType);
                    label_CostNum.text = guildConstructionTemplate.CurrencyGold.ToString();
                    label_FactionGet.text = string.Format(Lang.GetValue(MoudleName.faction, "giveContribTotal"), guildConstructionTemplate.GuildContrib);
                    label_SelfGet.text = string.Format(Lang.GetValue(MoudleName.faction, "giveContribPersonal"), guildConstructionTemplate.PersonContrib);
                    // When property 455 is above zero, the button is disabled and shows the
                    // btnHaveContrib text; OnCreateClick refuses the same case with tipOnceADay.
                    bool isToday = PlayerModelLocator.Singleton.GetProperty(455) > 0;
                    createBtn.isEnabled = !isToday;
                    createBtn.Label = isToday ? Lang.GetValue(MoudleName.faction, "btnHaveContrib") : Lang.GetValue(MoudleName.faction, "btnContrib");
                    transformVip.gameObject.SetActive(guildConstructionTemplate.NeedVipLv > 0);
                    label_VipValue.text = guildConstructionTemplate.NeedVipLv.ToString();
                }
            }

            private void OnCreateClick(object sender, EventArgs e)
            {
                // Checks run in order: the property 455 refusal, then the VIP level, then the
                // currency amount. The first failure shows a bubble and sends nothing.
                int playerVipLv = PlayerModelLocator.Singleton.GetProperty(418);
                int costGold = guildConstructionTemplate.CurrencyGold;
                int playerMoneyCount = RewardManager.Instance.GetCurrencyCount((RewardConstent.CurrencyRewardType)guildConstructionTemplate.CurrencyType);
                bool isGoldEnough = playerMoneyCount >= costGold;
                bool isHave = PlayerModelLocator.Singleton.GetProperty(455) > 0;
                if (isHave)
                {
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipOnceADay"));
                    return;
                }
                if (playerVipLv < guildConstructionTemplate.NeedVipLv)
                {
                    BubbleManager.Instance.ShowBubble(string.Format(Lang.GetValue(MoudleName.faction, "tipVipNotEnough"), guildConstructionTemplate.NeedVipLv));
                    return;
                }
                if (isGoldEnough)
                {
                    // ChargeCoins contributions are sent at once. Other currencies go through a
                    // cost confirmation whose callback sends the same request.
                    if (guildConstructionTemplate.CurrencyType == (byte)RewardConstent.CurrencyRewardType.ChargeCoins)
                    {
                        GuildCGMessage.CG_CONTRIB_GOLD(guildConstructionTemplate.Id);
                    }
                    else
                    {
                        GameUtils.CostGoldConfirmDelegate action = () =>
                        {
                            GuildCGMessage.CG_CONTRIB_GOLD(guildConstructionTemplate.Id);
                        };
                        int costValue = costGold;
                        string title = GuildManager.Singleton.GetConstrutionNameByType(guildConstructionTemplate.Id);
                        string msg = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "FacionHallDes"), costValue, title);
                        string titleDes = Lang.GetValue(MoudleName.gamealertConfirm, "FacionHallTitle");
                        GameUtils.CostGoldConfirm(msg, titleDes, action);
                    }
                    // contribType is written here, before any reply, because GC_CONTRIB_GOLD reads
                    // it to build the record and the tip. It is written even when only the
                    // confirmation has been shown.
                    GuildModelLocator.Singleton.contribType = guildConstructionTemplate.Id;
                }
                else
                {
                    // golden is not enough
                    BubbleManager.Instance.ShowBubble(RewardManager.Instance.GetCurrencyName((RewardConstent.CurrencyRewardType)guildConstructionTemplate.CurrencyType) + Lang.GetValue(MoudleName.faction, "tipNoEnough"));
                }
            }
        }
    }

    /// <summary>
    /// List row for one guild record. It shows only records of type 9, the type GC_CONTRIB_GOLD
    /// creates.
    /// </summary>
    public class HallDynamicItem : ListItem
    {
        private SimpleLabel dynamicLabel;

        public HallDynamicItem()
        {
            Load("Faction/HallDynamicItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            dynamicLabel = FindChildComponent<SimpleLabel>("SimpleLabel_desc");
        }

        protected override void OnData()
        {
            base.OnData();
            GuildRecordInfo gri = Data as GuildRecordInfo;
            // Rows holding no record or a record of another type hide their label.
            if (gri == null || gri.recordType != 9)
            {
                dynamicLabel.gameObject.SetActive(false);
                return;
            }
            dynamicLabel.gameObject.SetActive(true);
            List<string> param = gri.guildRecordParams;
            if (param != null && param.Count > 0)
            {
                // The parameters follow the layout built in GC_CONTRIB_GOLD: index 0 is a name
                // used as the title, and index 1 is parsed as an integer and formatted into the
                // giveContribDynamic text.
                dynamicLabel.Title = param[0];
                dynamicLabel.Content = string.Format(Lang.GetValue(MoudleName.faction, "giveContribDynamic"), int.Parse(param[1]));
            }
        }
    }
}
