/*
 * Runs the main arena window. OnInitComponents wires labels, buttons and four notification
 * subscriptions, and builds an entry for the player. OnShow with a true Data flag shows loading
 * and sends CG_ARENA. The GC_ARENA reply sets the reward info, merges two fighter lists, inserts
 * the player's entry by rank and hands the list with that index to arenaFightList. Separately, a
 * stored rank-change payload is turned into the prizes window when a sub-panel closes.
 */
namespace Assets.Scripts.Game.Moudles.Arena
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Template.Hero;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using UnityEngine;

    public class WindowArena : UIWindow
    {
        private UILabel ArenaTitle;
        private UILabel ReputationTitle;
        private UILabel Label_MyRankName;
        private UILabel Label_TodayRewardName;
        private UILabel Timel_Name;
        private UILabel Label_CostNaiLiName;
        private UISprite arenaShopFlag;
        private UIFuncOpenView funcOpenView;
        private RankRewardData rankRewardData;
        private ArenaInfo arenaInfo;
        private ArenaFightList arenaFightList;
        private ArenaFighterData myself;
        /// <summary>
        /// Position of the player's own entry in the list given to arenaFightList. InsertMyself
        /// sets it.
        /// </summary>
        private int myselfIndex;
        /// <summary>
        /// Last GC_ARENA_UPDATE_RANK payload. ShowReward reads it as {oldRank, newRank, topYuanbao,
        /// ...} and clears it once the prizes window is shown.
        /// </summary>
        private object[] data;

        public WindowArena()
        {
        }

        protected override void OnInitComponents()
        {
            // Both flags are set before base.OnInitComponents runs.
            base.IsRenderUIByOnShow = true;
            base.IsDisableRenderUIByOnHide = true;
            base.OnInitComponents();
            this.ArenaTitle = base.FindChildComponent<UILabel>("ArenaTitle", null);
            this.ArenaTitle.text = Lang.GetValue(MoudleName.arena, "arenaTitle", new object[0]);
            this.ReputationTitle = base.FindChildComponent<UILabel>("ReputationTitle", null);
            this.ReputationTitle.text = Lang.GetValue(MoudleName.arena, "arenaShengwang", new object[0]);
            this.Label_MyRankName = base.FindChildComponent<UILabel>("Label_MyRankName", null);
            this.Label_MyRankName.text = Lang.GetValue(MoudleName.arena, "arenaMyRank", new object[0]);
            this.Label_TodayRewardName = base.FindChildComponent<UILabel>("Label_TodayRewardName", null);
            this.Label_TodayRewardName.text = Lang.GetValue(MoudleName.arena, "arenaRewardToday", new object[0]);
            this.Timel_Name = base.FindChildComponent<UILabel>("Timel_Name", null);
            this.Timel_Name.text = Lang.GetValue(MoudleName.arena, "arenaTimeGive", new object[0]);
            this.Label_CostNaiLiName = base.FindChildComponent<UILabel>("Label_CostNaiLiName", null);
            this.Label_CostNaiLiName.text = Lang.GetValue(MoudleName.arena, "arenaCostNaili", new object[0]);
            this.arenaShopFlag = base.FindChildComponent<UISprite>("ArenaShopFlag", null);
            this.arenaShopFlag.gameObject.SetActive(false);
            RaidUIManager.Instance.Init();
            base.AddChildMouseClickEvent("Button_AreaShop", new EventHandler<EventArgs>(this.OnShop));
            base.AddChildMouseClickEvent("IconButton_Rank", new EventHandler<EventArgs>(this.OnRank));
            base.AddChildMouseClickEvent("IconButton_Pos", new EventHandler<EventArgs>(this.OnPos));
            IconButton closeButton = base.FindChildComponent<IconButton>("IconButton_Close", null);
            UIView.AddMouseClickEvent(closeButton.gameObject, new EventHandler<EventArgs>(this.OnClose));
            this.arenaFightList = new ArenaFightList(base.ViewRoot);
            this.arenaInfo = new ArenaInfo(base.FindChild("LeftContent", null));
            // These four subscriptions are removed again in OnDestroy.
            NotificationManager.Instance.Subscribe(NotificationType.GC_ARENA, new NotificationManager.MsgCallback(this.OnGCArenaHander));
            NotificationManager.Instance.Subscribe(NotificationType.GC_ARENA_FANPAI_RESULT, new NotificationManager.MsgCallback(this.OnGCFanPaiHander));
            NotificationManager.Instance.Subscribe(NotificationType.GC_ARENA_UPDATE_RANK, new NotificationManager.MsgCallback(this.GC_ARENA_UPDATE_RANK));
            NotificationManager.Instance.Subscribe(NotificationType.SUBPANEL_CLOSE, new NotificationManager.MsgCallback(this.ShowReward));
            HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(PlayerModelLocator.Singleton.character.templateId);
            // The player's own fighter entry has a fixed power value. Its rank is filled in from
            // each GC_ARENA reply before it is inserted.
            this.myself = new ArenaFighterData
            {
                templateId = heroTemplate.Id,
                name = PlayerModelLocator.Singleton.character.name,
                power = 0x3e8,
                uuid = PlayerModelLocator.Singleton.character.roleUUID
            };
            this.funcOpenView = new UIFuncOpenView(this);
            // Starts watching a function-open list that holds a single id.
            this.funcOpenView.StartMoniterFuncOpen(new List<int> { 0x10 }, false);
            // Registers the shop and close buttons with UIModelLocator under string keys, bound to
            // the same handlers as their clicks.
            UIModelLocator.Singleton.AddUI("btn_arenashop", new UIPointObject(base.FindChild("Button_AreaShop", null), new Action<object, EventArgs>(this.OnShop), 0f, false, null, false, false));
            UIModelLocator.Singleton.AddUI("btn_arenaclose", new UIPointObject(closeButton.gameObject, new Action<object, EventArgs>(this.OnClose), 0f, false, null, false, false));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The child views exist only if OnInitComponents ran, hence the null checks.
            if (this.arenaFightList != null)
            {
                this.arenaFightList.Destroy();
            }
            if (this.arenaInfo != null)
            {
                this.arenaInfo.Destroy();
            }
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ARENA, new NotificationManager.MsgCallback(this.OnGCArenaHander));
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ARENA_FANPAI_RESULT, new NotificationManager.MsgCallback(this.OnGCFanPaiHander));
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ARENA_UPDATE_RANK, new NotificationManager.MsgCallback(this.GC_ARENA_UPDATE_RANK));
            NotificationManager.Instance.UnSubscribe(NotificationType.SUBPANEL_CLOSE, new NotificationManager.MsgCallback(this.ShowReward));
        }

        /// <summary>
        /// This method is public and can run before OnInitComponents. The null check covers that
        /// case.
        /// </summary>
        public void SetArenaShopFlag()
        {
            if (this.arenaShopFlag == null)
            {
                return;
            }
            int property = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_ARENA_SHOP_PROMPT);
            // The shop flag is visible only while the role property is positive.
            if (property > 0)
            {
                this.arenaShopFlag.gameObject.SetActive(true);
            }
            else
            {
                this.arenaShopFlag.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The array is stored only when it is not null, so a null payload keeps the previous one.
        /// </summary>
        private void GC_ARENA_UPDATE_RANK(MessageObject eb)
        {
            object[] msgValue = (object[]) eb.MsgValue;
            if (msgValue != null)
            {
                this.data = msgValue;
            }
        }

        /// <summary>
        /// Example: data {120, 85, 50, x} and a closed-panel value of 5 open the prizes window with
        /// (120, 85, 50), since 120 - 85 &gt; 0. With another panel value or no rank gain, nothing
        /// happens and data is kept. The replace animation fires only when the payload is null or
        /// data is missing or not four elements long.
        /// </summary>
        private void ShowReward(MessageObject eb)
        {
            if ((eb.MsgValue != null) && ((this.data != null) && (this.data.Length == 4)))
            {
                int closedPanel = (int) eb.MsgValue;
                int oldRank = (int) this.data[0];
                int newRank = (int) this.data[1];
                int topYuanbao = (int) this.data[2];
                if ((closedPanel == 5) && ((oldRank - newRank) > 0))
                {
                    WindowArenaPrizes.ShowArenaPrizes(oldRank, newRank, topYuanbao);
                    this.data = null;
                }
            }
            else
            {
                NotificationManager.Instance.Notify(NotificationType.ARENA_PLAY_REPLACE_ANIM, new object[0]);
            }
        }

        /// <summary>
        /// Element 0 is expected to be a List&lt;DropInfoData&gt;. With 'as', any other type
        /// arrives as null at UpdateResultNeedData.
        /// </summary>
        private void OnGCFanPaiHander(MessageObject eb)
        {
            object[] msgValue = (object[]) eb.MsgValue;
            List<DropInfoData> list = msgValue[0] as List<DropInfoData>;
            ArenaModelLocator.Instance.UpdateResultNeedData(list);
        }

        /// <summary>
        /// Payload layout: [0] rank, [1] reward template id, [2] and [3] fighter lists. The list at
        /// [3] gets [2] appended, so its entries come first and that list object itself is
        /// modified.
        /// </summary>
        private void OnGCArenaHander(MessageObject eb)
        {
            this.SetLoad(false);
            object[] msgValue = (object[]) eb.MsgValue;
            int rank = (int) msgValue[0];
            int rewardTemplateId = (int) msgValue[1];
            List<ArenaFighterData> list = (List<ArenaFighterData>) msgValue[3];
            this.rankRewardData = new RankRewardData {
                Rank = rank,
                RewardTemplate = rewardTemplateId
            };
            this.arenaInfo.SetData(this.rankRewardData);
            List<ArenaFighterData> collection = msgValue[2] as List<ArenaFighterData>;
            list.AddRange(collection);
            collection = list;
            // This must be set before InsertMyself, which reads myself.rank.
            this.myself.rank = rank;
            this.InsertMyself(collection);
            this.arenaFightList.SetData(collection, this.myselfIndex);
        }

        /// <summary>
        /// Expects ranks in ascending order and stops at the first larger one. Example with ranks
        /// [3, 7, 12]: rank 9 inserts at index 2, and rank 20 appends at index 3. Rank 7 matches an
        /// existing entry, so only the index 1 is recorded and nothing is inserted.
        /// </summary>
        private void InsertMyself(List<ArenaFighterData> figters)
        {
            int rank = this.myself.rank;
            int count = figters.Count;
            if (count == 0)
            {
                this.myselfIndex = 0;
                figters.Insert(0, this.myself);
            }
            else if (rank == -1)
            {
                this.myselfIndex = count;
                figters.Add(this.myself);
            }
            else
            {
                int i = 0;
                for (; i < count; i++)
                {
                    ArenaFighterData data = figters[i];
                    if (data.rank == rank)
                    {
                        this.myselfIndex = i;
                        return;
                    }
                    if (data.rank > rank)
                    {
                        break;
                    }
                }
                // Both branches insert at i. When no larger rank was found, i equals count.
                if (i < count)
                {
                    this.myselfIndex = i;
                    figters.Insert(this.myselfIndex, this.myself);
                }
                else
                {
                    this.myselfIndex = count;
                    figters.Insert(this.myselfIndex, this.myself);
                }
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Data is unboxed as a bool, and null means no reload. Without a reload only the shop
            // flag is refreshed.
            bool reload = (base.Data != null) ? ((bool) base.Data) : false;
            if (reload)
            {
                GameUtils.ClearModelResource();
                this.SetLoad(true);
                // This sets the list active again after SetLoad(true) has just turned it off.
                this.arenaFightList.IsActive = true;
                ArenaCGMessage.CG_ARENA();
            }
            this.SetArenaShopFlag();
        }

        /// <summary>
        /// The fighter list is active exactly while no loading indicator is shown.
        /// </summary>
        private void SetLoad(bool isLoading)
        {
            base.SetLoading(isLoading, 5, true, false);
            this.arenaFightList.IsActive = !isLoading;
        }

        private void OnClose(object sender, EventArgs e)
        {
            // Closing switches CurrentWindow to a fixed window id and deactivates the fighter
            // list.
            WindowManager.CurrentWindow = 0x15e1;
            this.arenaFightList.IsActive = false;
        }

        private void OnShop(object sender, EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_SHOP_ARENA, null);
        }

        private void OnRank(object sender, EventArgs e)
        {
            // The current rankRewardData reaches WindowArenaRank through its OnData.
            WindowManager.ToggleView(WindowType.WINDOW_ARENA_RANK, this.rankRewardData);
        }

        private void OnPos(object sender, EventArgs e)
        {
            // Switches CurrentWindow to a fixed window id.
            WindowManager.CurrentWindow = 0xed9;
        }
    }
}
