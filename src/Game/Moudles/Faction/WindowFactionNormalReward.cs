/*
 * Shows the first-clear rewards for every faction raid chapter and lets the player claim the ones
 * they have earned. Each time the window opens, InitRewardDatas builds one FirstClearReward per
 * chapter from the guild model and binds the sorted list to a UIList of FactionRewardItem rows. A
 * row's get button sends a claim request for its raid. The GC_GUILD_RECIEVE_FIRST_REWARD_SUCC
 * notification then marks that raid Received in the shared rewards list, re-sorts it, rebinds it
 * and opens a prize tip. The subscription is made in OnInitComponents and removed in OnDestroy.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System.Collections.Generic;
using UnityEngine;


namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionNormalReward : UIWindow
    {
        private UIList prizesList;


        private UILabel titleLabel;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.factionraid, "firstReward");

            prizesList = FindChildComponent<UIList>("PrizesTypeList");
            prizesList.Initialize<FactionRewardItem>(5);

            AddChildMouseClickEvent("IconButton_Close", OnClose);

            // The success handler updates the shared rewards list. It relies on InitRewardDatas
            // having filled that list in OnShow.
            NotificationManager.Instance.Subscribe("GC_GUILD_RECIEVE_FIRST_REWARD_SUCC", GC_GUILD_RECIEVE_FIRST_REWARD_SUCC);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            NotificationManager.Instance.UnSubscribe("GC_GUILD_RECIEVE_FIRST_REWARD_SUCC", GC_GUILD_RECIEVE_FIRST_REWARD_SUCC);
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            this.Hide();
        }

        protected override void OnShow()
        {
            base.OnShow();

            // The list is rebuilt on every show, so each status matches the guild model at that
            // moment, not the last time the window was open.
            InitRewardDatas();
        }

        /// <summary>
        /// Handles a successful claim. The message value is an object array whose first element is
        /// the claimed raid id. The matching reward becomes Received, and its FristFinishReward id
        /// is kept for the prize tip.
        /// </summary>
        private void GC_GUILD_RECIEVE_FIRST_REWARD_SUCC(MessageObject eb)
        {
            object[] values = (object[])eb.MsgValue;
            // A null payload leaves the list untouched and shows no tip.
            if (values == null)
            {
                return;
            }
            int raidId = (int)values[0];
            // The foreach gives no index, so i counts positions in step with it, letting
            // rewards[i] address the matched entry.
            int i=0;
            // bindId stays 0 when no reward matches the raid id, which suppresses the tip below.
            int bindId=0;
            foreach (FirstClearReward firstClearReward in rewards)
            {
                if (firstClearReward.Raid.Id == raidId)
                {
                    rewards[i].Status = (int)UIRewardBox.ReceiveState.Received;
                    bindId = firstClearReward.Raid.FristFinishReward;
                    break;
                }
                ++i;
            }
            // The status change can move the row under the comparer, so the list is re-sorted
            // before rebinding. Rebinding refreshes every row, including the claimed one's
            // buttons.
            rewards.Sort(GuildManager.FactionRaidFirstRewardListCompare);
            prizesList.SetDataProvider<FirstClearReward>(rewards);
            // The tip opens only when a reward matched and its reward id is positive.
            if (bindId > 0)
            {
                WindowPrizeTip.OpenPrizeTip(bindId);
            }
        }

        /// <summary>
        /// Rewards are built by InitRewardDatas and read and updated by the success handler. Rows
        /// hold references to these same objects.
        /// </summary>
        private List<FirstClearReward> rewards;
        /// <summary>
        /// Statuses are set in three passes over the chapter rewards. Every reward starts as
        /// CanNotReceive. Raids up to and including maxClearRaidId become CanReceive. Ids in
        /// recievedFristClearRewardIds become Received. The Received pass runs last, so a claimed
        /// raid never shows as claimable.
        /// </summary>
        private void InitRewardDatas()
        {
            Dictionary<int, List<int>> chapterMap = RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Faction);
            List<int> recievedFristClearRewardIds = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.recievedFristClearRewardIds;
            List<int> raidIds=new List<int>();
            List<int> finishedRaidIds=new List<int>();
            int maxClearRaidId = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.maxClearRaidId;
            //获取chapterMap column
            foreach (KeyValuePair<int, List<int>> chargeDataInfo in chapterMap)
            {
                int chapterId = chargeDataInfo.Key;
                RaidTemplate raidTemplate = RaidManager.Instance.GetRaidTemplate(chapterId);
                // Each chapter key resolves to its raid template, giving one raid id per chapter
                // in the order the map enumerates its keys.
                raidIds.Add(raidTemplate.Id);
            }

            //update finished reward raids
            foreach (int raidId in raidIds)
            {
                // A maxClearRaidId of 0 means nothing has been cleared, so finishedRaidIds stays
                // empty.
                if (maxClearRaidId == 0)
                {
                    break;
                }
                // Ids are taken in order up to and including maxClearRaidId. With raidIds [101,
                // 102, 103] and maxClearRaidId 102, finishedRaidIds is [101, 102]. If
                // maxClearRaidId is not in raidIds, every id is added.
                if (raidId != maxClearRaidId)
                {
                    finishedRaidIds.Add(raidId);
                }
                else
                {
                    finishedRaidIds.Add(maxClearRaidId);
                    break;
                }
            }

            rewards = new List<FirstClearReward>();
            //init rewards, cannot get
            foreach (int raidId in raidIds)
            {
                RaidTemplate raidTemplate = RaidManager.Instance.GetRaidTemplate(raidId);
                FirstClearReward fCR = new FirstClearReward()
                {
                    Status = (int)UIRewardBox.ReceiveState.CanNotReceive,
                    Raid = raidTemplate
                };
                rewards.Add(fCR);
            }

            //update can get
            foreach (int finishedRaidId in finishedRaidIds)
            {
                // Each finished id marks at most one reward, the first with that raid id.
                int i = 0;
                foreach (FirstClearReward fCR in rewards)
                {
                    if (fCR.Raid.Id == finishedRaidId)
                    {
                        rewards[i].Status = (int)UIRewardBox.ReceiveState.CanReceive;
                        break;
                    }
                    ++i;
                }
            }

            //update recieved
            foreach (int recievedFristClearRewardId in recievedFristClearRewardIds)
            {
                // Received ids that match no chapter reward are ignored.
                int j = 0;
                foreach (FirstClearReward fCR in rewards)
                {
                    if (fCR.Raid.Id == recievedFristClearRewardId)
                    {
                        rewards[j].Status = (int)UIRewardBox.ReceiveState.Received;
                        break;
                    }
                    ++j;
                }
            }

            // The order comes from GuildManager's comparer. The same comparer is used after a
            // claim, so both paths produce the same order.
            rewards.Sort(GuildManager.FactionRaidFirstRewardListCompare);
            prizesList.SetDataProvider<FirstClearReward>(rewards);
        }
    }

    /// <summary>
    /// Row data for one chapter. Status holds a UIRewardBox.ReceiveState value cast to int, and
    /// Raid supplies the id, names and first-finish reward id.
    /// </summary>
    public class FirstClearReward
    {
        public int Status;
        public RaidTemplate Raid;
    }

    /// <summary>
    /// A list row that shows one chapter's first-clear reward, a claim button when it is claimable,
    /// and markers for not yet earned or already claimed.
    /// </summary>
    class FactionRewardItem : ListItem
    {
        private UILabel typeNameLabel;
        private SimpleButton getBtn;
        private UILabel getBtnLabel;
        private GameObject finishObj;

        private DropInfosDisplay dropInfosDis;

        private Transform unDoneTransform;
        private Transform transformFinished;
        private FirstClearReward firstClearReward;
        private List<DropInfoData> dropInfoDatalist;
        private UILabel LabelUnDone;
        private bool isCanClick;


        public FactionRewardItem()
            : base()
        {
            Load("Faction/FactionRewardItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            LabelUnDone = FindChildComponent<UILabel>("Label_UnDone");
            LabelUnDone.text = Lang.GetValue(MoudleName.factionraid, "unDone");
            typeNameLabel = FindChildComponent<UILabel>("Label_TypeName");
            unDoneTransform = FindChildComponent<Transform>("Sprite_UnDone");
            transformFinished = FindChildComponent<Transform>("Sprite_Finished");

            getBtn = FindChildComponent<SimpleButton>("SimpleButton_Get");
            AddMouseClickEvent(getBtn.gameObject, OnGetClick);

           
            dropInfosDis = new DropInfosDisplay(FindChild("PrizesList"), false, true, RewardStyle.Normal, 88, true, false);
        }

        protected override void OnData()
        {
            base.OnData();

            // A null Data leaves the row showing whatever it last displayed.
            if (Data == null)
            {
                return;
            }

            firstClearReward = (Data as FirstClearReward);
            // The row title is built from the raid module's chapter-count text, with the chapter
            // number and the raid name after a space.
            typeNameLabel.text = Lang.GetValue(MoudleName.raid,
            "mainChapterCount", firstClearReward.Raid.Chapter, " " + firstClearReward.Raid.RaidName);
            getBtn.Label = Lang.GetValue(MoudleName.prizes, "getBtn");

            // The drop display is driven by the raid's first-finish reward id, which is the same
            // id the window uses for the prize tip.
            dropInfosDis.Data = firstClearReward.Raid.FristFinishReward;
            InitStatus();
            // Clicking is re-enabled on every binding. After a successful claim the window rebinds
            // the list, which resets this flag and switches the button off through InitStatus.
            isCanClick = true;
        }
        /// <summary>
        /// Exactly one of the button, undone marker and finished marker is visible for any
        /// ReceiveState status.
        /// </summary>
        private void InitStatus()
        {

            getBtn.gameObject.SetActive(firstClearReward.Status == (int)UIRewardBox.ReceiveState.CanReceive);
            unDoneTransform.gameObject.SetActive(firstClearReward.Status == (int)UIRewardBox.ReceiveState.CanNotReceive);
            transformFinished.gameObject.SetActive(firstClearReward.Status == (int)UIRewardBox.ReceiveState.Received);
        }

        private void OnGetClick(object sender, System.EventArgs e)
        {
            if (!isCanClick)
            {
                return;
            }
            // Only one claim request is sent per binding, so repeated taps before the server
            // answers send nothing more.
            isCanClick = false;
            Assets.Scripts.Game.Message.Message.GuildraidCGMessage.CG_GUILD_RECIEVE_FIRST_REWARD(firstClearReward.Raid.Id);
        }
    }
}
