/*
 * Shows the guild's activity log. On each show it requests records from the server, and when the
 * GC_GUILD_DYNAMIC notification arrives it hands the received list to a UIList, which renders each
 * record with FactionDynamicItem. The subscription is made once at init and removed on destroy.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System.Collections.Generic;
using UnityEngine;


namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionDynamic : UIWindow
    {
        private UILabel titleLabel;
        private UIList dynamicList;
        
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.faction, "dynamic");
            dynamicList = FindChildComponent<UIList>("DynamicList");
            dynamicList.Initialize<FactionDynamicItem>(10);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            NotificationManager.Instance.Subscribe("GC_GUILD_DYNAMIC", GC_GUILD_DYNAMIC);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // A request is sent every time the window is shown, so the list is refreshed by each
            // reply rather than kept from the last open.
            GuildCGMessage.CG_GUILD_DYNAMIC(2);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_GUILD_DYNAMIC", GC_GUILD_DYNAMIC);
        }

        private void GC_GUILD_DYNAMIC(MessageObject obj)
        {
            object[] param = (object[])obj.MsgValue;
            // The reply's first element must be a List<GuildRecordInfo>. Each row then picks its
            // content view from the record's recordType.
            List<GuildRecordInfo> infoList = (List<GuildRecordInfo>)param[0];
            dynamicList.SetDataProvider<GuildRecordInfo>(infoList, true, true);
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            Hide();
        }
    }
}
