/*
 * Runs the guild quest window: three quest slots, a detail panel for the selected quest, the
 * mission building's level and contribution figures, the player's gold, and a paid refresh of the
 * quest list. OnShow sends a guild request, shows the loading indicator and fills the header
 * labels. GC_GUILD_QUESTINFO later hides the indicator, copies the quest list from
 * GuildModelLocator, fills the slots and attaches the click handlers. Slot clicks pass the chosen
 * quest to the detail panel, whose buttons send quest operations, start raid battles or open item
 * pickers. GC_GUILD_UPDATEQUEST and GC_UPDATE_GUILD_QUESTINFO keep the window's list and
 * GuildModelLocator's list and canFinishCount in step. OnRefresh and slot clicks index
 * guildQuestInfoMsgs, which only GC_GUILD_QUESTINFO assigns, so both need that message to have
 * arrived first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Moudles.Home;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Template.task;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.Mission;
using Assets.Scripts.Game.Moudles.Shop;

namespace Assets.Scripts.Game.Moudles.Faction
{
    /// <summary>
    /// Hosts three fixed slot panels found by the child names UIFactionItem0 to UIFactionItem2,
    /// plus one detail panel under BottomInfo.
    /// </summary>
    public class WindowFactionMisson : UIWindow
    {
        UILabel label_Lv;
        UILabel label_ConstructionValue;
        UILabel label_LevelUpNeedValue;
        UIHomeCurrencyItem goldenItem;
        SimpleButton simpleButton_Refresh;

        /// <summary>
        /// Slots 0, 1 and 2 always show entries 0, 1 and 2 of guildQuestInfoMsgs, and the click
        /// handler uses the same numbering.
        /// </summary>
        FactionMissionItem missionItem0;
        FactionMissionItem missionItem1;
        FactionMissionItem missionItem2;

        /// <summary>
        /// Shows whichever quest was last chosen, by a click, by RefreshMissions' default pick or
        /// by a GC_UPDATE_GUILD_QUESTINFO update.
        /// </summary>
        FactionMissionItemInfo factionMissionItemInfo;

        /// <summary>
        /// Local copy of GuildModelLocator.canFinishCount. It is read again from the model on most
        /// notifications and is passed to the slots and the detail panel for display.
        /// </summary>
        int canFinishCount = 0;
        /// <summary>
        /// Quest list shown by the slots. GC_GUILD_QUESTINFO assigns it from the model, and the two
        /// update handlers change its entries and then store it back into the model.
        /// </summary>
        List<GuildQuestInfoMsg> guildQuestInfoMsgs;

        UILabel label_Title;
        UILabel label_Construction;
        UILabel label_LevelUpNeed;
        /// <summary>
        /// Finds every child widget, builds the slot and detail sub-panels around existing
        /// GameObjects, and subscribes to gold and guild quest notifications. OnDestroy removes
        /// each of these subscriptions.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = true;
            label_Lv = FindChildComponent<UILabel>("Label_LvValue");
            label_ConstructionValue = FindChildComponent<UILabel>("Label_ConstructionValue");
            label_LevelUpNeedValue = FindChildComponent<UILabel>("Label_LevelUpNeedValue");
            // The currency widget's add button calls OnAddGolden, which opens the recharge window.
            goldenItem = new UIHomeCurrencyItem(FindChild("Have_Gold"), OnAddGolden);
            missionItem0 = new FactionMissionItem(FindChild("UIFactionItem0").gameObject);
            missionItem1 = new FactionMissionItem(FindChild("UIFactionItem1").gameObject);
            missionItem2 = new FactionMissionItem(FindChild("UIFactionItem2").gameObject);
            simpleButton_Refresh = FindChildComponent<SimpleButton>("SimpleButton_Refresh");
            // This localized text also acts as a format string: OnShow puts the refresh gold cost
            // into it.
            simpleButton_Refresh.Label = Lang.GetValue(MoudleName.faction,"btnRefresh");
            factionMissionItemInfo = new FactionMissionItemInfo(FindChild("BottomInfo").gameObject);


            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddMouseClickEvent(simpleButton_Refresh.gameObject, OnRefresh);

            //物品信息
            NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + ((int)Constant.RoleProperties.CHARACTER_GOLDOFGIFT), OnGoldenChanged);
            // The notification key is the property-changed base plus a property id. Both gold
            // properties go to one handler, because the display shows the combined TotalGold.
            NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + ((int)Constant.RoleProperties.CHARACTER_GOLDOFCHARGE), OnGoldenChanged);

            // The full quest list message; its handler fills all three slots and attaches the
            // click events.
            NotificationManager.Instance.Subscribe(NotificationType.GC_GUILD_QUESTINFO, GC_GUILD_QUESTINFO);

            // A single quest replacement, identified by slot index.
            NotificationManager.Instance.Subscribe(NotificationType.GC_UPDATE_GUILD_QUESTINFO, GC_UPDATE_GUILD_QUESTINFO);

            // Progress and status update. Each slot and the detail panel also subscribe to this
            // notification on their own, so one message updates all of them.
            NotificationManager.Instance.Subscribe(NotificationType.GC_GUILD_UPDATEQUEST, GC_GUILD_UPDATEQUEST);

            // Starting value before any guild quest message arrives.
            canFinishCount = GuildModelLocator.Singleton.canFinishCount;

            label_Title = FindChildComponent<UILabel>("Label_Title");
            label_Title.text = Lang.GetValue(MoudleName.faction, "labelFactionMissionTitle");
            label_Construction = FindChildComponent<UILabel>("Label_Construction");
            label_Construction.text = Lang.GetValue(MoudleName.faction, "labelContribTitle");
            label_LevelUpNeed = FindChildComponent<UILabel>("Label_LevelUpNeed");
            label_LevelUpNeed.text = Lang.GetValue(MoudleName.faction, "labelLevelUpNeedTitle");

            RaidUIManager.Instance.Init();
        }

        /// <summary>
        /// Tears down the sub-panels first, so their model textures and notification handlers go
        /// away, then detaches the slot click handlers and removes the window's own subscriptions.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (missionItem0 != null)
            {
                // Clears the slot's model texture and removes that slot's own GC_GUILD_UPDATEQUEST
                // subscription.
                missionItem0.OnBodyDestroy();
				missionItem0.Clear();
            }
            if (missionItem1 != null)
            {
                missionItem1.OnBodyDestroy();
				missionItem1.Clear();
            }
            if (missionItem2 != null)
            {
                missionItem2.OnBodyDestroy();
				missionItem2.Clear();
            }
            if (factionMissionItemInfo != null )
            { 
                // Removes the detail panel's quest-update and raid-times subscriptions.
                factionMissionItemInfo.OnInfoDestroy();
                factionMissionItemInfo.Clear();
            }

            // These are the handlers attached in GC_GUILD_QUESTINFO.
            missionItem0.ClickCallBackEvent -= FactionMissionItemClick;
            missionItem1.ClickCallBackEvent -= FactionMissionItemClick;
            missionItem2.ClickCallBackEvent -= FactionMissionItemClick;

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GUILD_QUESTINFO, GC_GUILD_QUESTINFO);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_UPDATE_GUILD_QUESTINFO, GC_UPDATE_GUILD_QUESTINFO);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GUILD_UPDATEQUEST, GC_GUILD_UPDATEQUEST);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + ((int)Constant.RoleProperties.CHARACTER_GOLDOFGIFT), OnGoldenChanged);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + ((int)Constant.RoleProperties.CHARACTER_GOLDOFCHARGE), OnGoldenChanged);
        }

        /// <summary>
        /// Shows the refresh button only while the model's remaining daily completions are above
        /// zero. For example, a count of 0 hides it and 2 shows it.
        /// </summary>
        private void ShowOrHidRefreshBtn()
        {
            //更新刷新按钮的显示
            canFinishCount = GuildModelLocator.Singleton.canFinishCount;
            simpleButton_Refresh.gameObject.SetActive(canFinishCount > 0);
        }

        /// <summary>
        /// Asks for confirmation, then sends CG_GUILD_QUEST_OPERATE with quest id 0 and operation
        /// 4. When any listed quest has four or more stars, a yes/no prompt comes first. Either way
        /// the gold-cost confirmation decides whether the request is sent.
        /// </summary>
        private void OnRefresh(object sender, EventArgs e)
        {
            bool haveStar4 = false;
            // Walks the list filled by GC_GUILD_QUESTINFO and stops at the first quest with star 4
            // or higher.
            foreach (GuildQuestInfoMsg i in guildQuestInfoMsgs)
            {
                if (i.star >= 4)
                {
                    haveStar4 = true;
                    break;
                }
            }
            
            if (haveStar4)
            {
                //先弹出是否刷新的confirm
                string msg = string.Format(Lang.GetValue(MoudleName.faction, "tipSureRefresh"));
                // The callback gets true on confirm. Cancelling ends here and nothing is sent.
                TipManager.Instance.Alert(-1, msg, true, res =>
                {
                    if (res)
                    {
                        // Runs only if the player accepts the gold-cost confirmation shown by
                        // CostGoldConfirm below.
                        GameUtils.CostGoldConfirmDelegate call_func = () => {
                            Message.Message.GuildCGMessage.CG_GUILD_QUEST_OPERATE(0, 4);
                        };
                        // The refresh price is read from the guild template each time the button
                        // is pressed.
                        int goldCount = GuildManager.Singleton.GetGuildTemplate().RefreshGuildQuestNeedGold;
                        string strDetail = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "factionRefreshDes"), goldCount);
                        string strTitle = Lang.GetValue(MoudleName.gamealertConfirm, "factionRefreshTitle");
                        GameUtils.CostGoldConfirm(strDetail, strTitle, call_func);
                    }
                }, Lang.GetValue(MoudleName.common, "confirm"), Lang.GetValue(MoudleName.common, "cancel"));
            }
            else
            {
                GameUtils.CostGoldConfirmDelegate call_func = () =>
                {
                    Message.Message.GuildCGMessage.CG_GUILD_QUEST_OPERATE(0, 4);
                };
                int goldCount = GuildManager.Singleton.GetGuildTemplate().RefreshGuildQuestNeedGold;
                string strDetail = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "factionRefreshDes"), goldCount);
                string strTitle = Lang.GetValue(MoudleName.gamealertConfirm, "factionRefreshTitle");
                GameUtils.CostGoldConfirm(strDetail, strTitle, call_func);
            }
        }

        /// <summary>
        /// Ignores the payload and shows PlayerModelLocator.TotalGold, so a change to either gold
        /// property gives the same result.
        /// </summary>
        private void OnGoldenChanged(Core.Manager.MessageObject eb)
        {
            //对应款项变化
            goldenItem.SetValue(PlayerModelLocator.Singleton.TotalGold);
        }
        /// <summary>
        /// Payload slot 0 is the quest id, slot 1 the delivered count and slot 2 the status. The
        /// refresh button is updated before the id check, so it follows the model count even when
        /// the quest is not in this window's list. That count is also recomputed by
        /// FactionMissionItemInfo's handler for this same notification.
        /// </summary>
        private void GC_GUILD_UPDATEQUEST(MessageObject eb)
        { 
            //更新数据
            if (eb == null)
                return;
            object[] o = (object[])eb.MsgValue;
            // FindIndex gives -1 when no listed quest has this id, and the early return below
            // covers that case.
            int index = guildQuestInfoMsgs.FindIndex(q => q.id == (int)o[0]);
            int gotNum = (int)o[1];
            int status = (int)o[2];

            ShowOrHidRefreshBtn();
            if (index < 0)
                return;

            // The message carries the quest id in slot 0, the delivered count in slot 1 and the
            // new status in slot 2. Only the first destination's progress is tracked.
            guildQuestInfoMsgs[index].status = status;
            guildQuestInfoMsgs[index].destInfos[0].destGotNum = gotNum;
            // Stores the list back into the model, so isCanGetMission and later GC_GUILD_QUESTINFO
            // reads see the new status.
            GuildModelLocator.Singleton.guildQuestInfoMsgs = guildQuestInfoMsgs;
        }

        /// <summary>
        /// Opens the recharge window with argument 1 when the currency widget's add button is
        /// pressed.
        /// </summary>
        private void OnAddGolden()
        {
            WindowManager.ToggleView((int)WindowType.WINDOW_RECHARGE, 1);
        }

        /// <summary>
        /// Hides the window rather than destroying it, so the subscriptions made in
        /// OnInitComponents stay active.
        /// </summary>
        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Works out the slot index from the GameObject name. "UIFactionItem" has 13 characters, so
        /// "UIFactionItem2".Substring(13) gives "2" and index 2. This depends on the child names
        /// used in OnInitComponents, and Convert.ToInt16 throws if the suffix is not numeric.
        /// </summary>
        void FactionMissionItemClick(FactionMissionItem factionMissionItem)
        {
            int clickedMissionIndex = Convert.ToInt16(factionMissionItem.ViewRoot.name.Substring(13));
            GuildQuestInfoMsg guildQuestInfoMsg = guildQuestInfoMsgs[clickedMissionIndex];

            // Shows the clicked quest with the cached completion count, then moves the highlight
            // to the same slot.
            factionMissionItemInfo.RefreshUI(canFinishCount, guildQuestInfoMsg);
            SetMissionUIClicked(clickedMissionIndex);
        }

        /// <summary>
        /// Highlights one slot and clears the other two. Any index other than 0 or 1 highlights the
        /// third slot, so 5 would select missionItem2.
        /// </summary>
        private void SetMissionUIClicked(int index)
        {
            if (index == 0)
            {
                missionItem0.SetFloorClicked(true);
                missionItem1.SetFloorClicked(false);
                missionItem2.SetFloorClicked(false);
            }
            else if (index == 1)
            {
                missionItem0.SetFloorClicked(false);
                missionItem1.SetFloorClicked(true);
                missionItem2.SetFloorClicked(false);
            }
            else
            {
                missionItem0.SetFloorClicked(false);
                missionItem1.SetFloorClicked(false);
                missionItem2.SetFloorClicked(true);
            }
        }

        /// <summary>
        /// Fills the three slots from entries 0 to 2, so a list that is not empty must have at
        /// least three entries. It then shows the first quest whose status is not UnGet in the
        /// detail panel. For example, statuses [UnGet, DoingNow, UnGet] select slot 1. When all
        /// three are UnGet, slot 0 is selected. A null or empty list returns without touching the
        /// panels.
        /// </summary>
        void RefreshMissions(int canFinishCount, List<GuildQuestInfoMsg> guildQuestInfoMsgs)
        {
            // The parameter has the same name as the field, so this. is needed to store it. The
            // list parameter is only read here.
            this.canFinishCount = canFinishCount;
            if (guildQuestInfoMsgs == null || guildQuestInfoMsgs.Count == 0)
            { return;}
            missionItem0.SetData(canFinishCount, guildQuestInfoMsgs[0]);
            missionItem1.SetData(canFinishCount, guildQuestInfoMsgs[1]);
            missionItem2.SetData(canFinishCount, guildQuestInfoMsgs[2]);

            if (guildQuestInfoMsgs[0].status != Missionstatus.UnGet)
            {
                factionMissionItemInfo.RefreshUI(canFinishCount, guildQuestInfoMsgs[0]);
                SetMissionUIClicked(0);
            }
            else if (guildQuestInfoMsgs[1].status != Missionstatus.UnGet)
            {
                factionMissionItemInfo.RefreshUI(canFinishCount, guildQuestInfoMsgs[1]);
                SetMissionUIClicked(1);
            }
            else if (guildQuestInfoMsgs[2].status != Missionstatus.UnGet)
            {
                factionMissionItemInfo.RefreshUI(canFinishCount, guildQuestInfoMsgs[2]);
                SetMissionUIClicked(2);
            }
            else
            {
                factionMissionItemInfo.RefreshUI(canFinishCount, guildQuestInfoMsgs[0]);
                SetMissionUIClicked(0);
            }
        }

        /// <summary>
        /// Payload slot 1 is the slot index and slot 2 the new quest message; slot 0 is not read
        /// here. The detail panel always switches to the updated quest, but the highlighted slot is
        /// left as it was.
        /// </summary>
        void GC_UPDATE_GUILD_QUESTINFO(MessageObject eb)
        {
            if (eb == null)
                return;
            object[] value = (object[])eb.MsgValue;
            canFinishCount = GuildModelLocator.Singleton.canFinishCount;
            int id = (int)value[1];
            // The as cast gives null if slot 2 is not a GuildQuestInfoMsg.
            GuildQuestInfoMsg guildQuestInfoMsg = value[2] as GuildQuestInfoMsg;
            switch (id)
            { 
                case 0:
                    missionItem0.SetData(canFinishCount, guildQuestInfoMsg);
                    break;
                case 1:
                    missionItem1.SetData(canFinishCount, guildQuestInfoMsg);
                    break;
                default:
                    missionItem2.SetData(canFinishCount, guildQuestInfoMsg);
                    break;
            }
            factionMissionItemInfo.RefreshUI(canFinishCount, guildQuestInfoMsg);
            // Replaces the entry at the same index and pushes the list back into the model.
            guildQuestInfoMsgs[id] = guildQuestInfoMsg;
            GuildModelLocator.Singleton.guildQuestInfoMsgs = guildQuestInfoMsgs;

            ShowOrHidRefreshBtn();
        }

        /// <summary>
        /// Handles the full quest list. It hides the loading indicator, updates the refresh button,
        /// copies the model's list and fills the slots.
        /// </summary>
        void GC_GUILD_QUESTINFO(MessageObject eb)
        {
            //刷新显示
            if (eb == null)
                return;
            // Pairs with SetLoading(true, 5, true) in OnShow.
            SetLoading(false, 5, true);
            canFinishCount = GuildModelLocator.Singleton.canFinishCount;

            ShowOrHidRefreshBtn();

            guildQuestInfoMsgs = GuildModelLocator.Singleton.guildQuestInfoMsgs;

            RefreshMissions(canFinishCount, guildQuestInfoMsgs);
            // The handlers are removed before being added, so each slot has exactly one handler
            // even when this message arrives again, for example after each OnShow.
            missionItem0.ClickCallBackEvent -= FactionMissionItemClick;
            missionItem1.ClickCallBackEvent -= FactionMissionItemClick;
            missionItem2.ClickCallBackEvent -= FactionMissionItemClick;

            missionItem0.ClickCallBackEvent += FactionMissionItemClick;
            missionItem1.ClickCallBackEvent += FactionMissionItemClick;
            missionItem2.ClickCallBackEvent += FactionMissionItemClick;
        }

        /// <summary>
        /// Sends CG_GUILD_BUILDING with argument 4, fills the gold, contribution, level and
        /// upgrade-cost labels, puts the refresh cost into the button label, and turns on the
        /// loading indicator that GC_GUILD_QUESTINFO turns off.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            Message.Message.GuildCGMessage.CG_GUILD_BUILDING(4);

            int sum = PlayerModelLocator.Singleton.TotalGold;
            goldenItem.SetValue(sum);

            //公会贡献
            label_ConstructionValue.text = GuildModelLocator.Singleton.guidData.totalContrib.formatRound().ToString();
            //获取总部建筑等级
            int lv = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Misson);
            // Level of the Faction_Misson building, read from GuildManager.
            label_Lv.text = lv.ToString();

            //升级需要公会贡献
            if (GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Misson) == GuildModelLocator.Singleton.levelUpLimit-1)
            {
                // A level equal to levelUpLimit - 1 is treated as the top level, so no upgrade
                // cost is shown. With levelUpLimit 10, level 9 shows "--".
                label_LevelUpNeedValue.text = "--";
            }
            else
            {
                // Uses the level-up template for the current level lv, and formatRound shapes the
                // contribution figure.
                label_LevelUpNeedValue.text = GuildManager.Singleton.GetLevelUpTemplateByBuildingIdAndLevel(FactionBuildingType.Faction_Misson, lv).BuildingLevelUpNeedContrib.formatRound().ToString() ;
            }
            var gt = GuildManager.Singleton.GetGuildTemplate();
            int extraRefreshCost = gt.RefreshGuildQuestNeedGold;
            // Uses the button's current text as the format and puts the refresh gold cost in as
            // argument {0}.
            simpleButton_Refresh.Label = string.Format(simpleButton_Refresh.Label, extraRefreshCost);
			SetLoading(true, 5, true);
        }

        /// <summary>
        /// One quest slot, built around an existing GameObject. It shows the quest's model, name,
        /// stars, status and dialogue line, and raises ClickCallBackEvent with itself when clicked.
        /// </summary>
        internal class FactionMissionItem : UIWindow
        {
            public delegate void ClickCallBack(FactionMissionItem factionMissionItem);
            /// <summary>
            /// The window attaches FactionMissionItemClick to this event in GC_GUILD_QUESTINFO.
            /// </summary>
            public event ClickCallBack ClickCallBackEvent;
            TextureModel body = null;
            UISprite sprite_Status;
            UILabel missionNameLbl;
            UILabel missionStarNumLbl;
            UILabel missonStatusLbl;
            UILabel signLbl;

            /// <summary>
            /// The quest last passed to SetData. GC_GUILD_UPDATEQUEST compares its id to decide
            /// whether an update applies to this slot.
            /// </summary>
            GuildQuestInfoMsg guildQuestInfoMsg;

            UISprite floorSprite;
            Transform sign;
            public FactionMissionItem(GameObject obj)
            {
                ViewRoot = obj;
            }

            protected override void OnInitComponents()
            {
                base.OnInitComponents();
                body = new TextureModel(FindChildComponent<UITexture>("Body"));
                sprite_Status = FindChildComponent<UISprite>("Sprite_Status");
                missionNameLbl = FindChildComponent<UILabel>("MissionNameLbl");
                missionStarNumLbl = FindChildComponent<UILabel>("MissionStarNumLbl");
                missonStatusLbl = FindChildComponent<UILabel>("MissonStatusLbl");
                signLbl = FindChildComponent<UILabel>("SignLbl");
                floorSprite = FindChildComponent<UISprite>("Floor");
                sign = FindChildComponent<Transform>("Sign");
                // The Sign marker stays hidden until SetFloorClicked(true) selects this slot.
                sign.gameObject.SetActive(false);
                AddMouseClickEvent(ViewRoot, OnFactionItemClick);
                
                // Each slot subscribes on its own, so status changes show even without the
                // window's handler.
                NotificationManager.Instance.Subscribe(NotificationType.GC_GUILD_UPDATEQUEST, GC_GUILD_UPDATEQUEST);

            }

            /// <summary>
            /// A selected slot uses floor sprite bg_site_1 and shows its sign; any other slot uses
            /// bg_site_2 and hides it.
            /// </summary>
            public void SetFloorClicked(bool isClicked)
            {
                floorSprite.spriteName = isClicked ? "bg_site_1":"bg_site_2";
                sign.gameObject.SetActive(isClicked);
            }

            /// <summary>
            /// Removes the subscription made in OnInitComponents; OnBodyDestroy removes the same
            /// one.
            /// </summary>
            protected override void OnDestroy()
            {
                base.OnDestroy();
                NotificationManager.Instance.UnSubscribe(NotificationType.GC_GUILD_UPDATEQUEST, GC_GUILD_UPDATEQUEST);
            }

            void OnFactionItemClick(object sender, EventArgs e)
            {
                ClickCallBackEvent(this);
            }

            /// <summary>
            /// Maps status 0, 1 and 2 to the sprites mark_th, mark_q_g and mark_q_y. Any other
            /// value sets an empty sprite name.
            /// </summary>
            void RefreshModelStatus(int status)
            {
                string str_Status = string.Empty;
                switch (status)
                {
                    case 0:
                        str_Status = "mark_th";
                        break;
                    case 1:
                        str_Status = "mark_q_g";
                        break;
                    case 2:
                        str_Status = "mark_q_y";
                        break;
                }
                sprite_Status.spriteName = str_Status;
            }

            /// <summary>
            /// Payload slot 0 is the quest id and slot 2 the status; the delivered count in slot 1
            /// is not used by a slot. Only the slot whose stored quest id matches updates its
            /// status sprite and text.
            /// </summary>
            void GC_GUILD_UPDATEQUEST(MessageObject eb)
            {
                if (eb == null)
                    return;
                object[] o = (object[])eb.MsgValue;
                int id = (int)o[0];
                int status = (int)o[2];
                if (guildQuestInfoMsg.id == id)
                {
                    RefreshModelStatus(status);
                    missonStatusLbl.text = Missionstatus.ReturnMissionStatusName(status);
                }
            }

            /// <summary>
            /// Stores the quest, then updates every visible field from it: the model texture loaded
            /// by modelId with fixed load arguments, the name, star count, status text, dialogue
            /// and status sprite.
            /// </summary>
            public void SetData(int canFinishCount, GuildQuestInfoMsg guildQuestInfoMsg)
            {
                this.guildQuestInfoMsg = guildQuestInfoMsg;
                body.Load(guildQuestInfoMsg.modelId,0f,1.8f, 0f, 1);
                missionNameLbl.text = guildQuestInfoMsg.name;
                missionStarNumLbl.text = guildQuestInfoMsg.star.ToString();
                missonStatusLbl.text = Missionstatus.ReturnMissionStatusName(guildQuestInfoMsg.status);
                signLbl.text = guildQuestInfoMsg.dialogue;
                RefreshModelStatus(guildQuestInfoMsg.status);
            }

            /// <summary>
            /// Clears the model texture and removes the update subscription, but only when body was
            /// created in OnInitComponents.
            /// </summary>
            public void OnBodyDestroy()
            {
                if (body != null)
                {
                    body.Clear();
                    NotificationManager.Instance.UnSubscribe(NotificationType.GC_GUILD_UPDATEQUEST, GC_GUILD_UPDATEQUEST);
                }
            }
        }

        /// <summary>
        /// Detail panel for the selected quest. It keeps the quest and its status, and changes
        /// buttons by status and by the first destination's type, Item or Fight. It handles accept
        /// or abandon, paid instant finish, item hand-in through picker windows, and raid battles
        /// for fight quests.
        /// </summary>
        internal class FactionMissionItemInfo : UIWindow
        {
            Image missionIconImage;
            UILabel label_MissionTitle;
            UILabel label_MissionStarNum;
            UILabel label_MissionDesValue;
            SimpleButton simpleButton_AcceptMission;
            SimpleButton simpleButton_Finish;
            UILabel label_MissonProgress;
            UILabel label_MissonFinish;
            Transform uiFactoionAddTransform;
            UILabel label_SilverCount;
            UILabel label_GxCount;
            GuildQuestInfoMsg guildQuestInfoMsg;
            /// <summary>
            /// Status used by every button handler. RefreshUI sets it, and a GC_GUILD_UPDATEQUEST
            /// for this panel's quest also sets it.
            /// </summary>
            int missionStatus;
            SimpleButton simpleButton_Fight;

            Image icon;//物气背景图标
            UISprite frameSprite;//物品背景框
            UISprite addSprite;
            /// <summary>
            /// Bag type parsed by AddItem. GC_GUILD_UPDATEQUEST reads it to choose the equipment or
            /// treasure template for the handed-in icon; RefreshUI uses its own local variable
            /// instead.
            /// </summary>
            int bagType;
            int itemCount;
            int pos;
            /// <summary>
            /// Set when a paid instant finish is confirmed and cleared once the Complete update
            /// arrives, so that update also hides the add slot and the fight button.
            /// </summary>
            bool isFinishNowButtonClick = false;
            UILabel label_MissionDesTitle;
            UILabel label_MissionRewardTitle;
            UILabel label_MissonProgressTitle;
            UILabel label_MissonFinishTitle; 

            /// <summary>
            /// Whether the current raid stage still has attempts. RefreshUI sets it from the
            /// quest's QR flag, NormalRestTimesHandler sets it to true, and GoToFight picks between
            /// battle and reset dialog with it.
            /// </summary>
            bool isHaveLeftTimes = false;
            /// <summary>
            /// Stage of the quest's fight target, set by GoToFight and used by ShowResetTimes and
            /// NormalRestTimesHandler.
            /// </summary>
            RaidStageTemplate CurRaidStageTemplate;

            public FactionMissionItemInfo(GameObject obj)
            {
                ViewRoot = obj;
            }

            protected override void OnInitComponents()
            {
                base.OnInitComponents();
                label_MissionTitle = FindChildComponent<UILabel>("Label_MissionTitle");
                label_MissionStarNum = FindChildComponent<UILabel>("Label_MissionStarNum");
                label_MissionDesValue = FindChildComponent<UILabel>("Label_MissionDesValue");
                simpleButton_AcceptMission = FindChildComponent<SimpleButton>("SimpleButton_AcceptMission");
                simpleButton_Finish = FindChildComponent<SimpleButton>("SimpleButton_Finish");
                // This text also serves as a format string that later gets the instant-finish gold
                // cost.
                simpleButton_Finish.Label = Lang.GetValue(MoudleName.faction,"btnFinishNow");
                label_MissonProgress = FindChildComponent<UILabel>("Label_MissonProgress");
                label_MissonFinish = FindChildComponent<UILabel>("Label_MissonFinish");
                uiFactoionAddTransform = FindChildComponent<Transform>("UIFactoionAdd");
                label_SilverCount = FindChildComponent<UILabel>("Label_SilverCount");
                label_GxCount = FindChildComponent<UILabel>("Label_GXCount");
                icon = FindChildComponent<Image>("IconStatus");
                frameSprite = FindChildComponent<UISprite>("Add_Bg");
                addSprite = FindChildComponent<UISprite>("Add");
                simpleButton_Fight = FindChildComponent<SimpleButton>("SimpleButton_Fight");
                simpleButton_Fight.Label = Lang.GetValue(MoudleName.faction,"btnGoFight");
                missionIconImage = FindChildComponent<Image>("MissionIcon");
                label_MissionDesTitle = FindChildComponent<UILabel>("Label_MissionDesTitle");
                label_MissionDesTitle.text = Lang.GetValue(MoudleName.faction, "labelDesTitle");
                label_MissionRewardTitle = FindChildComponent<UILabel>("Label_MissionRewardTitle");
                label_MissionRewardTitle.text = Lang.GetValue(MoudleName.faction, "labelRewardTitle");
                label_MissonProgressTitle = FindChildComponent<UILabel>("Label_MissonProgressTitle");
                label_MissonProgressTitle.text = Lang.GetValue(MoudleName.faction, "labelMissionProgress");
                label_MissonFinishTitle = FindChildComponent<UILabel>("Label_MissonFinishTitle");
                label_MissonFinishTitle.text = Lang.GetValue(MoudleName.faction, "labelTodayCanFinish");

                AddMouseClickEvent(simpleButton_AcceptMission.gameObject, OnMissionAcceptOrAbandon);
                AddMouseClickEvent(simpleButton_Finish.gameObject, FinishNow);
                // The Add_Bg child inside UIFactoionAdd is the click target for handing in items.
                AddMouseClickEvent(uiFactoionAddTransform.FindChild("Add_Bg").gameObject, AddItem);
                AddMouseClickEvent(simpleButton_Fight.gameObject, GoToFight);

                // This panel's own quest-update subscription, separate from the window's and each
                // slot's.
                NotificationManager.Instance.Subscribe(NotificationType.GC_GUILD_UPDATEQUEST, GC_GUILD_UPDATEQUEST);
                
                // Raid attempt updates; only the stage of the current fight quest is considered.
                NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_UPDATE_FINISH_TIMES, NormalRestTimesHandler);
            }
            /// <summary>
            /// Removes both subscriptions made in OnInitComponents; the window calls it from
            /// OnDestroy.
            /// </summary>
            public void OnInfoDestroy()
            {
                NotificationManager.Instance.UnSubscribe(NotificationType.GC_GUILD_UPDATEQUEST, GC_GUILD_UPDATEQUEST);
                NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_UPDATE_FINISH_TIMES, NormalRestTimesHandler);

             }

            /// <summary>
            /// For a quest whose first destination is Item and not yet Complete, reads the
            /// destination's JSON extraInfo: p1 as bag type, p2 as item count and p4 as position,
            /// each 0 when missing. It then opens the equipment or treasure picker with [quest id,
            /// intParam, item count, position]. For example, {"p2":3,"p4":1} gives count 3 and
            /// position 1.
            /// </summary>
            private void AddItem(object sender, EventArgs e)
            {
                if (missionStatus == Missionstatus.Complete)
                    return;
                int missionId = guildQuestInfoMsg.id;
                int targetStatus = guildQuestInfoMsg.destInfos[0].intParam;
                // Built from the fields' earlier values; all four entries are set again after
                // parsing.
                List<int> modifyInfo = new List<int>() { missionId, targetStatus, itemCount, pos };
                int type = guildQuestInfoMsg.destInfos[0].destType;
                if (type == MissionType.Item)
                {
                    string destExtraInfo = guildQuestInfoMsg.destInfos[0].extraInfo;
                    // Reset before parsing, so a destination without extraInfo sends zeros instead
                    // of the previous quest's values.
                    bagType = 0;
                    itemCount = 0;
                    pos = 0;
                    if (!string.IsNullOrEmpty(destExtraInfo))
                    {
                        var extra = Json.Deserialize(destExtraInfo) as System.Collections.Generic.Dictionary<string, object>;
                        bagType = extra.ContainsKey("p1") ? Convert.ToInt32(extra["p1"]) : 0;
                        itemCount = extra.ContainsKey("p2") ? Convert.ToInt32(extra["p2"]) : 0;
                        pos = extra.ContainsKey("p4") ? Convert.ToInt32(extra["p4"]) : 0;
                    }
                    modifyInfo[0] = missionId;
                    modifyInfo[1] = targetStatus;
                    modifyInfo[2] = itemCount;
                    modifyInfo[3] = pos;
                    // Bag types other than Equipment and Treasure open no picker.
                    if (bagType == (int)ItemManager.BagType.Equipment)
                        WindowManager.ToggleView(WindowType.WINDOW_FACTIONSELECTEQUIP, modifyInfo);
                    else if (bagType == (int)ItemManager.BagType.Treasure)
                        WindowManager.ToggleView(WindowType.WINDOW_FACTIONSELECTTREASURE, modifyInfo);
                }
            }

            /// <summary>
            /// Payload slot 0 is a raid stage id. The flag is raised only when it matches the stage
            /// chosen by the last GoToFight, and this handler never lowers it.
            /// </summary>
            private void NormalRestTimesHandler(MessageObject eb)
            {
                object[] value = (object[])eb.MsgValue;
                int RaidStageId = (int)value[0];
                if(CurRaidStageTemplate != null)
                {
                    if (CurRaidStageTemplate.Id == RaidStageId)
                    {
                        isHaveLeftTimes = true;
                    }
                }
            }

            /// <summary>
            /// Only for Fight destinations. The checks run in order: enough energy, stage cleared,
            /// attempts left. The first one that fails stops the flow. For example, energy 5
            /// against CostEnergy 6 opens the buy window instead of fighting.
            /// </summary>
            private void GoToFight(object sender, EventArgs e)
            {
                int type = guildQuestInfoMsg.destInfos[0].destType;
                if (type == MissionType.Fight)
                {
                    //进行副本挑战
                    int raidStageId = guildQuestInfoMsg.destInfos[0].intParam;
                    // The destination's intParam is the raid stage id.
                    CurRaidStageTemplate = RaidManager.Instance.GetRaidStageTemplate(raidStageId);

                    int energy = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENERGY);
                    if (energy < CurRaidStageTemplate.CostEnergy)
                    {
                        // Lack of energy opens the simple shop's buy-item view with argument 1.
                        WindowSimpleShop.OpenWindowBuyItem(1);
                        return;
                    }

                    bool isClear = RaidManager.Instance.IsStageClear(CurRaidStageTemplate.Id);

                    if (!isClear)
                    {

                        BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction,"tipNoOpenMission"));
                        return;
                    }

                    // With no attempts left, the player is offered a paid reset instead of a
                    // battle.
                    if (!isHaveLeftTimes)
                    {
                        ShowResetTimes();
                    }
                    else
                    {
                                // Closes the quest and equipment picker windows and caches player
                                // data before the battle request is sent.
                                WindowManager.HideWindow(WindowType.WINDOW_FACTIONMISSION);
                                WindowManager.HideWindow(WindowType.WINDOW_FACTIONSELECTEQUIP);
                                WindowMainPlayerLevelUp.StartCacheData();
                                //新版副本完成后有结算过场面，结算界面会暂存副本相关数据，所以需要先设置战斗类型
                                BattleResult.SetBattleTypeViaRaidId(CurRaidStageTemplate.RaidId, CurRaidStageTemplate.Id);
                                //标识进入来自公会任务
                                GuildModelLocator.Singleton.isFromMission = true;
                                // Marks the battle as coming from a guild quest and hands the
                                // stage to WindowMission for use after the battle.
                                WindowMission.CurRaidStageTemplate = CurRaidStageTemplate;
                                //发送副本挑战请求
                                BattleResult.RequestPveBattle(CurRaidStageTemplate.Id,CurRaidStageTemplate.DifficultyCount);
                    }
                }
            }

            /// <summary>
            /// times is the number of resets already used. The price comes from the buy-times
            /// template for times + 1, and the remaining count is the VIP limit minus times. For
            /// example, limit 3 and 1 used gives 2 left, priced by template 2. At zero or below,
            /// the dialog shows the next VIP level's limit up to VIP 12, or a final message when no
            /// higher level is checked.
            /// </summary>
            void ShowResetTimes()
            {
                int times = RaidModelLocator.Instance.GetNormalResetTimes(CurRaidStageTemplate.Id);

                int BuyCost = RaidManager.Instance.GetBuyTimesTemplate(times + 1).MainLineBuyCost;

                int curVipLvl = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL);
                int limitNum = ActivitysManager.Singleton.GetVipLevelTemplate(curVipLvl).MainLineRaidResetLimit;

                int curResetLimitNum = limitNum - times;

                if (curResetLimitNum > 0)
                {
                    TipManager.Instance.Alert(-1,
                        string.Format(Lang.GetValue(MoudleName.raid, "resetDesc"), BuyCost,
                    (limitNum - times)), true, isOk =>
                    {
                        if (isOk)
                        {
                            // Runs only when the reset dialog is confirmed.
                            Message.Message.RaidCGMessage.CG_RAID_RESET_NORMAL_TIMES(CurRaidStageTemplate.Id);
                        }
                    }, Lang.GetValue(MoudleName.common, "confirm"), Lang.GetValue(MoudleName.common, "cancel"), Lang.GetValue(MoudleName.raid, "buyItem"));
                }
                else
                {
                    int nextVipLvl = curVipLvl + 1;
                    if (nextVipLvl <= 12)
                    {
                        int nextLimitNum = ActivitysManager.Singleton.GetVipLevelTemplate(nextVipLvl).MainLineRaidResetLimit;

                        TipManager.Instance.GameAlert(-1,
                            string.Format(Lang.GetValue(MoudleName.raid, "resetVipToDesc"),
                            nextVipLvl, nextLimitNum), ResourcePath.GetCharHalfBody("npc6"), true, isOk =>
                            {
                                if (isOk)
                                {
                                    //前往VIP界面
                                    WindowManager.ToggleView((int)WindowType.WINDOW_RECHARGE, 1);
                                }
                            }, Lang.GetValue(MoudleName.raid, "gotoVip"),
                            Lang.GetValue(MoudleName.raid, "thinkDesc"));
                    }
                    else
                    {
                        TipManager.Instance.GameAlert(-1,
                        Lang.GetValue(MoudleName.raid, "resetLimitDesc"),
                        ResourcePath.GetCharHalfBody("npc6"), true, null, null, null);
                    }
                }

            }

            /// <summary>
            /// Payload slot 0 is the quest id, 1 the delivered count, 2 the status and 3 the number
            /// finished today. Remaining completions are the template's TodayFinishCount minus that
            /// number, for example 5 - 2 = 3. That value is written to the model even when the id
            /// belongs to another quest.
            /// </summary>
            void GC_GUILD_UPDATEQUEST(MessageObject eb)
            {
                //刷新数据
                if (eb == null)
                    return;
                object[] o = (object[])eb.MsgValue;
                int id = (int)o[0];
                int gotNum = (int)o[1];
                int status = (int)o[2];
                // The status is stored only when the update is for this panel's quest.
                int finishedToday = (int)o[3];
                int canFinishCount = GuildManager.Singleton.GetGuildTemplate().TodayFinishCount - finishedToday;
                GuildModelLocator.Singleton.canFinishCount = canFinishCount;
                if (guildQuestInfoMsg.id == id)
                {
                    missionStatus = status;
                    if (status == Missionstatus.Complete)
                    {
                        //任务领取后，顶端部分显示物品，需要的物品和已上交的数量变为一致
                        uiFactoionAddTransform.gameObject.SetActive(true);
                        // Complete always shows the required count on both sides; a requirement of
                        // 3 shows "3/3".
                        label_MissonProgress.text = guildQuestInfoMsg.destInfos[0].destReqNum + "/" + guildQuestInfoMsg.destInfos[0].destReqNum;
                        //图标需要根据物品的id获取
                        CommonItemData itemData = GuildModelLocator.Singleton.selectedItemData;
                        // The handed-in item comes from the model's selectedItemData; without it
                        // the icon is left as it was.
                        if (itemData != null)
                        {
                            if (bagType == (int)ItemManager.BagType.Equipment)
                            {
                                EquipItemTemplate t = ItemManager.Singleton.GetEquipItemTemplateById(itemData.templateId);
                                icon.Source = ResourcePath.GetItemImage(t.IconId.ToString());
                                frameSprite.spriteName = ColorType.GetFrameByStar(t.Star);
                            }
                            else if (bagType == (int)ItemManager.BagType.Treasure)
                            {
                                TreasureItemTemplate t = ItemManager.Singleton.GetTreasureTemplateById(itemData.templateId);
                                icon.Source = ResourcePath.GetItemImage(t.IconId.ToString());
                                frameSprite.spriteName = ColorType.GetFrameByStar(t.Star);
                            }
                        }
                        simpleButton_AcceptMission.SetNormalSkinSprite("btn_green");
                        simpleButton_AcceptMission.SetPressedSkinSprite("btn_green");
                        // A completed quest has nothing left to finish instantly.
                        simpleButton_Finish.gameObject.SetActive(false);

                        // Only after a confirmed instant finish are the add slot and the fight
                        // button hidden here as well.
                        if (isFinishNowButtonClick)
                        {
                            uiFactoionAddTransform.gameObject.SetActive(false); 
                            simpleButton_Fight.gameObject.SetActive(false);
                            isFinishNowButtonClick = false;
                        }
                    }
                    else
                    {
                        // Any non-Complete status clears the hand-in icon and shows delivered over
                        // required, for example "1/3".
                        icon.Source = string.Empty;
                        frameSprite.spriteName = "frame_gold";
                        label_MissonProgress.text = gotNum + "/" + guildQuestInfoMsg.destInfos[0].destReqNum;
                        simpleButton_Finish.Label = string.Format(Lang.GetValue(MoudleName.faction,"btnFinishNow"),guildQuestInfoMsg.refreshNeedGold);
                        RefreshButtonState();
                    }
                    // Uses the count just computed from slot 3, not the window's cached copy.
                    label_MissonFinish.text = canFinishCount + "/" + GuildManager.Singleton.GetGuildTemplate().TodayFinishCount;
                    simpleButton_AcceptMission.Label = Missionstatus.ReturnButtonStatusName(missionStatus);
                }

            }
            
            /// <summary>
            /// Shows or hides the pulsing plus sign. Showing resets alpha and scale, then starts
            /// 2-second ping-pong tweens toward alpha 0.2 and scale 1.1. Hiding only deactivates
            /// the object.
            /// </summary>
            private void ShowAddAnim(bool show)
            {
                addSprite.gameObject.SetActive(show);
                if (show)
                {
                    addSprite.alpha = 1;
                    addSprite.transform.localScale = Vector3.one;
                    TweenAlpha ta = TweenAlpha.Begin(addSprite.gameObject, 2, 0.2f);
                    ta.style = UITweener.Style.PingPong;
                    TweenScale ts = TweenScale.Begin(addSprite.gameObject, 2, 1.1f * Vector3.one);
                    ts.style = UITweener.Style.PingPong;
                }
            }

            /// <summary>
            /// Starts from a baseline: fight button and add slot hidden, green accept button,
            /// animation off. Then it applies the current case. DoingNow with Item shows finish,
            /// the add slot and the animation with a red accept button. DoingNow with Fight shows
            /// finish and fight with a red accept button. UnGet and Complete hide finish. Any other
            /// case keeps the baseline and leaves the finish button as it was.
            /// </summary>
            private void RefreshButtonState()
            {
                simpleButton_Fight.gameObject.SetActive(false);
                uiFactoionAddTransform.gameObject.SetActive(false);
                simpleButton_AcceptMission.SetNormalSkinSprite("btn_green");
                simpleButton_AcceptMission.SetPressedSkinSprite("btn_green");
                ShowAddAnim(false);

                // This check hides the finish button for UnGet; the later UnGet branch only
                // repeats the baseline.
                if (missionStatus == Missionstatus.UnGet)
                {
                    simpleButton_Finish.gameObject.SetActive(false);
                }
                if (missionStatus == Missionstatus.DoingNow &&
                        guildQuestInfoMsg.destInfos[0].destType == MissionType.Item)
                {
                    icon.Source = string.Empty;
                    frameSprite.spriteName = "frame_gold";
                    simpleButton_Finish.gameObject.SetActive(true);
                    simpleButton_Fight.gameObject.SetActive(false);
                    uiFactoionAddTransform.gameObject.SetActive(true);
                    addSprite.gameObject.SetActive(true);
                    ShowAddAnim(true);
                    simpleButton_AcceptMission.SetNormalSkinSprite("btn_red");
                    simpleButton_AcceptMission.SetPressedSkinSprite("btn_red");
                }
                else if (missionStatus == Missionstatus.DoingNow &&
                        guildQuestInfoMsg.destInfos[0].destType == MissionType.Fight)
                {
                    simpleButton_Finish.gameObject.SetActive(true);
                    simpleButton_Fight.gameObject.SetActive(true);
                    uiFactoionAddTransform.gameObject.SetActive(false);
                    simpleButton_AcceptMission.SetNormalSkinSprite("btn_red");
                    simpleButton_AcceptMission.SetPressedSkinSprite("btn_red");
                }
                else if (missionStatus == Missionstatus.UnGet)
                {
                    simpleButton_Fight.gameObject.SetActive(false);
                    uiFactoionAddTransform.gameObject.SetActive(false);
                }
                else if (missionStatus == Missionstatus.Complete && 
                            guildQuestInfoMsg.destInfos[0].destType == MissionType.Fight)
                {
                    simpleButton_Finish.gameObject.SetActive(false);
                    uiFactoionAddTransform.gameObject.SetActive(false);
                }
                else if (missionStatus == Missionstatus.Complete &&
                         guildQuestInfoMsg.destInfos[0].destType == MissionType.Item)
                {
                    simpleButton_Finish.gameObject.SetActive(false);
                    uiFactoionAddTransform.gameObject.SetActive(false);
                }
            }

            /// <summary>
            /// Shows one quest in full and stores it as the current quest. The QR key in the
            /// quest's extraInfo sets isHaveLeftTimes: the string "true" gives true, anything else
            /// or a missing key gives false. An empty extraInfo leaves the previous value.
            /// </summary>
            public void RefreshUI(int finishCount , GuildQuestInfoMsg guildQuestInfoMsg)
            {
                string questExtraInfo = guildQuestInfoMsg.extraInfo;
                if(!string.IsNullOrEmpty(questExtraInfo))
                {
                    var extra = Json.Deserialize(questExtraInfo) as System.Collections.Generic.Dictionary<string, object>;
                    // The cast needs the QR value to be a JSON string.
                    string result = extra.ContainsKey("QR") ? (string)extra["QR"] : "false";
                    if (result == "true")
                    {
                        isHaveLeftTimes = true;
                    }
                    else
                        isHaveLeftTimes = false;
                }
                string destExtraInfo = guildQuestInfoMsg.destInfos[0].extraInfo;
                int bagType = 0;
                if (!string.IsNullOrEmpty(destExtraInfo))
                {
                    var extra = Json.Deserialize(destExtraInfo) as System.Collections.Generic.Dictionary<string, object>;
                    bagType = extra.ContainsKey("p1") ? Convert.ToInt32(extra["p1"]) : 0;
                }
                if (bagType == (int)ItemManager.BagType.Equipment)
                {
                    label_MissionTitle.text = Lang.GetValue(MoudleName.faction, "giveEquips");
                }
                else if (bagType == (int)ItemManager.BagType.Treasure)
                {
                    label_MissionTitle.text = Lang.GetValue(MoudleName.faction, "giveTreasure");
                }
                missionIconImage.Source = Assets.Scripts.Game.Config.ResourcePath.GetCharHead(guildQuestInfoMsg.iconId.ToString());
                simpleButton_Finish.Label = string.Format(Lang.GetValue(MoudleName.faction, "btnFinishNow"), guildQuestInfoMsg.refreshNeedGold);
                label_MissionTitle.text = MissionType.ReturnMissionTypeName(guildQuestInfoMsg.destInfos[0].destType);
                label_MissionDesValue.text = guildQuestInfoMsg.destInfos[0].destDesc;

                // Needs at least two drop entries: entry 0 fills label_GxCount and entry 1 fills
                // label_SilverCount. The reward window opened on completion gets the same two
                // counts.
                label_GxCount.text = guildQuestInfoMsg.dropInfos[0].dropCount.ToString();
                label_SilverCount.text = guildQuestInfoMsg.dropInfos[1].dropCount.ToString();
                label_MissionStarNum.text = guildQuestInfoMsg.star.ToString();
                this.guildQuestInfoMsg = guildQuestInfoMsg;
                // A completed quest shows the required count twice instead of the delivered count.
                if (guildQuestInfoMsg.status == Missionstatus.Complete)
                {
                    label_MissonProgress.text = guildQuestInfoMsg.destInfos[0].destReqNum + "/" + guildQuestInfoMsg.destInfos[0].destReqNum;
                }
                else
                {
                    label_MissonProgress.text = guildQuestInfoMsg.destInfos[0].destGotNum + "/" + guildQuestInfoMsg.destInfos[0].destReqNum;
                }
                
                // finishCount comes from the window's cached value; TodayFinishCount is the daily
                // total.
                label_MissonFinish.text = finishCount + "/" + GuildManager.Singleton.GetGuildTemplate().TodayFinishCount;
                // The status is stored before RefreshButtonState, which reads it.
                missionStatus = guildQuestInfoMsg.status;
                simpleButton_AcceptMission.Label = Missionstatus.ReturnButtonStatusName(missionStatus);
                RefreshButtonState();
            }

            /// <summary>
            /// 判断任务是否可领取,还有一个状态是已经在做的
            /// </summary>
            /// <returns></returns>
            private bool isCanGetMission()
            {
                // True when any quest in the model's list is not UnGet. For example, statuses
                // [UnGet, Complete, UnGet] give true, and an empty list gives false.
                bool result = false;
                List<GuildQuestInfoMsg> quests = GuildModelLocator.Singleton.guildQuestInfoMsgs;
                foreach (GuildQuestInfoMsg quest in quests)
                {
                    if (quest.status != Missionstatus.UnGet)
                    {
                        result = true;
                        break;
                    }
                }
                return result;
            }

            /// <summary>
            /// UnGet: if another quest is already taken it shows the tipSureAbandon bubble; with no
            /// completions left it shows tipNumFinish; otherwise it sends operation 1. DoingNow
            /// sends operation 3. Complete opens the reward window with the quest id and both drop
            /// counts.
            /// </summary>
            private void OnMissionAcceptOrAbandon(object sender, EventArgs e)
            {
                //判断任务数量
                int finishNum = GuildModelLocator.Singleton.canFinishCount;
                bool isCanGet = isCanGetMission();
                // The label is reset from the current status; the button changes only when the
                // server's update arrives.
                simpleButton_AcceptMission.Label = Missionstatus.ReturnButtonStatusName(missionStatus);
                if (missionStatus == Missionstatus.UnGet)
                {
                    if (isCanGet)
                        BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction,"tipSureAbandon"));
                    else
                    {
                        if (finishNum <= 0)
                        {
                            BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction,"tipNumFinish"));
                        }
                        else
                        {
                            Message.Message.GuildCGMessage.CG_GUILD_QUEST_OPERATE(guildQuestInfoMsg.id, 1);
                        }
                    }
                        
                }
                else if (missionStatus == Missionstatus.DoingNow)
                {
                    Message.Message.GuildCGMessage.CG_GUILD_QUEST_OPERATE(guildQuestInfoMsg.id, 3);
                }
                else if (missionStatus == Missionstatus.Complete)
                {
                    WindowManager.ToggleView(WindowType.WINDOW_FACTION_TASKREWARD,
                        new List<int>() { guildQuestInfoMsg.id, guildQuestInfoMsg.dropInfos[0].dropCount, guildQuestInfoMsg.dropInfos[1].dropCount});
                }
            }

            /// <summary>
            /// Only a DoingNow quest can be finished instantly, at the quest's refreshNeedGold
            /// price. The flag is set inside the confirmed callback, just before operation 2 is
            /// sent, so the following Complete update also hides the add slot and fight button.
            /// </summary>
            void FinishNow(object sender, EventArgs e)
            {
                //可上交的显示领取按钮
                if (missionStatus == Missionstatus.DoingNow)
                {
                    GameUtils.CostGoldConfirmDelegate call_func = () =>
                    {
                        isFinishNowButtonClick = true;
                        Message.Message.GuildCGMessage.CG_GUILD_QUEST_OPERATE(guildQuestInfoMsg.id, 2);
                    };
                    int goldCount = guildQuestInfoMsg.refreshNeedGold;
                    string strDetail = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "factionFinishNowDes"), goldCount);
                    string strTitle = Lang.GetValue(MoudleName.gamealertConfirm, "finishNow");
                    GameUtils.CostGoldConfirm(strDetail, strTitle, call_func);
                }
            }
        }
    }
}
