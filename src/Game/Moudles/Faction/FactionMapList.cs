/*
 * Builds the faction raid map list. On show it walks the faction raids returned by RaidManager and
 * keeps every open raid plus the first closed one. It marks the raid just before that closed one
 * as current and turns each entry into a UIFactionMapItem under the ItemList child. UpdateList
 * then aims the rotating map target at the current or last clicked item and plays an effect on the
 * current item. Two player-property notifications keep the daily hit count label and a recovery
 * countdown up to date. The countdown runs on a TimerManager clock under a fixed id, which is
 * removed when it completes and stopped when the window is destroyed.
 */
namespace Assets.Scripts.Game.Moudles.Faction
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Moudles.Map;
    using Assets.Scripts.Game.Template.Raid;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class FactionMapList : UIWindow
    {
        private UILabel todayCountLbl;
        private GameObject list;
        /// <summary>
        /// Rebuilt on every show, with one entry per item in the same order as itemList, so index 0
        /// is always the first raid.
        /// </summary>
        private readonly List<FactionMapData> factionDataList = new List<FactionMapData>();
        private List<UIFactionMapItem> itemList = new List<UIFactionMapItem>();
        private UILabel resetTitleLbl;
        /// <summary>
        /// Clock behind the recovery countdown. It is replaced on each ChallengeResetTimer call
        /// that has positive seconds, and its handlers are detached before the swap so the old
        /// clock no longer writes the label.
        /// </summary>
        private TimerClock EventClock;
        /// <summary>
        /// Fixed id shared by the Add in ChallengeResetTimer and the Remove in
        /// OnCompleteEventClock.
        /// </summary>
        private string EventTimerId = "challenge_times_clock";
        /// <summary>
        /// Set from outside; UpdateScreen does nothing while this or its Target is null.
        /// </summary>
        public ShowModelRotate Rotate;
        private UISprite iconButtonReset;

        public FactionMapList(GameObject root)
        {
            base.ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.list = base.FindChild("ItemList", null);
            this.todayCountLbl = base.FindChildComponent<UILabel>("TodayCount");
            this.resetTitleLbl = base.FindChildComponent<UILabel>("ResetTitle");
            this.iconButtonReset = base.FindChildComponent<UISprite>("IconButton_Reset");

            base.AddChildMouseClickEvent("ExtendBtn", this.OnExtendTimes);
            base.AddChildMouseClickEvent("IconButton_Reset", this.OnReset);
            // Each key is the notification prefix joined with the property constant; OnDestroy
            // must unsubscribe with identical strings and handlers, or this window stays
            // registered.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + Constant.RoleProperties.CHARACTER_GUILD_RAID_HIT, CHARACTER_GUILD_RAID_HIT);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + Constant.RoleProperties.CHARACTER_GUILD_RAID_HIT_RECOVER_SECS, CHARACTER_GUILD_RAID_HIT_RECOVER_SECS);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (this.EventClock != null)
            {
                this.EventClock.Stop();
                this.EventClock.OnUpdate -= this.OnUpdateEventClock;
                this.EventClock.OnComplete -= this.OnCompleteEventClock;
            }
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + Constant.RoleProperties.CHARACTER_GUILD_RAID_HIT, CHARACTER_GUILD_RAID_HIT);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + Constant.RoleProperties.CHARACTER_GUILD_RAID_HIT_RECOVER_SECS, CHARACTER_GUILD_RAID_HIT_RECOVER_SECS);
        }

        private void CHARACTER_GUILD_RAID_HIT(MessageObject eb)
        {
            // Reads the current property value from the player model rather than from the message
            // payload.
            this.todayCountLbl.text = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_GUILD_RAID_HIT).ToString();
        }

        private void CHARACTER_GUILD_RAID_HIT_RECOVER_SECS(MessageObject eb)
        {
            // Any change to the recovery seconds restarts the countdown from the new value.
            this.ChallengeResetTimer();
        }

        private void OnExtendTimes(object sender, EventArgs e)
        {
            RaidManager.Instance.ExtendTimes();
        }

        protected override void OnShow()
        {
            base.OnShow();

            int rank = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.GuildRank;
            // The reset button is shown only for a guild rank of 2 or lower.
            bool visible = rank <= 2;
            this.iconButtonReset.gameObject.SetActive(visible);
            this.todayCountLbl.text = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_GUILD_RAID_HIT).ToString();
            this.factionDataList.Clear();
            Dictionary<int, List<int>> factionRaids = RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Faction);
            // Raids are taken in the dictionary's enumeration order, which decides which closed
            // raid comes first. Example: open A, open B, closed C, then D gives [A open, B open
            // and current, C closed], and D is never added. If every raid is open, no entry is
            // marked current.
            foreach (KeyValuePair<int, List<int>> kvp in factionRaids)
            {
                int raidId = kvp.Key;
                RaidTemplate raidTemp = RaidManager.Instance.GetRaidTemplate(raidId);
                bool IsOpen = RaidManager.Instance.IsRaidOpen(raidTemp);
                if (IsOpen == true)
                {
                    this.factionDataList.Add(new FactionMapData()
                    {
                        IsOpen = true,
                        Raid = raidTemp,
                    });
                }
                else
                {
                    this.factionDataList.Add(new FactionMapData()
                    {
                        Raid = raidTemp,
                    });
                    int count = this.factionDataList.Count;
                    // A count below 2 means the very first raid is closed, so there is no previous
                    // raid to mark. The method then returns before UpdateList and the refresh
                    // request, and the items from an earlier show stay on screen.
                    if (count < 2)
                    {
                        return;
                    }
                    this.factionDataList[count - 2].IsCurrentMap = true;
                    break;
                }
            }
            this.UpdateList();
            // The property refresh is requested after the list is drawn; its replies reach the two
            // property handlers above.
            GuildraidCGMessage.CG_GUILD_RAID_REFRESH_PROPS();
        }

        private void ChallengeResetTimer()
        {
            bool open = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.openStatus;
            // While the guild's openStatus is false, the label stays hidden whatever the remaining
            // seconds are.
            if (!open)
            {
                this.resetTitleLbl.gameObject.SetActive(false);
                return;
            }

            this.resetTitleLbl.gameObject.SetActive(true);
            int hitTime = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_GUILD_RAID_HIT_RECOVER_SECS);

            if (hitTime > 0)
            {
                this.resetTitleLbl.gameObject.SetActive(true);
                // Old handlers come off before the new clock is added under the same id, so only
                // one clock drives the label.
                if (this.EventClock != null)
                {
                    this.EventClock.OnUpdate -= this.OnUpdateEventClock;
                    this.EventClock.OnComplete -= this.OnCompleteEventClock;
                }
                this.EventClock = TimerManager.Instance.Add(this.EventTimerId, hitTime, -1, 1, 1000);
                this.EventClock.OnUpdate += this.OnUpdateEventClock;
                this.EventClock.OnComplete += this.OnCompleteEventClock;
                // The label stays blank until the first tick fills it.
                this.resetTitleLbl.text = string.Empty;
            }
            else
            {
                this.resetTitleLbl.gameObject.SetActive(false);
            }
        }

        private void OnUpdateEventClock(float obj)
        {
            // Text is written only while time remains; clearing and hiding at zero is left to
            // OnCompleteEventClock.
            if (this.EventClock.LeftTime > 0)
            {
                this.resetTitleLbl.text = string.Format(Lang.GetValue(MoudleName.factionraid, "recoverTime"), this.EventClock.LeftTimeString);
            }
        }

        private void OnCompleteEventClock()
        {
            TimerManager.Instance.Remove(this.EventTimerId);
            this.EventClock.OnUpdate -= this.OnUpdateEventClock;
            this.EventClock.OnComplete -= this.OnCompleteEventClock;
            this.resetTitleLbl.text = string.Empty;
            this.resetTitleLbl.gameObject.SetActive(false);
        }

        protected void OnReset(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTION_MAP_RESET, null);
        }

        public override void Clear()
        {
            // Items are destroyed only when the ItemList child was found, but itemList is emptied
            // either way.
            if (this.list != null)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    UIFactionMapItem item = this.itemList[i];
                    if (item != null)
                    {
                        item.Destroy();
                    }
                }
            }
            this.itemList.Clear();
        }

        public void UpdateList()
        {
            this.Clear();
            for (int i = 0; i < this.factionDataList.Count; i++)
            {
                // Data is assigned after Show has attached the item under ItemList.
                UIFactionMapItem item = new UIFactionMapItem();
                item.Show(this.list.transform);
                this.itemList.Add(item);
                item.Data = this.factionDataList[i];
            }
            // UpdateScreen and the effect read the items' Chapter and IsCurrentRaid, so they must
            // run after every item exists.
            this.UpdateScreen();
            this.UpdatePos();
            this.ShowLastOpenEffect();
        }

        private void ShowLastOpenEffect()
        {
            UIFactionMapItem lastItem = this.GetLastItem();
            if (lastItem != null)
            {
                lastItem.LastOpen();
            }
        }

        private UIFactionMapItem GetLastItem()
        {
            // Scans from the end and returns the last item flagged IsCurrentRaid, or null when
            // none is flagged.
            for (int i = this.itemList.Count - 1; i >= 0; i--)
            {
                UIFactionMapItem item = this.itemList[i];
                if (item != null && item.IsCurrentRaid)
                {
                    return item;
                }
            }
            return null;
        }

        public void UpdateScreen()
        {
            if (this.Rotate != null && this.Rotate.Target != null && this.itemList.Count > 0)
            {
                UIFactionMapItem firstItem = this.itemList[0];
                UIFactionMapItem lastItem = this.GetLastItem();
                lastItem = lastItem == null ? firstItem : lastItem;
                // Throughout this method a screen position equal to Vector3.zero is treated as
                // unknown.
                Vector3 initPos = BuildlingItemPos.Singleton.GetScreenPos(firstItem.Chapter, RaidConstent.SelMapType.FactionRaid);
                Vector3 firstPos = BuildlingItemPos.Singleton.GetScreenPos(lastItem.Chapter, RaidConstent.SelMapType.FactionRaid);
                // A LastClickFactionMapItem of -1 means nothing was clicked; a remembered click
                // with a known position wins over the current item.
                if (BuildlingItemPos.LastClickFactionMapItem != -1)
                {
                    Vector3 lastScreenPos = BuildlingItemPos.Singleton.GetScreenPos(BuildlingItemPos.LastClickFactionMapItem, RaidConstent.SelMapType.FactionRaid);
                    if (lastScreenPos != Vector3.zero)
                    {
                        firstPos = lastScreenPos;
                    }
                }
                // The upper bound always comes from the position stored for chapter 12, however
                // many items exist.
                Vector3 lastPos = BuildlingItemPos.Singleton.GetScreenPos(12, RaidConstent.SelMapType.FactionRaid);
                Vector3 defaultPos = new Vector3(30f, 116f, 0f);
                // The y range pads the first item and chapter 12 positions by 10. For example,
                // initPos.y 40 and lastPos.y 100 give 30 to 110. An unknown position falls back to
                // defaultPos.y, 116.
                this.Rotate.MinYEuler = initPos != Vector3.zero ? initPos.y - 10 : defaultPos.y;
                this.Rotate.MaxYEuler = lastPos != Vector3.zero ? lastPos.y + 10 : defaultPos.y;
                if (firstPos != Vector3.zero)
                {
                    // The whole position vector is applied directly as Euler angles.
                    this.Rotate.Target.eulerAngles = firstPos;
                }
                else
                {
                    this.Rotate.Target.eulerAngles = defaultPos;
                }
            }
        }

        public void UpdatePos()
        {
            for (int i = 0; i < this.itemList.Count; i++)
            {
                this.itemList[i].UpdatePosition();
            }
        }

        public void SelectItem(string name)
        {
            for (int i = 0; i < this.itemList.Count; i++)
            {
                UIFactionMapItem item = this.itemList[i];
                // Every item with a matching BuildName is selected, not only the first.
                if (item != null && item.BuildName == name)
                {
                    item.Select();
                }
            }
        }
    }

    /// <summary>
    /// One row of the map list: IsOpen for reachable raids, and IsCurrentMap on the open raid just
    /// before the first closed one.
    /// </summary>
    public class FactionMapData
    {
        public bool IsOpen;
        public bool IsCurrentMap;
        public RaidTemplate Raid;
    }

    public class FactionStageInfoData
    {
        public int StageId;
        public bool IsClear;
        public List<MonsterMsgInfoData> MonsterMsgInfoDatas;
    }
}
