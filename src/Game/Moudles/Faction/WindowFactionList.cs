/*
 * Shows the browsable list of guilds. Each show sends a panel request, and the GC_OPEN_GUILD_PANEL
 * reply sorts and numbers the locator's guild list and binds it to a UIList of FactionItem rows. A
 * search box filters that cached list by name, and membership decides whether the create button or
 * the player's own guild name is shown. A cooldown buff read from the player model drives a
 * countdown label and blocks creating and requesting while time remains. Join and cancel-join
 * replies are handled at two levels: the window rewrites the matching guild's extraInfo and
 * rebinds, while each row updates its own button and bubble.
 */
using Assets.Scripts.Game.Constant;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionList : UIWindow
    {
        /// <summary>
        /// Name under which the cooldown clock is registered with TimerManager, so RemoveAvoidTime
        /// can remove it by the same name.
        /// </summary>
        const string factionAvoidId = "AVOID_FACTION_REQUEST";
        UIList FactionList;
        /// <summary>
        /// Holds the list from the last panel reply; it is the locator's own list object, so
        /// sorting and sn numbering here also change GuildModelLocator.guildDatas.
        /// </summary>
        public List<GuildData> factionListDataList;
        /// <summary>
        /// Rebuilt from scratch on every search with the matching entries of factionListDataList.
        /// </summary>
        List<GuildData> factionSearchDataList;
        List<GuildData> factionRequestDataList;
        UILabel titleLabel;
        SimpleButton simpleButton_Rank;
        SimpleButton simpleButton_Create;
        UILabel coldTimeLabel;
        UILabel myFactionLabel;
        TimerClock aviodClock;
        Transform coldTimeTrans;
        MyInput input;
        UISprite deleteSprite;
        UILabel label_ColdTitle;
        UILabel label_Search;
        UIFuncOpenView funcOpenView;
        /// <summary>
        /// Copied from the locator on each RefreshUI; picks between the create button and the
        /// player's guild name.
        /// </summary>
        bool isFactionMemeber;
        /// <summary>
        /// Resolves child widgets, sets the localized texts and registers click and notification
        /// handlers; each Subscribe here has a matching UnSubscribe in OnDestroy.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            funcOpenView = new UIFuncOpenView(this);

            titleLabel = this.FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.faction,"labelFactionList");
            label_Search = this.FindChildComponent<UILabel>("Label_Search");
            label_Search.text = Lang.GetValue(MoudleName.faction, "labelSearch");
            FactionList = this.FindChildComponent<UIList>("FactionItemList");
            simpleButton_Rank = this.FindChildComponent<SimpleButton>("SimpleButton_Rank");
            simpleButton_Create = this.FindChildComponent<SimpleButton>("SimpleButton_Create");
            simpleButton_Create.Label = Lang.GetValue(MoudleName.faction, "labelFactionTitle");
            label_ColdTitle = this.FindChildComponent<UILabel>("Label_ColdTitle");
            label_ColdTitle.text = Lang.GetValue(MoudleName.faction, "labelColdTime");
            myFactionLabel = this.FindChildComponent<UILabel>("Label_MyFaction");
            myFactionLabel.text = Lang.GetValue(MoudleName.faction, "labelMyFaction");
            coldTimeLabel = this.FindChildComponent<UILabel>("Label_ColdValue");
            coldTimeTrans = this.FindChildComponent<Transform>("ColdTime");
            input = this.FindChildComponent<MyInput>("Input");
            input.defaultText = string.Empty;
            deleteSprite = this.FindChildComponent<UISprite>("IconButton_Delete");
            EventDelegate.Add(input.onSubmit, new EventDelegate.Callback(OnInputSearch));

            FactionList.Initialize<FactionItem>(5);

            this.AddChildMouseClickEvent("IconButton_Close",OnClose);
            UIView.AddMouseClickEvent(simpleButton_Rank.gameObject,OnRank);
            UIView.AddMouseClickEvent(simpleButton_Create.gameObject, OnCreate);
            this.AddChildMouseClickEvent("IconButton_Search", OnSearch);
            UIView.AddMouseClickEvent(deleteSprite.gameObject, OnDelete);

            // The buff event names are built by string concatenation, giving "GC_BUFF_ADD2" and
            // "GC_BUFF_REMOVE2", and OnDestroy uses the same expressions to unsubscribe.
            NotificationManager.Instance.Subscribe("GC_OPEN_GUILD_PANEL", GC_OPEN_GUILD_PANEL);
            NotificationManager.Instance.Subscribe("GC_BUFF_ADD" + 2, UpdateAvoidTime);
            NotificationManager.Instance.Subscribe("GC_BUFF_REMOVE" + 2, RemoveAvoidTime);
            NotificationManager.Instance.Subscribe("GC_GUILD_JOIN", GC_GUILD_JOIN);
            NotificationManager.Instance.Subscribe("GC_GUILD_CANCEL_JOIN", GC_GUILD_CANCEL_JOIN);
        }

        /// <summary>
        /// The list is not redrawn here but when GC_OPEN_GUILD_PANEL answers the request sent
        /// below; the cooldown display is refreshed at once from the current buff data.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            funcOpenView.StartMoniterFuncOpen(new List<int> { 54 }, true);
            GuildCGMessage.CG_OPEN_GUILD_PANEL();
            UpdateAvoidTiem();
        }

        /// <summary>
        /// StripSymbols removes NGUI markup from the typed text. An empty result rebinds the full
        /// list; otherwise the trimmed text is matched as a case-sensitive substring, so "Dragon"
        /// matches "Red Dragon" but not "red dragon". Matches keep the sn set by the panel reply,
        /// so a filtered row still shows its rank in the full list.
        /// </summary>
        void OnSearch(object sender, EventArgs e)
        {
            factionSearchDataList = new List<GuildData>();
            string text = NGUIText.StripSymbols(input.value);
            if (string.IsNullOrEmpty(text))
            {
                RefreshUI(factionListDataList);
            }
            else
            {
                // Trimming happens after the empty check, so whitespace-only input becomes "",
                // which every name contains, and all guilds come back as matches.
                text = text.Trim();
                foreach (var data in factionListDataList)
                {
                    if (data.name.Contains(text))
                    {
                        factionSearchDataList.Add(data);
                    }
                }
                RefreshUI(factionSearchDataList);
            }
        }

        void OnInputSearch()
        {

        }

        /// <summary>
        /// Only clears the input text; this handler does not rebind the list.
        /// </summary>
        void OnDelete(object sender, EventArgs e)
        {
            input.value = string.Empty;
        }

        /// <summary>
        /// Computes deadLine minus server time from the cooldown buff, with a missing buff counting
        /// as 0. The handlers on any previous clock are detached first so it no longer writes to
        /// the label. With time left, a new clock is added with the gap scaled by 0.001 (a gap of
        /// 90000 gives 90), and the label is seeded at once instead of waiting for the first tick;
        /// otherwise the countdown block is hidden.
        /// </summary>
        void UpdateAvoidTiem()
        {
            var firedData = PlayerModelLocator.Singleton.GetBuffMsgData(BuffType.AVOID_FACTION_REQUEST);
            var interimLeftTime = firedData != null ? firedData.deadLine - TimeUtils.GetServerTimeStampNow : 0;
            coldTimeTrans.gameObject.SetActive(interimLeftTime > 0);
            if (aviodClock != null)
            {
                aviodClock.OnUpdate -= OnUpdateHandler;
                aviodClock.OnComplete -= OnCompleteHandler;
            }

            if (interimLeftTime > 0)
            {
                aviodClock = TimerManager.Instance.Add(factionAvoidId, interimLeftTime * 0.001f, -1, 1, 1000);
                aviodClock.OnUpdate += OnUpdateHandler;
                aviodClock.OnComplete += OnCompleteHandler;
                coldTimeLabel.text = aviodClock.LeftTimeString;
            }
            else
            {
                OnCompleteHandler();
            }
        }

        /// <summary>
        /// Same steps as UpdateAvoidTiem, run when the buff-add notification arrives; the message
        /// argument is not read.
        /// </summary>
        void UpdateAvoidTime(MessageObject eb)
        {
            var firedData = PlayerModelLocator.Singleton.GetBuffMsgData(BuffType.AVOID_FACTION_REQUEST);
            var interimLeftTime = firedData != null ? firedData.deadLine - TimeUtils.GetServerTimeStampNow : 0;
            coldTimeTrans.gameObject.SetActive(interimLeftTime > 0);
            if (aviodClock != null)
            {
                aviodClock.OnUpdate -= OnUpdateHandler;
                aviodClock.OnComplete -= OnCompleteHandler;
            }

            if (interimLeftTime > 0)
            {
                aviodClock = TimerManager.Instance.Add(factionAvoidId, interimLeftTime * 0.001f, -1, 1, 1000);
                aviodClock.OnUpdate += OnUpdateHandler;
                aviodClock.OnComplete += OnCompleteHandler;
                coldTimeLabel.text = aviodClock.LeftTimeString;
            }
            else
            {
                OnCompleteHandler();
            }
        }

        /// <summary>
        /// The float argument is ignored; the label is redrawn from the clock's own LeftTimeString
        /// on each tick.
        /// </summary>
        void OnUpdateHandler(float obj)
        {
            coldTimeLabel.text = aviodClock.LeftTimeString;
        }

        /// <summary>
        /// Only hides the countdown block; it neither detaches handlers nor removes the timer.
        /// </summary>
        void OnCompleteHandler()
        {
            coldTimeTrans.gameObject.SetActive(false);
        }

        /// <summary>
        /// The optional argument lets this serve both as the buff-remove handler and as a direct
        /// call; the named timer is removed before the block is hidden.
        /// </summary>
        void RemoveAvoidTime(MessageObject eb = null)
        {
            TimerManager.Instance.Remove(factionAvoidId);
            this.OnCompleteHandler();
        }

        /// <summary>
        /// Null messages are ignored. The locator's list is sorted with FactionListCompare and
        /// numbered from the end. For three guilds, index 2 gets sn 3, index 1 gets 2 and index 0
        /// gets 1, so sn is the 1-based position after sorting.
        /// </summary>
        void GC_OPEN_GUILD_PANEL(MessageObject eb)
        {
            if (eb == null)
            {
                return;
            }
            factionListDataList = GuildModelLocator.Singleton.guildDatas;
            factionListDataList.Sort(GuildManager.FactionListCompare);
            for (int i = factionListDataList.Count; i > 0; i--)
            {
                factionListDataList[i - 1].sn = i;
            }
            RefreshUI(factionListDataList);
        }

        void OnClose(object sender,EventArgs e)
        {
            this.Hide();
        }

        void OnRank(object sender,EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTIONRANK);
        }

        /// <summary>
        /// Uses the same remaining-time computation as the countdown; any time left shows the
        /// cooldown tip and stops. Member state 2 also shows a tip and stops, and only past both
        /// checks is the create window toggled.
        /// </summary>
        void OnCreate(object sender,EventArgs e)
        {
            var firedData = PlayerModelLocator.Singleton.GetBuffMsgData(BuffType.AVOID_FACTION_REQUEST);
            var interimLeftTime = firedData != null ? firedData.deadLine - TimeUtils.GetServerTimeStampNow : 0;
            if (interimLeftTime > 0)
            {
                Widget.BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipColdCreateTime"));
                return;
            }
            var type = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_GUILD_MEMBER_STATE);
            if (type == 2)
            {
                Widget.BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipHaveRequestFaction"));
                return;
            }
            WindowManager.ToggleView(Constant.WindowType.WINDOW_CREATEFACTION);
        }

        /// <summary>
        /// Sorts the given list in place before binding, so passing factionListDataList reorders
        /// the cached list too. Non-members get the create button and a hidden label reset to its
        /// localized text; members get their guild name shown and the create button hidden.
        /// </summary>
        void RefreshUI(List<GuildData> datalist)
        {
            datalist.Sort(GuildManager.FactionListCompare);   
            isFactionMemeber = GuildModelLocator.Singleton.isGuidMemeber;
            FactionList.SetDataProvider<GuildData>(datalist);
            if (!isFactionMemeber)
            {
                myFactionLabel.gameObject.SetActive(false);
                simpleButton_Create.gameObject.SetActive(true);
                myFactionLabel.text = Lang.GetValue(MoudleName.faction, "labelMyFaction");
            }
            else
            {
                myFactionLabel.gameObject.SetActive(true);
                simpleButton_Create.gameObject.SetActive(false);
                myFactionLabel.text = GuildModelLocator.Singleton.guidData.name;
            }
        }

        /// <summary>
        /// The payload is an object array: a byte state at 0 (1 means success), a description at 1,
        /// and a JSON string at 2 whose "i" value is compared with guild uuids. string.Concat turns
        /// a null element into "", so missing JSON skips parsing and leaves chatId at 0.
        /// </summary>
        void GC_GUILD_JOIN(MessageObject eb)
        {
            if (eb == null)
            {
                return;
            }
            object[] value = (object[])eb.MsgValue;
            byte state = (byte)value[0];
            object description = value[1];
            string extraInfo = string.Concat(value[2], string.Empty);
            bool isOk = state == 1;
            long chatId = 0;

            if (!string.IsNullOrEmpty(extraInfo))
            {
                var dict = Json.Deserialize(extraInfo) as Dictionary<string, object>;
                chatId = dict.ContainsKey("i") ? (long)dict["i"] : 0;
            }
            // On success, the matching guild's extraInfo is overwritten with {"s":true}, which
            // FactionItem.OnData reads as a pending request when the list is rebound. With no
            // match, the list is rebound unchanged. On failure, the server's description is shown
            // in a bubble.
            if (isOk)
            {
                var index = 0;
                foreach (var data in factionListDataList)
                {
                    if (data.uuid == chatId)
                    {
                        factionListDataList[index].extraInfo = "{\"s\":true}";
                        break;
                    }

                    index++;
                }
                RefreshUI(factionListDataList);
            }
            else
            {
                Widget.BubbleManager.Instance.ShowBubble(description.ToString());
            }
        }

        /// <summary>
        /// Parses like GC_GUILD_JOIN, but the JSON is at index 1 and there is no description.
        /// Success writes {"s":false} to the matching guild and rebinds; a failed state is not
        /// handled here.
        /// </summary>
        void GC_GUILD_CANCEL_JOIN(MessageObject eb)
        {
            if (eb == null)
            {
                return;
            }
            object[] value = (object[])eb.MsgValue;
            byte state = (byte)value[0];
            string extraInfo = string.Concat(value[1], string.Empty);
            bool isOk = state == 1;
            long chatId = 0;

            if (!string.IsNullOrEmpty(extraInfo))
            {
                var dict = Json.Deserialize(extraInfo) as Dictionary<string, object>;
                chatId = dict.ContainsKey("i") ? (long)dict["i"] : 0;
            }
            if (isOk)
            {
                var index = 0;
                foreach (var data in factionListDataList)
                {
                    if (data.uuid == chatId)
                    {
                        factionListDataList[index].extraInfo = "{\"s\":false}";
                        break;
                    }

                    index++;
                }
                RefreshUI(factionListDataList);
            }
        }

        /// <summary>
        /// Removes each subscription made in OnInitComponents, using the same names and handlers
        /// that were registered.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_OPEN_GUILD_PANEL", GC_OPEN_GUILD_PANEL);
            NotificationManager.Instance.UnSubscribe("GC_BUFF_ADD" + 2, UpdateAvoidTime);
            NotificationManager.Instance.UnSubscribe("GC_BUFF_REMOVE" + 2, RemoveAvoidTime);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_JOIN", GC_GUILD_JOIN);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_CANCEL_JOIN", GC_GUILD_CANCEL_JOIN);
        }

        /// <summary>
        /// One row of the guild list, loaded from the Faction/FactionItem prefab. Each row
        /// subscribes to join and cancel-join replies itself and acts only on the one whose "i"
        /// value equals its bound guild's uuid, so its button label changes without waiting for the
        /// window's rebind.
        /// </summary>
        internal class FactionItem : ListItem
        {
            UILabel factionLevelLabel;//等级
            UILabel factionNameLabel;//名称
            UILabel factionTellLabel;//宣言
            UILabel factionNumLabel;//排名
            UILabel factionLeaderLabel;//会长
            UILabel factionLeaderLvLabel;//会长等级
            UILabel factionMemberLabel;//成员数
            UILabel factionPowerLabel;//总战力
            SimpleButton requestBtn;
            UILabel requestBtnLabel;
            UILabel label_FactionLeader;
            UILabel label_FactionPower;
            UISprite sprite_Bg;
            GuildData guildData;
            bool requestStatus;
            public FactionItem()
            {
                this.Load("Faction/FactionItem");
            }
            protected override void OnInitComponents()
            {
                base.OnInitComponents();
                factionLevelLabel = this.FindChildComponent<UILabel>("Label_FactionLevel");
                factionNameLabel = this.FindChildComponent<UILabel>("Label_FactionName");
                factionTellLabel = this.FindChildComponent<UILabel>("Label_FactionTell");
                factionNumLabel = this.FindChildComponent<UILabel>("Label_FactionNum");
                factionLeaderLabel = this.FindChildComponent<UILabel>("Label_FactionLeaderValue");
                factionLeaderLvLabel = this.FindChildComponent<UILabel>("Label_Label_FactionLeaderLvValue");
                factionMemberLabel = this.FindChildComponent<UILabel>("Label_FactionMemeber");
                factionPowerLabel = this.FindChildComponent<UILabel>("Label_FactionPowerValue");
                requestBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Request");
                label_FactionLeader = this.FindChildComponent<UILabel>("Label_FactionLeader");
                label_FactionLeader.text = Lang.GetValue(MoudleName.faction, "labelFactionLeader");
                label_FactionPower = this.FindChildComponent<UILabel>("Label_FactionPower");
                label_FactionPower.text = Lang.GetValue(MoudleName.faction, "labelFactionPower");
                sprite_Bg = this.FindChildComponent<UISprite>("Sprite_Bg");
                UIView.AddMouseClickEvent(requestBtn.gameObject, OnRequestClick);
                NotificationManager.Instance.Subscribe("GC_GUILD_JOIN", GC_GUILD_JOIN);
                NotificationManager.Instance.Subscribe("GC_GUILD_CANCEL_JOIN", GC_GUILD_CANCEL_JOIN);
            }

            protected override void OnDestroy()
            {
                base.OnDestroy();
                NotificationManager.Instance.UnSubscribe("GC_GUILD_JOIN", GC_GUILD_JOIN);
                NotificationManager.Instance.UnSubscribe("GC_GUILD_CANCEL_JOIN", GC_GUILD_CANCEL_JOIN);
            }

            /// <summary>
            /// Null data leaves the row as it was. The level text is the number followed by a
            /// localized suffix, and the member text reads like "(12/30)". When the player is in a
            /// guild, that guild's row gets the "bg2" background and every other row gets
            /// "bg_panel1".
            /// </summary>
            protected override void OnData()
            {
                base.OnData();
                if (Data == null)
                {
                    return;
                }
                guildData = Data as GuildData;
                factionNumLabel.text = guildData.sn.ToString();
                factionLevelLabel.text = string.Concat(guildData.level, Lang.GetValue(MoudleName.faction, "labelLevel"));//等级
                factionNameLabel.text = guildData.name;//名称
                factionLeaderLvLabel.text = guildData.leaderLevel.ToString();//等级
                factionTellLabel.text = guildData.manifesto;//宣言
                factionLeaderLabel.text = guildData.leaderName;//会长
                factionMemberLabel.text = "(" + guildData.curMemberNum + "/" + guildData.curMemberCapacity + ")";
                factionPowerLabel.text = guildData.totalZhanli.ToString();
                string extraInfo = guildData.extraInfo;
                requestStatus = false;

                if (!string.IsNullOrEmpty(extraInfo))
                {
                    var dict = Json.Deserialize(extraInfo) as Dictionary<string, object>;
                    // requestStatus starts false for each bound guild, so a reused row carries
                    // over no older status.
                    requestStatus = dict.ContainsKey("s") ? (bool)dict["s"] : false;
                }
                bool isMemeber = GuildModelLocator.Singleton.isGuidMemeber;
                if (isMemeber)
                {
                    bool ishand = GuildModelLocator.Singleton.guidData.uuid == guildData.uuid;
                    sprite_Bg.spriteName = ishand ? "bg2" : "bg_panel1";
                }
                else
                {
                    sprite_Bg.spriteName = "bg_panel1";
                }
                // Sets the label from the parsed request status first, then the button's
                // visibility from the player's member state.
                this.RefreshButtonStatus(requestStatus);
                RefreshButtonStatus();
            }

            void RefreshButtonStatus(bool status)
            {
                requestBtn.Label = status ? Lang.GetValue(MoudleName.faction, "btnCancelRequest") : Lang.GetValue(MoudleName.faction, "btnRequest");
            }

            void RefreshButtonStatus()
            {
                var type = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_GUILD_MEMBER_STATE);
                // A player already in a guild (member state 1) has the request button hidden on
                // every row.
                var value = type != 1;
                requestBtn.gameObject.SetActive(value);
            }

            /// <summary>
            /// Blocked with a tip while the cooldown buff has time left. Otherwise it sends
            /// cancel-join if requestStatus marks a pending request, or join if not. The label
            /// changes only when the server reply arrives.
            /// </summary>
            void OnRequestClick(object sender,EventArgs e)
            {
                var firedData = PlayerModelLocator.Singleton.GetBuffMsgData(BuffType.AVOID_FACTION_REQUEST);
                var interimLeftTime = firedData != null ? firedData.deadLine - TimeUtils.GetServerTimeStampNow : 0;
                if (interimLeftTime > 0)
                {
                    Widget.BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipColdTime"));
                    return;
                }
                if (requestStatus)
                {
                    GuildCGMessage.CG_GUILD_CANCEL_JOIN(guildData.uuid);
                }
                else
                {
                    GuildCGMessage.CG_GUILD_JOIN(guildData.uuid);
                }
            }

            void OnViewRootClick(object sender,EventArgs e)
            {
                var isMyFaction = GuildModelLocator.Singleton.guidData.uuid == guildData.uuid;
                if (isMyFaction)
                {
                    Hide();
                }
            }

            /// <summary>
            /// Parses the payload the same way the window does; a row with no guild bound yet
            /// ignores replies. Only the row whose uuid equals the "i" value reacts: on success it
            /// shows the success tip and switches to the cancel label, and on failure it shows the
            /// server description.
            /// </summary>
            void GC_GUILD_JOIN(MessageObject eb)
            {
                if (eb == null)
                {
                    return;
                }
                object[] value = (object[])eb.MsgValue;
                byte state = (byte)value[0];
                object description = value[1];
                string extraInfo = string.Concat(value[2], string.Empty);
                bool isOk = state == 1;
                long chatId = 0;
                if (!string.IsNullOrEmpty(extraInfo))
                {
                    var dict = Json.Deserialize(extraInfo) as Dictionary<string, object>;
                    chatId = dict.ContainsKey("i") ? (long)dict["i"] : 0;
                }
                if(guildData == null)
                {
                    return;
                }
                if (guildData.uuid == chatId)
                {
                    if (isOk)
                    {
                        requestStatus = true;
                        Widget.BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipRequestSuccess"));
                        RefreshButtonStatus(requestStatus);
                    }
                    else
                    {
                        Widget.BubbleManager.Instance.ShowBubble(description.ToString());
                    }
                }
            }

            /// <summary>
            /// For the matching row, success clears requestStatus, shows the cancel tip and
            /// restores the request label; a failed state changes nothing.
            /// </summary>
            void GC_GUILD_CANCEL_JOIN(MessageObject eb)
            {
                if (eb == null)
                {
                    return;
                }
                object[] value = (object[])eb.MsgValue;
                byte state = (byte)value[0];
                string extraInfo = string.Concat(value[1], string.Empty);
                bool isOk = state == 1;
                long chatId = 0;

                if (!string.IsNullOrEmpty(extraInfo))
                {
                    var dict = Json.Deserialize(extraInfo) as Dictionary<string, object>;
                    chatId = dict.ContainsKey("i") ? (long)dict["i"] : 0;
                }
                if (guildData == null)
                {
                    return;
                }
                if (guildData.uuid == chatId && isOk)
                {
                    requestStatus = false;
                    Widget.BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipCancelReqSuccess"));
                    RefreshButtonStatus(requestStatus);
                }
            }
        }
    }
}
