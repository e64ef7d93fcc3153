/*
 * Drives the faction war window from server state messages. OnShow asks the server for battle
 * info, and the reply arrives as one of three notifications: peace, waiting to start, or battling.
 * Each carries an object array that its handler unpacks by fixed index. The peace and waiting
 * states, and battling when a guild, an opponent or challenge times are missing, show the
 * FactionWarPrepare panel and hide the city items. A full battling state hides the panel and fills
 * the cities, the resource comparison and an end-of-battle countdown. When the countdown expires
 * the window asks for battle info again, so the new state flows back through the same handlers.
 */
namespace Assets.Scripts.Game.Moudles.Faction.FactionWar
{
    using System;
    using Assets.Scripts.Core.World.UI;
    using System.Collections.Generic;
    using UnityEngine;
    using Assets.Scripts.Game.Widget;
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Core.World;
    using static CSS;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Utils;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Config;

    public class WindowFactionWar : UIWindow
    {
        /// <summary>
        /// Shown and hidden only through SetPanelShowOrNot, always opposite to prepareHideObj.
        /// </summary>
        private FactionWarPrepare factionPrepare;
        private GameObject prepareHideObj;
        /// <summary>
        /// Hidden until a state message decides whether the button row is visible.
        /// </summary>
        private GameObject buttonsObj;

        private UILabel resetTimesLabel;
        private SimpleButton rankGuildBtn;
        private SimpleButton rankPersonalBtn;
        private SimpleButton rewardBtn;
        private SimpleButton recordBtn;
        private UILabel attackerName;
        private UILabel attackerPowerTitle;
        private UILabel attackerPowerValue;
        private UISprite leftFirst;

        private UILabel defenderName;
        private UILabel defenderPowerTitle;
        private UILabel defenderPowerValue;
        private UISprite rightFirst;
        private UILabel starValueLabel;
        private UILabel powerValueLabel;
        private UILabel warTimeTipLabel;
        private UILabel warTimeLabel;

        private TimerClock warTimer;
        private List<ItemCityWar> cityList = new List<ItemCityWar>();
        /// <summary>
        /// Must match the number of UICityItem children; the handlers index both cityList and the
        /// server city list up to this count.
        /// </summary>
        private int CityCount = 5;
        /// <summary>
        /// Fixed TimerManager id used both when adding the war clock and when removing it at
        /// expiry.
        /// </summary>
        private string WarTimer_ID = "WarTimer_ID";

        public WindowFactionWar()
            : base()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.factionPrepare = new FactionWarPrepare(FindChild("PrepareObj", null));

            this.prepareHideObj = FindChild("PrepareHideObj", null);
            this.buttonsObj = FindChild("buttons", null);
            this.buttonsObj.SetActive(false);


            // Creates items for UICityItem0 upward in order, so item i always pairs with server
            // city entry i.
            for (int i = 0; i < CityCount; i++)
            {
                ItemCityWar item = new ItemCityWar(FindChild("UICityItem" + i, null));
                cityList.Add(item);
            }
            this.resetTimesLabel = FindChildComponent<UILabel>("RestTimesLbl");
            this.rankGuildBtn = FindChildComponent<SimpleButton>("SimpleButton_RankGuild");
            this.rankGuildBtn.Label = Lang.GetValue(MoudleName.factionWar, "guildRank");

            this.rankPersonalBtn = FindChildComponent<SimpleButton>("SimpleButton_RankPersonal");
            this.rankPersonalBtn.Label = Lang.GetValue(MoudleName.factionWar, "personalRank");

            this.rewardBtn = FindChildComponent<SimpleButton>("SimpleButton_Reward");
            this.rewardBtn.Label = Lang.GetValue(MoudleName.factionWar, "viewReward");

            this.recordBtn = FindChildComponent<SimpleButton>("SimpleButton_Record");
            this.recordBtn.Label = Lang.GetValue(MoudleName.factionWar, "challengeRecord");

            this.attackerName = FindChildComponent<UILabel>("AttackerName");
            this.attackerPowerTitle = FindChildComponent<UILabel>("AttackerPowerTitlle");
            this.attackerPowerTitle.text = Lang.GetValue(MoudleName.factionWar, "resource");

            this.attackerPowerValue = FindChildComponent<UILabel>("AttackerPowerValue");

            this.leftFirst = FindChildComponent<UISprite>("leftFrist");

            this.defenderName = FindChildComponent<UILabel>("DefenderName");
            this.defenderPowerTitle = FindChildComponent<UILabel>("DefenderPowerTitlle");
            this.defenderPowerTitle.text = Lang.GetValue(MoudleName.factionWar, "resource");

            this.defenderPowerValue = FindChildComponent<UILabel>("DefenderPowerValue");

            this.rightFirst = FindChildComponent<UISprite>("rightFrist");

            this.starValueLabel = FindChildComponent<UILabel>("Label_StarValue");
            this.powerValueLabel = FindChildComponent<UILabel>("Label_PowerValue");

            this.warTimeTipLabel = FindChildComponent<UILabel>("warTimeTipLabel");
            this.warTimeTipLabel.text = Lang.GetValue(MoudleName.factionWar, "battleEndTime");

            this.warTimeLabel = FindChildComponent<UILabel>("warTimeLabel");


            AddChildMouseClickEvent("ExtendBtn", OnExtend);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddChildMouseClickEvent("IconButton_Help", OnHelp);
            WindowFactionWar.AddMouseClickEvent(this.rankGuildBtn.gameObject, OnRankGuild);
            WindowFactionWar.AddMouseClickEvent(this.rankPersonalBtn.gameObject, OnRankPersonal);
            WindowFactionWar.AddMouseClickEvent(this.rewardBtn.gameObject, OnReward);
            WindowFactionWar.AddMouseClickEvent(this.recordBtn.gameObject, OnRecord);
            // The prepare panel and its opposite both start hidden, so nothing in this area shows
            // until the first state message arrives.
            this.factionPrepare.IsActive = false;
            this.prepareHideObj.SetActive(false);


            // OnDestroy must remove these four subscriptions with the same names and handlers.
            NotificationManager.Instance.Subscribe("GC_GUILD_BATTLE_PEACE", GC_GUILD_BATTLE_PEACE);
            NotificationManager.Instance.Subscribe("GC_GUILD_BATTLE_WAIT_START", GC_GUILD_BATTLE_WAIT_START);
            NotificationManager.Instance.Subscribe("GC_GUILD_BATTLE_BATTLING", GC_GUILD_BATTLE_BATTLING);
            NotificationManager.Instance.Subscribe("GC_GUILD_BATTLE_BUY_ATTACKTIMES", GC_GUILD_BATTLE_BUY_ATTACKTIMES);
        }

        private void GC_GUILD_BATTLE_PEACE(MessageObject msgObj)
        {
            // Layout: 0 signed up, 1 total sign-ups as a long, 2 leader flag, 3 whether the button
            // row shows. These unboxing casts need the exact boxed type; for example, a slot
            // holding a boxed int cast to long throws InvalidCastException.
            object[] values = msgObj.MsgValue as object[];
            bool hasSignUp = (bool)values[0];
            long allSignUpNumber = (long)values[1];
            bool isLeader = (bool)values[2];
            bool isopen = (bool)values[3];

            SetPanelShowOrNot(true);
            this.buttonsObj.SetActive(isopen);
            factionPrepare.SetSignUpStateUi(hasSignUp, allSignUpNumber, isLeader);
            for (int i = 0; i < CityCount; i++)
            {
                ItemCityWar item = cityList[i];
                item.SetStateShow(false);
            }
        }

        private void GC_GUILD_BATTLE_WAIT_START(MessageObject msgObj)
        {
            // Layout: 0 time as a long, 1 leader flag, 2 has opponent, 3 and 4 the two guild
            // names, 5 whether the button row shows.
            object[] values = msgObj.MsgValue as object[];
            long time = (long)values[0];
            bool isLeader = (bool)values[1];
            bool hasOpponent = (bool)values[2];
            string leftGuildName = (string)values[3];
            string rightGuildName = (string)values[4];
            bool isopen = (bool)values[5];

            SetPanelShowOrNot(true);
            this.buttonsObj.SetActive(isopen);
            factionPrepare.SetPrepareBattleStateUi(time, isLeader, hasOpponent, leftGuildName, rightGuildName);
            for (int i = 0; i < CityCount; i++)
            {
                ItemCityWar item = cityList[i];
                item.SetStateShow(false);
            }
        }

        private void GC_GUILD_BATTLE_BATTLING(MessageObject msgObj)
        {
            // Layout: 0 to 2 flags, 3 to 6 guild names and resources, 7 to 9 the member's
            // resource, star and remaining attack times, 12 the city list, 13 the remaining time
            // in milliseconds.
            object[] values = msgObj.MsgValue as object[];
            bool hasGuild = (bool)values[0];
            bool hasOpponent = (bool)values[1];
            bool hasChallengeTimes = (bool)values[2];
            string leftGuildName = (string)values[3];
            int leftGuildRes = (int)values[4];
            string rightGuildName = (string)values[5];
            int rightGuildRes = (int)values[6];
            int memberRes = (int)values[7];
            int memberStar = (int)values[8];
            int memberLeftNumberReset = (int)values[9];

            // All three flags must hold to enter the battle view. Any missing one shows the
            // prepare panel with the reason flags and ends the handler before indices 12 and 13
            // are read.
            if (hasGuild && hasChallengeTimes && hasOpponent)//对战中
            {
                SetPanelShowOrNot(false);
            }
            else
            {
                SetPanelShowOrNot(true);
                // In this state the button row is always shown; the other states take it from the
                // server flag.
                this.buttonsObj.SetActive(true);
                this.factionPrepare.SetInBattleStateUi(hasGuild, hasOpponent, hasChallengeTimes);
                for (int i = 0; i < CityCount; i++)
                {
                    ItemCityWar item = cityList[i];
                    item.SetStateShow(false);
                }
                return;
            }
            object obj = values[12];
            List<GuildBattleCityData> cityStateList = (List<GuildBattleCityData>)obj;
            // Cities are filled only when the list has at least CityCount entries, and any extra
            // entries are ignored. With a short or null list the items keep whatever state they
            // had.
            if (cityStateList != null && cityStateList.Count >= CityCount)
            {
                for (int i = 0; i < CityCount; i++)
                {
                    ItemCityWar item = cityList[i];
                    item.SetStateShow(true);
                    item.SetData(cityStateList[i]);
                }
            }

            long leftTime = (long)values[13];
            // The countdown and the comparison labels are set even when the city list was too
            // short.
            SetWarTimerClock(leftTime);
            SetAttackerAndDefenderUi(leftGuildName, leftGuildRes, rightGuildName, rightGuildRes, memberRes, memberStar, memberLeftNumberReset);
        }

        private void GC_GUILD_BATTLE_BUY_ATTACKTIMES(MessageObject msgObj)
        {
            object[] values = msgObj.MsgValue as object[];
            byte status = (byte)values[0];
            int leftTimes = (int)values[1];
            // On status 1 the label takes the server's new count. Any other status shows the
            // failure bubble, in the same green style.
            if (status == 1)//成功
            {
                this.resetTimesLabel.text = leftTimes.ToString();
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.shop, "childTip15"), null, Styles.STYLE_GREEN_TIP_Label);
            }
            else
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.factionWar, "buyFail"), null, Styles.STYLE_GREEN_TIP_Label);
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The reply triggers one of the three state handlers, which decide what this window
            // shows.
            GuildbattleCGMessage.CG_GUILD_BATTLE_INFO();
        }

        private void SetPanelShowOrNot(bool isShow)
        {
            this.factionPrepare.IsActive = isShow;
            // Exactly one of the prepare panel and prepareHideObj is visible after each call.
            this.prepareHideObj.SetActive(!isShow);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_GUILD_BATTLE_PEACE", GC_GUILD_BATTLE_PEACE);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_BATTLE_WAIT_START", GC_GUILD_BATTLE_WAIT_START);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_BATTLE_BATTLING", GC_GUILD_BATTLE_BATTLING);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_BATTLE_BUY_ATTACKTIMES", GC_GUILD_BATTLE_BUY_ATTACKTIMES);
        }

        private void SetWarTimerClock(long leftTime)
        {
            // The previous clock's handler is detached before a new clock is added under the same
            // id.
            if (warTimer != null)
            {
                warTimer.OnUpdate -= OnWarTimerUpdate;
            }

            if (leftTime > 0)
            {
                // leftTime arrives in milliseconds and the clock takes seconds, so 90000 becomes
                // 90. The label is filled right away rather than waiting a tick.
                warTimer = TimerManager.Instance.Add(this.WarTimer_ID, leftTime / 1000f, -1, 1, 1000);
                warTimeLabel.text = DataTypeHelper.formatDay(warTimer.LeftTime, true);
                warTimer.OnUpdate += OnWarTimerUpdate;
            }
        }

        private void OnWarTimerUpdate(float t)
        {

            // At expiry the handler detaches, the clock is removed by id, and a fresh info request
            // lets the server report the next state.
            if (warTimer.LeftTime <= 0)
            {
                warTimer.OnUpdate -= OnWarTimerUpdate;
                TimerManager.Instance.Remove(WarTimer_ID);
                GuildbattleCGMessage.CG_GUILD_BATTLE_INFO();
            }
            else
            {
                warTimeLabel.text = DataTypeHelper.formatDay(warTimer.LeftTime, true);
            }
        }

        private void SetAttackerAndDefenderUi(string attacker, int myGuildRes, string defender, int enemyGuildRes, int myRes, int starLv, int leftAttackTimes)
        {
            attackerName.text = attacker;
            attackerPowerValue.text = myGuildRes.ToString();

            defenderName.text = defender;
            defenderPowerValue.text = enemyGuildRes.ToString();

            // The star count is passed into a localized template rather than shown as a bare
            // number.
            starValueLabel.text = Lang.GetValue(MoudleName.heroWindow, "wakeStar", starLv);
            powerValueLabel.text = myRes.ToString();
            resetTimesLabel.text = leftAttackTimes.ToString();
            // The marker appears on the side with more guild resource. For example, 120 against 80
            // shows only leftFirst, and a tie hides both.
            if (myGuildRes > enemyGuildRes)
            {
                leftFirst.gameObject.SetActive(true);
                rightFirst.gameObject.SetActive(false);
            }
            else if (myGuildRes < enemyGuildRes)
            {
                leftFirst.gameObject.SetActive(false);
                rightFirst.gameObject.SetActive(true);
            }
            else
            {
                leftFirst.gameObject.SetActive(false);
                rightFirst.gameObject.SetActive(false);
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void OnHelp(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_COMMON_HELP, HelpType.factionWar);
        }

        private void OnExtend(object sender, EventArgs e)
        {

            // Remaining purchases and the price are read once, when the button is clicked.
            int leftTimes = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.FactionWarLeftBuyTimes;
            int cost = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.FactionWarBuyCost;

            if (leftTimes > 0)//可以买
            {
                TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.raid, "activityTip4", Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.FactionWarBuyCost), true, (bool isSure) =>
                {
                    if (isSure)
                    {
                        // Gold is checked against the cost read at click time. When it is short,
                        // the player is offered the recharge window and no buy request is sent.
                        if (Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.TotalGold < cost)
                        {
                            TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.shop, "smYuanbaoShort"), ResourcePath.GetCharHalfBody("npc6"), true, isOk =>
                            {
                                if (isOk)
                                {
                                    WindowManager.ToggleView((int)Constant.WindowType.WINDOW_RECHARGE, 1);
                                }
                            });
                            return;
                        }
                        // The result comes back through GC_GUILD_BATTLE_BUY_ATTACKTIMES, which
                        // updates the remaining attack times label.
                        GuildbattleCGMessage.CG_GUILD_BATTLE_BUY_ATTACKTIMES();
                    }
                }, null, null, Lang.GetValue(MoudleName.raid, "activityTip5"));
            }
            else
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.factionWar, "buyTimesLimit"), null, Styles.STYLE_GREEN_TIP_Label);
            }
        }

        private void OnRankGuild(object sender, EventArgs e)
        {
            // Both rank buttons open the same window, told apart by the FactionWarRankType
            // argument.
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTIONWAR_RANK, FactionWarRankType.Guild);
        }

        private void OnRankPersonal(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTIONWAR_RANK, FactionWarRankType.Personal);
        }

        private void OnReward(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTIONWAR_REWARD, null);
        }

        private void OnRecord(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTIONWAR_RECORD, null);
        }
    }
}
