/*
 * Shows the reward for a faction task and claims it. OnData takes three ints: the mission id, the
 * gx count and the size count. The last two are shown as contribution and silver, and the id is
 * kept for the claim. Pressing get sends a quest operate message. The next quest-info update
 * received while the window is active shows a success or failure bubble and closes the window.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using System;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.guild;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionTaskReward : UIWindow
    {
        private UILabel titleLabel = null;
        private int missionId;
        private UILabel label_GXCount;
        private UILabel label_GXName;
        private UILabel Label_SilverName;
        private UILabel Label_SilverCount;

        public WindowFactionTaskReward()
            : base()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.titleLabel = this.FindChildComponent<UILabel>("TitleLbl");
            this.label_GXCount = FindChildComponent<UILabel>("Label_GXCount");
            this.Label_SilverCount = FindChildComponent<UILabel>("Label_SilverCount");

            this.AddChildMouseClickEvent("Close", this.OnClose);
            this.AddChildMouseClickEvent("GetBtn", this.OnGetReward);

            this.titleLabel.text = Lang.GetValue(MoudleName.faction, "getRewardTitle");
            label_GXName = FindChildComponent<UILabel>("Label_GXName");
            label_GXName.text = Lang.GetValue(MoudleName.faction, "contribLabel");
            Label_SilverName = FindChildComponent<UILabel>("Label_SilverName");
            Label_SilverName.text = Lang.GetValue(MoudleName.faction, "silverLabel");
            
            // The subscription is made once at init; a quest-info update is answered only while
            // this window is shown.
            NotificationManager.Instance.Subscribe("GC_UPDATE_GUILD_QUESTINFO", GC_UPDATE_GUILD_QUESTINFO);
        }

        private void GC_UPDATE_GUILD_QUESTINFO(MessageObject eb)
        {
            // Updates that arrive while the window is hidden are ignored. The third element of the
            // payload decides the outcome: a GuildQuestInfoMsg means success, anything else means
            // failure. The window hides in both cases.
            if (eb == null || !IsActive) return;
            object[] data = (object[])eb.MsgValue;
            GuildQuestInfoMsg info = data[2] as GuildQuestInfoMsg;
            if (info != null)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "getRewardSuccess"));
            }
            else
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "getRewardFail"));
            }
            Hide();
        }

        protected override void OnData()
        {
            base.OnData();
			if(this.Data == null) return;

            // List order is fixed: index 0 is the mission id, 1 the contribution amount, 2 the
            // silver amount.
            var list = Data as List<int>;
            var id = list[0];
            var gx = list[1];
            var size = list[2];
            missionId = id;
            label_GXCount.text = gx.ToString();
            Label_SilverCount.text = size.ToString();
        }

        private void OnGetReward(object sender, EventArgs e)
        {
            // Only sends the request; the result is reported through GC_UPDATE_GUILD_QUESTINFO.
            GuildCGMessage.CG_GUILD_QUEST_OPERATE(missionId, (int)OperateMissonStatus.GetReward);
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }
    }
}
