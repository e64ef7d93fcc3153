/*
 * Shows the 30 reward boxes of one guild raid stage, whose id is passed as Data. InitBoxList
 * builds 30 unopened entries, overlays the records for that stage from the guild model by their
 * index, and hands them to the list of UIFactionBoxItem. Clicking a box sends a receive request
 * for its stage and index. The "GC_GUILD_BOX_UPDATE" notification then replaces just that slot. An
 * item shows a closed box while its rewardId is 0, and otherwise the first reward of the template
 * plus the receiver's name.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Hero;
using UnityEngine;
using Assets.Scripts.Game.Moudles.Reward;

namespace Assets.Scripts.Game.Moudles.Faction {
    public class WindowFactionBoxReward : UIWindow {
        private UIList boxList;
        private int stageId;
        private SimpleButton okButton;
        private UILabel LabelDes;
        private UILabel labelTitle;

        public WindowFactionBoxReward() {
        }

        protected override void OnInitComponents() {
            base.OnInitComponents();
            LabelDes = FindChildComponent<UILabel>("LabelDes");
            LabelDes.text = Lang.GetValue(MoudleName.factionraid, "boxDes");
            labelTitle = FindChildComponent<UILabel>("Title");
            labelTitle.text = Lang.GetValue(MoudleName.factionraid, "box");
            boxList = FindChildComponent<UIList>("BoxRewardList");
            okButton = FindChildComponent<SimpleButton>("OkBtn");
            okButton.Label = Lang.GetValue(MoudleName.factionraid, "sure");
            // 30 item views are prepared here, matching the 30 entries InitBoxList always builds.
            boxList.Initialize<UIFactionBoxItem>(30);
            AddChildMouseClickEvent("Close", OnClose);
            AddMouseClickEvent(okButton.gameObject, OnClose);
            NotificationManager.Instance.Subscribe("GC_GUILD_BOX_UPDATE", GC_GUILD_BOX_UPDATE);
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_GUILD_BOX_UPDATE", GC_GUILD_BOX_UPDATE);
        }

        private void GC_GUILD_BOX_UPDATE(MessageObject eb) {
            var ts = (object[])eb.MsgValue;
            if (ts == null)
                return;
            // The update is applied only when the stage id from the message matches the stage
            // being shown.
            var stageId = (int)ts[0];
            if (stageId != this.stageId) return;
            // The slot to replace is taken from the record's own index, not from any list
            // position.
            var box = ts[1] as GuildMemberRecieveBoxRecordData;
            var index = box.index;
            var rewardTemplate = RewardManager.Instance.GetRewardTemplateById(box.rewardId);
            // An unknown reward id leaves the slot unchanged.
            if (rewardTemplate == null) return;
            var info = new UIFactionBoxItem.FactionBoxInfo(stageId, index, box.reciever, box.rewardId);
            boxList.UpdateItemData(index, info);
        }

        protected override void OnShow() {
            base.OnShow();

            // Data must be a boxed int stage id; unboxing fails for any other type.
            var sid = (int)Data;
            this.stageId = sid;
            InitBoxList();
        }

        private void InitBoxList() {
            var datas = new List<GuildMemberRecieveBoxRecordData>();
            var dic = GuildModelLocator.Singleton.dicFactionBoxInfo;
            // A stage with no records keeps the empty list, so all 30 slots show as unopened
            // boxes.
            if (dic.ContainsKey(stageId)) {
                datas = dic[stageId];
            }
            var newInfo = new List<UIFactionBoxItem.FactionBoxInfo>();
            for (int i = 0, count = 30; i < count; i++) {
                newInfo.Add(new UIFactionBoxItem.FactionBoxInfo(stageId, i, string.Empty, 0));
            }

            for (int i = 0, count = datas.Count; i < count; i++) {
                var data = datas[i];
                var rewardid = data.rewardId;
                var index = data.index;
                var personname = data.reciever;
                // Each record overwrites the slot at its index. For example, a record with index 4
                // replaces entry 4; an index outside 0..29 throws from the list indexer.
                newInfo[index] = new UIFactionBoxItem.FactionBoxInfo(stageId, index, personname, rewardid);
            }
            boxList.SetDataProvider(newInfo);
        }

        private void OnClose(object sender, EventArgs e) {
            Hide();
        }
    }

    internal class UIFactionBoxItem : ListItem {
        private UILabel nameLabel;
        private HeroTemplate heroTemplate;
        private UISprite spriteBox;
        private RewardData rewardData;
        private FactionBoxInfo factionBoxInfo;
        private UIRewardItem buyItem;
        private Transform item;

        public UIFactionBoxItem() {
            Load("Faction/UIFactionBoxItem");
        }

        protected override void OnInitComponents() {
            base.OnInitComponents();
            this.nameLabel = this.FindChildComponent<UILabel>("Label_Name");
            spriteBox = FindChildComponent<UISprite>("Sprite_Box");
            item = FindChildComponent<Transform>("Item");
            // The "Item" transform serves both as the node toggled in OnData and as the root of
            // the reward widget.
            buyItem = new UIRewardItem(FindChildComponent<Transform>("Item"), false, true, RewardStyle.Normal);
            // A click anywhere on the item's root triggers the box request.
            AddMouseClickEvent(ViewRoot, OnBoxClick);
        }


        /// <summary>
        /// The request is sent for the clicked slot whether or not it is already opened. The
        /// outcome reaches the window through GC_GUILD_BOX_UPDATE, which replaces this item's data.
        /// </summary>
        private void OnBoxClick(object sender, EventArgs e) {
            if (factionBoxInfo == null) return;
            var stageid = factionBoxInfo.stageId;
            var index = factionBoxInfo.index;
            GuildraidCGMessage.CG_GUILD_RECIEVE_BOX(stageid, index);
        }

        protected override void OnData() {
            base.OnData();
            this.factionBoxInfo = this.Data as FactionBoxInfo;
            if (factionBoxInfo == null) return;
            // A rewardId of 0 marks an unopened box: only the box sprite is visible.
            if (factionBoxInfo.rewardId == 0) {
                spriteBox.gameObject.SetActive(true);
                nameLabel.gameObject.SetActive(false);
                item.gameObject.SetActive(false);
            }
            else {
                var rewardid = factionBoxInfo.rewardId;
                var name = factionBoxInfo.reciverName;
                spriteBox.gameObject.SetActive(false);
                nameLabel.gameObject.SetActive(true);
                item.gameObject.SetActive(true);
                var rewardTemplate = RewardManager.Instance.GetRewardTemplateById(rewardid);
                // Only the first entry of the template's Rewards is displayed, at size 86.
                buyItem.SetData((RewardConstent.RewardType)rewardTemplate.Rewards[0].RewardType, rewardTemplate.Rewards[0].Id, rewardTemplate.Rewards[0].Count);
                buyItem.SetSize(86);
                nameLabel.text = name;
            }
        }

        /// <summary>
        /// Per-slot data shared by the window and its items. An empty name with rewardId 0 is the
        /// unopened state that InitBoxList fills every slot with first.
        /// </summary>
        public class FactionBoxInfo {
            public int stageId;
            public int index;
            public string reciverName;
            public int rewardId;

            public FactionBoxInfo(int stageId, int index, string reciverName, int rewardId) {
                this.stageId = stageId;
                this.index = index;
                this.reciverName = reciverName;
                this.rewardId = rewardId;
            }
        }
    }
}
